using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Workbook.Header;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Workbook
{
    /// <summary>
    /// EventArgs for BeforeExpan
    /// </summary>
    public class BeforeExpandEventArgs : EventArgs
    {
        private TreeList.WorkbookTreeListNode mNode;
        /// <summary>
        /// Handlers may set this to false to stop the expansion; the node itself cannot be
        /// replaced.
        /// </summary>
        private Boolean mCanExpand;
        private TreeListType mTreeListType;

        /// <summary>
        /// The constructor method.
        /// </summary>
        /// <param name="node">action node.</param>
        /// <param name="canExpand">allow expand action.</param>
        /// <param name="treeListType">current tree list type.</param>
        public BeforeExpandEventArgs(TreeList.WorkbookTreeListNode node, Boolean canExpand, TreeListType treeListType)
        {
            this.mNode = node;
            this.mCanExpand = canExpand;
            this.mTreeListType = treeListType;
        }

        /// <summary>
        /// Gets the action node
        /// </summary>
        public TreeList.WorkbookTreeListNode Node
        {
            get { return mNode; }
        }

        /// <summary>
        /// Gets or Sets a flag to indicate [the node can be expand or not]
        /// </summary>
        public Boolean CanExpand
        {
            get { return mCanExpand; }
            set { mCanExpand = value; }
        }

        /// <summary>
        /// Gets -or- Sets current tree list type.
        /// </summary>
        public TreeListType TreeListType
        {
            get
            {
                return this.mTreeListType;
            }
            set
            {
                this.mTreeListType = value;
            }
        }
    }
}
