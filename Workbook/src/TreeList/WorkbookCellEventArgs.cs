namespace Autodesk.Takeoff.Workbook.TreeList
{
	/// <summary>
	/// Base class for cell event args
	/// </summary>
	public class WorkbookCellEventArgs : WorkbookNodeEventArgs
	{
        #region Fields

        /// <summary>
        /// The column of the cell; the row comes from the node passed to the base class.
        /// </summary>
        WorkbookTreeListColumn mColumn;

        #endregion //Fields

        #region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="column">WorkbookTreeListColumn</param>
		/// <param name="node">WorkbookTreeListNode</param>
		public WorkbookCellEventArgs(WorkbookTreeListColumn column, WorkbookTreeListNode node)
			: base(node)
		{
			this.mColumn = column;
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
		/// Gets WorkbookTreeListColumn
		/// </summary>
		public WorkbookTreeListColumn Column
		{
			get
			{
				return mColumn;
			}
		}

        #endregion //Properties
	}
}
