namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    /// <summary>
    /// The menu state of Display Options Menu Item.
    /// </summary>
    internal class DisplayOptionsMenuState : Autodesk.Takeoff.UI.MenuState.AMenuState
    {
        /// <summary>
        /// Get the visible state of menu.
        /// </summary>
        /// <returns>Visible state of menu.</returns>
        protected override bool GetVisibleState()
        {      
            // Display Options is always shown, enabled and unchecked, whatever the selection is.
            return true;
        }

        /// <summary>
        /// Get the enable state of menu.
        /// </summary>
        /// <returns>Enable state of menu.</returns>
        protected override bool GetEnableState()
        { 
            return true;
        }

        /// <summary>
        /// Get the check state of menu.
        /// </summary>
        /// <returns>Check state of menu.</returns>
        protected override bool GetCheckedState()
        {     
            // Never drawn as a check item.
            return false;
        }
    }
}
