using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>A change made of the actions that do and undo it.</summary>
    public class UndoableCommand
    {
        private readonly Action mDo;
        private readonly Action mUndo;

        /// <summary>Creates the command; a null undo action makes it a command that cannot be undone.</summary>
        public UndoableCommand(Action doAction, Action undoAction)
        {
            mDo = doAction;
            mUndo = undoAction;
        }

        /// <summary>Whether the command can be undone.</summary>
        public bool CanUndo
        {
            get { return mUndo != null; }
        }

        /// <summary>Does the change.</summary>
        public void Execute()
        {
            mDo();
        }

        /// <summary>Undoes the change.</summary>
        public void Undo()
        {
            if (mUndo != null)
            {
                mUndo();
            }
        }
    }

    /// <summary>
    /// Runs the commands of the core by identifier: each handler makes a command from the context, the manager
    /// executes it and keeps it on the undo stack.
    /// </summary>
    public class TakeoffCommandsManager : ITakeoffCommandsManager
    {
        private readonly Dictionary<string, Func<object, UndoableCommand>> mHandlers = new Dictionary<string, Func<object, UndoableCommand>>();
        private readonly Stack<UndoableCommand> mUndo = new Stack<UndoableCommand>();
        private readonly Stack<UndoableCommand> mRedo = new Stack<UndoableCommand>();

        /// <summary>Raised when a command is kept on the undo stack, undone or redone, and when the stacks are emptied.</summary>
        public event EventHandler Changed;

        /// <summary>Whether there is a command to undo.</summary>
        public bool CanUndo
        {
            get { return mUndo.Count > 0; }
        }

        /// <summary>Whether there is a command to redo.</summary>
        public bool CanRedo
        {
            get { return mRedo.Count > 0; }
        }

        /// <summary>
        /// Registers the handler that makes the command of the identifier from a context; a handler may answer
        /// null for a context it cannot run.
        /// </summary>
        public void RegisterHandler(string identifier, Func<object, UndoableCommand> handler)
        {
            mHandlers[identifier] = handler;
        }

        /// <summary>Runs the command with its context; false if no command has the identifier or the context is not its own.</summary>
        public bool ExcuteCommand(string identifier, object context)
        {
            Func<object, UndoableCommand> handler;
            if (identifier == null || !mHandlers.TryGetValue(identifier, out handler))
            {
                return false;
            }
            UndoableCommand command = handler(context);
            if (command == null)
            {
                return false;
            }
            Execute(command);
            return true;
        }

        /// <summary>Executes the command and keeps it on the undo stack when it can be undone.</summary>
        public void Execute(UndoableCommand command)
        {
            command.Execute();
            if (command.CanUndo)
            {
                mUndo.Push(command);
                mRedo.Clear();
                OnChanged();
            }
        }

        /// <summary>Undoes the last command.</summary>
        public void Undo()
        {
            if (mUndo.Count > 0)
            {
                UndoableCommand command = mUndo.Pop();
                command.Undo();
                mRedo.Push(command);
                OnChanged();
            }
        }

        /// <summary>Redoes the last command undone.</summary>
        public void Redo()
        {
            if (mRedo.Count > 0)
            {
                UndoableCommand command = mRedo.Pop();
                command.Execute();
                mUndo.Push(command);
                OnChanged();
            }
        }

        /// <summary>Forgets all commands (when a project is closed).</summary>
        public void Clear()
        {
            mUndo.Clear();
            mRedo.Clear();
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
