/*
 * Walks the tree list to find the first node at or after a given node whose section type is
 * neither Markup nor Architecture. Execute arms the search when it reaches the cached node,
 * records the first qualifying node from then on, and CanContinueIteration stops the walk as soon
 * as a node has been recorded. FoundNode is read after the walk and stays null if nothing
 * qualified.
 */
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations
{
    internal class TreeListOperationFindNextAvailable : TreeListOperation
    {
        #region Fields

        private ContentBrowserTreeListNode mCachedNode;
        private bool mFindStart;
        private ContentBrowserTreeListNode mFoundNode;

        #endregion

        #region Constructors

        /// <summary>
        /// The node passed in marks where the search begins; nodes visited before it are ignored.
        /// </summary>
        public TreeListOperationFindNextAvailable(ContentBrowserTreeListNode node)
            : base()
        {
            mCachedNode = node;
            mFindStart = false;
            mFoundNode = null;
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
                // The start node itself is tested in the same call, so it can be the result if its
                // section type qualifies. A node that is not a ContentBrowserTreeListNode is
                // skipped even when it matches the cached node, which means the search never
                // starts.
                if (node == mCachedNode)
                {
                    mFindStart = true;
                }

                if (mFindStart)
                {
                    // Example: visiting Markup, then the start node (Architecture), then a node of
                    // another section type returns that third node.
                    if (cbNode.SectionType != SectionType.Markup && cbNode.SectionType != SectionType.Architecture)
                    {
                        mFoundNode = cbNode;
                    }
                }
            }
        }
        #endregion

        #region Properties
        public override bool NeedsFullIteration
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns false once a match is recorded, which ends the walk with the first match rather
        /// than the last.
        /// </summary>
        public override bool CanContinueIteration(TreeListNode node)
        {
            if (mFoundNode != null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public ContentBrowserTreeListNode FoundNode
        {
            get { return mFoundNode; }
        }
        #endregion
    }

}
