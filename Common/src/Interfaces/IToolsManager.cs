using System;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// The tools of the viewer: which one is active, and the options each shows in the contextual
    /// toolbar and takes from it.
    /// </summary>
    public interface IToolsManager
    {
        /// <summary>The name of the active tool, such as SELECTTOOL; empty when none is active.</summary>
        string ActiveTool { get; }

        /// <summary>Raised when another tool became the active one.</summary>
        event EventHandler ToolChanged;
        /// <summary>Raised when a tool starts, before it is the active one: the toolbar shows its layout.</summary>
        event EventHandler<ToolInitializingEventArgs> ToolInitializing;
        /// <summary>Raised when the active tool changes what the contextual toolbar shows.</summary>
        event EventHandler<ToolbarFormat> UpdateUI;

        /// <summary>Gives the active tool a value the user gave in the contextual toolbar.</summary>
        void ContextualToolbarValueChanged(ItemValueChangeEventArgs e);
    }

    /// <summary>Data of a tool starting: its name.</summary>
    public class ToolInitializingEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public ToolInitializingEventArgs(string identify)
        {
            Identify = identify;
        }

        /// <summary>The name of the tool.</summary>
        public string Identify { get; private set; }
    }
}
