using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations
{
    /// <summary>
    /// Finds the first node whose Tag is an ISection with an Href equal to the one given; the
    /// result is readable through FoundSection after FinalizeOperation.
    /// </summary>
    public class TreeListOperationFindSection : TreeListOperation
    {
        #region Fields

        private string mHref;
        private ContentBrowserTreeListNode mFoundNode = null;
        private ContentBrowserTreeListNode mTempFoundNode = null;


        #endregion

        #region Constructors

        public TreeListOperationFindSection(string href)
        {
            mFoundNode = null;
            mTempFoundNode = null;
            mHref = href;
        }

        #endregion

        #region Overrides of TreeListOperation
        /// <summary>
        /// Executes the current operation with the specified node.
        /// </summary>
        /// <param name="node">A <see cref="TreeListNode"/> object to perform the operation.</param>
        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            ContentBrowserTreeListNode cbNode = node as ContentBrowserTreeListNode;
            if (cbNode != null)
            {
                ISection s = cbNode.Tag as ISection; 
                // Href uses ordinal string equality; a null href matches only sections whose Href
                // is null.
                if (s != null && s.Href == mHref)
                {
                    mTempFoundNode = cbNode;
                    return;
                }
            }
        }

        public override bool CanContinueIteration(TreeListNode node)
        {
            // Iteration stops at the first match, so duplicate Hrefs resolve to whichever node is
            // visited first.
            if (mTempFoundNode != null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// This method is called after the operation has been completed for each node.
        /// </summary>
        public override void FinalizeOperation()
        {
            base.FinalizeOperation();
            // The result is published only on finalization; before that, FoundSection keeps the
            // previous run's value, null on a fresh instance.
            mFoundNode = mTempFoundNode;
            mTempFoundNode = null;
        }

        /// <summary>
        /// a method which indicates if all of the node's child nodes need to be operated too or not.
        /// </summary>
        public override bool NeedsVisitChildren(TreeListNode node)
        {
            return true;
        }

        #endregion

        #region Properties

        public ContentBrowserTreeListNode FoundSection
        {
            get { return mFoundNode; }
        }

        #endregion
    }
}
