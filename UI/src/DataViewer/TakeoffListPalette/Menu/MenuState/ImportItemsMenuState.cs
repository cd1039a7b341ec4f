/*
 * Menu state for importing items that is always visible and enabled and never checked, whatever
 * the selection or project.
 */
using Autodesk.Takeoff.UI.MenuState;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    class ImportItemsMenuState : AMenuState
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
