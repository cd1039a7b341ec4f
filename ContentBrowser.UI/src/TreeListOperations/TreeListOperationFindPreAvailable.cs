/*
 * Finds the last node, in iteration order, before a given node whose section type is neither sheet
 * nor folder. Iteration stops once the given node is reached, and FinalizeOperation then publishes
 * the last candidate as FoundNode. FoundNode is null if no such node comes first.
 */
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations
{
    class TreeListOperationFindPreAvailable : TreeListOperation
    {
        /// <summary>
        /// mFindStart stays true until the cached node is met and then stops iteration.
        /// </summary>
        private ContentBrowserTreeListNode mCachedNode;
        private bool mFindStart;
        private ContentBrowserTreeListNode mFoundNode;
        private ContentBrowserTreeListNode mTempPreNode;
        public TreeListOperationFindPreAvailable(ContentBrowserTreeListNode node)
        {
            mCachedNode = node;
            mFindStart = true;
            mTempPreNode = null;
            mFoundNode = null;
        }

        public override void Execute(TreeListNode node)
        {
            ContentBrowserTreeListNode cbTreeListNode = node as ContentBrowserTreeListNode;
            if (cbTreeListNode != null)
            {
                // Iteration stops after reaching the cached node, so only nodes before
                // it are considered.
                if (node == mCachedNode)
                {
                    mFindStart = false;
                    return;
                }
                // The cached node itself is never recorded here, since it returns above.
                if (cbTreeListNode.SectionType != SectionType.Sheet &&
                 cbTreeListNode.SectionType != SectionType.Folder)
                {
                    // Overwritten on each match, so the last match before the cached node wins.
                    mTempPreNode = cbTreeListNode;
                }
            }
        }

        /// <summary>
        /// Asks the iterator to walk all nodes rather than only expanded ones.
        /// </summary>
        public override bool NeedsFullIteration
        {
            get
            {
                return true;
            }
        }

        public override bool CanContinueIteration(TreeListNode node)
        {
            if (!mFindStart)
            {
                return false;
            }
            return true;
        }

        public override void FinalizeOperation()
        {
            base.FinalizeOperation();
            // If the cached node is never met, this is the last matching node in the whole tree.
            mFoundNode = mTempPreNode;
        }

        public ContentBrowserTreeListNode FoundNode
        {
            get
            {
                return mFoundNode;
            }
        }
    }
}
