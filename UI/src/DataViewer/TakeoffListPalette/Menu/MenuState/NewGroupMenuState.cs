/*
 * Makes its node menu item always visible and always enabled, whatever the selection, by returning
 * true from both state checks.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{

    class NewGroupMenuState : ANodeMenuState
    {
        internal NewGroupMenuState(ITakeoffSelectionSet selectionSet) : base(selectionSet)
        { }

        protected override bool GetVisibleState()
        {
            return true;
        }

        protected override bool GetEnableState()
        {
            return true;
        }
    }
}
