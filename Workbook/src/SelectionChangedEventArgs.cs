using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Workbook.TreeList;

/***************************************
 * File: SelectionChangedEventArgs.cs
 * WorkbookTreeList select event argument.
 * 
***************************************/
namespace Autodesk.Takeoff.Workbook
{
    /// <summary>
    /// Event Args for SelectionChange event.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        #region Fields
        private WorkbookTreeList mTreeList;
        private IList<WorkbookTreeListNode> mNodes;
        #endregion

        public SelectionChangedEventArgs(WorkbookTreeList treeList, IList<WorkbookTreeListNode> nodes)
        {
            // The list is kept by reference, not copied, so later changes to it show through
            // Nodes.
            this.mNodes = nodes;
            this.mTreeList = treeList;
        }

        #region Public Method
        /// <summary>
        /// Get Focused TreeList.
        /// </summary>
        public WorkbookTreeList TreeList
        {
            get { return mTreeList; }
        }

        /// <summary>
        /// Get selected nodes.
        /// </summary>
        public IList<WorkbookTreeListNode> Nodes
        {
            get { return mNodes; }
        }
        #endregion
    }
}
