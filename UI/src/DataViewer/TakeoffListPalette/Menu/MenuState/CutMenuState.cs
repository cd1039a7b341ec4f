/*
 * Shows the Cut item always, and enables it only while the selection set holds at least one
 * selected object.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    internal class CutMenuState : ANodeMenuState
    {
        internal CutMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }

        protected override bool GetVisibleState()
        {
            return true;
        }


        protected override bool GetEnableState()
        {
            // A count of zero disables the item.
            if (mSelectionSet.SelectedObservable.Count > 0)
                return true;

            return false;
        }
    }
}
