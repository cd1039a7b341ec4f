using System;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    /// <summary>
    /// Defines the data for Column events.
    /// </summary>
    public class WorkbookColumnEventArgs : EventArgs
    {
		#region Fields
		private WorkbookTreeListColumn mColumn;
        #endregion Fields

		#region Constructor

        /// <summary>
        /// Constructor for WorkbookColumnEventArgs.
        /// </summary>
		public WorkbookColumnEventArgs(WorkbookTreeListColumn column)
		{
			// The column is stored as given and cannot be replaced later.
			mColumn = column;
		}
		#endregion Constructor

		#region Properties
		/// <summary>
		/// Gets the column.
		/// </summary>
		public WorkbookTreeListColumn Column
		{
			get
			{
				return this.mColumn;
			}
        }
        #endregion Properties
    }
}
