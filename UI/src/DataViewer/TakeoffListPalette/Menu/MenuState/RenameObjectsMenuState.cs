namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    using Autodesk.Takeoff.Common.Interfaces;

    /// <summary>
    /// The menu state of Rename Menu Item.
    /// </summary>
    internal class RenameObjectsMenuState : ANodeMenuState
    {
        /// <summary>
        /// initialize a new instance of RenameObjectsMenuState class.
        /// </summary>
        /// <param name="selectionSet">Selction set.</param>
        internal RenameObjectsMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }

        /// <summary>
        /// Get the visible state of menu.
        /// </summary>
        /// <returns>Visible state of menu.</returns>
        protected override bool GetVisibleState()
        {
            return true;
        }

        /// <summary>
        /// Get the enable state of menu.
        /// </summary>
        /// <returns>Enable state of menu.</returns>
        protected override bool GetEnableState()
        {
            // Rename is enabled for exactly one selected item or group; several selected entities,
            // or one takeoff object, leave it disabled while it stays visible.
            System.Collections.ObjectModel.ReadOnlyCollection<ITakeoffEntity> selectedEntityCollection = this.mSelectionSet.SelectedEntity;
            if (selectedEntityCollection.Count == 1)
            {
                if (selectedEntityCollection[0] is ITakeoffItem || selectedEntityCollection[0] is ITakeoffGroup)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
