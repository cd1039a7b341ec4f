using System.Windows.Forms;
using Autodesk.Takeoff.Workbook.TreeList;

namespace Autodesk.Takeoff.Workbook
{
    /// <summary>
    /// Extends MouseEventArgs to handle WorkbookTreeListNode
    /// </summary>
    public class TreeNodeMouseDoubleClickEventArgs : MouseEventArgs
    {
        /// <summary>
        /// Current WorkbookTreeListNode
        /// </summary>
        private WorkbookTreeListNode mNode;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="node">Current node</param>
        /// <param name="mouseArgs">Mouse Args</param>
        public TreeNodeMouseDoubleClickEventArgs(WorkbookTreeListNode node, MouseEventArgs mouseArgs)
            : base(mouseArgs.Button, mouseArgs.Clicks, mouseArgs.X, mouseArgs.Y, mouseArgs.Delta)
        {
            // The node may be null when the click was not on a node; it is stored as given.
            mNode = node;
        }

        /// <summary>
        /// Gets or sets current WorkbookTreeListNode
        /// </summary>
        public WorkbookTreeListNode Node
        {
            get { return mNode; }
            // The setter lets a handler replace the node after construction; the mouse data copied
            // from mouseArgs stays unchanged.
            set { mNode = value; }
        }
    }
}
