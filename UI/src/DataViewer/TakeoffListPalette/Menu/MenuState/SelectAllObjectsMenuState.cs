/*
 * Menu states for a select-all-objects command. They are enabled only when exactly one entry is in
 * the selected collection and the focused entity is a takeoff object or item. The tool strip
 * variant defers to the same rule.
 */
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.UI.MenuState;

    internal class SelectAllObjectsMenuState : ANodeMenuState
    {
        internal SelectAllObjectsMenuState(ITakeoffSelectionSet selectionSet) : base(selectionSet)
        {
        }

        protected override bool GetEnableState()
        {
            ITakeoffEntity ent = mSelectionSet.FocusedEntity;
            // Requiring a count of exactly one means a multiple selection disables the entry, even
            // when the focused entity would qualify.
            if (ent != null && mSelectionSet.SelectedObservable.Count == 1)
            {
                if (ent is ITakeoffObject || ent is ITakeoffItem)
                {
                    return true;
                }
            }
            return false;
        }
    }

    internal class SelectAllObjectsToolStripMenuState : SelectAllObjectsMenuState
    {
        internal SelectAllObjectsToolStripMenuState(ITakeoffSelectionSet selectionSet) : base(selectionSet)
        {
        }

        protected override bool GetEnableState()
        {
            return base.GetEnableState();
        }
    }
}
