/*
 * Hosts a document tree inside a Windows Forms user control, with a title bar of buttons and a
 * drop-down tool strip menu. The constructor builds the child controls, the menu, the core event
 * subscriptions, the columns and the images. Visitors that add tree behaviours are attached only
 * when the core raises its initialized event, and Dispose releases them only if that happened.
 * Column layout, sort order and view mode are read from and written back to the instance's
 * settings. The selected node decides which compare, delete and comparison-result tools are
 * enabled, and a progress dialog drives a visit of every sheet, with optional publishing.
 */
namespace Autodesk.Takeoff.ContentBrowser.UI
{
    #region Using directives
    using System;
    using System.Windows.Forms;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Interop;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common.Interfaces.Documents;
    using Autodesk.Takeoff.Common.Interfaces.Data;
    using Autodesk.Takeoff.Common.Events.Documents;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Events.Projects;
    using Autodesk.Takeoff.Utilities.Common;
    using Autodesk.Takeoff.Utilities.Controls;
    using Autodesk.Takeoff.Utilities.UOM;
    using Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries;
    using Autodesk.Takeoff.ContentBrowser.UI.AsyncVisiting;
    using Autodesk.Takeoff.ContentBrowser.AsyncVisiting;
    using Autodesk.Takeoff.ContentBrowser.UI.PropertiesDialogs;
    using Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations;
    using Autodesk.Takeoff.Utilities;
    using Autodesk.Takeoff.ContentBrowser.UI.ViewFactory;
    using System.ComponentModel;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.Columns;
    using System.Drawing;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.Utils;
    #endregion

    /// <summary>
    /// User control that joins the tree list, its title buttons and menu to the core's commands and
    /// document events. Most user actions are forwarded as named commands rather than handled here.
    /// </summary>
    public sealed class ContentBrowserTreeControl : UserControl, IHContentBrowser
    {
        #region Fields

        /// <summary>
        /// Set once in InitializeInnerData and used for settings, core commands, the active project
        /// and the owner form of dialogs.
        /// </summary>
        private ITakeoffInstance mTakeoffInstance;
        private ContentBrowserTreeList mTreeList;
        /// <summary>
        /// Filled on the first SectionsReplace event whose viewer control is a CompositeViewer. It
        /// stays null until then, so SectionActivating does nothing before that point.
        /// </summary>
        private Autodesk.Takeoff.Interop.CompositeViewer mCompositeViewer;
        /// <summary>
        /// Kept as a field because, unlike the identifier-based visitors, it is released by calling
        /// ReleaseFrom on this object.
        /// </summary>
        private SheetLegendVisitor mSheetLegendVisitor;
        private ToolStripMenuItem mListTool;
        private ToolStripMenuItem mLargeThumbnailTool;
        private ToolStripMenuItem mSmallThumbnailTool;
        private ToolStripMenuItem mViewsTool;
        private ToolStripMenuItem mImportTool;
        private ToolStripMenuItem mCompareTool;
        private ToolStripMenuItem mDeleteTool;
        private ToolStripMenuItem mAdditionTool;
        private ToolStripMenuItem mDeletionTool;
        private ToolStripMenuItem mOptionsTool;
        private ToolStripMenuItem mPropertiesTool;
        /// <summary>
        /// Updated from the composite viewer each time a section is about to be activated.
        /// </summary>
        private ViewerTool mCurrentTool = ViewerTool.Pan;

        /// <summary>
        /// Non-null only while VisitingAllSheets has its progress dialog open. SectionActivated
        /// resumes it on each activation, and SyncAllinNode resumes it as well.
        /// </summary>
        private AsyncSectionsVisitor mAsyncVisitor;
        // Workaround. This is for the scenario that user click on "Properties" from button menu
        private int mInitialPageNumber;

        #endregion Fields

        /// <summary>
        /// Set only at the end of InitializeTreeList. Dispose uses it to release visitors only when
        /// they were applied.
        /// </summary>
        private bool mVisitorsApplied;
        /// <summary>
        /// Created in InitializeControls and bound to the main tooltip and the title panel, so the
        /// four title buttons can show tips even while disabled.
        /// </summary>
        private TooltipOnDisabledControlFunctor mTooltipTool;
        /// <summary>
        /// Starts true. VisitingAllSheets clears it for the length of a visit and sets it again
        /// afterwards.
        /// </summary>
        private bool mShowingWarningIfNoUnits = true;

        /// <summary>
        /// Owns the two image lists and the main tooltip created in InitializeComponent, and is
        /// disposed with the control.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Index 0 holds the collapsed arrow and index 1 the expanded arrow.
        /// mTreeList_CustomDrawNodeButton draws by these indices.
        /// </summary>
        private System.Windows.Forms.ImageList mExpandButtonImageList;
        /// <summary>
        /// Filled by InitializeTreeListImages and assigned as the tree list's SelectImageList.
        /// </summary>
        private System.Windows.Forms.ImageList mFolderImageList;
        private System.Windows.Forms.Panel mTitlePanel;
        private System.Windows.Forms.Splitter mSplitter;
        private System.Windows.Forms.Label mTitleLabel;
        private TakeoffToolStrip mToolStrip;
        private System.Windows.Forms.Button mButtonNewFolder;
        private System.Windows.Forms.Button mButtonImport;
        private System.Windows.Forms.Button mButtonCompare;
        private System.Windows.Forms.Button mButtonDelete;
        private System.Windows.Forms.ToolTip mMainTooltip;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        public ContentBrowserTreeControl(ITakeoffInstance takeoffInstance)
        {
            // The order matters. The designer code must create mTreeList, mToolStrip and the
            // buttons before InitializeControls uses them. InitializeInnerData must store the
            // instance before the column setup, because LoadSettings reads its settings.
            InitializeComponent();
            InitializeControls();
            InitializeInnerData(takeoffInstance);
            InitializeTreeListColumns();
            InitializeTreeListImages();
        }

        /// <summary>
        /// Dispose this control and unsubscribe the events from Takeoff.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Releases the same eleven identifiers that InitializeTreeList applies. If the core
            // never raised its initialized event, nothing was applied, so nothing is released.
            if (mVisitorsApplied)
            {
                mTreeList.ReleaseVisitor(VisitorIdentifier.ContextMenu);
                mTreeList.ReleaseVisitor(VisitorIdentifier.DragDrop);
                mTreeList.ReleaseVisitor(VisitorIdentifier.EnhancedEditor);
                mTreeList.ReleaseVisitor(VisitorIdentifier.Hotkey);
                mTreeList.ReleaseVisitor(VisitorIdentifier.MultiSelection);
                mTreeList.ReleaseVisitor(VisitorIdentifier.DynamicColumnWidth);
                mTreeList.ReleaseVisitor(VisitorIdentifier.Tooltip);
                mTreeList.ReleaseVisitor(VisitorIdentifier.Sort);
                mTreeList.ReleaseVisitor(VisitorIdentifier.SectionsCount);
                mTreeList.ReleaseVisitor(VisitorIdentifier.TakeoffColumn);
                mTreeList.ReleaseVisitor(VisitorIdentifier.Compare);
                if (mSheetLegendVisitor != null)
                {
                    mSheetLegendVisitor.ReleaseFrom(mTreeList);
                }
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The tooltip functor is created in InitializeControls during construction, so it is
            // always non-null here. It and the tool strip are released only when the control is
            // disposed, not from its finalizer: the tool strip may be finalized already (and its
            // window is gone at the program's end).
            if (disposing)
            {
                // Undoes the four ApplyTo calls made in InitializeControls.
                mTooltipTool.ReleaseFrom(mButtonNewFolder);
                mTooltipTool.ReleaseFrom(mButtonImport);
                mTooltipTool.ReleaseFrom(mButtonDelete);
                mTooltipTool.ReleaseFrom(mButtonCompare);

                // The field is set to null after disposal so that no later code reuses the
                // disposed strip.
                mToolStrip.Dispose();
                mToolStrip = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets tooltips on the title buttons and builds the menu. The menu holds a Views submenu
        /// with three view items, then Import, Compare and Delete, then Addition, Deletion and
        /// Options, then Properties, with separators between the groups.
        /// </summary>
        private void InitializeControls()
        {
            // Fill colors.
            BackColor = Color.Transparent;
            // Keeps the selected row white when the tree loses focus, to match the SelectedRow
            // colours set in the designer code.
            mTreeList.Appearance.HideSelectionRow.BackColor = Color.White;

            // Tool tips
            mTooltipTool = new TooltipOnDisabledControlFunctor(mMainTooltip, mTitlePanel);

            // This runs after InitializeComponent, so these texts replace the tooltip strings that
            // the designer code loaded from the form's resources.
            mMainTooltip.SetToolTip(mButtonNewFolder, Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENUNEWFOLDER);
            mTooltipTool.ApplyTo(mButtonNewFolder);

            mMainTooltip.SetToolTip(mButtonImport, Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENUIMPORT);
            mTooltipTool.ApplyTo(mButtonImport);

            mMainTooltip.SetToolTip(mButtonDelete, Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENUDELETE);
            mTooltipTool.ApplyTo(mButtonDelete);

            mMainTooltip.SetToolTip(mButtonCompare, Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENUCOMPARE);
            mTooltipTool.ApplyTo(mButtonCompare);

            // The Views item gets no click handler. It only parents the three view items, and each
            // of those checks itself and runs its view command when clicked.
            mViewsTool = mToolStrip.AddMenuItem(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENUVIEWOPTION, null);
            mLargeThumbnailTool = mToolStrip.AddMenuItem(mViewsTool.DropDownItems, Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENULARGETHUMBNAILVIEW, new EventHandler(mLargeThumbnailTool_Click));
            mSmallThumbnailTool = mToolStrip.AddMenuItem(mViewsTool.DropDownItems, Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENUSMALLTHUMBNAILVIEW, new EventHandler(mSmallThumbnailTool_Click));
            mListTool = mToolStrip.AddMenuItem(mViewsTool.DropDownItems, Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENULISTVIEW, new EventHandler(mListTool_Click));
            mToolStrip.AddSeparator();
            mImportTool = mToolStrip.AddMenuItem(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENUIMPORT, new EventHandler(mImportTool_Click));
            mCompareTool = mToolStrip.AddMenuItem(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENUCOMPARE, new EventHandler(mCompareTool_Click));
            mDeleteTool = mToolStrip.AddMenuItem(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENUDELETE, new EventHandler(mDeleteTool_Click));
            mToolStrip.AddSeparator();
            mAdditionTool = mToolStrip.AddMenuItem(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBADDITION, new EventHandler(mAdditionTool_Click));
            mDeletionTool = mToolStrip.AddMenuItem(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBDELETION, new EventHandler(mDeletionTool_Click));
            mOptionsTool = mToolStrip.AddMenuItem(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENUOPTIONS, new EventHandler(mOptionsTool_Click));
            mToolStrip.AddSeparator();
            mPropertiesTool = mToolStrip.AddMenuItem(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBMENUPROPERTIES, new EventHandler(mPropertiesTool_Click));

            // The close tool is hidden, although InitializeComponent still wires CloseClicked to
            // mCloseTool_Click.
            mToolStrip.ShowCloseTool = false;
        }

        /// <summary>
        /// When the instance has no core, none of these events are subscribed. InitializeTreeList
        /// then never runs, and the tree keeps no visitors.
        /// </summary>
        private void InitializeInnerData(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
            mTreeList.TakeoffInstance = takeoffInstance;
            if (takeoffInstance.TakeoffCore != null)
            {
                takeoffInstance.TakeoffCore.TakeoffCoreInitialized += new EventHandler(TakeoffCore_TakeoffCoreInitialized);
                takeoffInstance.TakeoffCore.DocumentEventManager.SectionActivating += new EventHandler<SectionCancelEventArgs>(EventManager_SectionActivating);
                takeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonSelected += new EventHandler<ComparisonResultEventArgs>(DocumentEventManager_SheetComparisonSelected);
                takeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonModified += new EventHandler<ComparisonResultEventArgs>(DocumentEventManager_SheetComparisonModified);
                takeoffInstance.TakeoffCore.ProjectEventManager.Dirtying += new EventHandler<ProjectEventArgs>(ProjectEventManager_Dirtying);
                takeoffInstance.TakeoffCore.ProjectEventManager.Loading += new EventHandler<ProjectCancelEventArgs>(ProjectEventManager_Loading);
                takeoffInstance.TakeoffCore.ProjectEventManager.Loaded += new EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
                takeoffInstance.TakeoffCore.ProjectEventManager.Closed += new EventHandler<ProjectEventArgs>(ProjectEventManager_Closed);
                takeoffInstance.TakeoffCore.CoreEventManager.MainMenuShown += new EventHandler<System.EventArgs>(CoreEventManager_MainMenuShown);
            }
        }

        /// <summary>
        /// Runs once the core is initialized. It subscribes the view, root and selection events
        /// before it restores the saved view, so a view change raised while restoring reaches
        /// RaiseViewChanged.
        /// </summary>
        private void InitializeTreeList()
        {
            mListTool.Checked = true;
            mTreeList.ViewChanged += new EventHandler<ViewChangedEventArgs>(RaiseViewChanged);
            mTreeList.RootChanged += new EventHandler(mTreeList_RootChanged);
            mTreeList.SelectionChanged += new EventHandler(mTreeList_SelectionChanged);
            try
            {
                // Enum.Parse throws ArgumentException for a name that is not a member, and
                // ArgumentNullException, which derives from it, for null. Both lead to the
                // fallback. A numeric string such as "7" parses even when no member has that
                // value.
                mTreeList.View = (DocumentViewType)Enum.Parse(typeof(DocumentViewType), mTakeoffInstance.TakeoffSettings.HContentBrowserViewName);
            }
            catch (ArgumentException)
            {
                // Falls back to the list view and writes "List" back, so the bad setting is
                // replaced for the next start.
                mTreeList.View = DocumentViewType.List;
                mTakeoffInstance.TakeoffSettings.HContentBrowserViewName = mTreeList.View.ToString();
            }

            // Each identifier applied here must have a matching ReleaseVisitor call in Dispose.
            mTreeList.ApplyVisitor(VisitorIdentifier.ContextMenu);
            mTreeList.ApplyVisitor(VisitorIdentifier.DragDrop);
            mTreeList.ApplyVisitor(VisitorIdentifier.EnhancedEditor);
            mTreeList.ApplyVisitor(VisitorIdentifier.Hotkey);
            mTreeList.ApplyVisitor(VisitorIdentifier.MultiSelection);
            mTreeList.ApplyVisitor(VisitorIdentifier.DynamicColumnWidth);
            mTreeList.ApplyVisitor(VisitorIdentifier.Tooltip);
            mTreeList.ApplyVisitor(VisitorIdentifier.Sort);
            mTreeList.ApplyVisitor(VisitorIdentifier.SectionsCount);
            mTreeList.ApplyVisitor(VisitorIdentifier.TakeoffColumn);
            mTreeList.ApplyVisitor(VisitorIdentifier.Compare);
            mSheetLegendVisitor = new SheetLegendVisitor();
            mSheetLegendVisitor.ApplyTo(mTreeList);
            mVisitorsApplied = true;
        }

        private void InitializeTreeListColumns()
        {
            mTreeList.Columns.Clear();
            // Eleven columns are created. The third argument is true only for this name column.
            // The name column sorts ascending by default and cannot be moved.
            TreeListColumn nameColumn = mTreeList.AppendColumn(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBNAME, ContentBrowserColumns.TitleFieldName, true);
            nameColumn.SortOrder = SortOrder.Ascending;
            nameColumn.OptionsColumn.AllowMove = false;
            TreeListColumn takeoffColumn = mTreeList.AppendColumn(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBTAKEOFF, ContentBrowserColumns.TakeoffFieldName, false);
            // The takeoff, addition and deletion columns hold numbers, so their cells are aligned
            // to the far edge.
            takeoffColumn.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            mTreeList.AppendColumn(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBLEGEND, ContentBrowserColumns.LegendFieldName, false);
            mTreeList.AppendColumn(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBDATEMODIFIED, ContentBrowserColumns.DateModifiedFieldName, false);
            TreeListColumn additionColumn = mTreeList.AppendColumn(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBADDITION, ContentBrowserColumns.AdditionFieldName, false);
            additionColumn.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            TreeListColumn deletionColumn = mTreeList.AppendColumn(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBDELETION, ContentBrowserColumns.DeletionFieldName, false);
            deletionColumn.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            mTreeList.AppendColumn(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBSIZE, ContentBrowserColumns.SizeFieldName, false);
            mTreeList.AppendColumn(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBSCALE, ContentBrowserColumns.ScaleFieldName, false);
            mTreeList.AppendColumn(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBUNITS, ContentBrowserColumns.UnitsFieldName, false);
            mTreeList.AppendColumn(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBAUTHOR, ContentBrowserColumns.AuthorFieldName, false);
            mTreeList.AppendColumn(Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBDESCRIPTION, ContentBrowserColumns.DescriptionFieldName, false);

            // Initialize the saved settings for treelist
            LoadSettings();

            mTreeList.ColumnChanged += new DevExpress.XtraTreeList.ColumnChangedEventHandler(mTreeList_ColumnChanged);
            mTreeList.ColumnButtonClick += new EventHandler(mTreeList_ColumnButtonClick);
            // This is the second MouseClick handler on the tree list, besides the one wired in
            // InitializeComponent. Both run on each click.
            mTreeList.MouseClick += new MouseEventHandler(mTreeList_MouseClick_ForSettings);
        }

        /// <summary>
        /// Applies the stored comma-separated list of visible field names, then the stored sort
        /// column and direction, then forces a resort.
        /// </summary>
        private void LoadSettings()
        {
            string[] visibleColumnNames = mTakeoffInstance.TakeoffSettings.HCBVisibleColumns.Split(',');
            int visibleIndex = 0;
            foreach (string columnName in visibleColumnNames)
            {
                // Quotes and surrounding spaces are stripped. For example, "A", B,X gives A index
                // 0 and B index 1. X matches no column, so it is skipped without using up an
                // index. Columns not named keep the index they got when appended.
                string cleanName = columnName.Replace("\"", string.Empty).Trim();
                TreeListColumn column = mTreeList.Columns[cleanName];
                if (column != null)
                {
                    column.VisibleIndex = visibleIndex++;
                }
            }

            string sortedColumnName = mTakeoffInstance.TakeoffSettings.HCBSortedColumnName;
            // The name is empty whenever SaveSettings found other than exactly one sorted visible
            // column. If it matches no column, the name column's default ascending sort stays.
            TreeListColumn sortedColumn = mTreeList.Columns[sortedColumnName];
            if (sortedColumn != null)
            {
                bool assending;
                assending = mTakeoffInstance.TakeoffSettings.HCBAssending;
                mTreeList.FocusedColumn = sortedColumn;
                // Clears the default sort on the name column first, so that only the restored
                // column is sorted.
                mTreeList.ClearSorting();
                sortedColumn.SortOrder = (assending ? SortOrder.Ascending : SortOrder.Descending);
            }
            // Forces the tree to re-sort with the order now in place, whether or not a saved sort
            // was found.
            mTreeList.BeginSort();
            mTreeList.EndSort();
        }

        /// <summary>
        /// Writes the visible columns, in the order the tree list reports them, as comma-separated
        /// field names, together with the single sort column and its direction.
        /// </summary>
        private void SaveSettings()
        {
            // With no visible columns, the stored list is left unchanged. The guard also keeps
            // Remove from being called with index -1 on an empty builder.
            if (mTreeList.VisibleColumns.Count > 0)
            {
                System.Text.StringBuilder cols = new System.Text.StringBuilder();
                foreach (TreeListColumn column in mTreeList.VisibleColumns)
                {
                    cols.Append(column.FieldName);
                    cols.Append(",");
                }
                // Drops the trailing comma. For example, visible columns A, B and C build "A,B,C,"
                // and then store "A,B,C".
                cols.Remove(cols.Length - 1, 1);
                mTakeoffInstance.TakeoffSettings.HCBVisibleColumns = cols.ToString();
            }
            // Cleared first, so that no sort, a multi-column sort, or a sorted column that is
            // hidden all store an empty name. In those cases the ascending flag keeps its previous
            // value.
            mTakeoffInstance.TakeoffSettings.HCBSortedColumnName = string.Empty;
            if (mTreeList.SortedColumnCount == 1)
            {
                foreach (TreeListColumn column in mTreeList.VisibleColumns)
                {
                    if (column.SortOrder != SortOrder.None)
                    {
                        mTakeoffInstance.TakeoffSettings.HCBSortedColumnName = column.FieldName;
                        if (column.SortOrder == SortOrder.Ascending)
                        {
                            mTakeoffInstance.TakeoffSettings.HCBAssending = true;
                        }
                        else
                        {
                            mTakeoffInstance.TakeoffSettings.HCBAssending = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the node image list in a fixed order: closed folder 0, open folder 1, 2D file
        /// 2, 3D file 3, report 4, no image 5. Nodes may refer to images by these indices or by
        /// these keys.
        /// </summary>
        private void InitializeTreeListImages()
        {
            this.mFolderImageList.Images.Clear();
            Bitmap bitmap = null;

            bitmap = Autodesk.Takeoff.ContentBrowser.Properties.Resources.HCB_Folder_Close_16;
            // The size comes from the first bitmap and is set before any image is added, because
            // the list resizes every image it holds to ImageSize.
            mFolderImageList.ImageSize = bitmap.Size;
            mFolderImageList.Images.Add("HCB_Folder_Close_16", bitmap);

            bitmap = Autodesk.Takeoff.ContentBrowser.Properties.Resources.HCB_Folder_Open_16;
            mFolderImageList.Images.Add("HCB_Folder_Open_16", bitmap);

            bitmap = Autodesk.Takeoff.ContentBrowser.Properties.Resources.HCB_File_2D_16;
            mFolderImageList.Images.Add("HCB_File_2D_16", bitmap);

            bitmap = Autodesk.Takeoff.ContentBrowser.Properties.Resources.HCB_File_3D_16;
            mFolderImageList.Images.Add("HCB_File_3D_16", bitmap);

            bitmap = Autodesk.Takeoff.ContentBrowser.Properties.Resources.HCB_File_Report_16;
            mFolderImageList.Images.Add("HCB_File_Report_16", bitmap);

            bitmap = Autodesk.Takeoff.ContentBrowser.Properties.Resources.HCB_File_NoImage;
            mFolderImageList.Images.Add("HCB_File_NoImage_16", bitmap);

        }

        /// <summary>
        /// Goes through the View setter, so a name that is not a view type is ignored.
        /// </summary>
        public void SetCurrentView(string viewName)
        {
            View = viewName;
        }

        /// <summary>
        /// Commits or closes any open in-place edit first. The selected node is passed as the
        /// parent only when exactly one node is selected; with none or several selected, null is
        /// passed.
        /// </summary>
        public void CreateNewFolder()
        {
            mTreeList.CloseEditor();
            TreeListNode folder = null;
            if (mTreeList.Selection.Count == 1)
            {
                folder = mTreeList.Selection[0];
            }
            mTreeList.CreateNewFolder(folder, Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBDEFAULTNAME);
        }

        /// <summary>
        /// Checks the element and requires a page number in 0..2. Elements that are not folders are
        /// activated and waited on when they are not already active, and the requested page is kept
        /// for that activation. The properties page is shown only when the number is a defined
        /// TabPageType member.
        /// </summary>
        public void ShowProperties(IDocumentElement element, int initialPageNumber)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            if (initialPageNumber < 0 || 2 < initialPageNumber)
            {
                throw new ArgumentOutOfRangeException("initialPageNumber");
            }
            if (element.SectionType != SectionType.Folder)
            {
                if (element != mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection)
                {
                    mInitialPageNumber = initialPageNumber;
                    mTakeoffInstance.ActiveProject.DocumentManager.ActivateAndWait(element);
                }
            }
            TreeListNode node = mTreeList.FindNode(element);
            PropertiesDlg.TabPageType page = (PropertiesDlg.TabPageType)initialPageNumber;
            // A number inside 0..2 that has no TabPageType member shows nothing and raises no
            // error.
            if (Enum.IsDefined(typeof(PropertiesDlg.TabPageType), page))
            {
                mTreeList.ShowProperty(node, page);
            }
        }

        /// <summary>
        /// nodeID may be a node, an index into the activatable nodes, or a section Href string.
        /// Anything that resolves to no node does nothing.
        /// </summary>
        public void Activate(object nodeID)
        {
            TreeListNode node = TranslateIDToUINode(nodeID);
            if (node != null)
            {
                mTreeList.Activate(node);
            }
        }

        /// <summary>
        /// Runs a modal visit over every publish-visitable node. It saves the activated node and
        /// the current viewer tool, switches to panning, and after the dialog closes restores the
        /// tool, the warning flag and, if asked, the previous node.
        /// </summary>
        public void VisitingAllSheets(string title, string instruction, bool visitVisited, bool resumeAfterVisit, string publishedFile, bool bNeedToSetDirty)
        {
            TreeListNode oldNode = mTreeList.ActivatedNode;

            // Defaults to Pan when the core's viewer control is not a CompositeViewer, so pan is
            // what gets restored in that case.
            ViewerTool toolbackup = ViewerTool.Pan;
            CompositeViewer control = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (control != null)
                toolbackup = control.CurrentViewerTool;
            
            ShowingWarningIfNoUnits = false;	// called a lot of times and causes the warning show often
            mTakeoffInstance.TakeoffCore.ChangeActiveTool("PAN");

            TreeListOperationAccumulatePublishVisitable accumulateOperation = new TreeListOperationAccumulatePublishVisitable();
            mTreeList.NodesIterator.DoOperation(accumulateOperation);
            // The nodes are copied into a new collection, so the visitor holds its own list apart
            // from the operation's result.
            Collection<TreeListNode> visitableNodes = new Collection<TreeListNode>();
            foreach (TreeListNode node in accumulateOperation.ActivatableNodes)
            {
                visitableNodes.Add(node);
            }
            using (AsyncProgressWindow progress = new AsyncProgressWindow())
            {
                // Assigned to the field before the dialog opens, so SectionActivated can resume
                // this visitor while the visit runs.
                mAsyncVisitor = new AsyncSectionsVisitor(progress, this, mTakeoffInstance.TakeoffCore);
                mAsyncVisitor.NodesCollection = visitableNodes;
                mAsyncVisitor.VisitVisited = visitVisited;
                mAsyncVisitor.NeedToSetDirty = bNeedToSetDirty;
                // A null path means visit only. Any other path adds a publisher to the same
                // progress window.
                if (publishedFile != null)
                {
                    AsyncPublisher publisher = new AsyncPublisher(progress, mTakeoffInstance.TakeoffCore);
                    publisher.PublishedFile = publishedFile;
                    progress.Publisher = publisher;
                }
                progress.SectionsVisitor = mAsyncVisitor;
                progress.Text = title;
                progress.LoadingInstruction = instruction;
                // Without a main form, the dialog is not shown, but the tool and warning restore
                // below still run.
                if (mTakeoffInstance != null && mTakeoffInstance.TakeoffForm != null)
                {
                    progress.ShowDialog(mTakeoffInstance.TakeoffForm.Form);
                }
                if (resumeAfterVisit)
                {	// Switch back
                    // oldNode is a TreeListNode, so Activate returns it directly without a search.
                    // A null oldNode resolves to no node and nothing is activated.
                    Activate(oldNode); // Go back to old node: the visit may have changed the project.
                }

                mTakeoffInstance.TakeoffCore.ChangeActiveTool(ToolCommandConverter.EnumToCommandString(toolbackup));
                ShowingWarningIfNoUnits = true;

                // Cleared so that later SectionActivated events no longer resume this visitor.
                mAsyncVisitor = null;
            }
        }

        /// <summary>
        /// Subscribed to the print mediator in EventManager_SectionsReplace. It visits sheets
        /// before printing only when the print arguments list at least one section and the core
        /// reports that visiting is still pending.
        /// </summary>
        private void OnBeginPrint(object sender, System.EventArgs e)
        {
            TakeoffPrintBeginPrintEventArgs printArgs = e as TakeoffPrintBeginPrintEventArgs;
            if (printArgs == null || printArgs.SectionsDescr.Count == 0)
                return;

            if (mTakeoffInstance != null && mTakeoffInstance.TakeoffCore != null
                && mTakeoffInstance.TakeoffCore.HasPendingVisiting())
            {
                string productName = string.Empty;
                if (mTakeoffInstance.TakeoffApplication != null)
                {
                    productName = mTakeoffInstance.TakeoffApplication.ApplicationProductName;
                }

                // Uses the product name as the dialog title, or an empty title when there is no
                // application. It visits sheets already visited, returns to the previous node,
                // publishes nothing and marks the project dirty.
                VisitingAllSheets(productName, string.Empty, true, true, null, true);
            }
        }

        public void SelectAll()
        {
            mTreeList.SelectAll();
        }

        /// <summary>
        /// Copy and Cut only set a mode on the tree's clipboard. Paste then applies that mode at
        /// the focused node.
        /// </summary>
        public void Copy()
        {
            mTreeList.Clipboard.CopyMode = true;
        }

        public void Cut()
        {
            mTreeList.Clipboard.CutMode = true;
        }

        public void Paste()
        {
            mTreeList.Clipboard.PasteToNode(mTreeList.FocusedNode);
        }

        /// <summary>
        /// Keeps the menu in step with the tree's view. PerformClick runs the matching item's click
        /// handler, which checks that item and runs its view command. Any other view, such as
        /// Empty, leaves the menu as it is.
        /// </summary>
        private void RaiseViewChanged(object sender, ViewChangedEventArgs e)
        {
            if (mTreeList.View == DocumentViewType.List)
            {
                mListTool.PerformClick();
            }
            else if (mTreeList.View == DocumentViewType.LargeThumbnail)
            {
                mLargeThumbnailTool.PerformClick();
            }
            else if (mTreeList.View == DocumentViewType.SmallThumbnail)
            {
                mSmallThumbnailTool.PerformClick();
            }
        }

        /// <summary>
        /// Unchecks all three view items, since a detail view has no item of its own, then runs the
        /// detail view command when a core exists.
        /// </summary>
        private void mDetailTool_Click(object sender, EventArgs e)
        {
            mListTool.Checked = false;
            mLargeThumbnailTool.Checked = false;
            mSmallThumbnailTool.Checked = false;
            if (mTakeoffInstance.TakeoffCore != null)
            {
                ACommand commandDetail = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCDETAIL");
                commandDetail.Execute();
            }
        }

        /// <summary>
        /// Each view handler checks only its own item, so at most one of the three is checked, and
        /// then runs the matching view command when a core exists.
        /// </summary>
        private void mListTool_Click(object sender, EventArgs e)
        {
            mListTool.Checked = true;
            mLargeThumbnailTool.Checked = false;
            mSmallThumbnailTool.Checked = false;

            if (mTakeoffInstance.TakeoffCore != null)
            {
                ACommand commandList = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLIST");
                commandList.Execute();
            }
        }

        private void mLargeThumbnailTool_Click(object sender, EventArgs e)
        {
            mListTool.Checked = false;
            mLargeThumbnailTool.Checked = true;
            mSmallThumbnailTool.Checked = false;
            if (mTakeoffInstance.TakeoffCore != null)
            {
                ACommand commandLargeThumb = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLARGETHUMB");

                commandLargeThumb.Execute();
            }
        }

        private void mSmallThumbnailTool_Click(object sender, EventArgs e)
        {
            mListTool.Checked = false;
            mLargeThumbnailTool.Checked = false;
            mSmallThumbnailTool.Checked = true;
            if (mTakeoffInstance.TakeoffCore != null)
            {
                ACommand commandSmallThumb = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCSMALLTHUMB");

                commandSmallThumb.Execute();
            }
        }

        /// <summary>
        /// The menu items and the title buttons send the same named commands, so Import and Compare
        /// behave the same from either place.
        /// </summary>
        private void mImportTool_Click(object sender, EventArgs e)
        {
            mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("IMPORT", null);
        }

        private void mCompareTool_Click(object sender, EventArgs e)
        {
            mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("CREATESHEETCOMPARE", null);
        }

        private void mDeleteTool_Click(object sender, EventArgs e)
        {
            mTreeList.DeleteSelection(true);
        }

        /// <summary>
        /// Addition, Deletion and Options run their commands only when the core finds them.
        /// UpdateCurrentResult decides whether these items are enabled.
        /// </summary>
        private void mAdditionTool_Click(object sender, EventArgs e)
        {
            ACommand command = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ADDITIONS");
            if (command != null)
            {
                command.Execute();
            }
        }

        private void mDeletionTool_Click(object sender, EventArgs e)
        {
            ACommand command = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("DELETIONS");
            if (command != null)
            {
                command.Execute();
            }
        }

        private void mOptionsTool_Click(object sender, EventArgs e)
        {
            ACommand command = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("COMPARE_OPTIONS");
            if (command != null)
            {
                command.Execute();
            }
        }

        /// <summary>
        /// On Properties tool clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mPropertiesTool_Click(object sender, EventArgs e)
        {
            // Works on the focused node, or on the node for the document manager's focused element
            // when nothing is focused. Sheet properties take priority: a node holding a document
            // element gets SHEETPROPERTIES with that element. Only a node holding a comparison
            // result gets COMPARE_PROPERTIES. Other nodes do nothing.
            IDocumentManager docManager = mTakeoffInstance.ActiveProject.DocumentManager;
            if (docManager == null)
            {
                return;
            }
            TreeListNode node = mTreeList.FocusedNode;
            if (node == null)
            {
                node = mTreeList.FindNode(docManager.FocusedElement);
            }
            if (node != null)
            {
                IDocumentElement section = node.Tag as IDocumentElement;
                if (section != null)
                {
                    ACommand commandSheetProperty = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHEETPROPERTIES");
                    commandSheetProperty.Execute(section);
                    return;
                }
                IComparisonResult iComparisonResult = node.Tag as IComparisonResult;
                if (iComparisonResult != null)
                {
                    ACommand commandCompareProperty = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("COMPARE_PROPERTIES");
                    if (commandCompareProperty != null)
                    {
                        commandCompareProperty.Execute();
                    }
                }
            }
        }

        /// <summary>
        /// SaveSettings has three triggers: column changes, column button clicks, and clicks on a
        /// header.
        /// </summary>
        private void mTreeList_ColumnButtonClick(object sender, EventArgs e)
        {
            SaveSettings();
        }

        private void mTreeList_MouseClick_ForSettings(object sender, MouseEventArgs e)
        {
            // The hit test uses the click position, so only clicks on a column header or its
            // button save settings. Clicks on rows do not.
            TreeListHitInfo hitInfo = mTreeList.CalcHitInfo(e.Location);
            if (hitInfo.HitInfoType == HitInfoType.Column
                || hitInfo.HitInfoType == HitInfoType.ColumnButton)
            {
                SaveSettings();
            }
        }

        private void mTreeList_ColumnChanged(object sender, ColumnChangedEventArgs e)
        {
            SaveSettings();
        }

        private void ContentBrowserTreeControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the documents view when the tool strip's close tool is clicked.
        /// </summary>
        private void mCloseTool_Click(object sender, EventArgs e)
        {
            ACommand commandFileList = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCUMENTS");
            commandFileList.Execute();
        }


        private void ContentBrowserTreeControl_SizeChanged(object sender, EventArgs e)
        {
            // Workaround for treelist UI bug.
            mTreeList.LeftCoord = 0;
            mTreeList.Refresh();
            Refresh();
        }

        private void mButtonNewFolder_Click(object sender, EventArgs e)
        {
            mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("NEWFOLDER", null);
        }

        private void mButtonImport_Click(object sender, EventArgs e)
        {
            mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("IMPORT", null);
        }

        private void mButtonDelete_Click(object sender, EventArgs e)
        {
            mTreeList.DeleteSelection(true);
        }

        private void mButtonCompare_Click(object sender, EventArgs e)
        {
            mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("CREATESHEETCOMPARE", null);
        }

        /// <summary>
        /// Tool states are refreshed only when the changed result is the core's current one. The ==
        /// test is reference equality, because both sides are interfaces, so a change to another
        /// comparison does not change the tools.
        /// </summary>
        void DocumentEventManager_SheetComparisonModified(object sender, ComparisonResultEventArgs e)
        {
            if (mTakeoffInstance.TakeoffCore.CompareProcessor.CurrentResult == e.ComparisonResult)
            {
                UpdateCurrentResult(e.ComparisonResult);
            }
        }

        /// <summary>
        /// Selecting a comparison always refreshes the tools, even when the result passed in is
        /// null.
        /// </summary>
        void DocumentEventManager_SheetComparisonSelected(object sender, ComparisonResultEventArgs e)
        {
            UpdateCurrentResult(e.ComparisonResult);
        }

        /// <summary>
        /// Updates the Compare, Delete and comparison tools for the node in focus.
        /// </summary>
        private void mTreeList_SelectionChanged(object sender, EventArgs e)
        {
            // An empty tree disables Compare and Delete and clears the comparison tools through
            // UpdateCurrentResult(null).
            if (mTreeList.Nodes.Count == 0)
            {
                mButtonCompare.Enabled = false;
                mCompareTool.Enabled = false;
                mDeleteTool.Enabled = false;
                mButtonDelete.Enabled = false;
                UpdateCurrentResult(null);
                return;
            }
            TreeListNode selectedNode = mTreeList.FocusedNode;
            // Falls back to the activated node. When both are missing, every tool keeps its
            // current state.
            if (selectedNode == null)
            {
                selectedNode = mTreeList.ActivatedNode;
            }
            if (selectedNode == null)
            {
                return;
            }

            // Update compare
            ACommand compareCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("COMPARE");
            bool compareEnabled = false;
            // Compare is enabled for sheet and proxy DWF sheet sections and for comparison
            // results. For example, a focused folder gets a section of type Folder, so compare
            // stays false.
            IDocumentElement section = selectedNode.Tag as IDocumentElement;
            if (section != null)
            {
                if (section.SectionType == SectionType.Sheet
                    || section.SectionType == SectionType.ProxyDWFSheet)
                {
                    compareEnabled = true;
                }
            }
            else
            {
                IComparisonResult iComparisonResult = selectedNode.Tag as IComparisonResult;
                if (iComparisonResult != null)
                {
                    compareEnabled = true;
                }
            }
            // The same flag goes to the button, the menu item and the core command, so all three
            // stay in agreement.
            mButtonCompare.Enabled = compareEnabled;
            mCompareTool.Enabled = compareEnabled;
            compareCommand.Enabled = compareEnabled;

            // Update Delete
            bool deleteEnabled = (mTreeList.Selection.Count > 0);
            mDeleteTool.Enabled = deleteEnabled;
            mButtonDelete.Enabled = deleteEnabled;

            // Update Tools
            UpdateCurrentResult(selectedNode.Tag as IComparisonResult);
        }

        /// <summary>
        /// Captures the composite viewer once and hooks its print event. A viewer control of
        /// another type leaves the field null, so the next event tries again, and the hook is added
        /// only once.
        /// </summary>
        void EventManager_SectionsReplace(object sender, SectionsEventArgs e)
        {
            if (mCompositeViewer == null && mTakeoffInstance.TakeoffCore != null)
            {
                mCompositeViewer = mTakeoffInstance.TakeoffCore.ViewerControl as Autodesk.Takeoff.Interop.CompositeViewer;
                if (mCompositeViewer != null)
                {
                    mCompositeViewer.TakeoffPrintMediator.OnBeginPrint += new EventHandler<EventArgs>(OnBeginPrint);
                }
            }
        }

        /// <summary>
        /// Lets a running sheet visit continue after each activation, then updates the related
        /// commands, clears the busy state and repaints.
        /// </summary>
        void EventManager_SectionActivated(object sender, SectionEventArgs e)
        {
            if (mAsyncVisitor != null)
            {
                mAsyncVisitor.Resume();
            }
            mTreeList.AdjustRelatedCommand(e.Section);
            mTreeList.BusyOperation = false;
            mTreeList.Refresh();
        }

        /// <summary>
        /// Project dirtying event processor
        /// Updated date of current sheet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ProjectEventManager_Dirtying(object sender, ProjectEventArgs e)
        {
            // Update current sheet date modified.
            if (mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection != null)
            {
                mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.UpdateDateModified();
            }
        }

        /// <summary>
        /// Project closed event processor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
        {
            // The control stays disabled until a successful load re-enables it.
            mTreeList.ClearNodes();
            this.Enabled = false;
        }

        /// <summary>
        /// Project loaded event processor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ProjectEventManager_Loaded(object sender, ProjectEventArgs e)
        {
            // A failed load leaves the control disabled, including the menu items that Loading
            // disabled.
            if (e.Failed)
            {
                this.Enabled = false;
                return;
            }
            // Re-enables every menu item that Loading disabled. Separators and other non-menu
            // items are skipped.
            if (mToolStrip.Options != null)
            {
                ToolStripMenuItem cmd;
                foreach (ToolStripItem item in mToolStrip.Options)
                {
                    cmd = item as ToolStripMenuItem;
                    if (cmd != null)
                    {
                        cmd.Enabled = true;
                    }
                }
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Disables every menu item, plus the SCALE and SHEETPROPERTIES commands when the core has
        /// them, while a project loads.
        /// </summary>
        void ProjectEventManager_Loading(object sender, ProjectCancelEventArgs e)
        {
            if (mToolStrip.Options != null)
            {
                ToolStripMenuItem cmd;
                foreach (ToolStripItem item in mToolStrip.Options)
                {
                    cmd = item as ToolStripMenuItem;
                    if (cmd != null)
                        cmd.Enabled = false;
                }
            }

            if (mTakeoffInstance != null && mTakeoffInstance.TakeoffCore != null)
            {
                ACommand scaleCmd = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SCALE");
                if (scaleCmd != null)
                    scaleCmd.Enabled = false;
                ACommand sheetPropertiesCmd = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHEETPROPERTIES");
                if (sheetPropertiesCmd != null)
                    sheetPropertiesCmd.Enabled = false;
            }
        }

        /// <summary>
        /// Subscribes activation and replacement events only when a document manager exists. It
        /// then prepares the tree list's own data before InitializeTreeList applies the view and
        /// the visitors, so the visitors see initialized data.
        /// </summary>
        private void TakeoffCore_TakeoffCoreInitialized(object sender, EventArgs e)
        {
            if (mTakeoffInstance.ActiveProject.DocumentManager != null)
            {
                mTakeoffInstance.TakeoffCore.DocumentEventManager.SectionActivated += new EventHandler<SectionEventArgs>(EventManager_SectionActivated);
                mTakeoffInstance.TakeoffCore.DocumentEventManager.SectionsReplace += new EventHandler<SectionsEventArgs>(EventManager_SectionsReplace);
            }
            mTreeList.InitializeInnerData();
            InitializeTreeList();
        }

        /// <summary>
        /// Refreshes the date modified of the activated section, the same way the Dirtying handler
        /// does.
        /// </summary>
        private void TakeoffCore_CurrentSectionModified(object sender, EventArgs e)
        {
            // Update current sheet date modified.
            if (mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection != null)
            {
                mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.UpdateDateModified();
            }
        }

        /// <summary>
        /// Records the viewer tool in use before another section is activated. This happens only
        /// once EventManager_SectionsReplace has captured the viewer.
        /// </summary>
        private void EventManager_SectionActivating(object sender, SectionCancelEventArgs e)
        {
            if (mCompositeViewer != null)
            {
                mCurrentTool = mCompositeViewer.CurrentViewerTool;
            }
        }

        private void CoreEventManager_MainMenuShown(object sender, System.EventArgs e)
        {
            // Closes any open in-place editor when the main menu opens.
            mTreeList.CloseEditor();
        }

        /// <summary>
        /// Draws the arrow image for the node's expanded state. Setting Handled stops the tree from
        /// drawing its own expand button on top.
        /// </summary>
        private void mTreeList_CustomDrawNodeButton(object sender, CustomDrawNodeButtonEventArgs e)
        {
            Graphics graphic = e.Graphics;
            if (e.Expanded)
            {
                graphic.DrawImage(mExpandButtonImageList.Images[1], e.Bounds);
            }
            else
            {
                graphic.DrawImage(mExpandButtonImageList.Images[0], e.Bounds);
            }
            e.Handled = true;
        }

        /// <summary>
        /// A click on empty space, where no node is hit, moves the focus back to the activated
        /// node. This happens only when that node has a parent and the parent is expanded, so the
        /// node is visible. Top-level activated nodes are left alone.
        /// </summary>
        private void mTreeList_MouseClick(object sender, MouseEventArgs e)
        {
            TreeListHitInfo hitInfo = mTreeList.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
            ContentBrowserTreeListNode node = hitInfo.Node as ContentBrowserTreeListNode;
            if (node == null
                && mTreeList.ActivatedNode != null
                && mTreeList.ActivatedNode.ParentNode != null)
            {
                ContentBrowserTreeListNode activeNode = mTreeList.ActivatedNode as ContentBrowserTreeListNode;
                if (activeNode.ParentExpanded)
                {
                    mTreeList.FocusedNode = mTreeList.ActivatedNode;
                }
            }
        }

        void mTreeList_RootChanged(object sender, EventArgs e)
        {
        }

        #region Properties

        /// <summary>
        /// Get or set the Warning units .
        /// </summary>
        public bool ShowingWarningIfNoUnits
        {
            get
            {
                return mShowingWarningIfNoUnits;
            }
            set
            {
                mShowingWarningIfNoUnits = value;
            }
        }

        /// <summary>
        /// The getter returns the enum name of the current view. The setter accepts the same names
        /// and ignores anything that does not parse. Unlike InitializeTreeList, it does not write
        /// the settings.
        /// </summary>
        public string View
        {
            get
            {
                return mTreeList.View.ToString();
            }
            set
            {
                try
                {
                    mTreeList.View = (DocumentViewType)Enum.Parse(typeof(DocumentViewType), value);
                }
                catch (ArgumentException)
                {
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// Resolves the ID the same way Activate does. For units that are neither inches nor
        /// unknown, each value is assigned back to itself, which runs the property setter again
        /// with the current value. Then the sheet visit resumes.
        /// </summary>
        public void SyncAllinNode(object nodeID)
        {
            if (TranslateIDToUINode(nodeID) is ContentBrowserTreeListNode node)
            {
                if (node.DrawingUnits != UnitOfMeasurement.InchIN && node.DrawingUnits != UnitOfMeasurement.UOMUnknown
                    )
                {
                    node.DrawingUnits = node.DrawingUnits;
                }

                if (node.DisplayUnits != UnitOfMeasurement.InchIN && node.DisplayUnits != UnitOfMeasurement.UOMUnknown)
                {
                    node.DisplayUnits = node.DisplayUnits;
                }

                mAsyncVisitor.Resume();
            }
        }


        /// <summary>
        /// Resolves a node from three forms of ID. A node is returned as is. Any other ID collects
        /// the activatable nodes again by walking the whole tree, then treats an int as an index
        /// and a non-empty string as a section Href.
        /// </summary>
        private TreeListNode TranslateIDToUINode(object NodeID)
        {
            TreeListNode node = NodeID as TreeListNode;
            if (node != null)
            {
                return node;
            }
            else
            {
                TreeListOperationAccumulateActivatables operation
                    = new TreeListOperationAccumulateActivatables();
                mTreeList.NodesIterator.DoOperation(operation);

                // An int out of range does not match the string test either, so it gives null. For
                // example, ID 3 with two activatable nodes returns null.
                if (NodeID is int
                    && operation.ActivatableNodes != null
                    && 0 <= (int)NodeID
                    && (int)NodeID < operation.ActivatableNodes.Count)
                {
                    return operation.ActivatableNodes[(int)NodeID];
                }
                else
                {
                    string nodeIDString = NodeID as string;
                    if (!string.IsNullOrEmpty(nodeIDString))
                    {
                        if (operation.ActivatableNodes != null)
                        {
                            foreach (TreeListNode activatable in operation.ActivatableNodes)
                            {
                                ISection section = activatable.Tag as ISection;
                                // Compares Hrefs by exact, case-sensitive string equality and
                                // returns the first match.
                                if (section != null && section.Href == nodeIDString)
                                {
                                    return activatable;
                                }
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Sets the Addition and Deletion items from the result's differences. Each item is enabled
        /// only when the result has an entry of that type, and its check mark shows whether that
        /// entry is visible. Options is enabled whenever there is a result. For example, a result
        /// with only Deleted entries disables Addition and enables Deletion and Options.
        /// </summary>
        private void UpdateCurrentResult(IComparisonResult iComparisonResult)
        {
            bool bEnabled = !(iComparisonResult == null);
            mAdditionTool.Enabled = bEnabled;
            if (bEnabled && iComparisonResult.Differences.ContainsKey(DifferenceType.Added))
            {
                mAdditionTool.Checked = iComparisonResult.Differences[DifferenceType.Added].Visible;
            }
            else
            {
                mAdditionTool.Enabled = false;
                mAdditionTool.Checked = false;
            }

            mDeletionTool.Enabled = bEnabled;
            if (bEnabled && iComparisonResult.Differences.ContainsKey(DifferenceType.Deleted))
            {
                mDeletionTool.Checked = iComparisonResult.Differences[DifferenceType.Deleted].Visible;
            }
            else
            {
                mDeletionTool.Enabled = false;
                mDeletionTool.Checked = false;
            }
            mOptionsTool.Enabled = bEnabled;
        }

        /// <summary>
        /// Opens a progress window with a publisher and no sections visitor, so the file is
        /// published without visiting sheets. It works on the passed instance, not on the stored
        /// one.
        /// </summary>
        public void PublishToDWF(ITakeoffInstance takeoffInstance, string publishFilePath)
        {
            AsyncProgressWindow progressDlg = new AsyncProgressWindow();
            AsyncPublisher publisher = new AsyncPublisher(progressDlg, takeoffInstance.TakeoffCore);
            publisher.PublishedFile = publishFilePath;
            progressDlg.Publisher = publisher;
            if (takeoffInstance != null && takeoffInstance.TakeoffForm != null)
            {
                progressDlg.ShowDialog(takeoffInstance.TakeoffForm.Form);
            }
        }

        /// <summary>
        /// Creates and lays out the child controls from the form's resources. The tree list starts
        /// with no instance and an Empty view; InitializeInnerData and InitializeTreeList set the
        /// real values later.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentBrowserTreeControl));
            mFolderImageList = new System.Windows.Forms.ImageList(components);
            mExpandButtonImageList = new System.Windows.Forms.ImageList(components);
            mTitlePanel = new System.Windows.Forms.Panel();
            mButtonDelete = new System.Windows.Forms.Button();
            mButtonCompare = new System.Windows.Forms.Button();
            mButtonImport = new System.Windows.Forms.Button();
            mButtonNewFolder = new System.Windows.Forms.Button();
            mToolStrip = new TakeoffToolStrip();
            mTitleLabel = new System.Windows.Forms.Label();
            mSplitter = new System.Windows.Forms.Splitter();
            mTreeList = new ContentBrowserTreeList();
            mMainTooltip = new System.Windows.Forms.ToolTip(components);
            mTitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(mTreeList)).BeginInit();
            SuspendLayout();
            // 
            // mFolderImageList
            // 
            mFolderImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(mFolderImageList, "mFolderImageList");
            mFolderImageList.TransparentColor = Color.Transparent;
            // 
            // mExpandButtonImageList
            // 
            mExpandButtonImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mExpandButtonImageList.ImageStream")));
            mExpandButtonImageList.TransparentColor = Color.Transparent;
            mExpandButtonImageList.Images.SetKeyName(0, "arrowRight.png");
            mExpandButtonImageList.Images.SetKeyName(1, "arrowDown.png");
            // 
            // mTitlePanel
            // 
            mTitlePanel.BackColor = Color.Transparent;
            mTitlePanel.Controls.Add(mButtonDelete);
            mTitlePanel.Controls.Add(mButtonCompare);
            mTitlePanel.Controls.Add(mButtonImport);
            mTitlePanel.Controls.Add(mButtonNewFolder);
            mTitlePanel.Controls.Add(mToolStrip);
            mTitlePanel.Controls.Add(mTitleLabel);
            resources.ApplyResources(mTitlePanel, "mTitlePanel");
            mTitlePanel.Name = "mTitlePanel";
            // 
            // mButtonDelete
            // 
            mButtonDelete.Image = Autodesk.Takeoff.ContentBrowser.Properties.Resources.HCB_Delete;
            resources.ApplyResources(mButtonDelete, "mButtonDelete");
            mButtonDelete.Name = "mButtonDelete";
            mMainTooltip.SetToolTip(mButtonDelete, resources.GetString("mButtonDelete.ToolTip"));
            mButtonDelete.UseVisualStyleBackColor = true;
            mButtonDelete.Click += new EventHandler(mButtonDelete_Click);
            // 
            // mButtonCompare
            // 
            mButtonCompare.Image = Autodesk.Takeoff.ContentBrowser.Properties.Resources.HCB_Compare;
            resources.ApplyResources(mButtonCompare, "mButtonCompare");
            mButtonCompare.Name = "mButtonCompare";
            mMainTooltip.SetToolTip(mButtonCompare, resources.GetString("mButtonCompare.ToolTip"));
            mButtonCompare.UseVisualStyleBackColor = true;
            mButtonCompare.Click += new EventHandler(mButtonCompare_Click);
            // 
            // mButtonImport
            // 
            mButtonImport.Image = Autodesk.Takeoff.ContentBrowser.Properties.Resources.HCB_Import;
            resources.ApplyResources(mButtonImport, "mButtonImport");
            mButtonImport.Name = "mButtonImport";
            mMainTooltip.SetToolTip(mButtonImport, resources.GetString("mButtonImport.ToolTip"));
            mButtonImport.UseVisualStyleBackColor = true;
            mButtonImport.Click += new EventHandler(mButtonImport_Click);
            // 
            // mButtonNewFolder
            // 
            mButtonNewFolder.Image = Autodesk.Takeoff.ContentBrowser.Properties.Resources.HCB_NewFolder;
            resources.ApplyResources(mButtonNewFolder, "mButtonNewFolder");
            mButtonNewFolder.Name = "mButtonNewFolder";
            mMainTooltip.SetToolTip(mButtonNewFolder, resources.GetString("mButtonNewFolder.ToolTip"));
            mButtonNewFolder.UseVisualStyleBackColor = true;
            mButtonNewFolder.Click += new EventHandler(mButtonNewFolder_Click);
            // 
            // mToolStrip
            // 
            mToolStrip.BackColor = Color.Transparent;
            resources.ApplyResources(mToolStrip, "mToolStrip");
            mToolStrip.Name = "mToolStrip";
            mToolStrip.CloseClicked += new EventHandler(mCloseTool_Click);
            // 
            // mTitleLabel
            // 
            resources.ApplyResources(mTitleLabel, "mTitleLabel");
            mTitleLabel.Name = "mTitleLabel";
            // 
            // mSplitter
            // 
            resources.ApplyResources(mSplitter, "mSplitter");
            mSplitter.Name = "mSplitter";
            mSplitter.TabStop = false;
            // 
            // mTreeList
            // 
            mTreeList.AllowDrop = true;
            mTreeList.Appearance.SelectedRow.BackColor = Color.White;
            mTreeList.Appearance.SelectedRow.BackColor2 = Color.White;
            mTreeList.Appearance.SelectedRow.ForeColor = Color.Black;
            mTreeList.Appearance.SelectedRow.Options.UseBackColor = true;
            mTreeList.Appearance.SelectedRow.Options.UseForeColor = true;
            mTreeList.BorderStyle = BorderStyles.Simple;
            mTreeList.BusyOperation = false;
            mTreeList.DefaultUnits = UnitOfMeasurement.UOMUnknown;
            resources.ApplyResources(mTreeList, "mTreeList");
            mTreeList.Name = "mTreeList";
            mTreeList.OptionsBehavior.AutoNodeHeight = false;
            mTreeList.OptionsBehavior.DragNodes = true;
            mTreeList.OptionsBehavior.Editable = false;
            mTreeList.OptionsBehavior.ImmediateEditor = false;
            mTreeList.OptionsMenu.EnableColumnMenu = false;
            mTreeList.OptionsMenu.EnableFooterMenu = false;
            mTreeList.OptionsSelection.EnableAppearanceFocusedRow = false;
            mTreeList.OptionsSelection.MultiSelect = true;
            mTreeList.OptionsView.AutoWidth = false;
            mTreeList.OptionsView.ShowFocusedFrame = false;
            mTreeList.OptionsView.ShowHorzLines = false;
            mTreeList.OptionsView.ShowIndicator = false;
            mTreeList.OptionsView.ShowVertLines = false;
            mTreeList.SelectImageList = mFolderImageList;
            mTreeList.TakeoffInstance = null;
            mTreeList.TreeLineStyle = LineStyle.Percent50;
            mTreeList.View = DocumentViewType.Empty;
            mTreeList.CustomDrawNodeButton += new CustomDrawNodeButtonEventHandler(mTreeList_CustomDrawNodeButton);
            mTreeList.MouseClick += new MouseEventHandler(mTreeList_MouseClick);
            // 
            // ContentBrowserTreeControl
            // 
            AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            Controls.Add(mTreeList);
            Controls.Add(mSplitter);
            Controls.Add(mTitlePanel);
            Name = "ContentBrowserTreeControl";
            Load += new EventHandler(ContentBrowserTreeControl_Load);
            SizeChanged += new EventHandler(ContentBrowserTreeControl_SizeChanged);
            mTitlePanel.ResumeLayout(false);
            mTitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(mTreeList)).EndInit();
            ResumeLayout(false);
        }
    }
}
