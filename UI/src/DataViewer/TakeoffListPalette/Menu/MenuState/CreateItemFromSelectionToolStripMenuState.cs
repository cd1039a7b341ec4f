/*
 * Menu state for the tool-strip form of create-item-from-selection; its enable check defers
 * entirely to the base class.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    class CreateItemFromSelectionToolStripMenuState : CreateItemFromSelectionMenuState
    {
        internal CreateItemFromSelectionToolStripMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }

        protected override bool GetEnableState()
        {
            return base.GetEnableState();
        }
    }
}
