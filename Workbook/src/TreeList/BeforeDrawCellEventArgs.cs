namespace Autodesk.Takeoff.Workbook.TreeList
{
    /// <summary>
    /// Raised before a workbook cell is painted. Listeners decide whether the cell shows its
    /// colour image, its override flag, the partial-selection fill and which tooltip it gives.
    /// </summary>
    public class BeforeDrawCellEventArgs : WorkbookCellEventArgs
    {
        #region Fields

        private bool mIsHot;
        private bool mShowImage;
        private bool mShowFlag;
        private bool mShowPartialSelected;
        private string mToolTip = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="column">The cell's column.</param>
        /// <param name="node">The cell's node.</param>
        /// <param name="hot">True when the mouse is over the cell.</param>
        public BeforeDrawCellEventArgs(WorkbookTreeListColumn column, WorkbookTreeListNode node, bool hot)
            : base(column, node)
        {
            mIsHot = hot;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the mouse is over the cell.
        /// </summary>
        public bool IsHot
        {
            get { return mIsHot; }
        }

        /// <summary>
        /// Gets or sets whether the colour image is drawn.
        /// </summary>
        public bool ShowImage
        {
            get { return mShowImage; }
            set { mShowImage = value; }
        }

        /// <summary>
        /// Gets or sets whether the override flag is drawn.
        /// </summary>
        public bool ShowFlag
        {
            get { return mShowFlag; }
            set { mShowFlag = value; }
        }

        /// <summary>
        /// Gets or sets whether the cell is filled as partly selected.
        /// </summary>
        public bool ShowPartialSelected
        {
            get { return mShowPartialSelected; }
            set { mShowPartialSelected = value; }
        }

        /// <summary>
        /// Gets or sets the tooltip of a flagged hot cell.
        /// </summary>
        public string ToolTip
        {
            get { return mToolTip; }
            set { mToolTip = value; }
        }

        #endregion
    }
}
