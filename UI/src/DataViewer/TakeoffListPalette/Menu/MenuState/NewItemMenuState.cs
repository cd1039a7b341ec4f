/*
 * Keeps this menu entry always visible and always enabled, whatever the selection set holds; the
 * selection set is only passed on to the base state.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    internal class NewItemMenuState : ANodeMenuState
    {
        internal NewItemMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }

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
