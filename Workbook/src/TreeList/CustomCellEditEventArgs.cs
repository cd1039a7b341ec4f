using DevExpress.XtraEditors.Repository;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    /// <summary>
    /// Raised when the focused cell asks for its in-place editor; carries the editor the column
    /// offers.
    /// </summary>
    public class CustomCellEditEventArgs : WorkbookCellEventArgs
    {
        private RepositoryItem mRepositoryItem;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="column">The focused column.</param>
        /// <param name="node">The focused node.</param>
        /// <param name="repositoryItem">The editor of the cell.</param>
        public CustomCellEditEventArgs(WorkbookTreeListColumn column, WorkbookTreeListNode node, RepositoryItem repositoryItem)
            : base(column, node)
        {
            mRepositoryItem = repositoryItem;
        }

        /// <summary>
        /// Gets the editor of the cell.
        /// </summary>
        public RepositoryItem RepositoryItem
        {
            get { return mRepositoryItem; }
        }
    }
}
