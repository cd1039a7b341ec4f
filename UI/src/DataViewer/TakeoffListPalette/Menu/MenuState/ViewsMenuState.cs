/*
 * Enables the views item only when the focused entity is a takeoff object and exactly one
 * observable is selected; any other focus or a multiple selection disables it.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    class ViewsMenuState : ANodeMenuState
    {
        internal ViewsMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }

        protected override bool GetEnableState()
        {
            ITakeoffObject takeoffObj = mSelectionSet.FocusedEntity as ITakeoffObject;
            if (takeoffObj != null && mSelectionSet.SelectedObservable.Count == 1)
            {
                return true;
            }

            return false;
        }
    }
}
