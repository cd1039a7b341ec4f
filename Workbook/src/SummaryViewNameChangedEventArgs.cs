using Autodesk.Takeoff.Workbook.TreeList;

namespace Autodesk.Takeoff.Workbook
{
	/// <summary>
	/// Defines the data for the EC WorkbookSummaryViewNameChanged event.
	/// </summary>
	public class SummaryViewNameChangedEventArgs : System.EventArgs
	{
		#region Fields
		private WorkbookTreeList mSummaryViewTreeList;
		private string mNewName;
		private bool mCancel;
		#endregion Fields

		/// <summary>
		/// Constructor for SummaryViewNameChangedEventArgs.
		/// </summary>
        /// <param name="summaryViewTreeList">WorkbookTreeList that has Summary View Header name changed.</param>
        /// <param name="newName">New name of SummaryView.</param>
		public SummaryViewNameChangedEventArgs(WorkbookTreeList summaryViewTreeList, string newName)
		{
			this.mSummaryViewTreeList = summaryViewTreeList;
			this.mNewName = newName;
			// Starts uncancelled; any handler can set Cancel, and the last value set is the one
			// seen after the event is raised.
			this.mCancel = false;
		}

		#region Properties

		/// <summary>
		/// Gets/ sets WorkbookTreeList that has Summary View Header name changed.
		/// </summary>
		public WorkbookTreeList SummaryViewTreeList
		{
			get
			{
				return this.mSummaryViewTreeList;
			}
			set
			{
				this.mSummaryViewTreeList = value;
			}
		}

		/// <summary>
		/// Gets  new name of SummaryView.
		/// </summary>
		public string NewName
		{
			get
			{
				return this.mNewName;
			}
			// Handlers may replace the proposed name before it is applied.
			set
			{
				this.mNewName = value;
			}
		}

		/// <summary>
		/// Gets/sets cancel flag.
		/// When Cancel is true, after the event was fired, the controller will not apply the new SummaryView name.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return this.mCancel;
			}
			set
			{
				this.mCancel = value;
			}
		}
		#endregion Properties
	}
}
