/*
 * Hosts a header bar above a tab control in which each tab page holds one tree list: a fixed
 * summary sheet, any number of extra summary views, and one detail view. A dictionary from tree
 * list to tab page is the shared state that most members use to find a page from a list or a list
 * from a page. Events from the header, the tab control and every registered tree list are handled
 * here and re-raised as this control's own events, with edits routed through a Regular/Editing
 * state. Column widths, column visibility and horizontal scroll are kept in step across all
 * summary lists, while the detail view scrolls on its own. Two flags stop these sync handlers from
 * re-entering one another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Workbook.TreeList;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Workbook.TabControl;
using Autodesk.Takeoff.Workbook.Header;
using Autodesk.Takeoff.Workbook.Properties;
using CellValueChangedEventArgs = Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs;

namespace Autodesk.Takeoff.Workbook
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Existing design")]
    public partial class WorkbookControl : UserControl, IWorkbook
    {
        /// <summary>
        /// Summary sheet list, created lazily by the SummaryTreeList getter; many methods read this
        /// field directly, so that getter must run before them.
        /// </summary>
        private WorkbookTreeList mSummaryTreeList;
        /// <summary>
        /// Detail view list, created lazily by DetailViewTreeList or ShowDetailView; it is never
        /// part of the column and scroll syncing done for summary lists.
        /// </summary>
        private WorkbookTreeList mDetailViewTreeList;
        /// <summary>
        /// Tab page that holds the detail view list; null until the detail view is created.
        /// </summary>
        private WorkbookTabPage mDetailViewTabPage;
        /// <summary>
        /// Page that was selected before ShowDetailView switched to the detail page, so
        /// HideDetailView can go back to it.
        /// </summary>
        private WorkbookTabPage mLastSummaryViewTagPage;
        /// <summary>
        /// Current edit state; only the State setter should change it, so that WorkbookStateChanged
        /// is raised.
        /// </summary>
        private WorkbookState mState;
        private Font mRowFont;
        /// <summary>
        /// Controls which name UpdateHeaderTitle shows in the header.
        /// </summary>
        private WorkbookFilter mFilter;
        private string mCurrentProjectName;
        private string mCurrentSectionName;
        /// <summary>
        /// Re-entrancy guard shared by the width-sync, scroll and left-coordinate handlers; while
        /// true, those handlers skip their own syncing.
        /// </summary>
        private bool mColumnWidthChanging;
        /// <summary>
        /// Re-entrancy guard for treeList_ColumnVisibleChanged; treeList_LeftCoordChanged also
        /// checks it so that scrolling done during a visibility sync is not synced a second time.
        /// </summary>
        private bool mColumnVisibleChanging;

        /// <summary>
        /// Subscribers can set Cancel on the args to veto a tab rename, and the veto is passed back
        /// to the tab control.
        /// </summary>
        public event EventHandler<SummaryViewNameChangedEventArgs> SummaryViewNameChanged;
        public event EventHandler<BeforeExpandEventArgs> BeforeExpand;
        public event EventHandler<TreeNodeMouseDoubleClickEventArgs> TreeNodeMouseDoubleClick;
        public event EventHandler<WorkbookNodeEventArgs> FocusedTreeNodeChanged;
        /// <summary>
        /// Subscribers can set Handled to skip AfterCellValueChanged, or Cancel to have the old
        /// value written back.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> SummaryViewCellValueChanged;
        public event EventHandler<CellValueChangedEventArgs> DetailViewCellValueChanged;
        public event EventHandler<CellValueValidateEditorEventArgs> CellValueValidateEditor;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<WorkbookCellEventArgs> FocusedCellChanged;
        public event EventHandler<WorkbookStateChangedEventArgs> WorkbookStateChanged;
        public event EventHandler<CustomCellEditEventArgs> CustomCellEdit;
        public event EventHandler<WorkbookTreeListEventArgs> SelectedTreeListChanged;
        public event EventHandler<BeforeDrawCellEventArgs> BeforeDrawCell;
        public event EventHandler<BeforeShowContextMenuEventArgs> BeforeShowContextMenu;
        public event EventHandler<WorkbookNodeEventArgs> AfterExpand;

        // Event added for layout change
        public event EventHandler LayoutChanged;


        /// <summary>
        /// Maps every registered tree list to the tab page that hosts it; GetTreeList searches its
        /// values for the reverse lookup.
        /// </summary>
        private IDictionary<WorkbookTreeList, WorkbookTabPage> mTreeListDictionary = new Dictionary<WorkbookTreeList, WorkbookTabPage>();

        /// <summary>
        /// The designer code must run first so the header and tab control exist before CustomInit
        /// subscribes to their events.
        /// </summary>
        public WorkbookControl()
        {
            InitializeComponent();
            CustomInit();
        }

        #region Properties

        /// <summary>
        /// Setting the font pushes it to every list already in the dictionary; lists added
        /// afterwards are not updated by this setter.
        /// </summary>
        public Font RowFont
        {
            get { return mRowFont; }
            set
            {
                mRowFont = value;
                foreach (var treeList in mTreeListDictionary.Keys)
                {
                    treeList.RowFont = mRowFont;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored filter; the setter reduces the value to Project, 0 or
        /// Sheet.
        /// </summary>
        public WorkbookFilter Filter
        {
            get{return mFilter;}
            set
            {
                // Assigning the current value again does nothing, and the header is not refreshed.
                if (mFilter != value)
                {
                    // Project and 0 are stored as given; any other value is stored as
                    // WorkbookFilter.Sheet.
                    if (value == WorkbookFilter.Project || value == 0)
                    {
                        mFilter = value;
                    }
                    else
                    {
                        // If user trys to set workbook filter to Section, 
                        // we re-display current sheet name since there's no section filter anymore
                        mFilter = WorkbookFilter.Sheet;
                    }
                    // The header is refreshed only when the stored filter actually changes.
                    UpdateHeaderTitle();
                }
            }
        }

        /// <summary>
        /// Write-only; the name is kept even while the control is hidden and is shown again by
        /// UpdateHeaderTitle when the filter is Project.
        /// </summary>
        public string CurrentProjectName
        {
            set
            {
                mCurrentProjectName = value;
                UpdateHeaderTitle();
            }
        }
        /// <summary>
        /// Write-only; the header shows this name only when the filter is 0.
        /// </summary>
        public string CurrentSectionName
        {
            set
            {
                mCurrentSectionName = value;
                UpdateHeaderTitle();
            }
        }
        /// <summary>
        /// With no tab page selected this reports SummaryView, not SummarySheet.
        /// </summary>
        public TreeListType SelectedTreeListType
        {
            get
            {
                var treeList = SelectedTreeList;
                if (treeList == null)
                {
                    return TreeListType.SummaryView;
                }
                return treeList.TreeListType;
            }
        }
        /// <summary>
        /// WorkbookStateChanged is raised only on an actual change, so setting Editing twice raises
        /// it once.
        /// </summary>
        public WorkbookState State
        {
            get { return mState; }
            set
            {
                if (mState != value)
                {
                    mState = value;
                    OnWorkbookStateChanged(new WorkbookStateChangedEventArgs(mState));
                }
            }
        }

        /// <summary>
        /// Reading this the first time creates the summary sheet and its tab page, so the first
        /// read also adds the first tab.
        /// </summary>
        public WorkbookTreeList SummaryTreeList
        {
            get
            {
                if (mSummaryTreeList == null)
                {
                    CreateSummarySheet();
                }
                return mSummaryTreeList;
            }
        }
        /// <summary>
        /// Reading this the first time creates the detail view and adds its page to the tab
        /// control.
        /// </summary>
        public WorkbookTreeList DetailViewTreeList
        {
            get
            {
                if (mDetailViewTreeList == null)
                {
                    CreateDetailView();
                }
                return mDetailViewTreeList;
            }
        }

        /// <summary>
        /// True only when the selected tab page is the same object as the detail view page.
        /// </summary>
        public bool DetailViewVisible
        {
            get
            {
                if (workbookTabControl1.SelectedTabPage == mDetailViewTabPage)
                {
                    return true;
                }
                return false;
            }
        }

        public WorkbookHeaderControl Header
        {
            get { return workbookHeaderControl1; }
        }

        /// <summary>
        /// False when no tree list is selected, because there is then no selection to test.
        /// </summary>
        public bool IsSingleCellSelected
        {
            get
            {
                var selectedTreeList = SelectedTreeList;
                return selectedTreeList != null && selectedTreeList.CellSelection.SingleCellSelected;
            }
        }

        /// <summary>
        /// This is also false when no tree list is selected, not true, so callers cannot use it to
        /// find out whether a list exists.
        /// </summary>
        public bool IsNothingSelected
        {
            get
            {
                var selectedTreeList = SelectedTreeList;
                return selectedTreeList != null && selectedTreeList.CellSelection.IsEmtpy;
            }
        }

        /// <summary>
        /// Counts selected nodes, not cells, so several cells on one row still count as a single
        /// node.
        /// </summary>
        public bool IsSingleNodeSelected
        {
            get
            {
                var selectedTreeList = SelectedTreeList;
                return selectedTreeList != null && selectedTreeList.CellSelection.Nodes.Count == 1;
            }
        }

        public bool IsMutiCellSelected
        {
            get
            {
                var selectedTreeList = SelectedTreeList;
                return selectedTreeList != null && selectedTreeList.CellSelection.MutiSelected;
            }
        }

        /// <summary>
        /// Taken from the selected list's cell selection, not from the DevExpress focus; null when
        /// no list is selected.
        /// </summary>
        public WorkbookTreeListNode FocusedNode
        {
            get
            {
                var selectedTreeList = SelectedTreeList;
                return selectedTreeList == null ? null : selectedTreeList.CellSelection.FocusedNode;
            }
        }

        public WorkbookTreeListColumn FocusedColumn
        {
            get
            {
                var selectedTreeList = SelectedTreeList;
                return selectedTreeList == null ? null : selectedTreeList.CellSelection.FocusedColumn;
            }
        }

        /// <summary>
        /// The getter maps the selected page back to its list by searching the dictionary; the
        /// setter selects a page by its list.
        /// </summary>
        public WorkbookTreeList SelectedTreeList
        {
            get
            {
                var selectedPage = workbookTabControl1.SelectedTabPage;
                if (selectedPage == null)
                {
                    return null;
                }
                return GetTreeList(selectedPage);
            }
            set
            {
                var treelist = value;
                if (treelist == null)
                {
                    // A null value selects the summary sheet instead.
                    treelist = mSummaryTreeList;
                }
                WorkbookTabPage page = null;
                // A list that is not registered leaves the current selection unchanged.
                if (mTreeListDictionary.TryGetValue(treelist, out page))
                {
                    workbookTabControl1.SelectedTabPage = page;
                }
            }
        }

        /// <summary>
        /// The setter clamps out-of-range values instead of passing them on.
        /// </summary>
        public int SelectedPageIndex
        {
            get { return workbookTabControl1.SelectedPageIndex; }
            set
            {
                // With 3 pages, 7 becomes 2 and -4 becomes 0; with no pages, any value of 0 or
                // more becomes -1.
                if (value >= workbookTabControl1.PagesCount)
                {
                    workbookTabControl1.SelectedPageIndex = workbookTabControl1.PagesCount - 1;
                    
                }
                else if (value < 0)
                {
                    workbookTabControl1.SelectedPageIndex = 0;
                }
                else
                {
                    workbookTabControl1.SelectedPageIndex = value;
                }
            }
        }

        

        #endregion

        #region Public Methods

        /// <summary>
        /// Switches to the detail page and keeps the previous page so HideDetailView can return to
        /// it.
        /// </summary>
        public void ShowDetailView()
        {
            // Creates the detail view the first time it is needed.
            if (mDetailViewTabPage == null)
            {
                CreateDetailView();
            }
            // Returning early when the detail view is already shown keeps mLastSummaryViewTagPage
            // from being overwritten with the detail page itself.
            if (workbookTabControl1.SelectedTabPage == mDetailViewTabPage)
            {
                return;
            }
            mLastSummaryViewTagPage = workbookTabControl1.SelectedTabPage;
            // Tab headers are switched off while the detail page is shown; HideDetailView switches
            // them back on.
            workbookTabControl1.EnableControlHeader(false);
            workbookTabControl1.SelectedTabPage = mDetailViewTabPage;
            // Rows captions-edit free, and Delete&Enter button don't have to be enabled
            workbookHeaderControl1.EnableNavigationBar(true, false);
        }
        /// <summary>
        /// Does nothing unless the detail page is the one currently selected.
        /// </summary>
        public void HideDetailView()
        {
            if (workbookTabControl1.SelectedTabPage != mDetailViewTabPage)
            {
                return;
            }
            workbookTabControl1.EnableControlHeader(true);
            // The stored page may have been removed while the detail view was shown, so it is
            // restored only if the tab control still contains it.
            if (mLastSummaryViewTagPage != null && workbookTabControl1.Contains(mLastSummaryViewTagPage))
            {
                workbookTabControl1.SelectedTabPage = mLastSummaryViewTagPage;
                mLastSummaryViewTagPage = null;
            }
            else
            {
                // Otherwise the summary sheet's page is shown; this lookup needs the summary sheet
                // to exist.
                workbookTabControl1.SelectedTabPage = mTreeListDictionary[mSummaryTreeList];
            }
            // Uses the reverse of the flags passed to EnableNavigationBar in ShowDetailView.
            workbookHeaderControl1.EnableNavigationBar(false, true);
        }

        /// <summary>
        /// Public views are renamable and draggable, start with the summary sheet's column layout
        /// and scroll position, and get the same event wiring as other lists.
        /// </summary>
        public WorkbookTreeList AddSummaryView(string name)
        {
            var treeList = AddSummaryView(name, TreeListType.SummaryView, true, true);
            // Reads mSummaryTreeList directly, so the summary sheet must already exist.
            SetCurrentSummaryViewColumnsInfo(treeList);
            InitTreeListEvent(treeList);
            return treeList;
        }

        /// <summary>
        /// Refuses to remove the summary sheet or the detail view; returns true only when a
        /// registered view was removed.
        /// </summary>
        public bool RemoveSummaryView(WorkbookTreeList treeList)
        {
            if (treeList == mSummaryTreeList || treeList == mDetailViewTreeList)
            {
                return false;
            }
            WorkbookTabPage page = null;
            if (mTreeListDictionary.TryGetValue(treeList, out page))
            {
                workbookTabControl1.RemovePage(page);
                // The dictionary entry is removed as well so that later syncing skips this list.
                mTreeListDictionary.Remove(treeList);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets to the summary sheet and detail view only: both are emptied and kept, and every
        /// other view's page is removed.
        /// </summary>
        public void RemoveAll()
        {
            // Requires the summary sheet to exist; its page is selected first so a page being
            // removed is not the selected one.
            var summarySheetPage = mTreeListDictionary[mSummaryTreeList];
            workbookTabControl1.SelectedTabPage = summarySheetPage;

            foreach (KeyValuePair<WorkbookTreeList, WorkbookTabPage> keyValuePair in mTreeListDictionary)
            {
                if (keyValuePair.Key == mDetailViewTreeList || keyValuePair.Key == mSummaryTreeList)
                {
                    keyValuePair.Key.Clear();
                }
                else
                {
                    workbookTabControl1.RemovePage(keyValuePair.Value);
                }
            }

            // The dictionary is rebuilt below with just the two fixed lists, which drops every
            // extra view.
            mTreeListDictionary.Clear();

            // The detail view is added back only if it was created.
            if (mDetailViewTreeList != null && mDetailViewTabPage != null)
            {
                mTreeListDictionary[mDetailViewTreeList] = mDetailViewTabPage;
            }
            if (mSummaryTreeList != null && summarySheetPage != null)
            {
                mTreeListDictionary[mSummaryTreeList] = summarySheetPage;
            }
            // When rebind, current project and section are cleared by history cada module
            mCurrentProjectName = string.Empty;
            mCurrentSectionName = string.Empty;
            // Clears the header's cell and sheet-name display to match the emptied lists.
            workbookHeaderControl1.SetCellInfo(null, null, string.Empty, string.Empty);
            workbookHeaderControl1.SetSheetName(string.Empty);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a list that is not registered, so the null
        /// check only covers a page stored as null.
        /// </summary>
        public void DimView(WorkbookTreeList treeList)
        {
            var page = mTreeListDictionary[treeList];
            if (page != null)
            {
                workbookTabControl1.DimPage(page);
            }
        }

        public void LightView(WorkbookTreeList treeList)
        {
            var page = mTreeListDictionary[treeList];
            if (page != null)
            {
                workbookTabControl1.LightPage(page);
            }
        }

        /// <summary>
        /// A locked view can be neither renamed nor dragged; unlocking allows both again.
        /// </summary>
        public void LockView(WorkbookTreeList treeList, bool locked)
        {
            var page = mTreeListDictionary[treeList];
            if (page != null)
            {
                page.CanRename = !locked;
                page.CanDrag = !locked;
            }
        }


        /// <summary>
        /// Renames through the tab control rather than on the page itself; this method does not
        /// raise SummaryViewNameChanged.
        /// </summary>
        public void RenameView(WorkbookTreeList treeList, string newName)
        {
            var page = mTreeListDictionary[treeList];
            if (page != null)
            {
                workbookTabControl1.UpdatePageName(page, newName);
            }
        }

        /// <summary>
        /// Return lists from left to right, to keep same order with the Sheet Sheds
        /// </summary>
        public IList<WorkbookTreeList> SortedTreeList
        {
            // Lists come back in tab order; a page with no list in the dictionary gives a null
            // entry.
            get 
            {
                IList<WorkbookTreeList> lists = new List<WorkbookTreeList>();
                foreach (WorkbookTabPage page in workbookTabControl1.GetPages())
				{
                    lists.Add(GetTreeList(page));
				}
                return lists;
            }
            set
            {
                // Each list is moved to its position in the given list, so the first entry goes to
                // index 0; null and unregistered entries are skipped and do not shift later
                // indexes.
                for (var i = 0; i < value.Count; i++)
                {
                    var treeList = value[i];
                    if (treeList != null)
                    {
                        WorkbookTabPage page = null;
                        if (mTreeListDictionary.TryGetValue(treeList, out page))
                        {
                            workbookTabControl1.MovePage(i, page);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only for a node whose own tree list is the detail view.
        /// </summary>
        public bool IsDetailViewNode(WorkbookTreeListNode node)
        {
            if (node != null && node.TreeList != null && node.TreeList == mDetailViewTreeList)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Close the editor before Csv command is fired.
        /// </summary>
        public bool CloseEditors()
        {
            // Returns true whenever the state is Editing, whether a cell editor was closed or the
            // header edit was handled; otherwise it does nothing and returns false.
            if (State == WorkbookState.Editing)
            {
                var treeList = SelectedTreeList;
                // An open in-cell editor is closed first; otherwise the edit is either a pending
                // tab rename or a formula typed in the header.
                if (treeList != null && treeList.ActiveEditor != null)
                {
                    treeList.CloseEditor();
                }
                else
                {
                    // The header formula is applied only when ConfirmRename returns false.
                    if (!workbookTabControl1.ConfirmRename())
                    {
                        workbookHeaderControl1.ApplyFormula();
                    }
                }
                return true;
            }
            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Subscribes to the header and tab control events; per-list events are wired separately in
        /// InitTreeListEvent as each list is created.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Existing design")]
        private void CustomInit()
        {
            // This module will keep the current project/section name even the module is hided
            mCurrentProjectName = string.Empty;
            mCurrentSectionName = string.Empty;

            workbookHeaderControl1.NavigationStateChanged += Header_NavigationStateChanged;

            workbookHeaderControl1.FormulaChanged += workbookHeaderControl1_FormulaChanged;
            workbookHeaderControl1.SelectionFieldChanged += workbookHeaderControl1_SelectionFieldChanged;
            workbookHeaderControl1.FormulaChanging += workbookHeaderControl1_FormulaChanging;
            workbookHeaderControl1.BeforeChangeFormula += workbookHeaderControl1_BeforeChangeFormula;
            workbookHeaderControl1.BeforeChangeSelectionField += workbookHeaderControl1_BeforeChangeSelectionField;
            workbookHeaderControl1.BeforeShowContextMenu += workbookHeaderControl1_BeforeShowContextMenu;

            workbookTabControl1.PageNameChanged += workbookTabControl1_PageNameChanged;
            workbookTabControl1.PageNameChanging += workbookTabControl1_PageNameChanging;
            workbookTabControl1.Scroll += workbookTabControl1_Scroll;
            workbookTabControl1.SelectedPageChanged += workbookTabControl1_SelectedPageChanged;
        }

        /// <summary>
        /// The summary sheet uses the SummarySheet type and cannot be renamed or dragged; it gets
        /// no column copy because it is the source other views copy from.
        /// </summary>
        private void CreateSummarySheet()
        {
            mSummaryTreeList = AddSummaryView(Resources.STR_TABPAGE_SUMMARY, TreeListType.SummarySheet, false, false);
            InitTreeListEvent(mSummaryTreeList);
        }

        private void CreateDetailView()
        {
            // The detail list is sized from this control's width, like the summary lists.
            mDetailViewTreeList = new DetailTreeList(this.Width);
            InitTreeListEvent(mDetailViewTreeList);
            mDetailViewTabPage = new WorkbookTabPage(mDetailViewTreeList.Name, false);
            mDetailViewTabPage.Width = workbookTabControl1.ClientSize.Width;
            mDetailViewTabPage.Controls.Add(mDetailViewTreeList);
            workbookTabControl1.AddPage(mDetailViewTabPage);
            // Registering the detail list lets GetTreeList, SelectedTreeList and the sync handlers
            // find its page.
            mTreeListDictionary[mDetailViewTreeList] = mDetailViewTabPage;
        }

        /// <summary>
        /// Routes every tree list event this control handles to its handlers; a null list is
        /// ignored.
        /// </summary>
        private void InitTreeListEvent(WorkbookTreeList treeList)
        {
            if (treeList == null)
            {
                return;
            }
            treeList.MouseDoubleClick += TreeList_MouseDoubleClick;
            treeList.CellSelectionChanged += TreeList_CellSelectionChanged;
            treeList.WorkbookCellValueChanging += TreeList_CellValueChanging;
            treeList.WorkbookCellValueChanged += TreeList_CellValueChanged;
            treeList.WorkbookColumnWidthChanged += TreeList_ColumnWidthChanged;
            treeList.ColumnVisibleChanged += treeList_ColumnVisibleChanged;
            treeList.LeftCoordChanged += treeList_LeftCoordChanged;
            treeList.FocusedCellChanged += TreeList_FocusedCellChanged;
            treeList.ShownEditor += TreeList_ShownEditor;
            treeList.HiddenEditor += TreeList_HiddenEditor;
            treeList.ShowingEditor += TreeList_ShowingEditor;
            treeList.CustomCellEdit += TreeList_CustomCellEdit;
            treeList.BeforeDrawCell += treeList_BeforeDrawCell;
            treeList.BeforeShowContextMenu += treeList_BeforeShowContextMenu;
            treeList.SizeChanged += treeList_SizeChanged;
            treeList.BeforeExpand += TreeList_BeforeExpand;
            treeList.AfterExpand += TreeList_AfterExpand;
        }

        /// <summary>
        /// Builds a summary list and its page, adds the page to the tab control and registers the
        /// pair; event wiring is left to the caller.
        /// </summary>
        private WorkbookTreeList AddSummaryView(string name, TreeListType type, bool canRename, bool canDrag)
        {
            var treeList = new SummaryTreeList(name, type, this.Width);
            var summaryView = new WorkbookTabPage(treeList.Name);
            summaryView.CanRename = canRename;
            summaryView.CanDrag = canDrag;
            // The page starts as wide as the tab control's client area.
            summaryView.Width = workbookTabControl1.ClientSize.Width;
            summaryView.Controls.Add(treeList);
            workbookTabControl1.AddPage(summaryView);
            mTreeListDictionary[treeList] = summaryView;

            return treeList;
        }
        /// <summary>
        /// Copies the summary sheet's visible column layout and scroll position onto a new view.
        /// </summary>
        private void SetCurrentSummaryViewColumnsInfo(WorkbookTreeList summaryViewTreeList)
        {
            // Every column is hidden first so that only columns visible on the summary sheet are
            // placed below.
            foreach (WorkbookTreeListColumn column in summaryViewTreeList.Columns)
            {
                column.Visible = false;
            }
            // Columns are matched by AbsoluteIndex, so both lists need the same column set: a
            // summary sheet column with absolute index 3 at visible index 0 and width 80 sets the
            // new view's column 3 to visible index 0 and width 80.
            foreach (WorkbookTreeListColumn column in mSummaryTreeList.VisibleColumns)
            {
                summaryViewTreeList.Columns[column.AbsoluteIndex].VisibleIndex = column.VisibleIndex;
                summaryViewTreeList.Columns[column.AbsoluteIndex].Width = column.Width;
            }
            var page = mTreeListDictionary[summaryViewTreeList];
            var summaryPage = mTreeListDictionary[mSummaryTreeList];
            // The new view starts at the same horizontal scroll position as the summary sheet.
            page.ScrollBarValue = summaryPage.ScrollBarValue;
        }

        /// <summary>
        /// Linear search over the dictionary values; returns null for a page that has no registered
        /// list.
        /// </summary>
        private WorkbookTreeList GetTreeList(WorkbookTabPage page)
        {
            foreach (var treeListPagePair in mTreeListDictionary)
            {
                if (treeListPagePair.Value == page)
                {
                    return treeListPagePair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// A filter that is neither Project nor 0 leaves the sheet name in the header unchanged.
        /// </summary>
        private void UpdateHeaderTitle()
        {
            if (mFilter == WorkbookFilter.Project)
            {
                workbookHeaderControl1.SetSheetName(mCurrentProjectName);
            }
            else if (mFilter == 0)
            {
                workbookHeaderControl1.SetSheetName(mCurrentSectionName);
            }
        }

        /// <summary>
        /// Runs after subscribers have seen the change and writes the final value into the node.
        /// </summary>
        private void AfterCellValueChanged(CellValueChangedEventArgs e)
        {
            // A subscriber that set Handled has dealt with the value, so nothing is written here.
            if (e.Handled)
            {
                return;
            }

            if (e.Cancel)
            {
                // A cancelled edit writes the old value back into the node.
                e.Node.UpdateCellData(e.Column, e.OldValue);
                // The header is refreshed only when the changed cell is the focused cell, so edits
                // made elsewhere do not replace what the header shows.
                if (e.Column != FocusedColumn || e.Node != FocusedNode)
                {
                    return;
                }
                string formula = string.Empty;
                // A null old value shows as an empty formula.
                if (e.OldValue != null)
                {
                    formula = e.OldValue.ToString();
                }
                workbookHeaderControl1.SetCellInfo(e.Column, e.Node, e.Node.Name, formula);
            }
            else
            {
                // An accepted edit writes the new value into the node.
                e.Node.UpdateCellData(e.Column, e.Value);
                if (e.Column != FocusedColumn || e.Node != FocusedNode)
                {
                    return;
                }
                string formula = string.Empty;
                // A null value shows as an empty formula.
                if (e.Value != null)
                {
                    formula = e.Value.ToString();
                }
                workbookHeaderControl1.SetCellInfo(e.Column, e.Node, e.Node.Name, formula);
            }
        }

        /// <summary>
        /// Prev returns to the summary side and Next opens the detail view; any other state only
        /// raises LayoutChanged.
        /// </summary>
        private void Header_NavigationStateChanged(object sender, NavigationStateChangedEventArgs e)
        {
            switch (e.State)
            {
                case NavigationState.Prev:
                    HideDetailView();
                    break;
                case NavigationState.Next:
                    ShowDetailView();
                    break;
            }

            OnLayoutChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Commits a formula entered in the header, using the same event path as an edit made in a
        /// cell.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Existing design")]
        private void workbookHeaderControl1_FormulaChanged(object sender, CellValueChangedEventArgs e)
        {
            var treeList = SelectedTreeList;
            if (treeList != null)
            {
                // While an in-cell editor has focus, that editor owns the edit, so the header's
                // commit is cancelled.
                if (treeList.ActiveEditor != null && treeList.ActiveEditor.Focused)
                {
                    e.Cancel = true;
                    return;
                }
                // Focus goes back to the list so keyboard input returns to the grid after the
                // header commit.
                treeList.Focus();
            }
            if (e.Node == null || e.Column == null)
            {
                return;
            }

            // Subscribers get the change before AfterCellValueChanged, so any Handled or Cancel
            // they set decides what gets written.
            if (treeList.TreeListType == TreeListType.DetailView)
            {
                OnDetailViewCellValueChanged(e);
            }
            else
            {
                OnSummaryViewCellValueChanged(e);
            }

            AfterCellValueChanged(e);
            // The edit is complete, so the state returns to Regular and the header's cancel and
            // apply buttons are hidden.
            State = WorkbookState.Regular;
            workbookHeaderControl1.ShowCancelApplyButton(false);
        }

        /// <summary>
        /// While the user types in the header, the text goes into the cell's edit data, not its
        /// committed data.
        /// </summary>
        private void workbookHeaderControl1_FormulaChanging(object sender, CellValueChangedEventArgs e)
        {
            if (e.Node == null || e.Column == null)
            {
                return;
            }
            e.Node.UpdateEditCellData(e.Column, e.Value);
        }

        /// <summary>
        /// Ends an edit in the header's selection field; the state goes back to Regular only if a
        /// list is selected.
        /// </summary>
        private void workbookHeaderControl1_SelectionFieldChanged(object sender, CellValueChangedEventArgs e)
        {
            var treeList = SelectedTreeList;
            if (treeList == null)
            {
                return;
            }
            treeList.Focus();
            State = WorkbookState.Regular;
        }

        /// <summary>
        /// Entering the selection field starts the Editing state that SelectionFieldChanged ends.
        /// </summary>
        private void workbookHeaderControl1_BeforeChangeSelectionField(object sender, CellValueChangedEventArgs e)
        {
            State = WorkbookState.Editing;
        }

        /// <summary>
        /// Starts a header formula edit: loads the value into the cell's edit data, enters Editing
        /// and shows cancel and apply.
        /// </summary>
        private void workbookHeaderControl1_BeforeChangeFormula(object sender, CellValueChangedEventArgs e)
        {
            if (e.Node == null || e.Column == null)
            {
                return;
            }

            e.Node.UpdateEditCellData(e.Column, e.Value);
            State = WorkbookState.Editing;
            workbookHeaderControl1.ShowCancelApplyButton(true);
        }

        private void workbookHeaderControl1_BeforeShowContextMenu(object sender, BeforeShowContextMenuEventArgs e)
        {
            OnBeforeShowContextMenu(e);
        }

        /// <summary>
        /// Relays a finished tab rename and lets subscribers veto it through Cancel.
        /// </summary>
        private void workbookTabControl1_PageNameChanged(object sender, PageNameChangedEventArgs e)
        {
            var treeList = GetTreeList(e.Page);
            if (treeList != null)
            {
                var args = new SummaryViewNameChangedEventArgs(treeList, e.NewName);
                OnSummaryViewNameChanged(args);
                // The subscriber's Cancel is copied back so the tab control can reject the name.
                e.Cancel = args.Cancel;
            }
            // The rename edit ends here whether or not a list was found for the page.
            State = WorkbookState.Regular;
        }

        /// <summary>
        /// A rename in progress counts as editing, so CloseEditors can confirm it.
        /// </summary>
        private void workbookTabControl1_PageNameChanging(object sender, PageNameChangedEventArgs e)
        {
            State = WorkbookState.Editing;
        }

        /// <summary>
        /// Handles the tab control's horizontal scroll bar; vertical scrolling is ignored.
        /// </summary>
        private void workbookTabControl1_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                // Skipped while a width or scroll sync is running, so the scroll caused by that
                // sync is not applied again.
                if (mColumnWidthChanging)
                {
                    return;
                }
                var selectedPage = workbookTabControl1.SelectedTabPage;
                if (selectedPage == null)
                {
                    return;
                }
                //scroll treelist column horizontally
                mColumnWidthChanging = true;
                var treeList = GetTreeList(selectedPage);
                // The detail view scrolls on its own and only its page keeps the new value.
                if (treeList != null && treeList ==mDetailViewTreeList)
                {
                    treeList.ScrollColumns(e.NewValue);
                    selectedPage.ScrollBarValue = e.NewValue;
                }
                else
                {
                    //make all the summary views right-aligned
                    foreach (var treeListPagePair in mTreeListDictionary)
                    {
                        if (treeListPagePair.Key != mDetailViewTreeList)
                        {
                            // Every summary list and its page take the same value, so switching
                            // between summary tabs keeps the horizontal position.
                            treeListPagePair.Key.ScrollColumns(e.NewValue);
                            treeListPagePair.Value.ScrollBarValue = e.NewValue;
                        }
                    }
                }
                // Reset last so later width and scroll events are handled normally again.
                mColumnWidthChanging = false;
            }		 
        }

        /// <summary>
        /// On a tab switch, rebuilds the shared scroll bar for the newly selected list from that
        /// page's own saved position.
        /// </summary>
        private void workbookTabControl1_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            var selectedPage = e.Page as WorkbookTabPage;
            if (selectedPage != null)
            {
                var treeList = GetTreeList(selectedPage);
                if (treeList != null)
                {
                    // Subscribers hear about the new list before the scroll bar is updated.
                    OnSelectedTreeListChanged(new WorkbookTreeListEventArgs(treeList));

                    // The maximum must be set before the value, so the saved position fits the new
                    // list's range.
                    var maxScroll = treeList.GetScrollBarMaxValue();
                    workbookTabControl1.UpdateScrollBarMaximum(maxScroll);
                    var scrollValue = selectedPage.ScrollBarValue;
                    treeList.ScrollColumns(scrollValue);
                    workbookTabControl1.UpdateScrollBarValue(selectedPage);
                }
                
            }
            // Raised even when the page is not a WorkbookTabPage or has no registered list.
            OnLayoutChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Only summary lists relay expansion; the detail view keeps the tree list's own CanExpand
        /// decision.
        /// </summary>
        private void TreeList_BeforeExpand(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e)
        {
            var selectedTreeList = sender as WorkbookTreeList;
            if (selectedTreeList == null || selectedTreeList.TreeListType == TreeListType.DetailView)
            {
                return;
            }
            var args = new BeforeExpandEventArgs(e.Node as WorkbookTreeListNode, e.CanExpand, selectedTreeList.TreeListType);
            OnBeforeExpand(args); 
            // A subscriber can block expansion by clearing CanExpand.
            e.CanExpand = args.CanExpand;
        }

        /// <summary>
        /// Relayed for every list, including the detail view.
        /// </summary>
        private void TreeList_AfterExpand(object sender, NodeEventArgs e)
        {
            OnAfterExpand(new Autodesk.Takeoff.Workbook.TreeList.WorkbookNodeEventArgs(e.Node as WorkbookTreeListNode));
        }

        private void TreeList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var treeList = sender as WorkbookTreeList;
            if (treeList == null)
            {
                return;
            }
            // The click is raised only when the hit test lands on a cell that has a node; headers
            // and empty space are ignored.
            var info = treeList.CalcHitInfo(e.Location);
            if (info == null)
            {
                return;
            }
            if ((info.HitInfoType == HitInfoType.Cell) && (info.Node != null))
            {
                var args = new TreeNodeMouseDoubleClickEventArgs(info.Node as WorkbookTreeListNode, e);
                OnTreeListMouseDoubleClick(args);
            }
        }

        /// <summary>
        /// Entry point for edits made in a cell: vetoes some, raises the matching public event,
        /// then writes the result.
        /// </summary>
        private void TreeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // If the header's Delete or Enter button or its formula field has focus, the cell edit
            // is cancelled before any subscriber sees it.
            if (workbookHeaderControl1.DeleteButtonFocused || workbookHeaderControl1.EnterButtonFocused ||
                workbookHeaderControl1.FormulaFieldFocused)
            {
                e.Cancel = true;
                return;
            }

            var treeList = sender as WorkbookTreeList;
            if (treeList == null)
            {
                // A sender that is not a WorkbookTreeList cannot be routed, so its edit is
                // cancelled.
                e.Cancel = true;
                return;
            }

            if (treeList.TreeListType == TreeListType.DetailView)
            {
                OnDetailViewCellValueChanged(e);
            }
            else
            {
                OnSummaryViewCellValueChanged(e);
            }
            AfterCellValueChanged(e);
        }

        /// <summary>
        /// Maps a DevExpress editor validation to CellValueValidateEditor and copies ErrorText and
        /// Valid back so subscribers can reject the value.
        /// </summary>
        private void TreeList_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            var arg = new CellValueValidateEditorEventArgs(e.ErrorText, e.Valid, e.Value);
            OnCellValueValidateEditor(arg);
            e.ErrorText = arg.ErrorText;
            e.Valid = arg.Valid;
        }

        /// <summary>
        /// Keeps the header in step with the selection and raises SelectionChanged with the
        /// selected nodes.
        /// </summary>
        private void TreeList_CellSelectionChanged(object sender, EventArgs e)
        {
            var treeList = sender as WorkbookTreeList;
            if (treeList == null)
            {
                return;
            }
            // The header shows a cell only for a single-cell selection; for anything else it is
            // cleared.
            if (!treeList.CellSelection.SingleCellSelected)
            {
                workbookHeaderControl1.SetCellInfo(null, null, string.Empty, string.Empty);
            }

            // Nodes are copied into a new list, which is what subscribers receive.
            IList<WorkbookTreeListNode> nodes = new List<WorkbookTreeListNode>();

            foreach (WorkbookTreeListNode node in treeList.CellSelection.Nodes)
            {
                nodes.Add(node);
            }

            var args = new SelectionChangedEventArgs(treeList, nodes);
            OnSelectionChanged(args);
        }

        /// <summary>
        /// Mirrors in-cell typing into the header as it happens; the node must not be null because
        /// its Name is read.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Existing design")]
        private void TreeList_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            string formula = String.Empty;
            if (e.Value != null)
            {
                formula = e.Value.ToString();
            }
            workbookHeaderControl1.SetCellInfo(e.Column, e.Node, e.Node.Name, formula, false);
        }

        private void TreeList_FocusedCellChanged(object sender, WorkbookCellEventArgs e)
        {
            var treeList = sender as WorkbookTreeList;
            if (treeList == null)
            {
                return;
            }
            // The header shows the cell only when the focus is on a real cell and exactly one cell
            // is selected.
            if (e.Node != null && e.Column != null && treeList.CellSelection.SingleCellSelected)
            {
                var name = e.Node.Name;
                string formula = string.Empty;
                // The cell value is read from the node by the column's absolute index; a null
                // value shows as an empty formula.
                if (e.Node[e.Column.AbsoluteIndex] != null)
                {
                    formula = e.Node[e.Column.AbsoluteIndex].ToString();
                }
                workbookHeaderControl1.SetCellInfo(e.Column, e.Node, name, formula);
            }
            else
            {
                workbookHeaderControl1.SetCellInfo(null, null, string.Empty, string.Empty);
            }
            // FocusedCellChanged is raised in every case, including when the header was cleared.
            OnFocusedCellChanged(e);
        }

        // when the workbook layout changed, we update the scrollBar position
        // Ex: when Detail show/hide, the scrollBar should be changed
        // Be careful that when current tag is detail view only, we should avoid to call LayoutChanged
        private void treeList_SizeChanged(object sender, EventArgs e)
        {
            // Uses the selected list, not the sender, so resizing any list refreshes the scroll
            // range of the list being shown.
            var treelist = SelectedTreeList;
            if (treelist != null)
            {
                // Change the sheet scroll bar value
                var max = treelist.GetScrollBarMaxValue();
                workbookTabControl1.UpdateScrollBarMaximum(max);
            }          
        }

        /// <summary>
        /// Updates the shared scroll range and copies a summary list's new column width to every
        /// other summary list.
        /// </summary>
        private void TreeList_ColumnWidthChanged(object sender, WorkbookColumnEventArgs e)
        {
            // Skipped while a sync is already running, which also stops the widths set below from
            // starting a chain of syncs between lists.
            if (mColumnWidthChanging)
            {
                return;
            }
            var treeList = sender as WorkbookTreeList;
            if (treeList == null)
            {
                return;
            }
            // The shared scroll bar is updated only when the resized list is the one on screen.
            if (SelectedTreeList == treeList)
            {
                var max = treeList.GetScrollBarMaxValue(); 
                workbookTabControl1.UpdateScrollBarMaximum(max);
            }
            //Synchronize other column widths (at AbsoluteIndex)
            if (treeList == mDetailViewTreeList)
            {
                // Detail view widths are not copied; IsUpdating holds back LayoutChanged during a
                // batch update.
                if (!treeList.IsUpdating)
                {
                    OnLayoutChanged(EventArgs.Empty);
                }
                return;
            }
            // For example, summary sheet column 4 resized to 120 sets column 4 to 120 on every
            // other summary view and leaves the detail view as it is.
            mColumnWidthChanging = true;
            foreach (var otherTreeList in mTreeListDictionary.Keys)
            {
                if (otherTreeList != mDetailViewTreeList && otherTreeList != treeList)
                {
                    otherTreeList.Columns[e.Column.AbsoluteIndex].Width = e.Column.Width;
                }
            }
            // LayoutChanged is raised once, by the list the user resized, and not during a batch
            // update.
            if (!treeList.IsUpdating)
            {
                OnLayoutChanged(EventArgs.Empty);
            }
            mColumnWidthChanging = false;
        }

        /// <summary>
        /// Copies a summary list's column visibility and position to the other summary lists and
        /// keeps the scroll position inside the new range.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Existing design")]
        private void treeList_ColumnVisibleChanged(object sender, WorkbookColumnEventArgs e)
        {
            // Skipped while a visibility sync is running, because the changes made below raise
            // this event again on the other lists.
            if (mColumnVisibleChanging)
            {
                return;
            }
            var treeList = sender as WorkbookTreeList;
            if (treeList == null)
            {
                return;
            }

            // Hiding or showing a column changes the scrollable width, so the maximum is
            // recomputed first.
            var max = treeList.GetScrollBarMaxValue();
            workbookTabControl1.UpdateScrollBarMaximum(max);
            var value = 0;
            // Throws KeyNotFoundException for a sender that is not registered; a null page leaves
            // the saved value at 0.
            var page = mTreeListDictionary[treeList];
            if (page != null)
            {
                value = page.ScrollBarValue;
            }
            // A saved position past the new maximum is clamped, so 300 with a new maximum of 200
            // becomes 200 and is saved on the page.
            if (max < value)
            {
                value = max;
                page.ScrollBarValue = value;
            }
            // Set before scrolling so treeList_LeftCoordChanged ignores the scroll caused here.
            mColumnVisibleChanging = true;
            treeList.ScrollColumns(value);
            // The detail view does not share layout, so only LayoutChanged is raised and the flag
            // is reset before returning.
            if (treeList == mDetailViewTreeList)
            {
                OnLayoutChanged(EventArgs.Empty);
                mColumnVisibleChanging = false;
                return;
            }
            foreach (var pair in mTreeListDictionary)
            {
                if (pair.Key != mDetailViewTreeList && pair.Key != treeList)
                {
                    // Both lists are indexed by the same AbsoluteIndex, so they must share one
                    // column set.
                    pair.Key.Columns[e.Column.AbsoluteIndex].Visible = e.Column.Visible;
                    //Make VisibleIndex property reproduce those in visible column.
                    var column = pair.Key.Columns[e.Column.AbsoluteIndex] as WorkbookTreeListColumn;
                    if (column != null)
                    {
                        // If the column now sits left of the target index, it is placed further
                        // right: one more for Regular (ungrouped) columns, Parent.Count more otherwise. For
                        // example, a column at 2 with the sender at 5 is set to 6 when Regular.
                        // Otherwise it takes the sender's index.
                        if (column.VisibleIndex >= 0 && column.VisibleIndex < e.Column.VisibleIndex)
                        {
                            if (column.DisplayStyle == TreeList.ColumnStyle.Regular)
                            {
                                column.SetVisibleIndex(e.Column.VisibleIndex + 1);
                            }
                            else
                            {
                                column.SetVisibleIndex(e.Column.VisibleIndex + column.Parent.Count);
                            }
                        }
                        else
                        {
                            column.SetVisibleIndex(e.Column.VisibleIndex);
                        }
                        // Visibility is set again after the index is placed, so the column ends
                        // with the sender's Visible value.
                        column.Visible = e.Column.Visible;
                    }
                    // Every other summary list and its page take the clamped position as well.
                    pair.Key.ScrollColumns(value);
                    pair.Value.ScrollBarValue = value;
                }
            }
            OnLayoutChanged(EventArgs.Empty); 
            // Reset after LayoutChanged, so handlers of that event run while the guard is still
            // set.
            mColumnVisibleChanging = false;
            
        }

        /// <summary>
        /// Follows a list's own horizontal scroll and sets the tab control's scroll bar and the
        /// other summary lists to match.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Existing design")]
        private void treeList_LeftCoordChanged(object sender, EventArgs e)
        {

            // Scrolling that comes from a width, scroll or visibility sync is skipped because that
            // sync already places every list.
            if (mColumnWidthChanging || mColumnVisibleChanging)
            {
                return;
            }
            
            var treeList = sender as WorkbookTreeList;
            if (treeList == null)
            {
                return;
            }
            mColumnWidthChanging = true;

            var max = treeList.GetScrollBarMaxValue();
            workbookTabControl1.UpdateScrollBarMaximum(max);
            // Turns the list's own horizontal position into a value on the shared scroll bar.
            var scrollBarValue = treeList.CalcScrollBarValue();
            // The detail view scrolls alone and stores the value on its own page.
            if (treeList == mDetailViewTreeList)
            {
                mDetailViewTabPage.ScrollBarValue = scrollBarValue;
                treeList.ScrollColumns(scrollBarValue);
                workbookTabControl1.UpdateScrollBarValue(mDetailViewTabPage);
            }
            else
            {
                foreach (var pair in mTreeListDictionary)
                {
                    if (pair.Key != mDetailViewTreeList)
                    {
                        pair.Key.ScrollColumns(scrollBarValue);
                        pair.Value.ScrollBarValue = scrollBarValue;
                    }
                }
                // Throws KeyNotFoundException for a sender that is not registered; the shared
                // scroll bar follows the sender's page.
                if (mTreeListDictionary[treeList] != null)
                {
                    workbookTabControl1.UpdateScrollBarValue(mTreeListDictionary[treeList]);
                }
                
            }
            OnLayoutChanged(EventArgs.Empty); 
            mColumnWidthChanging = false;
        }

        /// <summary>
        /// Opening a cell editor enters the Editing state, shows the header's cancel and apply
        /// buttons, and lets subscribers replace the editor's context menu.
        /// </summary>
        private void TreeList_ShownEditor(object sender, EventArgs e)
        {
            var treeList = sender as WorkbookTreeList;
            if (treeList == null || treeList.ActiveEditor == null)
            {
                return;
            }
            State = WorkbookState.Editing;
            workbookHeaderControl1.ShowCancelApplyButton(true);
            // The menu is offered as coming from a tree list cell so subscribers can build it for
            // that source.
            var arg = new BeforeShowContextMenuEventArgs(treeList.ActiveEditor.ContextMenuStrip, SourceControl.TreeListCell);
            OnBeforeShowContextMenu(arg);
            treeList.ActiveEditor.ContextMenuStrip = arg.ContextMenuStrip;
        }

        /// <summary>
        /// Before a cell editor opens, the focused cell's edit data is loaded from the header
        /// formula, so the editor starts from the header text.
        /// </summary>
        private void TreeList_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //focus the header formula to update the forula changes
            var treeList = sender as WorkbookTreeList;
            if (treeList == null)
            {
                return;
            }
            var node = treeList.FocusedNode as WorkbookTreeListNode;
            var column = treeList.FocusedColumn as WorkbookTreeListColumn;
            if (node == null || column == null)
            {
                return;
            }
            node.UpdateEditCellData(column, workbookHeaderControl1.GetFormula());
        }

        /// <summary>
        /// Closing the cell editor ends the edit whether or not the value was accepted.
        /// </summary>
        private void TreeList_HiddenEditor(object sender, EventArgs e)
        {
            State = WorkbookState.Regular;
            workbookHeaderControl1.ShowCancelApplyButton(false);
        }

        private void TreeList_CustomCellEdit(object sender, CustomCellEditEventArgs e)
        {
            OnCustomCellEdit(e);
        }

        private void treeList_BeforeDrawCell(object sender, BeforeDrawCellEventArgs e)
        {
            OnBeforeDrawCell(e);
        }

        private void treeList_BeforeShowContextMenu(object sender, BeforeShowContextMenuEventArgs e)
        {
            OnBeforeShowContextMenu(e);
        }

        #endregion

        #region Events

        /// <summary>
        /// Each raiser below checks for subscribers before calling, so raising with none attached
        /// does nothing.
        /// </summary>
        private void OnSummaryViewNameChanged(SummaryViewNameChangedEventArgs args)
        {
            if (SummaryViewNameChanged != null)
            {
                SummaryViewNameChanged(this, args);
            }
        }
        private void OnBeforeExpand(BeforeExpandEventArgs args)
        {
            if (BeforeExpand != null)
            {
                BeforeExpand(this, args);
            }
        }
        private void OnAfterExpand(WorkbookNodeEventArgs args)
        {
            if (AfterExpand != null)
            {
                AfterExpand(this, args);
            }
        }
        private void OnTreeListMouseDoubleClick(TreeNodeMouseDoubleClickEventArgs args)
        {
            if (TreeNodeMouseDoubleClick != null)
            {
                TreeNodeMouseDoubleClick(this, args);
            }
        }
        private void OnFocusedTreeNodeChanged(WorkbookNodeEventArgs args)
        {
            if (FocusedTreeNodeChanged != null)
            {
                FocusedTreeNodeChanged(this, args);
            }
        }
        private void OnSummaryViewCellValueChanged(CellValueChangedEventArgs args)
        {
            if (SummaryViewCellValueChanged != null)
            {
                SummaryViewCellValueChanged(this, args);
            }
        }

        private void OnDetailViewCellValueChanged(CellValueChangedEventArgs args)
        {
            if (DetailViewCellValueChanged != null)
            {
                DetailViewCellValueChanged(this, args);
            }
        }

        private void OnCellValueValidateEditor(CellValueValidateEditorEventArgs args)
        {
            if (CellValueValidateEditor != null)
            {
                CellValueValidateEditor(this, args);
            }
        }

        private void OnSelectionChanged(SelectionChangedEventArgs args)
        {
            if (SelectionChanged != null) 
            { 
                SelectionChanged(this, args); 
            }
        }

        /// <summary>
        /// Protected rather than private, so a derived control can raise FocusedCellChanged too.
        /// </summary>
        protected void OnFocusedCellChanged(WorkbookCellEventArgs args)
        {
            if (FocusedCellChanged != null)
            {
                FocusedCellChanged(this, args);
            }
        }

        private void OnWorkbookStateChanged(WorkbookStateChangedEventArgs args)
        {
            if (WorkbookStateChanged != null)
            {
                WorkbookStateChanged(this, args);
            }
        }

        private void OnCustomCellEdit(CustomCellEditEventArgs args)
        {
            if (CustomCellEdit != null)
            {
                CustomCellEdit(this, args);
            }
        }

        private void OnSelectedTreeListChanged(WorkbookTreeListEventArgs args)
        {
            if (SelectedTreeListChanged != null)
            {
                SelectedTreeListChanged(this, args);
            }
        }

        private void OnBeforeDrawCell(BeforeDrawCellEventArgs args)
        {
            if (BeforeDrawCell != null)
            {
                BeforeDrawCell(this, args);
            }
        }

        private void OnBeforeShowContextMenu(BeforeShowContextMenuEventArgs args)
        {
            if (BeforeShowContextMenu != null)
            {
                BeforeShowContextMenu(this, args);
            }
        }

        // On column width/visible property or scroll bar changed, the layout raise
        private void OnLayoutChanged(EventArgs args)
        {
            // Raised after column width, visibility, scroll, navigation or tab changes so that
            // subscribers can save or redraw the layout.
            if (LayoutChanged != null)
            {
                LayoutChanged(this, args);
            }
        }

        #endregion
    }
}
