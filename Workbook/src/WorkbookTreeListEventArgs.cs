using System;
using Autodesk.Takeoff.Workbook.TreeList;

namespace Autodesk.Takeoff.Workbook
{
    /// <summary>
    /// The context about WorkbookTreeList event.
    /// </summary>
    public class WorkbookTreeListEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// The kernel's WorkbookTreeList object instance.
        /// </summary>
        private WorkbookTreeList mTreeList;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the WorkbookTreeListEventArgs class.
        /// </summary>
        /// <param name="treeList">The kernel's WorkbookTreeList object instance.</param>
        public WorkbookTreeListEventArgs(WorkbookTreeList treeList)
        {
            // Event data for a WorkbookTreeList event. It only carries the tree list given at
            // construction; null is stored as given, and the tree list cannot be replaced
            // afterwards.
            this.mTreeList = treeList;
        }

       #endregion

        #region Properties

        /// <summary>
        /// Gets the kernel's WorkbookTreeList object instance.
        /// </summary>
        public WorkbookTreeList TreeList
        {
            get { return this.mTreeList; }
        }
        #endregion
    }
}
