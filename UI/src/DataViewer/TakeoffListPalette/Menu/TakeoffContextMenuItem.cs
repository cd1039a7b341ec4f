using System.Windows.Forms;
using Autodesk.Takeoff.UI.MenuState;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu
{
    /// <summary>
    /// Context menu item that carries a command string and takes its enabled, visible and checked
    /// states from an AMenuState.
    /// </summary>
    internal class TakeoffContextMenuItem : ToolStripMenuItem
    {
        #region Private Field
        /// <summary>
        /// command which will be excuted when the menu item is clicked
        /// </summary>
        private string mCommand;

        /// <summary>
        /// MenuState of the menu item
        /// </summary>
        private AMenuState mMenuState;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="menuState"></param>
        /// <param name="command"></param>
        internal TakeoffContextMenuItem(AMenuState menuState, string command)
            : this(menuState, command, string.Empty)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="menuState"></param>
        /// <param name="command"></param>
        /// <param name="text"></param>
        internal TakeoffContextMenuItem(AMenuState menuState, string command, string text)
        {
            mCommand = command;
            // The text doubles as the item name, so the two-argument constructor gives an empty
            // name and text.
            Name = text;
            mMenuState = menuState;
            Text = text;
        }
        #endregion

        #region Methods
        /// <summary>
        /// determine if the item is enabled
        /// </summary>
        /// <returns></returns>
        public bool SetEnableState()
        {
            // Each Set method copies one state from the menu state onto the item and returns it,
            // so callers can refresh states just before the menu opens and act on the result.
            bool enable = mMenuState.Enable;
            Enabled = enable;
            return enable;
        }

        /// <summary>
        /// Set visible state
        /// </summary>
        /// <returns></returns>
        public bool SetVisibleState()
        {
            bool visible = mMenuState.Visible;
            Visible = visible;
            return visible;
        }

        /// <summary>
        /// Set the checked state
        /// </summary>
        /// <returns></returns>
        public bool SetCheckedState()
        {
            bool check = mMenuState.Checked;
            Checked = check;
            return check;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the command to be executed
        /// </summary>
        public string Command
        {
            get { return mCommand; }
        }
        #endregion
    }
}
