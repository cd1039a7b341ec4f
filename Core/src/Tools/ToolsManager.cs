using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// The tools of the viewer. A tool starts when its command runs: the contextual toolbar is told
    /// (ToolInitializing) and shows the tool's controls (UpdateUI), and the tool becomes the active
    /// one (ToolChanged). Each tool keeps the values the user gives in the toolbar while it is active.
    /// </summary>
    public class ToolsManager : IToolsManager
    {
        private readonly Dictionary<string, Dictionary<ContextualToolbarControlIdentify, object>> mValues = new Dictionary<string, Dictionary<ContextualToolbarControlIdentify, object>>();

        /// <summary>Creates the manager with no active tool.</summary>
        public ToolsManager()
        {
            ActiveTool = string.Empty;
        }

        /// <summary>The name of the active tool, such as SELECTTOOL; empty when none is active.</summary>
        public string ActiveTool { get; private set; }

        /// <summary>Raised when another tool became the active one.</summary>
        public event EventHandler ToolChanged;
        /// <summary>Raised when a tool starts, before it is the active one.</summary>
        public event EventHandler<ToolInitializingEventArgs> ToolInitializing;
        /// <summary>Raised when the active tool changes what the contextual toolbar shows.</summary>
        public event EventHandler<ToolbarFormat> UpdateUI;

        /// <summary>Starts the tool: the toolbar shows its layout with all its controls, and it becomes the active tool.</summary>
        public void ActivateTool(string tool)
        {
            if (ToolInitializing != null)
            {
                ToolInitializing(this, new ToolInitializingEventArgs(tool));
            }
            if (UpdateUI != null)
            {
                UpdateUI(this, new ToolbarFormat(ToolbarFormat.FormatIdentify.ShowAll, ContextualToolbarControlIdentify.Zoom, null));
            }
            ActiveTool = tool;
            if (ToolChanged != null)
            {
                ToolChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>The active tool keeps the value the user gave in the toolbar.</summary>
        public void ContextualToolbarValueChanged(ItemValueChangeEventArgs e)
        {
            if (ActiveTool.Length == 0)
            {
                return;
            }
            Dictionary<ContextualToolbarControlIdentify, object> values;
            if (!mValues.TryGetValue(ActiveTool, out values))
            {
                values = new Dictionary<ContextualToolbarControlIdentify, object>();
                mValues.Add(ActiveTool, values);
            }
            values[e.Identify] = e.Value;
        }

        /// <summary>The value of the control that the tool keeps; null when the user gave none.</summary>
        public object GetValue(string tool, ContextualToolbarControlIdentify identify)
        {
            Dictionary<ContextualToolbarControlIdentify, object> values;
            object value;
            return mValues.TryGetValue(tool, out values) && values.TryGetValue(identify, out value) ? value : null;
        }
    }
}
