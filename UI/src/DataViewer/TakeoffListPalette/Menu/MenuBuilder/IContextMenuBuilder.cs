using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuBuilder
{
    /// <summary>
    /// Builder interface for building different context menu for takeoff list palette
    /// </summary>
    internal interface IContextMenuBuilder
    {
        /// <summary>
        /// Build the context menu for a different type node
        /// </summary>
        /// <returns>A menu eligible for context menu popupping up</returns>
        TakeoffContextMenuStrip BuildMenu();
    }
}
