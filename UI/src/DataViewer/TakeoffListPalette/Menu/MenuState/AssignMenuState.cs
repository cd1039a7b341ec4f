using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.UI.MenuState;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    /// <summary>
    /// Enable/Visible state for Assign/Delete item
    /// </summary>
    internal class AssignMenuState : ANodeMenuState
    {
        #region Override Methods
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="selectionSet"></param>
        internal AssignMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }
        /// <summary>
        /// Get the visible state of the menu item
        /// </summary>
        /// <returns>true - visible</returns>
        protected override bool GetVisibleState()
        {
            return true;
        }

        /// <summary>
        /// Get the enable state of the menu item. 
        /// </summary>
        /// <returns>enable falg: true - enable; false - disable</returns>
        protected override bool GetEnableState()
        {
            // Enabled only when the selection is non-empty and every selected entity is a model
            // takeoff item; one non-item or non-model entity disables it.
            ReadOnlyCollection<ITakeoffEntity> entities = mSelectionSet.SelectedEntity;
            // An empty selection disables the item rather than passing the loop vacuously.
            if (entities.Count == 0)
            {
                return false;
            }

            foreach (ITakeoffEntity entity in entities)
            {
                ITakeoffItem item = entity as ITakeoffItem;
                // Entities that are not ITakeoffItem count as failures, so a mixed selection
                // disables the item.
                if (item == null || item.IsModelTakeoff == false)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion    
    }
}
