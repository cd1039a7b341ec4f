// Stand-in for the third-party UI library (DevExpress.XtraTreeList.Nodes.Operations): written from
// its callers in this repository, built on System.Windows.Forms.
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    /// <summary>
    /// An operation run on nodes by the iterator: Execute for each node in tree order, children only when
    /// NeedsVisitChildren says so, until CanContinueIteration says stop; then FinalizeOperation.
    /// </summary>
    public abstract class TreeListOperation
    {
        /// <summary>Runs the operation on a node.</summary>
        public abstract void Execute(TreeListNode node);

        /// <summary>Gets whether the node's children are visited; by default they are.</summary>
        public virtual bool NeedsVisitChildren(TreeListNode node)
        {
            return true;
        }

        /// <summary>Gets whether the iteration goes on to the node; by default it does.</summary>
        public virtual bool CanContinueIteration(TreeListNode node)
        {
            return true;
        }

        /// <summary>Gets whether collapsed nodes are visited too; by default they are.</summary>
        public virtual bool NeedsFullIteration
        {
            get { return true; }
        }

        /// <summary>Called once after the iteration.</summary>
        public virtual void FinalizeOperation()
        {
        }
    }

    /// <summary>Runs operations on the nodes of a tree list.</summary>
    public class TreeListNodesIterator
    {
        private readonly TreeList mTreeList;

        internal TreeListNodesIterator(TreeList treeList)
        {
            mTreeList = treeList;
        }

        /// <summary>Runs the operation on all nodes of the tree list.</summary>
        public void DoOperation(TreeListOperation operation)
        {
            DoLocalOperation(operation, mTreeList.Nodes);
        }

        /// <summary>Runs the operation on the nodes given and their children.</summary>
        public void DoLocalOperation(TreeListOperation operation, TreeListNodes nodes)
        {
            Visit(operation, nodes);
            operation.FinalizeOperation();
        }

        private static bool Visit(TreeListOperation operation, TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                if (!operation.CanContinueIteration(node)) return false;
                operation.Execute(node);
                if (node.HasChildren && (operation.NeedsFullIteration || node.Expanded) && operation.NeedsVisitChildren(node) && !Visit(operation, node.Nodes))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>Finds the width that fits a column's caption and the texts of all its nodes.</summary>
    public class TreeListOperationColumnBestWidth : TreeListOperation
    {
        private readonly TreeList mTreeList;
        private readonly TreeListColumn mColumn;

        /// <summary>Creates the operation for the column.</summary>
        public TreeListOperationColumnBestWidth(TreeList treeList, TreeListColumn column)
        {
            mTreeList = treeList;
            mColumn = column;
            BestWidth = TextRenderer.MeasureText(column.Caption, treeList.Appearance.HeaderPanel.Font).Width + 12;
        }

        /// <summary>Gets the width found.</summary>
        public int BestWidth { get; private set; }

        /// <summary>Widens the result to fit the node's text.</summary>
        public override void Execute(TreeListNode node)
        {
            BestWidth = Math.Max(BestWidth, mTreeList.CalcCellBestWidth(node, mColumn));
        }
    }
}
