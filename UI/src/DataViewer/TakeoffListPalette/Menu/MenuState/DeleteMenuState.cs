using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    /// <summary>Delete is enabled when something is selected and none of it is locked.</summary>
    internal class DeleteMenuState : ANodeMenuState
    {
        internal DeleteMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }

        protected override bool GetEnableState()
        {
            // An empty selection disables Delete.
            if (mSelectionSet.SelectedEntity.Count == 0)
            {
                return false;
            }
            foreach (ITakeoffEntity entity in mSelectionSet.SelectedEntity)
            {
                // One locked entity disables Delete for the whole selection.
                if (entity.Locked)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
