using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Core.EntityCommand;
using DevExpress.XtraTreeList.ViewInfo;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations
{
    /// <summary>
    /// This operation will accumulate the nodes that hold takeoff entities
    /// </summary>
    class TreeListOperationAccumulatePublishVisitable : TreeListOperation
    {
        private Collection<TreeListNode> mActivatableNodes;

        /// <summary>
        /// Constructs a TreeListOperationAccumulatePublishVisitable
        /// </summary>
        public TreeListOperationAccumulatePublishVisitable()
        {
            mActivatableNodes = new Collection<TreeListNode>();
        }

        /// <summary>
        /// Override for execute
        /// </summary>
        /// <param name="node">The node that is to be executed</param>
        public override void Execute(TreeListNode node)
        {
            ContentBrowserTreeListNode contentBrowserNode = (node as ContentBrowserTreeListNode);

            if (null != contentBrowserNode)
            {
                // Only takeoff items, sheets and takeoff categories are collected, in the order
                // they are visited.
                if (contentBrowserNode.SectionType == SectionType.TakeoffItem || contentBrowserNode.SectionType == SectionType.Sheet || contentBrowserNode.SectionType == SectionType.TakeoffCategory)
                {
                    mActivatableNodes.Add(contentBrowserNode);
                }
            }
        }

        /// <summary>
        /// Override for NeedsVisitChildren
        /// </summary>
        /// <param name="node">The node</param>
        /// <returns>True, if it needs to visit children of a specific node</returns>
        public override bool NeedsVisitChildren(TreeListNode node)
        {
            // Every subtree is visited, so matching nodes are gathered at any depth, including
            // under parents that are not collected.
            return true;
        }

        /// <summary>
        /// The collection of Takeoff entity nodes
        /// </summary>
        public Collection<TreeListNode> ActivatableNodes
        {
            get
            {
                // The live collection is returned, so callers see and can change the nodes
                // gathered so far.
                return mActivatableNodes;
            }
        }
    }
}
