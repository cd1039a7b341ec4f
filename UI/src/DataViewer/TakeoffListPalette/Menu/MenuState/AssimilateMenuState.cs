/*
 * Enables Assimilate All Assigned Items by walking the open project's entity tree depth-first from
 * its root. The walk stops at the first assigned item it finds.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    /// <summary>Assimilate All Assigned Items is enabled when an item of the open project holds assigned objects.</summary>
    internal class AssimilateMenuState : ANodeMenuState
    {
        private ITakeoffCore mTakeoffCore;

        internal AssimilateMenuState(ITakeoffCore takeoffCore, ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
            mTakeoffCore = takeoffCore;
        }

        protected override bool GetEnableState()
        {
            ITakeoffInstance instance = mTakeoffCore.TakeoffInstance;
            // With no active project, && stops here, so RootEntity is never read and the item is
            // disabled.
            return instance.ActiveProject != null && HoldsAssignedItem(instance.ActiveProject.EntityProcessor.RootEntity);
        }

        private static bool HoldsAssignedItem(ITakeoffEntity entity)
        {
            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null)
            {
                // An item decides the answer for its own branch, and its children are not
                // searched.
                return item.Assigned;
            }
            foreach (ITakeoffEntity child in entity.Children)
            {
                if (HoldsAssignedItem(child))
                {
                    return true;
                }
            }
            // An entity that is not an item and has no children, or none that lead to an assigned
            // item, gives false.
            return false;
        }
    }
}
