namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.EventArg
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Takeoff.Common.Interfaces;

    /// <summary>
    /// Drag drop assignment EventArgs.
    /// </summary>
    public class DragDropAssignmentEventArgs : EventArgs
    {
        /// <summary>
        /// The item of assignment to.
        /// </summary>
        private ITakeoffItem mCatalogItem;

        /// <summary>
        /// The items of assignment from.
        /// </summary>
        private IList<ITakeoffItem> mModelItems = new List<ITakeoffItem>();

        /// <summary>
        /// Initializes a new instance of the DragDropAssignmentEventArgs class.
        /// </summary>
        /// <param name="modelItems">The nodes of assignment from.</param>
        /// <param name="catalogItem">The node of assignment to.</param>
        public DragDropAssignmentEventArgs(IList<ITakeoffItem> modelItems, ITakeoffItem catalogItem)
        {
            // A null list becomes an empty one, so ModelItems is never null; a list that is passed
            // in is kept as given.
            if (modelItems != null)
            {
                this.mModelItems = modelItems;
            }

            // The target item may be null.
            this.mCatalogItem = catalogItem;
        }

        #region properties.

        /// <summary>
        /// Gets the nodes of assignment from.
        /// </summary>
        public IList<ITakeoffItem> ModelItems
        {
            get
            {
                return this.mModelItems;
            }
        }

        /// <summary>
        /// Gets the node of assignment to.
        /// </summary>
        public ITakeoffItem CatalogItem
        {
            get
            {
                return this.mCatalogItem;
            }
        }
        #endregion
    }
}
