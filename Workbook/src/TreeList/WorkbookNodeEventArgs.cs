using System;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    /// <summary>
    /// Defines the data for WorkbookNode events.
    /// </summary>
    public class WorkbookNodeEventArgs : EventArgs
    {
        #region Fields

        private WorkbookTreeListNode mNode;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor for WorkbookNodeEventArgs.
        /// </summary>
        public WorkbookNodeEventArgs(WorkbookTreeListNode node)
        {
            // The node is stored as given; null is not rejected.
            mNode = node;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
		/// Gets node.
        /// </summary>
        public WorkbookTreeListNode Node
        {
            get
            {
                return mNode;
            }
        }

        #endregion Properties
    }
}
