using Autodesk.Takeoff.UI.MenuState;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    /// <summary>Show All Items is always shown and enabled, and never checked.</summary>
    internal class ShowAllItemsMenuState : AMenuState
    {
        protected override bool GetVisibleState()
        {
            return true;
        }

        protected override bool GetEnableState()
        {
            return true;
        }

        protected override bool GetCheckedState()
        {
            return false;
        }
    }
}
