using System;

namespace Autodesk.Takeoff.Workbook.TabControl
{
    /// <summary>
    /// Provides data for the WorkbookTabPage TextChanged event, which 
    /// indicates the page's name should change 
    /// </summary>
    public class PageNameChangedEventArgs : EventArgs
    {


        /// <summary>
        /// Initializes a new instance of the <see cref="PageNameChangedEventArgs"/> class.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="oldName">The old name.</param>
        /// <param name="newName">The new name.</param>
        public PageNameChangedEventArgs(WorkbookTabPage page, string oldName, string newName)
        {
            // The page and both names are stored as given, with no null check, so handlers may see
            // null values.
            this.mPage = page;
            this.mOldName = oldName;
            this.mNewName = newName;
            // A rename starts as allowed. A handler sets Cancel to true to reject it.
            this.mCancel = false;
        }

        private WorkbookTabPage mPage;
        private string mOldName;
        private string mNewName;
        private bool mCancel;

        /// <summary>
        /// Gets the page.
        /// </summary>
        /// <value>The page.</value>
        public WorkbookTabPage Page
        {
            get { return mPage;}
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PageNameChangedEventArgs"/> is cancel.
        /// </summary>
        /// <value><c>true</c> if cancel; otherwise, <c>false</c>.</value>
        public bool Cancel
        {
          get { return this.mCancel; }
          set { this.mCancel = value; }
        }

        /// <summary>
        /// Gets the name of the old.
        /// </summary>
        /// <value>The name of the old.</value>
        public string OldName
        {
            get { return this.mOldName; }
        }

      /// <summary>
        /// Gets the name of the new.
        /// </summary>
        /// <value>The name of the new.</value>
        public string NewName
        {
            get { return this.mNewName; }
        }

    }
}
