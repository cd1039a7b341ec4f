/*
 * Builds the workbook's right-click menus, decides which menu items are enabled and checked, and
 * handles their clicks. One shared instance is made through the static factory. Its constructor
 * builds the node strip and the workbook tool items once, then subscribes to the workbook's
 * BeforeShowContextMenu event. The handler picks a strip by click source: the node strip is
 * reused, while column and formula strips are built fresh for each request. For the node strip,
 * EnableMenuItems must run before UpdateNodeMenuStrip, because only the submenus it leaves enabled
 * get filled. Click handlers read the current focus and selection through
 * CommonInterfacesProvider, then paste text into an editor, toggle a column, or send commands
 * through CommandSender and WorkbookProcessor.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.Windows.Forms;

using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Projects;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Core.Common;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Workbook.TreeList;
using Autodesk.Takeoff.Workbook.Utilities;
using Autodesk.Takeoff.Formula;
using Autodesk.Takeoff.Core.Workbook;

namespace Autodesk.Takeoff.Workbook.Processor
{
    /// <summary>
    /// Instances come from CreateWorkbookContextMenuProcessor, which keeps a single static
    /// instance. Each constructed instance subscribes its own handler to the workbook event, so the
    /// factory is the path that keeps that subscription single.
    /// </summary>
    class WorkbookContextMenuProcessor
    {
        #region fields

        #region ContextMenuStrip

        /// <summary>
        /// menuStrip
        /// </summary>
        private ContextMenuStrip mMenuStrip;

        #endregion ContextMenuStrip

        #region ToolStripItem

        /// <summary>
        /// menu enabled only on workbook context menu
        /// </summary>
        private List<ToolStripItem> mToolMenuList = new List<ToolStripItem>();

        #endregion ToolStripItem

        /// <summary>
        /// workbook context menu factory
        /// </summary>
        private static WorkbookContextMenuProcessor mContextMenuProcessor;

        #region ToolStripMenuItem

        /// <summary>
        /// node context menu
        /// </summary>
        private ToolStripMenuItem mOpenItemMenuItem;

        /// <summary>
        /// Copies the focused cell's formatted value in regular state, or the editor's selection in
        /// editing state. EnableMenuItems turns it off when there is no focused entity and for any
        /// multi-cell selection.
        /// </summary>
        private ToolStripMenuItem mCopyMenuItem;

        /// <summary>
        /// Resets overridden time, cost, value, quantity or property cells. EnableMenuItems enables
        /// it only when IsOverridableCellSelected holds and the workbook is not editing.
        /// </summary>
        private ToolStripMenuItem mRestCellMenuItem;

        /// <summary>
        /// Copies the focused quantity formula to the other selected quantity cells. It is enabled
        /// only for multi-cell selections made up entirely of quantity cells.
        /// </summary>
        private ToolStripMenuItem mAutoFillFormulaMenuItem;

        /// <summary>
        /// formula editor context menu
        /// </summary>
        private ToolStripMenuItem mRecentUsedMenuItem;

        /// <summary>
        /// Has no Click handler of its own. Its drop-down is cleared and rebuilt from
        /// FormulaCalculator.SupportedOperators each time the node strip is shown.
        /// </summary>
        private ToolStripMenuItem mOperatorsMenuItem;

        /// <summary>
        /// Drop-down is rebuilt per show from FormulaCalculator.SupportedMathFunctions. Each child
        /// pastes its text and records it as recently used.
        /// </summary>
        private ToolStripMenuItem mFunctionsMenuItem;

        /// <summary>
        /// Drop-down has one entry per TakeoffValueType other than None. An entry is enabled only
        /// if the focused entity's tree holds a value of that type.
        /// </summary>
        private ToolStripMenuItem mValuesMenuItem;

        /// <summary>
        /// Drop-down lists the object property names that ObjectPropertyManager returns for the
        /// focused entity. Clicking one pastes a property reference into the cell editor.
        /// </summary>
        private ToolStripMenuItem mObjectPropertiesMenuItem;

        /// <summary>
        /// Sends an add-component command for the focused item. It is enabled only for
        /// non-component items while the detail view is hidden.
        /// </summary>
        private ToolStripMenuItem mAddItemMenuItem;

        /// <summary>
        /// Runs the show-properties command for the focused entity. It is enabled when a single
        /// cell, or cells on a single node, are selected outside editing.
        /// </summary>
        private ToolStripMenuItem mPropertiesMenuItem;

        /// <summary>
        /// workbook context menu
        /// </summary>
        private ToolStripMenuItem mFilterMenuItem;

        /// <summary>
        /// Parent of the Small, Medium and Large items. UpdateToolStrip checks the one that matches
        /// WorkbookProcessor.Instance.RowSize.
        /// </summary>
        private ToolStripMenuItem mRowSizeMenuItem;

        /// <summary>
        /// Runs the PRINTWORKBOOK command. It is enabled only with an active project that has a
        /// defined object and the EXPORT plugin enabled.
        /// </summary>
        private ToolStripMenuItem mExportMenuItem;

        /// <summary>
        /// Child of the filter item. It is checked when the workbook filter is Sheet, and a click
        /// asks for the sheet filter unless it is already active.
        /// </summary>
        private ToolStripMenuItem mSheetMenuItem;

        /// <summary>
        /// Child of the filter item. It is checked when the workbook filter is Project, and a click
        /// asks for the project filter unless it is already active.
        /// </summary>
        private ToolStripMenuItem mProjectMenuItem;

        /// <summary>
        /// Row size children: each click only sets WorkbookProcessor.Instance.RowSize, and the
        /// check mark follows that value on the next show.
        /// </summary>
        private ToolStripMenuItem mSmallMenuItem;

        private ToolStripMenuItem mMediumMenuItem;

        private ToolStripMenuItem mLargeMenuItem;

        #endregion ToolStripMenuItem

        #endregion

        #region constructor

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call. Because the constructor subscribes to the workbook event, routing all
        /// creation through here keeps that subscription to one handler.
        /// </summary>
        internal static WorkbookContextMenuProcessor CreateWorkbookContextMenuProcessor()
        {
            if (WorkbookContextMenuProcessor.mContextMenuProcessor == null)
            {
                WorkbookContextMenuProcessor.mContextMenuProcessor = new WorkbookContextMenuProcessor();
            }

            return WorkbookContextMenuProcessor.mContextMenuProcessor;
        }

        /// <summary>
        /// All menu items are built before the event subscription, so the handler never runs
        /// against unbuilt item fields. The workbook is read from CommonInterfacesProvider at this
        /// moment and dereferenced at once, so it must already exist when the first instance is
        /// made.
        /// </summary>
        protected WorkbookContextMenuProcessor()
        {
            InitializeMenuStrip();

            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;

            workbook.BeforeShowContextMenu += new EventHandler<BeforeShowContextMenuEventArgs>(mWorkbook_BeforeShowContextMenu);
        }

        #endregion

        #region private properties

        /// <summary>
        /// Tag of the workbook's focused node, read as an ITakeoffEntity. It is null when no node
        /// has focus or when the tag is some other type.
        /// </summary>
        private ITakeoffEntity FocusedEntity
        {
            get
            {
                WorkbookTreeListNode focusedNode = CommonInterfacesProvider.Instance.Workbook.FocusedNode;
                if (focusedNode != null)
                {
                    return focusedNode.Tag as ITakeoffEntity;
                }

                return null;
            }
        }

        /// <summary>
        /// Builds a new list on each read from the nodes in the selected tree list's cell
        /// selection. Nodes whose tag isn't an entity are skipped, and the list is empty when no
        /// tree list is selected.
        /// </summary>
        private ICollection<ITakeoffEntity> SelectedEntities
        {
            get
            {
                IList<ITakeoffEntity> selectedEntities = new List<ITakeoffEntity>();

                WorkbookTreeList treeList = CommonInterfacesProvider.Instance.Workbook.SelectedTreeList;
                if (treeList != null)
                {
                    ITakeoffEntity entity;
                    foreach (WorkbookTreeListNode node in treeList.CellSelection.Nodes)
                    {
                        entity = node.Tag as ITakeoffEntity;
                        if (entity != null)
                        {
                            selectedEntities.Add(entity);
                        }
                    }
                }

                return selectedEntities;
            }
        }

        #endregion

        #region event handling

        /// <summary>
        /// Chooses the strip to show from e.Source. The early return, TabHeader and the default
        /// case leave e.ContextMenuStrip as the caller supplied it. The other branches overwrite
        /// it, including with null when NodeMenuStrip finds nothing selected.
        /// </summary>
        private void mWorkbook_BeforeShowContextMenu(object sender, BeforeShowContextMenuEventArgs e)
        {
            switch (e.Source)
            {
                case SourceControl.TreeListCell:
                    // While a cell is being edited, the node menu appears only if every selected
                    // cell is a quantity cell, where the formula submenus apply. Otherwise the
                    // handler returns without touching the event args.
                    if (CommonInterfacesProvider.Instance.Workbook.State == WorkbookState.Editing &&
                        !OnlyQuantityColumnSelected())
                    {
                        return;
                    }

                    e.ContextMenuStrip = this.NodeMenuStrip;
                    break;

                case SourceControl.TreeListColumn:
                    e.ContextMenuStrip = this.ColumnsMenuStrip;
                    break;

                case SourceControl.Formula:
                    e.ContextMenuStrip = this.FormulaMenuStrip;
                    break;

                case SourceControl.WorkbookMenu:
                    // A new strip is created only when none was supplied. A supplied strip keeps
                    // its items, and the tool items are added to it.
                    if (e.ContextMenuStrip == null)
                    {
                        e.ContextMenuStrip = new ContextMenuStrip();
                    }

                    // Resets the check marks and enabled flags of the shared tool items from
                    // current state before they are attached.
                    this.UpdateToolStrip();

                    // The same item objects are reused on every show. In Windows Forms a
                    // ToolStripItem belongs to one strip at a time, so adding them here moves them
                    // from whichever strip held them last.
                    e.ContextMenuStrip.Items.AddRange(mToolMenuList.ToArray());
                    break;

                case SourceControl.TabHeader:
                    break;

                case SourceControl.SelectionField:
                    // Assigns an empty strip for the selection field instead of keeping whatever
                    // strip came in.
                    e.ContextMenuStrip = new ContextMenuStrip();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Runs once, from the constructor. Later shows only change the enabled state, check marks
        /// and drop-down contents of the items built here.
        /// </summary>
        private void InitializeMenuStrip()
        {
            this.InitializeNodeMenuStrip();
            this.InitializeWorkbookToolStrip();
        }

        #endregion

        #region workbook

        /// <summary>
        /// Returns the shared strip after recomputing it, or null when nothing is selected.
        /// EnableMenuItems must run first, because UpdateNodeMenuStrip fills only the submenus left
        /// enabled and reads their Enabled flags to decide.
        /// </summary>
        private ContextMenuStrip NodeMenuStrip
        {
            get
            {
                if (CommonInterfacesProvider.Instance.Workbook.IsNothingSelected)
                {
                    return null;
                }

                EnableMenuItems();

                UpdateNodeMenuStrip();

                return mMenuStrip;
            }
        }

        /// <summary>
        /// Builds a new strip on every request, holding one checkable item per listed column of the
        /// selected tree list. Its visibility toggles are handled by menuItem_Click.
        /// </summary>
        private ContextMenuStrip ColumnsMenuStrip
        {
            get
            {
                ContextMenuStrip columnsMenuStrip = new TakeoffContextMenuStrip();

                columnsMenuStrip.Items.AddRange(GetColumnToolStripItems());

                return columnsMenuStrip;
            }
        }

        /// <summary>
        /// Builds a fresh strip that lists object property names. Passing true routes clicks to
        /// AutoListItem_Click, which writes into the header formula field rather than the cell
        /// editor. Both margins are hidden because these items carry no check marks or images.
        /// </summary>
        private ContextMenuStrip FormulaMenuStrip
        {
            get
            {
                ContextMenuStrip formulaMenuStrip = new TakeoffContextMenuStrip();
                formulaMenuStrip.ShowCheckMargin = false;
                formulaMenuStrip.ShowImageMargin = false;

                formulaMenuStrip.Items.AddRange(GetObjectPropertiesItems(true));

                return formulaMenuStrip;
            }
        }

        /// <summary>
        /// The five formula submenus get no Click handler, since their drop-down children are
        /// created per show and each carries its own handler. Separators split the strip into open,
        /// copy, reset and formula, add, and properties groups.
        /// </summary>
        private void InitializeNodeMenuStrip()
        {
            mOpenItemMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_OPENITEM);
            mCopyMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_COPY);
            mRestCellMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_RESETCELL);
            mAutoFillFormulaMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_AUTOFILLFORMULA);

            mRecentUsedMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_RESENTUSED);
            mOperatorsMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_OPERATOR);
            mFunctionsMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_FUNCTIONS);
            mValuesMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_VALUES);
            mObjectPropertiesMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_OBJECTPROPERTIES);

            mAddItemMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_ADDITEM);
            mPropertiesMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_PROPERTIES);

            mRestCellMenuItem.Click += new EventHandler(mRestCellMenuItem_Click);
            mOpenItemMenuItem.Click += new EventHandler(mOpenItemMenuItem_Click);
            mCopyMenuItem.Click += new EventHandler(mCopyMenuItem_Click);
            mAutoFillFormulaMenuItem.Click += new EventHandler(mAutoFillFormulaMenuItem_Click);

            mAddItemMenuItem.Click += new EventHandler(mAddItemMenuItem_Click);

            mPropertiesMenuItem.Click += new EventHandler(mPropertiesMenuItem_Click);

            mMenuStrip = new TakeoffContextMenuStrip();
            mMenuStrip.Items.Add(mOpenItemMenuItem);
            mMenuStrip.Items.Add(new ToolStripSeparator());
            mMenuStrip.Items.Add(mCopyMenuItem);
            mMenuStrip.Items.Add(new ToolStripSeparator());
            mMenuStrip.Items.Add(mRestCellMenuItem);
            mMenuStrip.Items.Add(mAutoFillFormulaMenuItem);
            mMenuStrip.Items.Add(mRecentUsedMenuItem);
            mMenuStrip.Items.Add(mOperatorsMenuItem);
            mMenuStrip.Items.Add(mFunctionsMenuItem);
            mMenuStrip.Items.Add(mValuesMenuItem);
            mMenuStrip.Items.Add(mObjectPropertiesMenuItem);
            mMenuStrip.Items.Add(new ToolStripSeparator());
            mMenuStrip.Items.Add(mAddItemMenuItem);
            mMenuStrip.Items.Add(new ToolStripSeparator());
            mMenuStrip.Items.Add(mPropertiesMenuItem);
        }

        /// <summary>
        /// The tool items are kept in mToolMenuList rather than a strip of their own, because the
        /// WorkbookMenu branch appends them to whatever strip the event carries. The filter and row
        /// size parents have no handlers of their own; their children do the work.
        /// </summary>
        private void InitializeWorkbookToolStrip()
        {
            mFilterMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_WORKBOOKFILTER);
            mRowSizeMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_ROWSIZE);
            mExportMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_PRINTWORKBOOK);

            mSheetMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_SHEET);
            mProjectMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_PROJECT);

            mSmallMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_SMALL);
            mMediumMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_MEDIUM);
            mLargeMenuItem = new ToolStripMenuItem(Properties.Resources.STR_CONTEXTMENU_LARGE);

            mExportMenuItem.Click += new EventHandler(exportMenuItem_Click);
            mSheetMenuItem.Click += new EventHandler(sheetMenuItem_Click);
            mProjectMenuItem.Click += new EventHandler(projectMenuItem_Click);
            mSmallMenuItem.Click += new EventHandler(smallMenuItem_Click);
            mMediumMenuItem.Click += new EventHandler(mediumMenuItem_Click);
            mLargeMenuItem.Click += new EventHandler(largeMenuItem_Click);

            mFilterMenuItem.DropDownItems.Add(mSheetMenuItem);
            mFilterMenuItem.DropDownItems.Add(mProjectMenuItem);

            mRowSizeMenuItem.DropDownItems.Add(mSmallMenuItem);
            mRowSizeMenuItem.DropDownItems.Add(mMediumMenuItem);
            mRowSizeMenuItem.DropDownItems.Add(mLargeMenuItem);

            mToolMenuList.Add(mFilterMenuItem);
            mToolMenuList.Add(mRowSizeMenuItem);
            // The separator is created once here and moves along with the other tool items each
            // time they are attached to a strip.
            mToolMenuList.Add(new ToolStripSeparator());
            mToolMenuList.Add(mExportMenuItem);
        }

        /// <summary>
        /// Clears all five drop-downs first, so children from the previous show don't pile up and
        /// disabled submenus open empty. Each enabled submenu is then filled, and one whose builder
        /// returns no items is disabled instead. For example, an empty recently used list turns
        /// Recently Used off. EnableMenuItems sets Enabled again on the next show, so this only
        /// lasts for the current one.
        /// </summary>
        private void UpdateNodeMenuStrip()
        {
            mRecentUsedMenuItem.DropDownItems.Clear();
            mOperatorsMenuItem.DropDownItems.Clear();
            mFunctionsMenuItem.DropDownItems.Clear();
            mValuesMenuItem.DropDownItems.Clear();
            mObjectPropertiesMenuItem.DropDownItems.Clear();

            #region recently used...

            if (mRecentUsedMenuItem.Enabled)
            {
                ToolStripItem[] menuItems = this.GetRecentUsedItems();

                if (menuItems != null && menuItems.Length > 0)
                {
                    mRecentUsedMenuItem.DropDownItems.AddRange(menuItems);
                }
                else
                {
                    mRecentUsedMenuItem.Enabled = false;
                }
            }
            #endregion

            #region operator

            if (mOperatorsMenuItem.Enabled)
            {
                ToolStripItem[] menuItems = this.GetOperatorsItems();

                if (menuItems != null && menuItems.Length > 0)
                {
                    mOperatorsMenuItem.DropDownItems.AddRange(menuItems);
                }
                else
                {
                    mOperatorsMenuItem.Enabled = false;
                }
            }

            #endregion

            #region functions

            if (mFunctionsMenuItem.Enabled)
            {
                ToolStripItem[] menuItems = GetFunctionsItems();

                if (menuItems != null && menuItems.Length > 0)
                {
                    mFunctionsMenuItem.DropDownItems.AddRange(menuItems);
                }
                else
                {
                    mFunctionsMenuItem.Enabled = false;
                }
            }

            #endregion

            #region values

            if (mValuesMenuItem.Enabled)
            {
                ToolStripItem[] menuItems = GetValuesItems();

                if (menuItems != null && menuItems.Length > 0)
                {
                    mValuesMenuItem.DropDownItems.AddRange(menuItems);
                }
                else
                {
                    mValuesMenuItem.Enabled = false;
                }
            }

            #endregion

            #region object&property

            if (mObjectPropertiesMenuItem.Enabled)
            {
                // Passing false routes clicks to objectPropertyItem_Click, which pastes a full
                // property reference into the cell editor.
                ToolStripItem[] menuItems = GetObjectPropertiesItems(false);

                if (menuItems != null && menuItems.Length > 0)
                {
                    mObjectPropertiesMenuItem.DropDownItems.AddRange(menuItems);
                }
                else
                {
                    mObjectPropertiesMenuItem.Enabled = false;
                }
            }

            #endregion
        }

        /// <summary>
        /// Clears every check and disables filter and export, then turns on only what current state
        /// allows. When the takeoff instance or workbook is missing, it returns with all items
        /// unchecked and those two disabled. The row size parent is never disabled here.
        /// </summary>
        private void UpdateToolStrip()
        {
            mSheetMenuItem.Checked = false;
            mProjectMenuItem.Checked = false;

            mSheetMenuItem.Checked = false;
            mSmallMenuItem.Checked = false;
            mMediumMenuItem.Checked = false;
            mLargeMenuItem.Checked = false;

            mExportMenuItem.Enabled = false;
            mFilterMenuItem.Enabled = false;

            ITakeoffInstance takeoffInstance = CommonInterfacesProvider.Instance.TakeoffInstance;
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (takeoffInstance == null || workbook == null)
            {
                return;
            }

            #region workbook filter

            ITakeoffProject activeProject = takeoffInstance.ActiveProject;

            #region Filter Tab

            // The filter submenu needs an active project; with none, both sheet and project
            // filters are unavailable.
            if (activeProject != null)
            {
                mFilterMenuItem.Enabled = true;
            }

            // Only the Sheet and Project values mark an item; any other filter value leaves both
            // unchecked.
            switch (workbook.Filter)
            {
                case WorkbookFilter.Sheet:
                    mSheetMenuItem.Checked = true;
                    break;

                case WorkbookFilter.Project:
                    mProjectMenuItem.Checked = true;
                    break;
            }

            // Exactly one row size item is checked when RowSize is Small, Medium or Large, and
            // none otherwise.
            switch (WorkbookProcessor.Instance.RowSize)
            {
                case RowSize.Small:
                    mSmallMenuItem.Checked = true;
                    break;
                case RowSize.Medium:
                    mMediumMenuItem.Checked = true;
                    break;
                case RowSize.Large:
                    mLargeMenuItem.Checked = true;
                    break;
            }

            // Export needs all three: an active project, a defined object reported by its
            // EntityProcessor, and the EXPORT plugin enabled in TakeoffCore.
            if (activeProject != null && activeProject.EntityProcessor.HasDefinedObject() &&
                takeoffInstance.TakeoffCore.IsEnablePlugins("EXPORT"))
            {
                mExportMenuItem.Enabled = true;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Pastes text into the in-cell editor of the selected tree list. It does nothing when no
        /// tree list is selected.
        /// </summary>
        private void UpdateEditor(string txt)
        {
            WorkbookTreeList treeList = CommonInterfacesProvider.Instance.Workbook.SelectedTreeList;
            if (treeList != null)
            {
                treeList.PasteToEditor(txt);
            }
        }

        /// <summary>
        /// Pastes into the header formula editor, or does nothing when there is no workbook. If the
        /// current formula ends with the object-properties quote followed by the prefix, a
        /// reference has been opened but not closed. In that case the pasted name is followed by
        /// another quote. For example, name N after such an ending gives the opening, then N, then
        /// the quote; otherwise only N is pasted.
        /// </summary>
        private void UpdateFormulaField(string text)
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook == null)
            {
                return;
            }

            string textEditText = workbook.Header.GetFormula();
            string quicklyInput = FormulaCalculator.Instance.ObjectPropertiesQuote + FormulaCalculator.Instance.ObjectPropertiesPrefix;

            if (textEditText.EndsWith(quicklyInput))
            {
                workbook.Header.PasteToFormulaEditor(text + FormulaCalculator.Instance.ObjectPropertiesQuote);
            }
            else
            {
                workbook.Header.PasteToFormulaEditor(text);
            }

        }

        /// <summary>
        /// Starts from defaults where only Copy is on, then enables items by selection shape. With
        /// no focused entity, Copy goes off too. A single cell being edited keeps Copy only if the
        /// editor can copy, and opens the five formula submenus for quantity cells. A single cell
        /// outside editing enables Properties, Open and Add. Multiple cells disable Copy, enable
        /// auto-fill for all-quantity selections, and enable Properties, Open and Add when the
        /// cells share one node. Reset is decided last, for every shape.
        /// </summary>
        private void EnableMenuItems()
        {
            #region initialize properties

            mOpenItemMenuItem.Enabled = false;
            mCopyMenuItem.Enabled = true;
            mRestCellMenuItem.Enabled = false;
            mAutoFillFormulaMenuItem.Enabled = false;

            mRecentUsedMenuItem.Enabled = false;
            mOperatorsMenuItem.Enabled = false;
            mFunctionsMenuItem.Enabled = false;
            mValuesMenuItem.Enabled = false;
            mObjectPropertiesMenuItem.Enabled = false;

            mAddItemMenuItem.Enabled = false;
            mPropertiesMenuItem.Enabled = false;

            #endregion

            ITakeoffEntity entity = FocusedEntity;
            if (entity == null)
            {
                mCopyMenuItem.Enabled = false;

                return;
            }

            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;


            #region single cell selection

            if (workbook.IsSingleCellSelected)
            {
                // In editing state, Properties, Open, Add and auto-fill all stay off; only Copy
                // and the formula insertion submenus can apply.
                if (workbook.State == WorkbookState.Editing)
                {
                    WorkbookTreeList treeList = workbook.SelectedTreeList;
                    if (treeList != null && !treeList.CanCopy)
                    {
                        mCopyMenuItem.Enabled = false;
                    }

                    if (this.OnlyQuantityColumnSelected())
                    {
                        mRecentUsedMenuItem.Enabled = true;
                        mOperatorsMenuItem.Enabled = true;
                        mFunctionsMenuItem.Enabled = true;
                        mValuesMenuItem.Enabled = true;
                        mObjectPropertiesMenuItem.Enabled = true;
                    }
                }
                else//The normal state
                {
                    // Open and Add further depend on the entity kind and on the detail view being
                    // hidden, through the two IsXEnable checks.
                    mPropertiesMenuItem.Enabled = true;

                    mOpenItemMenuItem.Enabled = IsOpenItemEnable(entity);
                    mAddItemMenuItem.Enabled = IsAddItemEnable(entity);
                }
            }

            #endregion


            #region multicell selection

            else if (workbook.IsMutiCellSelected)
            {
                // mCopyMenuItem_Click copies only the focused cell, so Copy is turned off whenever
                // more than one cell is selected.
                mCopyMenuItem.Enabled = false;

                if (this.OnlyQuantityColumnSelected())
                {
                    mAutoFillFormulaMenuItem.Enabled = true;
                }

                if (workbook.IsSingleNodeSelected)
                {
                    mPropertiesMenuItem.Enabled = true;
                    mOpenItemMenuItem.Enabled = IsOpenItemEnable(entity);
                    mAddItemMenuItem.Enabled = IsAddItemEnable(entity);
                }
            }

            #endregion

            // Reset is offered for any selection shape, but never while a cell is being edited.
            if (this.IsOverridableCellSelected() && workbook.State != WorkbookState.Editing)
            {
                mRestCellMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// True only for an ITakeoffItem that is not an ITakeoffComponent, and only while the
        /// detail view is hidden. Components are tested first because a component can also pass the
        /// item test, as the cast in GetExistedValueTypes shows.
        /// </summary>
        private bool IsAddItemEnable(ITakeoffEntity entity)
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook == null || workbook.DetailViewVisible)
            {
                return false;
            }

            if (entity is ITakeoffComponent)
            {
                return false;
            }

            if (entity is ITakeoffItem)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same test as IsAddItemEnable: a non-component item with the detail view hidden.
        /// mOpenItemMenuItem_Click likewise does nothing while the detail view is visible.
        /// </summary>
        private bool IsOpenItemEnable(ITakeoffEntity entity)
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook == null || workbook.DetailViewVisible)
            {
                return false;
            }

            if (entity is ITakeoffComponent)
            {
                return false;
            }

            if (entity is ITakeoffItem)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the quantity cells is selected or no cell selected.
        /// </summary>
        private bool OnlyQuantityColumnSelected()
        {
            // With no selected tree list the answer is false. A tree list whose cell selection has
            // no nodes passes both loops and returns true.
            WorkbookTreeList treeList = CommonInterfacesProvider.Instance.Workbook.SelectedTreeList;
            if (treeList == null)
            {
                return false;
            }

            ITakeoffEntity entity;
            // Any group node or untagged node fails at once. Detail-view nodes are compared
            // against the WorkbookTreeListRootColumnIndex quantity indexes, and other nodes
            // against WorkbookTreeListColumnIndex. Example: cells Quantity1 and Quantity2 on one
            // item return true, while adding that item's name cell returns false.
            foreach (WorkbookTreeListNode node in treeList.CellSelection.Nodes)
            {
                entity = node.Tag as ITakeoffEntity;
                if (entity == null || entity is ITakeoffGroup)
                {
                    return false;
                }

                foreach (WorkbookTreeListColumn column in treeList.CellSelection[node])
                {
                    if (CommonInterfacesProvider.Instance.Workbook.IsDetailViewNode(node))
                    {
                        if (column.AbsoluteIndex == (int)WorkbookTreeListRootColumnIndex.QuantityColumnIndex ||
                            column.AbsoluteIndex == (int)WorkbookTreeListRootColumnIndex.QuantitySecondColumnIndex)
                        {
                            continue;
                        }
                        return false;
                    }
                    else
                    {
                        if (column.AbsoluteIndex != (int)WorkbookTreeListColumnIndex.QuantityColumnIndex &&
                            column.AbsoluteIndex != (int)WorkbookTreeListColumnIndex.QuantitySecondColumnIndex)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Only the override-available cells is selected.
        /// </summary>
        private bool IsOverridableCellSelected()
        {
            // Returns on the first selected cell that qualifies or fails, so the answer rests on
            // that one cell. Locked entities are skipped; nodes without an entity tag still have
            // their cells examined. A cell counts if its ShowFlag is set and it isn't the number
            // column. An item's quantity cells count only when that quantity is overridden.
            // Example: if the first shown cell is an item's Quantity1 and it is not overridden,
            // the method returns false without looking further.
            WorkbookTreeList treeList = CommonInterfacesProvider.Instance.Workbook.SelectedTreeList;
            if (treeList != null)
            {
                bool detailView = CommonInterfacesProvider.Instance.Workbook.DetailViewVisible;

                ITakeoffEntity entity;
                foreach (WorkbookTreeListNode node in treeList.CellSelection.Nodes)
                {
                    entity = node.Tag as ITakeoffEntity;
                    if (entity == null || !entity.Locked)
                    {
                        foreach (WorkbookTreeListColumn column in treeList.CellSelection[node])
                        {
                            if (detailView)
                            {
                                if (!node.ShowFlag(column.AbsoluteIndex) || column.AbsoluteIndex == (int)WorkbookTreeListRootColumnIndex.NumberColumnIndex)
                                {
                                    continue;
                                }

                                if (column.AbsoluteIndex == (int)WorkbookTreeListRootColumnIndex.QuantityColumnIndex && entity is ITakeoffItem)
                                {
                                    return IsQuantityOverride(entity.Quantity1);
                                }

                                if (column.AbsoluteIndex == (int)WorkbookTreeListRootColumnIndex.QuantitySecondColumnIndex && entity is ITakeoffItem)
                                {
                                    return IsQuantityOverride(entity.Quantity2);
                                }

                                return true;
                            }
                            else
                            {
                                if (node.ShowFlag(column.AbsoluteIndex) && column.AbsoluteIndex != (int)WorkbookTreeListRootColumnIndex.NumberColumnIndex)
                                {
                                    if (column.AbsoluteIndex == (int)WorkbookTreeListColumnIndex.QuantityColumnIndex && entity is ITakeoffItem)
                                    {
                                        return IsQuantityOverride(entity.Quantity1);
                                    }

                                    if (column.AbsoluteIndex == (int)WorkbookTreeListColumnIndex.QuantitySecondColumnIndex && entity is ITakeoffItem)
                                    {
                                        return IsQuantityOverride(entity.Quantity2);
                                    }

                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A null quantity counts as not overridden.
        /// </summary>
        private bool IsQuantityOverride(IQuantity quantity)
        {
            if (quantity != null && quantity.IsOverridden)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// All cells selected are time totals.
        /// </summary>
        private bool OnlyTimeTotalCellSelected()
        {
            // Always false in detail view. Otherwise true when every selected cell is in the time
            // column, and also true when no tree list is selected or the selection is empty, since
            // the loops then never run.
            if (CommonInterfacesProvider.Instance.Workbook.DetailViewVisible)
            {
                return false;
            }

            WorkbookTreeList treeList = CommonInterfacesProvider.Instance.Workbook.SelectedTreeList;
            if (treeList != null)
            {
                foreach (WorkbookTreeListNode node in treeList.CellSelection.Nodes)
                {
                    foreach (WorkbookTreeListColumn column in treeList.CellSelection[node])
                    {
                        if (column.AbsoluteIndex != (int)WorkbookTreeListColumnIndex.TimeColumnIndex)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// All cells selected are cost totals.
        /// </summary>
        private bool OnlyCostTotalCellSelected()
        {
            // Same rules as OnlyTimeTotalCellSelected. Any of the total, labour, equipment,
            // material or subcontractor columns counts as a cost cell.
            if (CommonInterfacesProvider.Instance.Workbook.DetailViewVisible)
            {
                return false;
            }

            WorkbookTreeList treeList = CommonInterfacesProvider.Instance.Workbook.SelectedTreeList;
            if (treeList != null)
            {
                foreach (WorkbookTreeListNode node in treeList.CellSelection.Nodes)
                {
                    foreach (WorkbookTreeListColumn column in treeList.CellSelection[node])
                    {
                        if (column.AbsoluteIndex != (int)WorkbookTreeListColumnIndex.TotalColumnIndex &&
                            column.AbsoluteIndex != (int)WorkbookTreeListColumnIndex.LabourColumnIndex &&
                            column.AbsoluteIndex != (int)WorkbookTreeListColumnIndex.EquipmentColumnIndex &&
                            column.AbsoluteIndex != (int)WorkbookTreeListColumnIndex.MaterialColumnIndex &&
                            column.AbsoluteIndex != (int)WorkbookTreeListColumnIndex.SubcontractorColumnIndex)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Maps the focused column to a CostType. Returns None when the focused entity isn't an
        /// item, nothing is focused, or the column is not one of the five cost columns.
        /// mRestCellMenuItem_Click passes the result straight to the cost reset command.
        /// </summary>
        private CostType GetFocusedCostCell()
        {
            ITakeoffItem item = FocusedEntity as ITakeoffItem;
            if (item == null)
            {
                return CostType.None;
            }

            WorkbookTreeListColumn column = CommonInterfacesProvider.Instance.Workbook.FocusedColumn;
            if (column == null)
            {
                return CostType.None;
            }

            switch (column.AbsoluteIndex)
            {
                case (int)WorkbookTreeListColumnIndex.TotalColumnIndex:
                    return CostType.Total;

                case (int)WorkbookTreeListColumnIndex.LabourColumnIndex:
                    return CostType.Labor;

                case (int)WorkbookTreeListColumnIndex.EquipmentColumnIndex:
                    return CostType.Equipment;

                case (int)WorkbookTreeListColumnIndex.MaterialColumnIndex:
                    return CostType.Material;

                case (int)WorkbookTreeListColumnIndex.SubcontractorColumnIndex:
                    return CostType.Subcontractor;

                default:
                    break;
            }

            return CostType.None;
        }

        #endregion

        #region columns

        /// <summary>
        /// Lists each top-level column under its own caption. Among second-level columns only
        /// left-positioned ones with a parent appear, captioned by that parent, so a two-child band
        /// yields one entry. Items whose column has AllowHide false appear disabled, and Checked
        /// mirrors Visible. Columns with empty captions are left out. The column itself rides in
        /// Tag for menuItem_Click.
        /// </summary>
        private ToolStripItem[] GetColumnToolStripItems()
        {
            List<ToolStripItem> toolStripItems = new List<ToolStripItem>();

            WorkbookTreeList treeList = CommonInterfacesProvider.Instance.Workbook.SelectedTreeList;
            string columnCaption;
            ToolStripMenuItem menuItem;
            foreach (WorkbookTreeListColumn column in treeList.GetColumns())
            {
                columnCaption = string.Empty;
                if (column.Level == 0)
                {
                    columnCaption = column.Caption;
                }
                else if (column.Level == 1 && column.Position == ColumnPosition.Left && column.Parent != null)
                {
                    columnCaption = column.Parent.Caption;
                }
                else
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(columnCaption))
                {
                    menuItem = new ToolStripMenuItem(columnCaption);
                    menuItem.Enabled = column.AllowHide;
                    menuItem.Checked = column.Visible;
                    menuItem.Tag = column;
                    menuItem.Click += new EventHandler(menuItem_Click);

                    toolStripItems.Add(menuItem);
                }
            }

            return toolStripItems.ToArray();
        }

        #endregion

        #region formula editor

        /// <summary>
        /// Keeps the order of WorkbookProcessor.Instance.RecentlyUsedFormulas and skips null or
        /// empty entries. An all-empty list returns an empty array, which disables the submenu.
        /// </summary>
        private ToolStripItem[] GetRecentUsedItems()
        {
            List<ToolStripItem> toolStripItems = new List<ToolStripItem>();

            ToolStripMenuItem menuItem;
            foreach (string text in WorkbookProcessor.Instance.RecentlyUsedFormulas)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    menuItem = new ToolStripMenuItem(text);
                    menuItem.Click += new EventHandler(recentlyUsedItem_Click);

                    toolStripItems.Add(menuItem);
                }
            }

            return toolStripItems.ToArray();
        }

        /// <summary>
        /// One item per supported operator. Clicking records the operator as recently used and
        /// pastes it into the cell editor.
        /// </summary>
        private ToolStripItem[] GetOperatorsItems()
        {
            List<ToolStripItem> toolStripItems = new List<ToolStripItem>();

            ToolStripMenuItem menuItem;
            foreach (string text in FormulaCalculator.Instance.SupportedOperators)
            {
                menuItem = new ToolStripMenuItem(text);
                menuItem.Click += new EventHandler(operatorItem_Click);

                toolStripItems.Add(menuItem);
            }

            return toolStripItems.ToArray();
        }

        /// <summary>
        /// One item per supported math function, with the same click behaviour as the operator
        /// items.
        /// </summary>
        private ToolStripItem[] GetFunctionsItems()
        {
            List<ToolStripItem> toolStripItems = new List<ToolStripItem>();

            ToolStripMenuItem menuItem;
            foreach (string text in FormulaCalculator.Instance.SupportedMathFunctions)
            {
                menuItem = new ToolStripMenuItem(text);
                menuItem.Click += new EventHandler(functionItem_Click);

                toolStripItems.Add(menuItem);
            }

            return toolStripItems.ToArray();
        }

        /// <summary>
        /// Lists every TakeoffValueType except None, in enum order, so the entry count doesn't
        /// change from entity to entity. Only types that GetExistedValueTypes found on the focused
        /// entity or its descendants are enabled. With no focused entity, the array is empty and
        /// the submenu is disabled.
        /// </summary>
        private ToolStripItem[] GetValuesItems()
        {
            List<ToolStripItem> toolStripItems = new List<ToolStripItem>();

            ITakeoffEntity entity = FocusedEntity;
            if (entity == null)
            {
                return toolStripItems.ToArray();
            }

            IList<TakeoffValueType> existedVlauesType = new List<TakeoffValueType>();
            this.GetExistedValueTypes(entity, ref existedVlauesType);

            foreach (TakeoffValueType type in Enum.GetValues(typeof(TakeoffValueType)))
            {
                if (type == TakeoffValueType.None)
                {
                    continue;
                }

                string value = TakeoffValueConverter.ValueTypeToString(type);

                ToolStripMenuItem menuItem = new ToolStripMenuItem(value);
                menuItem.Click += new EventHandler(valueMenuItem_Click);

                if (existedVlauesType.Contains(type))
                {
                    menuItem.Enabled = true;
                }
                else
                {
                    menuItem.Enabled = false;
                }

                toolStripItems.Add(menuItem);
            }

            return toolStripItems.ToArray();
        }

        /// <summary>
        /// Walks the entity tree, adding each type that has a non-null value. Items are not read
        /// themselves: a component is replaced by its Owner, then the children of the resulting
        /// item are visited. Values come only from ITakeoffObject entities. A false return means
        /// stop, either because a component had no owner or because enough types were found. That
        /// false passes up through the recursion and ends the walk early.
        /// </summary>
        private bool GetExistedValueTypes(ITakeoffEntity entity, ref IList<TakeoffValueType> valueTypes)
        {
            if (entity is ITakeoffItem)
            {
                ITakeoffComponent component = entity as ITakeoffComponent;
                if (component != null)
                {
                    entity = component.Owner;

                    if (entity == null)
                    {
                        return false;
                    }
                }

                foreach (ITakeoffEntity childEntity in entity.Children)
                {
                    if (!this.GetExistedValueTypes(childEntity, ref valueTypes))
                    {
                        return false;
                    }
                }
            }
            else
            {
                ITakeoffObject recursiveEntity = entity as ITakeoffObject;
                if (recursiveEntity != null)
                {
                    // This is the enum member count minus one, the same number of entries
                    // GetValuesItems lists. With five members, the walk stops once four distinct
                    // types have been collected.
                    int count = Enum.GetValues(typeof(TakeoffValueType)).Length - 1;

                    foreach (TakeoffValueType type in Enum.GetValues(typeof(TakeoffValueType)))
                    {
                        if (!valueTypes.Contains(type) && entity.GetValue(type) != null)
                        {
                            valueTypes.Add(type);

                            if (valueTypes.Count == count)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Names come from ObjectPropertyManager for the focused entity. Properties without a name
        /// are skipped, and no focused entity gives an empty array. isAutoList picks the click
        /// handler: true writes into the header formula field, false into the cell editor.
        /// </summary>
        private ToolStripItem[] GetObjectPropertiesItems(bool isAutoList)
        {
            List<ToolStripItem> toolStripItems = new List<ToolStripItem>();

            ICollection<InstanceDwfProperty> properties = null;
            ITakeoffEntity entity = FocusedEntity;
            if (entity != null)
            {
                properties = ObjectPropertyManager.GetAllObjectProperties(entity);
            }

            if (properties != null)
            {
                ToolStripMenuItem menuItem;
                foreach (InstanceDwfProperty dwfProperty in properties)
                {
                    if (string.IsNullOrEmpty(dwfProperty.Name))
                    {
                        continue;
                    }

                    menuItem = new ToolStripMenuItem(dwfProperty.Name);
                    if (isAutoList)
                    {
                        menuItem.Click += new EventHandler(AutoListItem_Click);
                    }
                    else
                    {
                        menuItem.Click += new EventHandler(objectPropertyItem_Click);
                    }

                    toolStripItems.Add(menuItem);
                }
            }

            return toolStripItems.ToArray();
        }

        #endregion

        #region event handling

        /// <summary>
        /// Handles column items. The check is flipped by hand because these items don't set
        /// CheckOnClick. The new state is copied to the column's Visible, then ColumnVisibleChanged
        /// is raised on the owning WorkbookTreeList. If the tag holds no column, or the column's
        /// tree list is not a WorkbookTreeList, it stops after the check or visibility change.
        /// </summary>
        private void menuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuStripItem = sender as ToolStripMenuItem;
            if (menuStripItem == null)
            {
                return;
            }

            menuStripItem.Checked = !menuStripItem.Checked;

            WorkbookTreeListColumn column = menuStripItem.Tag as WorkbookTreeListColumn;
            if (column == null)
            {
                return;
            }

            column.Visible = menuStripItem.Checked;

            #region Update Workbook

            WorkbookTreeList treeList = column.TreeList as WorkbookTreeList;
            if (treeList == null)
            {
                return;
            }

            WorkbookColumnEventArgs wcea = new WorkbookColumnEventArgs(column);
            treeList.RaiseColumnVisibleChanged(wcea);

            #endregion

        }

        /// <summary>
        /// Outside detail view only, asks the detail view processor's UpdateProvider to show the
        /// focused item. It then refreshes the header of whichever processor matches the selected
        /// tree list type. If the focused tag isn't an ITakeoffItem, item is null and is passed on
        /// as it is.
        /// </summary>
        private void mOpenItemMenuItem_Click(object sender, EventArgs e)
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook.FocusedNode == null)
            {
                return;
            }

            ITakeoffItem item = workbook.FocusedNode.Tag as ITakeoffItem;
            if (!workbook.DetailViewVisible)
            {
                WorkbookProcessor.Instance.DetailViewProcessor.UpdateProvider.UpdateView(item);

                if (workbook.SelectedTreeListType == TreeListType.DetailView)
                {
                    WorkbookProcessor.Instance.DetailViewProcessor.UpdateWorkbookHeader();
                }
                else
                {
                    WorkbookProcessor.Instance.SummaryViewProcessor.UpdateWorkbookHeader();
                }
            }
        }

        /// <summary>
        /// In regular state, formats the focused cell's raw value with the column editor's display
        /// format string. It uses {0} when the column has no WorkbookRepositoryItemTextEdit. A null
        /// value or empty text leaves the clipboard untouched. In editing state, it copies from the
        /// in-cell editor only when that editor allows copying.
        /// </summary>
        private void mCopyMenuItem_Click(object sender, EventArgs e)
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook.IsNothingSelected)
            {
                return;
            }

            if (workbook.State == WorkbookState.Regular)//The normal state.
            {
                string formatString = "{0}";
                WorkbookRepositoryItemTextEdit repositoryItemTextEdit = workbook.FocusedColumn.ColumnEdit as WorkbookRepositoryItemTextEdit;
                if (repositoryItemTextEdit != null)
                {
                    formatString = repositoryItemTextEdit.DisplayFormat.FormatString;
                }

                object obj = workbook.FocusedNode[workbook.FocusedColumn.AbsoluteIndex];
                if (obj != null)
                {
                    string text = string.Format(formatString, obj);

                    if (!string.IsNullOrEmpty(text))
                    {
                        Clipboard.SetText(text);
                    }
                }
            }
            else if (workbook.State == WorkbookState.Editing)//The editing state.
            {
                WorkbookTreeList treeList = workbook.SelectedTreeList;
                if (treeList != null && treeList.CanCopy)
                {
                    treeList.CopyFromEditor();
                }
            }
        }

        /// <summary>
        /// A single unlocked item cell takes a targeted path: a time cell clears the override and
        /// sends a time modify command, and a cost cell sends a cost reset for the focused cost
        /// type. Every other case, including a time clone that isn't an ITime, falls through to a
        /// bulk reset of the selected values, quantities and properties.
        /// </summary>
        private void mRestCellMenuItem_Click(object sender, EventArgs e)
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook.IsNothingSelected)
            {
                return;
            }

            if (workbook.IsSingleCellSelected)
            {
                ITakeoffItem item = FocusedEntity as ITakeoffItem;
                if (item != null && !item.Locked && this.OnlyTimeTotalCellSelected())
                {
                    // The override is cleared on a clone, not on item.Time. The item's own Time
                    // object stays as it is, and the command carries the new value.
                    ITime time = (item.Time as ICloneable).Clone() as ITime;
                    if (time != null)
                    {
                        time.ClearOverrideValue();

                        CommandSender.SendTimeModifyCmd(item, time);

                        return;
                    }
                }
                else if (item != null && !item.Locked && OnlyCostTotalCellSelected())
                {
                    CostType type = GetFocusedCostCell();

                    CommandSender.SendResetCostCmd(item, type);

                    return;
                }
            }

            IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> values = null;
            IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantities = null;
            IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> properties = null;

            // Uses the summary view processor by default and the detail view processor while that
            // view is shown. The chosen processor fills the three ref dictionaries from its own
            // selection.
            BaseProcessor processor = WorkbookProcessor.Instance.SummaryViewProcessor;
            if (workbook.DetailViewVisible)
            {
                processor = WorkbookProcessor.Instance.DetailViewProcessor;
            }

            processor.GetSelectedValueCells(ref values, ref quantities, ref properties);

            CommandSender.SendResetValueCmd(values, quantities, properties);
        }

        /// <summary>
        /// Repeats the multi-cell and quantity-only checks before acting. The source formula and
        /// unit come from the focused entity's Quantity1, or from Quantity2 when the focused column
        /// is the second quantity column of its layout. The source cell is removed from the
        /// targets, and an entity left with no cells is dropped. Example: focus on A's Quantity2
        /// with A.Q1, A.Q2 and B.Q2 selected leaves A with One and B with Two, and both receive A's
        /// Quantity2 formula.
        /// </summary>
        private void mAutoFillFormulaMenuItem_Click(object sender, EventArgs e)
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (!workbook.IsMutiCellSelected || !this.OnlyQuantityColumnSelected())
            {
                return;
            }

            ITakeoffEntity entity = FocusedEntity;
            if (entity == null)
            {
                return;
            }

            IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> selectedQuantityCells = null;
            BaseProcessor processor = WorkbookProcessor.Instance.SummaryViewProcessor;

            if (workbook.DetailViewVisible)
            {
                processor = WorkbookProcessor.Instance.DetailViewProcessor;
            }

            processor.GetSelectedQuantityCells(ref selectedQuantityCells);
            if (selectedQuantityCells == null)
            {
                return;
            }

            TakeoffQuantityType quantityType = TakeoffQuantityType.One;
            string text = entity.Quantity1.Formula;
            string uom = entity.Quantity1.UomAbbreviation;

            // Because && binds tighter than ||, detail-view nodes are tested against the root
            // index and other nodes against the regular index.
            if (workbook.IsDetailViewNode(workbook.FocusedNode) && workbook.FocusedColumn.AbsoluteIndex == (int)WorkbookTreeListRootColumnIndex.QuantitySecondColumnIndex ||
                !workbook.IsDetailViewNode(workbook.FocusedNode) && workbook.FocusedColumn.AbsoluteIndex == (int)WorkbookTreeListColumnIndex.QuantitySecondColumnIndex)
            {
                quantityType = TakeoffQuantityType.Two;
                text = entity.Quantity2.Formula;
                uom = entity.Quantity2.UomAbbreviation;
            }

            ICollection<TakeoffQuantityType> types = null;
            if (selectedQuantityCells.TryGetValue(entity, out types))
            {
                if (types.Contains(quantityType))
                {
                    types.Remove(quantityType);
                }

                if (types.Count == 0)
                {
                    selectedQuantityCells.Remove(entity);
                }
            }

            // When the source cell was the only selected quantity cell, nothing is left to fill
            // and no command is sent.
            if (selectedQuantityCells.Count == 0)
            {
                return;
            }

            // Before the command goes out, each target's object properties are set from the
            // formulas it will end up with: the source text in its selected slots, and its current
            // formula in the others.
            foreach (KeyValuePair<ITakeoffEntity, ICollection<TakeoffQuantityType>> pair in selectedQuantityCells)
            {
                ICollection<TakeoffQuantityType> selectedTypes = pair.Value;
                if (selectedTypes != null)
                {
                    string quantity1Text = pair.Key.Quantity1.Formula;
                    if (selectedTypes.Contains(TakeoffQuantityType.One))
                    {
                        quantity1Text = text;
                    }

                    string quantity2Text = pair.Key.Quantity2.Formula;
                    if (selectedTypes.Contains(TakeoffQuantityType.Two))
                    {
                        quantity2Text = text;
                    }

                    ObjectPropertyManager.SetFormulaObjectProperties(pair.Key, quantity1Text, quantity2Text);
                }
            }

            CommandSender.SendAutoFillFormula(selectedQuantityCells, text, uom);
        }

        /// <summary>
        /// EnableMenuItems already limits this item to non-component items; this handler repeats
        /// the component check. A focus that isn't an item gives null, which is passed to the
        /// command unchanged.
        /// </summary>
        private void mAddItemMenuItem_Click(object sender, EventArgs e)
        {
            ITakeoffItem item = FocusedEntity as ITakeoffItem;
            if ((item as ITakeoffComponent) != null)
            {
                return;
            }

            CommandSender.SendAddComponentCmd(item);
        }

        /// <summary>
        /// Pastes the stored text as it is. Unlike the other insertion handlers, it doesn't call
        /// UpdateRecentlyUsedItem.
        /// </summary>
        private void recentlyUsedItem_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                UpdateEditor(item.Text);
            }
        }

        /// <summary>
        /// Records the operator as recently used before pasting, so it appears under Recently Used
        /// the next time the node strip is built.
        /// </summary>
        private void operatorItem_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                WorkbookProcessor.Instance.UpdateRecentlyUsedItem(item.Text);

                UpdateEditor(item.Text);
            }
        }

        /// <summary>
        /// Records the function name as recently used, then pastes it into the cell editor.
        /// </summary>
        private void functionItem_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                WorkbookProcessor.Instance.UpdateRecentlyUsedItem(item.Text);

                UpdateEditor(item.Text);
            }
        }

        /// <summary>
        /// Pastes the value type's display text from TakeoffValueConverter and records it as
        /// recently used.
        /// </summary>
        private void valueMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                WorkbookProcessor.Instance.UpdateRecentlyUsedItem(item.Text);

                UpdateEditor(item.Text);
            }
        }

        /// <summary>
        /// Builds the formula reference for the property name with the true flag, records it as
        /// recently used, and pastes that same reference into the cell editor.
        /// </summary>
        private void objectPropertyItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                string quickReplacementText = ObjectPropertyManager.GetSpecifiedObjectPropertyFormula(item.Text, true);

                WorkbookProcessor.Instance.UpdateRecentlyUsedItem(quickReplacementText);

                UpdateEditor(ObjectPropertyManager.GetSpecifiedObjectPropertyFormula(item.Text, true));
            }
        }

        /// <summary>
        /// Records the reference built with the false flag, but pastes only the bare property name
        /// into the header formula field. UpdateFormulaField adds the closing quote when the field
        /// already ends with an opened reference.
        /// </summary>
        private void AutoListItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                string quickReplacementText = ObjectPropertyManager.GetSpecifiedObjectPropertyFormula(item.Text, false);
                WorkbookProcessor.Instance.UpdateRecentlyUsedItem(quickReplacementText);

                UpdateFormulaField(item.Text);
            }
        }

        /// <summary>
        /// Looks up the PRINTWORKBOOK command by identifier and runs it; nothing happens when the
        /// lookup returns null.
        /// </summary>
        private void exportMenuItem_Click(object sender, EventArgs e)
        {
            ITakeoffInstance takeoffInstance = CommonInterfacesProvider.Instance.TakeoffInstance;
            ACommand command = takeoffInstance.TakeoffCore.GetCommandByIdentifier("PRINTWORKBOOK");
            if (command != null)
            {
                command.DoExecute();
            }
        }

        /// <summary>
        /// Runs ShowPropertiesCmd through the command manager with a context wrapping the focused
        /// entity. With no focused entity, no command is run.
        /// </summary>
        private void mPropertiesMenuItem_Click(object sender, EventArgs e)
        {
            ITakeoffEntity entity = FocusedEntity;
            if (entity == null)
            {
                return;
            }

            TakeoffEntityContext context = new TakeoffEntityContext(entity);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(CommandIdentifiers.ShowPropertiesCmd, context);
        }

        /// <summary>
        /// Only sets RowSize; UpdateToolStrip reads it back to check the matching item on the next
        /// show.
        /// </summary>
        private void largeMenuItem_Click(object sender, EventArgs e)
        {
            WorkbookProcessor.Instance.RowSize = RowSize.Large;
        }

        private void mediumMenuItem_Click(object sender, EventArgs e)
        {
            WorkbookProcessor.Instance.RowSize = RowSize.Medium;
        }

        private void smallMenuItem_Click(object sender, EventArgs e)
        {
            WorkbookProcessor.Instance.RowSize = RowSize.Small;
        }

        /// <summary>
        /// Skips the command when the project filter is already active. false asks for the project
        /// filter, and sheetMenuItem_Click passes true for the sheet filter.
        /// </summary>
        private void projectMenuItem_Click(object sender, EventArgs e)
        {
            if (CommonInterfacesProvider.Instance.Workbook.Filter == WorkbookFilter.Project)
            {
                return;
            }

            CommandSender.SendWorkbookFilterChangedCmd(false);
        }

        /// <summary>
        /// Skips the command when the sheet filter is already active, so choosing the current
        /// filter sends nothing.
        /// </summary>
        private void sheetMenuItem_Click(object sender, EventArgs e)
        {
            if (CommonInterfacesProvider.Instance.Workbook.Filter == WorkbookFilter.Sheet)
            {
                return;
            }

            CommandSender.SendWorkbookFilterChangedCmd(true);
        }

        #endregion
    }
}
