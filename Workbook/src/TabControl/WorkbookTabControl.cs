/*
 * Wraps a DevExpress tab control whose own tab header is hidden, and shows the pages through a
 * separate header panel grouped with a pagination control and a horizontal scroll bar. Methods
 * that add, insert, remove, move, dim, light or rename a page call TabChanged on the header panel
 * after the change, and so does every resize. A selection change on the inner control updates the
 * Selected flags on the old and new pages, syncs the scroll bar to the new page's stored position,
 * notifies the header panel and then re-raises SelectedPageChanged. The scroll bar is shared, but
 * each page keeps its own ScrollBarValue: user scrolling writes it and selection reads it back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Autodesk.Takeoff.Workbook.Header;

namespace Autodesk.Takeoff.Workbook.TabControl
{
    public class WorkbookTabControl : UserControl
    {
        #region Fields
        private WorkbookPaginationControl mWorkbookPaginationControl;
        private DevExpress.XtraEditors.HScrollBar mHScrollBar;
        private XtraTabControl mTabControl;
        private WorkbookTabHeaderPanel mPageHeaderPanel;
        private Panel mGroupPanel;
        #endregion

        #region Constructors
        /// <summary>
        /// Owner can only be set after InitializeComponent, because the header panel is created
        /// there. Hiding the built-in header leaves the header panel as the only tab strip.
        /// </summary>
        public WorkbookTabControl()
        {
            InitializeComponent();
            mPageHeaderPanel.Owner = this;
            mTabControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            mTabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;            
        }
        #endregion
       
        #region Events
        /// <summary>
        /// All three events are raised with the inner XtraTabControl as sender, not this control.
        /// </summary>
        public event TabPageChangedEventHandler SelectedPageChanged;
        public event EventHandler<PageNameChangedEventArgs> PageNameChanged;
        public event EventHandler<PageNameChangedEventArgs> PageNameChanging;
        #endregion

        #region Public Methods
        /// <summary>
        /// Add new tab page with passed page, passed page should not be null
        /// </summary>
        /// <param name="page"></param>
        public void AddPage(WorkbookTabPage page)
        {
            if (page == null)
                return;
            mTabControl.TabPages.Add(page);
            mPageHeaderPanel.TabChanged();
        }

        /// <summary>
        /// Insert new tab page with passed page at given position, passed page should not be null
        /// </summary>
        /// <param name="position"></param>
        /// <param name="page"></param>
        public void InsertPage(int position, WorkbookTabPage page)
        {
            if (page == null)
                return;
            // Out-of-range positions are clamped rather than rejected. With 3 pages, -2 becomes 0,
            // and 7 becomes 3, which appends at the end.
            if (position < 0)
                position = 0;
            if (position > mTabControl.TabPages.Count)
                position = mTabControl.TabPages.Count;
            mTabControl.TabPages.Insert(position, page);
            mPageHeaderPanel.TabChanged();
        }

        /// <summary>
        /// Remove passed page if possible
        /// </summary>
        /// <param name="page"></param>
        public void RemovePage(WorkbookTabPage page)
        {
            // The Contains check turns removing a foreign page into a no-op, and the header
            // refresh is skipped.
            if (page == null || !(mTabControl.TabPages.Contains(page)))
                return;
            mTabControl.TabPages.Remove(page);
            mPageHeaderPanel.TabChanged();
        }

        /// <summary>
        /// move page to index position
        /// </summary>
        /// <param name="destIndex"></param>
        /// <param name="sourcePage"></param>
        public void MovePage(int destIndex, WorkbookTabPage sourcePage)
        {
            // The lower bound clamps like InsertPage. The upper bound is Count, not Count - 1, so
            // with 4 pages a destIndex of 9 becomes 4 and is handed to TabPages.Move as is.
            if (destIndex < 0)
                destIndex = 0;
            else if (destIndex >= mTabControl.TabPages.Count)
                destIndex = mTabControl.TabPages.Count;
           
            mTabControl.TabPages.Move(destIndex, sourcePage);
            mPageHeaderPanel.TabChanged();
        }

        /// <summary>
        /// move source page to the position of the destPage
        /// </summary>
        /// <param name="destPage"></param>
        /// <param name="sourcePage"></param>
        public void MovePage(WorkbookTabPage destPage, WorkbookTabPage sourcePage)
        {
            if (sourcePage == null || destPage == null)
                return;

            // IndexOf gives -1 when destPage is not in the collection, and the overload above
            // turns -1 into 0, so the source page moves to the front.
            int destIndex = mTabControl.TabPages.IndexOf(destPage);

            MovePage(destIndex, sourcePage);
        }

        /// <summary>
        /// Dim given tab page
        /// </summary>
        /// <param name="page"></param>
        public void DimPage(WorkbookTabPage page)
        {
            if (page == null)
                return;

            page.Dimmed = true;
            // Dimming the selected page moves the selection to index 0, which runs the selection
            // handler below. If the dimmed page is itself at index 0, it stays selected.
            if (mTabControl.SelectedTabPage == page)
                mTabControl.SelectedTabPageIndex = 0;
            mPageHeaderPanel.TabChanged();
        }

        /// <summary>
        /// Light given tab page
        /// </summary>
        /// <param name="page"></param>
        public void LightPage(WorkbookTabPage page)
        {
            if (page == null)
                return;
            page.Dimmed = false;
            mPageHeaderPanel.TabChanged();
        }

        /// <summary>
        /// Get the index of the workbook page
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public int GetPageIndex(WorkbookTabPage page)
        {
            // A null page yields 0, the same as the first page, while a page that is not in the
            // collection yields -1 from IndexOf.
            if (page == null)
                return 0;
            return mTabControl.TabPages.IndexOf(page);
        }

        /// <summary>
        /// update the caption of the tab page with the given new name
        /// </summary>
        /// <param name="page"></param>
        /// <param name="newPageName"></param>
        public void UpdatePageName(WorkbookTabPage page, string newPageName)
        {
            // A null or empty name changes nothing and skips the refresh. A null page with a valid
            // name still refreshes the header panel.
            if (string.IsNullOrEmpty(newPageName))
                return;
            if (page != null)
                page.Caption = newPageName;
            mPageHeaderPanel.TabChanged();
        }

        /// <summary>
        /// Update scroll bar maximum
        /// </summary>
        /// <param name="newMaximum"></param>
        public void UpdateScrollBarMaximum(int newMaximum)
        {
            if (mHScrollBar.Maximum != newMaximum)
                mHScrollBar.Maximum = newMaximum;
        }

        /// <summary>
        /// Update scroll bar width
        /// </summary>
        /// <param name="barWidth"></param>
        public void UpdateScrollBarWidth(int barWidth)
        {
            mHScrollBar.Width = barWidth;
        }

        /// <summary>
        /// Update the scroll bar
        /// </summary>
        /// <param name="wbPage"></param>
        public void UpdateScrollBarValue(WorkbookTabPage wbPage)
        {            
            if (wbPage != null)
            {
                // Copies the page's saved position onto the shared bar. A null page leaves the bar
                // where it is.
                if (mHScrollBar.Value != wbPage.ScrollBarValue)
                    mHScrollBar.Value = wbPage.ScrollBarValue;
            }
        }

        /// <summary>
        /// Return true if has the workbook page
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public bool Contains(WorkbookTabPage page)
        {
            return mTabControl.Contains(page);
        }

        /// <summary>
        /// Get a list of pages
        /// </summary>
        /// <returns></returns>
        public IList<WorkbookTabPage> GetPages()
        {
            // Builds a fresh list on each call, so editing the result does not add or remove
            // pages.
            IList<WorkbookTabPage> resultPageList = new List<WorkbookTabPage>();
            foreach (XtraTabPage tabPage in mTabControl.TabPages)
            {
                // Tab pages of other types are skipped, so the list can be shorter than
                // PagesCount, and its indexes then no longer match GetPage indexes.
                if (tabPage is WorkbookTabPage)
                    resultPageList.Add(tabPage as WorkbookTabPage);                
            }
            return resultPageList;
        }

        /// <summary>
        /// Enable or disable the header.
        /// </summary>
        /// <param name="enable"></param>
        public void EnableControlHeader(bool enable)
        {
            // The scroll bar is left out, so it stays usable while the header and pagination are
            // disabled.
            mPageHeaderPanel.Enabled = enable;
            mWorkbookPaginationControl.Enabled = enable;
        }

        public bool ConfirmRename()
        {
            return mPageHeaderPanel.ConfirmRename();
        }
        #endregion

        #region Properties
        public int PagesCount
        {
            get
            {
                // Counts every tab page, including any that are not WorkbookTabPage, unlike
                // GetPages.
                return mTabControl.TabPages.Count;
            }
        }

        /// <summary>
        /// Get or Set the selectedPage
        /// </summary>
        public WorkbookTabPage SelectedTabPage
        {
            get
            {
                // Yields null when nothing is selected or when the selected page is of another
                // type.
                return mTabControl.SelectedTabPage as WorkbookTabPage;
            }
            set
            {
                // Assigning goes through the inner control, so a real change runs the selection
                // handler below and raises SelectedPageChanged.
                mTabControl.SelectedTabPage = value;
            }
        }

        /// <summary>
        /// Get or Set the index of the selected page
        /// </summary>
        public int SelectedPageIndex
        {
            get { return mTabControl.SelectedTabPageIndex; }
            set { mTabControl.SelectedTabPageIndex = value; }
        }
        #endregion

        #region Override methods
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A resize refreshes the header panel the same way page changes do.
            mPageHeaderPanel.TabChanged();
        }
        #endregion

        #region Page Lookup
        /// <summary>
        /// Get page by page index
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public WorkbookTabPage GetPage(int pageIndex)
        {
            // The bounds check keeps the indexer from throwing. A page of another type also comes
            // back null through the as cast.
            if (pageIndex < 0 || pageIndex >= mTabControl.TabPages.Count)
                return null;
            XtraTabPage tabPage = mTabControl.TabPages[pageIndex];
            if (tabPage == null)
                return null;
            return tabPage as WorkbookTabPage;
        }
        #endregion

        #region Component Initialization
        /// <summary>
        /// Layout values come from resources. The scroll bar starts at Maximum 0 with LargeChange 1
        /// until UpdateScrollBarMaximum raises it, and the scroll, navigation-state and selection
        /// events are wired to the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkbookTabControl));
            mGroupPanel = new Panel();
            mHScrollBar = new DevExpress.XtraEditors.HScrollBar();
            mPageHeaderPanel = new WorkbookTabHeaderPanel();
            mWorkbookPaginationControl = new WorkbookPaginationControl();
            mTabControl = new XtraTabControl();
            mGroupPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)mTabControl).BeginInit();
            this.SuspendLayout();
            // 
            // mGroupPanel
            // 
            mGroupPanel.Controls.Add(mHScrollBar);
            mGroupPanel.Controls.Add(mPageHeaderPanel);
            mGroupPanel.Controls.Add(mWorkbookPaginationControl);
            resources.ApplyResources(mGroupPanel, "mGroupPanel");
            mGroupPanel.Name = "mGroupPanel";
            // 
            // mHScrollBar
            // 
            resources.ApplyResources(mHScrollBar, "mHScrollBar");
            mHScrollBar.LargeChange = 1;
            mHScrollBar.Maximum = 0;
            mHScrollBar.Name = "mHScrollBar";
            mHScrollBar.Scroll += new ScrollEventHandler(mHScrollBar_Scroll);
            // 
            // mPageHeaderPanel
            // 
            resources.ApplyResources(mPageHeaderPanel, "mPageHeaderPanel");
            mPageHeaderPanel.Name = "mPageHeaderPanel";
            // 
            // mWorkbookPaginationControl
            // 
            resources.ApplyResources(mWorkbookPaginationControl, "mWorkbookPaginationControl");
            mWorkbookPaginationControl.Enable = true;
            mWorkbookPaginationControl.Name = "mWorkbookPaginationControl";
            mWorkbookPaginationControl.NavigationStateChanged += new EventHandler<NavigationStateChangedEventArgs>(mWorkbookPaginationControl_NavigationStateChanged);
            // 
            // mTabControl
            // 
            mTabControl.Appearance.BackColor = System.Drawing.SystemColors.Control;
            mTabControl.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(mTabControl, "mTabControl");
            mTabControl.LookAndFeel.UseDefaultLookAndFeel = false;
            mTabControl.Name = "mTabControl";
            mTabControl.SelectedPageChanged += new TabPageChangedEventHandler(mTabControl_SelectedPageChanged);
            // 
            // WorkbookTabControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(mTabControl);
            this.Controls.Add(mGroupPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "WorkbookTabControl";
            mGroupPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)mTabControl).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Event Raisers
        private void OnSelectedPageChanged(TabPageChangedEventArgs e)
        {
            // Passes the inner control's args through unchanged, so Page and PrevPage are the
            // inner control's pages.
            if (SelectedPageChanged != null)
                SelectedPageChanged(mTabControl, e);
        }

        /// <summary>
        /// Allow the page header panel to raise PageNameChanged event.
        /// </summary>
        /// <param name="e"></param>
        public void RaisePageNameChanged(PageNameChangedEventArgs e)
        {
            // The same args instance reaches every handler, so the caller can read it back once
            // they return.
            if (PageNameChanged != null)
                PageNameChanged(mTabControl, e);
        }


        /// <summary>
        /// Allow the page header panel to raise PageNameChanging event.
        /// </summary>
        /// <param name="e"></param>
        public void RaisePageNameChanging(PageNameChangedEventArgs e)
        {
            if (PageNameChanging != null)
                PageNameChanging(mTabControl, e);
        }
        
        #endregion

        #region Contained Control events

        private void mTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // Either page may be null or of another type, and each is handled on its own. The
            // flags and the scroll bar are updated before the header panel and outside subscribers
            // hear of the change, so they see the new state.
            WorkbookTabPage oldPage = e.PrevPage as WorkbookTabPage;
            if (oldPage != null)
                oldPage.Selected = false;
            WorkbookTabPage newPage = e.Page as WorkbookTabPage;
            if (newPage != null)
            {
                newPage.Selected = true;                
                UpdateScrollBarValue(newPage);                
            }
            mPageHeaderPanel.SelectedPageChanged();
            OnSelectedPageChanged(e);
        }

        private void mWorkbookPaginationControl_NavigationStateChanged(object sender, NavigationStateChangedEventArgs e)
        {
            // Forwards the pagination control's state to the header panel; nothing else here
            // reacts to it.
            mPageHeaderPanel.NavigationStateChanged(e.State);
        }

        private void mHScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // The scroll position belongs to the selected page, so with no WorkbookTabPage
            // selected the event is dropped.
            WorkbookTabPage wbPage = mTabControl.SelectedTabPage as WorkbookTabPage;
            if (wbPage == null)
                return;

            int oldValue = wbPage.ScrollBarValue;
            // An unchanged position is not stored or re-raised. For example, with a stored value
            // of 3 and a NewValue of 3, the method returns here.
            if (oldValue == e.NewValue)
                return;

            wbPage.ScrollBarValue = e.NewValue;

            // OnScroll raises this control's own Scroll event with the scroll bar's args.
            OnScroll(e);
        }
        #endregion

    }
}
