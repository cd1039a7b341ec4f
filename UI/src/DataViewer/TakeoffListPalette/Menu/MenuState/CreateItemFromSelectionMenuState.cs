using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    /// <summary>
    /// Create Item from Selection is enabled when only objects are selected, all of one type and none locked.
    /// </summary>
    internal class CreateItemFromSelectionMenuState : ANodeMenuState
    {
        internal CreateItemFromSelectionMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }

        protected override bool GetEnableState()
        {
            if (mSelectionSet.SelectedEntity.Count == 0)
            {
                return false;
            }
            foreach (ITakeoffEntity entity in mSelectionSet.SelectedEntity)
            {
                if (!(entity is ITakeoffObject) || entity.Locked || entity.GetType() != mSelectionSet.SelectedEntity[0].GetType())
                {
                    return false;
                }
            }
            return true;
        }
    }
}
