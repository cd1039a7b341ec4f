using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Management
{
    /// <summary>
    /// Commands whose enabled state is saved, changed and locked together, and recovered later (while a dialog
    /// takes over the window). Identifiers of commands that are not registered are left out.
    /// </summary>
    public class CommandsStateHelperCollection
    {
        private readonly ITakeoffCore mCore;
        private readonly Dictionary<ACommand, bool> mStates = new Dictionary<ACommand, bool>();

        /// <summary>Creates an empty collection of the core's commands.</summary>
        public CommandsStateHelperCollection(ITakeoffCore core)
        {
            mCore = core;
        }

        /// <summary>The number of commands held.</summary>
        public int Count
        {
            get { return mStates.Count; }
        }

        /// <summary>Holds the command with the identifier and saves its state.</summary>
        public void Add(string identifier)
        {
            ACommand command = mCore.GetCommandByIdentifier(identifier);
            if (command != null)
            {
                mStates[command] = command.Enabled;
            }
        }

        /// <summary>Saves the current state of every command held.</summary>
        public void SyncStates()
        {
            foreach (ACommand command in new List<ACommand>(mStates.Keys))
            {
                mStates[command] = command.Enabled;
            }
        }

        /// <summary>Enables or disables every command held.</summary>
        public void EnableCommands(bool enable)
        {
            foreach (ACommand command in mStates.Keys)
            {
                command.Enabled = enable;
            }
        }

        /// <summary>Locks or unlocks the state of every command held.</summary>
        public void LockCommands(bool locked)
        {
            foreach (ACommand command in mStates.Keys)
            {
                command.Locked = locked;
            }
        }

        /// <summary>Unlocks every command held and gives it back its saved state.</summary>
        public void Recover()
        {
            LockCommands(false);
            foreach (KeyValuePair<ACommand, bool> state in mStates)
            {
                state.Key.Enabled = state.Value;
            }
        }
    }
}
