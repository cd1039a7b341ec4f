/*
 * Menu state for a duplicate command. It is always visible and never checked, and it is enabled
 * only when at least one entity is selected and none of the selected entities is locked.
 */
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.UI.MenuState;

    internal class DuplicateMenuState : ANodeMenuState
    {
        internal DuplicateMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }

        protected override bool GetVisibleState()
        {
            return true;
        }

        protected override bool GetEnableState()
        {
            var ents = mSelectionSet.SelectedEntity;
            if (ents.Count == 0)
            {
                return false;
            }
            // One locked entity disables the command for the whole selection. For example, three
            // selected entities with one locked gives false.
            foreach (var item in ents)
            {
                if (item.Locked)
                {
                    return false;
                }
            }
            return true;
        }

        protected override bool GetCheckedState()
        {
            return false;
        }
    }
}
