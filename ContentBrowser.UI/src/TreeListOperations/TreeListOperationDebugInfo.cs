/*
 * Brackets a tree-list node walk with begin and end titles: the constructor and FinalizeOperation
 * each call WriteTitle with a width of 40, and Execute is called once per node in between.
 * WriteTitle computes the left padding that centres a title in that width; for example, "End
 * TreeListNodes Debug" has 23 characters, so (40 - 23) / 2 = 8.
 */
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations
{
    internal class TreeListOperationDebugInfo : TreeListOperation
    {
        #region Constructors

        public TreeListOperationDebugInfo()
        {
            this.WriteTitle("Begin TreeListNodes Debug", 40);
        }

        #endregion

        #region Overrides of TreeListOperation

        /// <summary>
        /// The cast yields null for any node that is not a ContentBrowserTreeListNode.
        /// </summary>
        public override void Execute(TreeListNode node)
        {
            ContentBrowserTreeListNode cbNode = node as ContentBrowserTreeListNode;
        }

        public override void FinalizeOperation()
        {
            base.FinalizeOperation();
            this.WriteTitle("End TreeListNodes Debug", 40);
        }

        private void WriteTitle(string title, int count)
        {
            // Integer division rounds the odd remainder down; a title longer than count makes the
            // result negative.
            int num = (count - title.Length) / 2;
        }

        #endregion
    }
}
