using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    /// <summary>
    /// Unassign is enabled when a selected item holds assigned objects or a selected object was assigned.
    /// </summary>
    internal class UnassignMenuState : ANodeMenuState
    {
        internal UnassignMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }

        protected override bool GetEnableState()
        {
            foreach (ITakeoffEntity entity in mSelectionSet.SelectedEntity)
            {
                ITakeoffItem item = entity as ITakeoffItem;
                ITakeoffObject obj = entity as ITakeoffObject;
                if ((item != null && item.Assigned) || (obj != null && obj.AssignmentHistory.Count > 0))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
