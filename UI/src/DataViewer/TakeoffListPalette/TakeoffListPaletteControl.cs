/*
 * Shows the active project's takeoff entities as a lazily built tree and keeps that tree in step
 * with the takeoff core. PopulateControl creates one level of nodes at a time through
 * ElementBuilder and records each one in mTakeoffEntityToTreeNodeMap. Deeper levels are filled in
 * by mTakeoffTreeList_BeforeExpand, and mExpandedEntities lets a rebuilt tree reopen the nodes
 * that were open before. User actions (buttons, toolbar menu, cell edits, drag and drop, key
 * presses) become commands sent to TakeoffCommandsManager. The resulting core events come back to
 * the handlers here, which patch individual nodes or rebuild the tree with RefreshTreeList. A
 * filter menu holds main filters, optional sub-filters and custom filters, and sort order, active
 * filter, the show-objects flag and column layout are stored in the project settings on Saving and
 * restored on DataReplace.
 */
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Events.Projects;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core;
    using Autodesk.Takeoff.Core.CommandHandlers;
    using Autodesk.Takeoff.Core.Commands.Undoable;
    using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl;
    using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.EventArg;
    using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Factory;
    using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter;
    using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu;
    using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.FilterMenu;
    using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState;
    using Autodesk.Takeoff.UI.MenuState;
    using Autodesk.Takeoff.UI.Properties;
    using Autodesk.Takeoff.Utilities;
    using Autodesk.Takeoff.Utilities.Common;
    using Autodesk.Takeoff.Utilities.Controls;
    using DevExpress.Accessibility;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The palette control itself. The constructor needs an instance whose TakeoffCore, event
    /// manager and selection set are already available, because it reads and subscribes to them
    /// straight away.
    /// </summary>
    public class TakeoffListPaletteControl : UserControl, ITakeoffListPalette
    {
        /// <summary>
        /// Each value is stored as an int in the project settings and is matched numerically
        /// against TreeListColumn.AbsoluteIndex in TLPSortColumn and SortTreeList. The numbers
        /// therefore round-trip through the column's absolute index, not through the member names.
        /// </summary>
        private enum SortColumn
        {
            Description,
            Type,
            Assigned,
            Length,
            Area,
            Volume,
            Height,
            Thickness,
            LastModified
        }

        #region const strings

        /// <summary>
        /// These are the setting keys that SaveProjectSetting writes and ImportProjectSetting reads
        /// back. Changing a key makes earlier saved projects fall back to the defaults chosen in
        /// ImportProjectSetting.
        /// </summary>
        private const string mTLPSortColumnName = "TLPSortColumn";
        private const string mLastFilterRecorderName = "LastFilterRecorder";
        private const string mShowInstanceName = "ShowInstance";
        private const string mTLPSortDirectionName = "TLPSortDirection";
        #endregion

        #region member variables

        private Panel mLayoutPanel;
        private Button mNewGroupButton;
        /// <summary>
        /// The tree list that shows the entities. It is created in InitTakeoffTreeList rather than
        /// in InitializeComponent, so it only exists once that step of the constructor has run.
        /// </summary>
        private PaletteTreeList mTakeoffTreeList;
        private ITakeoffInstance mApplicationInstance;
        private ITakeoffEventManager mTakeoffEventManager;
        /// <summary>
        /// Maps an entity to its node, and only entities that currently have a node are present.
        /// Nodes are created lazily, so a missing key can mean the entity is filtered out, hidden
        /// because objects are not shown, or under a collapsed parent. ClearUI empties this map,
        /// and PopulateControl skips any entity that already has an entry.
        /// </summary>
        private Dictionary<ITakeoffEntity, CommonTreeListNode> mTakeoffEntityToTreeNodeMap;
        /// <summary>
        /// Records which entities the user has expanded. It is deliberately not cleared by ClearUI,
        /// so after a rebuild PopulateControl can reopen those nodes. Entries are removed when a
        /// node collapses or when its entity is removed from the node map.
        /// </summary>
        private IList<ITakeoffEntity> mExpandedEntities;
        private Button mNewItemButton;
        private Button mDeleteEntityButton;
        private ITakeoffCore mTakeoffCore;
        private ITakeoffSelectionSet mSelectionSet;
        /// <summary>
        /// This flag is set while the palette pushes its own selection into the selection set. It
        /// stops SelectionSet_SelectionChanged from clearing and rebuilding the tree list selection
        /// that started the change.
        /// </summary>
        private bool mSelectionLocked;
        private Button mRefreshButton;
        private TakeoffToolStrip mToolStrip;
        /// <summary>
        /// Created after the tree list in InitContextMenuController. No member shown here reads it
        /// after that.
        /// </summary>
        private ContextMenuController mContextMenuController;

        /// <summary>
        /// The filter menu that opens under mFilterComboBox. Its fixed entries come first, and the
        /// custom filters follow from mCustomFilterStartPosition onward.
        /// </summary>
        private ContextMenu mFilterContextMenu;
        /// <summary>
        /// This is the menu index where the next fixed item is inserted. After InitFilter it is 10:
        /// three main filters, a separator, three optional filters, a separator, the custom filter
        /// manager entry and a separator. Custom filters are always inserted from this index, and
        /// ClearCustomFilters removes everything at or after it.
        /// </summary>
        private int mCustomFilterStartPosition;
        /// <summary>
        /// The number of main filters. It is 3 after InitFilter and is used as the valid range of
        /// saved filter indexes in InitDataView.
        /// </summary>
        private int mDefaultFiltersCount;
        /// <summary>
        /// The active main filter; checked optional filters are attached to it as sub-filters. It
        /// is null after ClearFilters and until a filter menu item is clicked again.
        /// </summary>
        private ADataView mCurrentFilter;
        private ElementBuilder mElementBuilder;
        /// <summary>
        /// The menu items for the optional filters. Their check marks are kept in line with the
        /// current filter's sub-filters by SetOptioanlFilterCheckState.
        /// </summary>
        private IList<FilterMenuItem> mOptionalFilerMenus;

        /// <summary>
        /// Holds the project's dirty flag between SaveDirtyState and ResetDirtyState, so that
        /// lazily expanding a node does not mark the project as modified.
        /// </summary>
        private bool mDirtyState;

        private ToolTipController mToolTip;
        private ComboBoxEdit mFilterComboBox;

        #endregion

        #region Constructors

        public TakeoffListPaletteControl(ITakeoffInstance instance)
        {
            // The core objects are cached before any Init call, because every Init method and
            // event handler below reads these fields.
            mApplicationInstance = instance;
            mTakeoffCore = instance.TakeoffCore;
            mTakeoffEventManager = mTakeoffCore.TakeoffEventManager;
            mTakeoffEntityToTreeNodeMap = new Dictionary<ITakeoffEntity, CommonTreeListNode>();
            mExpandedEntities = new List<ITakeoffEntity>();

            mSelectionSet = mTakeoffCore.SelectionSet;

            // The order of these calls matters. InitializeComponent creates the buttons, combo box
            // and tool strip that InitToolTip, InitToolStrip, InitButtonImage and InitFilter use.
            // InitTakeoffTreeList must run before InitContextMenuController, which receives the
            // tree list. InitTakeoffEvents comes last, so no core event can reach a half-built
            // control.
            InitializeComponent();
            InitToolTip();
            InitToolStrip();
            InitButtonImage();
            InitTakeoffTreeList();
            InitContextMenuController();
            InitFilter();
            InitTakeoffEvents();
        }
        #endregion

        #region public methods

        /// <summary>
        /// Answers from mExpandedEntities rather than from a node. An entity whose node has been
        /// cleared by a rebuild still reports true if it was expanded before. A null entity reports
        /// false.
        /// </summary>
        public bool IsExpanded(ITakeoffEntity entity)
        {
            if (entity == null || !EntityIsExpanded(entity))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region properties

        /// <summary>
        /// Returns the control itself so the host can place it in the palette.
        /// </summary>
        public Control Control
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Reports the "show objects" toolbar option. When that menu item cannot be found, it
        /// reports true.
        /// </summary>
        public bool ShowObject
        {
            get
            {
                return ShowObjectMenuItemChecked;
            }
        }

        /// <summary>
        /// Returns null when there is no active project or no entity processor. FilterContents
        /// relies on that null to do nothing while no project is loaded.
        /// </summary>
        private ITakeoffEntity RootEntity
        {
            get
            {
                if (mApplicationInstance != null &&
                    mApplicationInstance.ActiveProject != null &&
                    mApplicationInstance.ActiveProject.EntityProcessor != null)
                {
                    return mApplicationInstance.ActiveProject.EntityProcessor.RootEntity;
                }
                return null;
            }
        }

        /// <summary>
        /// The refresh button is enabled by EntityModifiedHandler after entity changes, and
        /// disabled after each filter pass. An enabled button therefore signals that the tree may
        /// no longer match the current filter.
        /// </summary>
        private bool RefreshEnabled
        {
            get
            {
                return mRefreshButton.Enabled;
            }
            set
            {
                mRefreshButton.Enabled = value;
            }
        }

        /// <summary>
        /// The menu item is looked up by its resource caption each time. If it is missing, the
        /// getter returns true and the setter does nothing. PopulateControl and CanAddEntityNode
        /// read this value to decide whether object entities get nodes.
        /// </summary>
        private bool ShowObjectMenuItemChecked
        {
            get
            {
                ToolStripMenuItem showObjecMenuItem = mToolStrip.Options[Resources.STR_SHOWOBJECTS] as ToolStripMenuItem;
                return showObjecMenuItem == null || showObjecMenuItem.Checked;
            }
            set
            {
                ToolStripMenuItem showObjecMenuItem = mToolStrip.Options[Resources.STR_SHOWOBJECTS] as ToolStripMenuItem;
                if (showObjecMenuItem != null)
                {
                    showObjecMenuItem.Checked = value;
                }
            }
        }

        /// <summary>
        /// Converts the active sort column's AbsoluteIndex straight to SortColumn. When no sort
        /// column is found, the default is SortColumn.Description (value 0).
        /// </summary>
        private SortColumn TLPSortColumn
        {
            get
            {
                TreeListColumn treeListColumn = GetSortColumn();
                if (treeListColumn != null)
                {
                    return (SortColumn)treeListColumn.AbsoluteIndex;
                }
                return SortColumn.Description;
            }
        }

        /// <summary>
        /// Uses the same column as TLPSortColumn and falls back to Ascending when the tree list is
        /// not sorted.
        /// </summary>
        private SortOrder TLPSortOrder
        {
            get
            {
                TreeListColumn treeListColumn = GetSortColumn();
                if (treeListColumn != null)
                {
                    return treeListColumn.SortOrder;
                }
                return SortOrder.Ascending;
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// The check marks of the optional filters are synced to the current filter's sub-filters
        /// before the menu opens. The menu is then shown directly below the combo box, which never
        /// drops down itself.
        /// </summary>
        private void mFilterComboBox_Click(object sender, EventArgs e)
        {
            SetOptioanlFilterCheckState(mCurrentFilter);
            mFilterComboBox.ContextMenu.Show(mFilterComboBox, new Point(0, mFilterComboBox.Bounds.Height));
        }

        /// <summary>
        /// Clicking the filter that is already active does nothing. Any other main filter becomes
        /// current, is applied to the whole tree, the tree is rebuilt, and the combo box text
        /// changes to the filter's name. ResetText clears the editor's state before the new text is
        /// assigned.
        /// </summary>
        private void mainFilter_Clicked(object sender, EventArgs e)
        {
            FilterMenuItem menuItem = sender as FilterMenuItem;
            if (menuItem != null && mCurrentFilter != menuItem.Filter)
            {
                mCurrentFilter = menuItem.Filter;
                FilterContents();
                RefreshEnabled = false;
                this.mFilterComboBox.ResetText();
                this.mFilterComboBox.Text = mCurrentFilter.ToString();
            }
        }

        /// <summary>
        /// Toggles the clicked item's check mark and adds or removes its filter as a sub-filter of
        /// the current main filter. The tree is then refiltered and rebuilt at once.
        /// </summary>
        private void optionalFilter_Clicked(object sender, EventArgs e)
        {
            FilterMenuItem menuItem = sender as FilterMenuItem;
            if (menuItem == null)
            {
                return;
            }

            menuItem.Checked = !menuItem.Checked;
            if (menuItem.Checked)
            {
                mCurrentFilter.AddFilter(menuItem.Filter);
            }
            else
            {
                mCurrentFilter.RemoveFilter(menuItem.Filter);
            }
            FilterContents();
            RefreshEnabled = false;
        }

        /// <summary>
        /// The dialog returns null when nothing is to be kept. Otherwise the returned view is
        /// appended to the custom filter manager. The menu entries for custom filters are rebuilt
        /// in CustomFilterManager_CustomFilterAdded, which is subscribed to the manager's
        /// CustomFilterAdded event.
        /// </summary>
        private void customFilterManager_Clicked(object sender, EventArgs e)
        {
            CustomFilterManager cfManager = CustomFilterManager.Instance;
            ADataView dataView = cfManager.ShowCustomFilterDlg(mCurrentFilter);
            if (dataView != null)
            {
                cfManager.PushbackCustomFilter(dataView);
            }
        }

        /// <summary>
        /// Handler for Entity processor event, used to expand a node on navigator treeview
        /// </summary>
        /// <param name="sender"> Sender of the event</param>
        /// <param name="e">Event object that contains the concerned entity</param>
        private void mTakeoffEventManager_EntityExpanded(object sender, EntityExpandedEventArgs e)
        {
            // Only an entity that already has a node can be expanded here. A node that is already
            // open is left untouched.
            CommonTreeListNode selectNode = Entity2Node(e.ExpandedEntity);
            if (selectNode != null && !selectNode.Expanded)
            {
                selectNode.Expanded = true;
            }
        }

        /// <summary>
        /// Handler for takeoff event, for which invalidate takeofflist's display to reFlesh the tree, to present the effect of color modification
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Color modified event arguments, which contains the items for which color changed</param>
        private void mTakeoffEventManager_ColorChanged(object sender, ColorModifiedEventArgs e)
        {
            // Node values do not change here; invalidating only makes the tree list repaint
            // itself.
            mTakeoffTreeList.Invalidate();
        }

        /// <summary>
        /// Handler for takeoff event. Marks the copied entities on the list.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Entity copied event arguments, which contains the copied items</param>
        private void mTakeoffEventManager_EntitiesCopied(object sender, EntitiesCopiedEventArgs e)
        {
            // Hands the copied entities to the tree list as its marquee list.
            // EntityModifiedHandler clears it after any later entity change, and the Esc handler
            // clears the clipboard while it is non-empty.
            SetMarquee(e.CopiedEntities);
        }

        /// <summary>
        ///  Handler for takeoff event. Focus the editing entity's WBS column and invoke the editor.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Entity editing event arguments, which contains the entities will be edited</param>
        private void mTakeoffEventManager_EntityEditing(object sender, EntityEditingEventArgs e)
        {
            // The tree list is otherwise not editable. Editable is switched on only around
            // ShowEditor, so the in-place editor opens on the WBS cell of this node. The edited
            // value comes back through mTakeoffTreeList_CellValueChanged.
            CommonTreeListNode selectNode = Entity2Node(e.EditingEntity);
            if (selectNode != null)
            {
                mTakeoffTreeList.FocusedNode = selectNode;
                mTakeoffTreeList.FocusedColumn = mTakeoffTreeList.Columns["WBS"];
                mTakeoffTreeList.OptionsBehavior.Editable = true;
                mTakeoffTreeList.ShowEditor();
                mTakeoffTreeList.OptionsBehavior.Editable = false;
            }
        }

        /// <summary>
        /// Handler for takeoff event. Invalidate the treelist and refresh the screen
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Entity assimilated event arguments, which contains the assimilated entities</param>
        private void mTakeoffEventManager_EntitiesAssimilated(object sender, EntityAssimilatedEventArgs e)
        {
            // Assimilation changes the content of existing nodes. A repaint is enough here, and
            // marking the entities modified lets the user refresh the filter by hand.
            mTakeoffTreeList.Invalidate();
            EntityModifiedHandler();
        }

        /// <summary>
        /// Event handler of takeoff event which is raised when entities unassignment action occur
        /// </summary>
        /// <param name="sender">Sender of entities unassignment event</param>
        /// <param name="e">Entities unassigned event arguments that contains the unassigned entities</param>
        private void mTakeoffEventManager_EntitiesUnassigned(object sender, EntityUnassignedEventArgs e)
        {
            // For each unassigned entity that passes the filter, the parent node gets an expand
            // indicator, and any existing node for the entity is made visible. RefreshTreeList
            // then rebuilds every node from the root, and in that rebuild PopulateControl hides
            // each item whose EmptyByAssignment is true.
            CommonTreeListNode parentNode;
            CommonTreeListNode childNode;
            foreach (ITakeoffEntity entity in e.UnassignedEntities)
            {
                parentNode = Entity2Node(entity.Parent);
                if (parentNode != null && entity.Filtered)
                {
                    parentNode.HasChildren = true;
                }
                childNode = Entity2Node(entity);
                if (childNode != null)
                {
                    childNode.Visible = true;
                }
            }
            RefreshTreeList();
            EntityModifiedHandler();
        }

        /// <summary>
        /// Event handler of takeoff event which is raised when entities assignment action occur
        /// </summary>
        /// <param name="sender">Sender of entities assignment event</param>
        /// <param name="e">Entities assigned event arguments that contains the assigned entities</param>
        private void mTakeoffEventManager_EntitiesAssigned(object sender, EntityAssignedEventArgs e)
        {
            // Hides the nodes of assigned entities and then rebuilds the whole tree. During the
            // rebuild, visibility comes from PopulateControl's EmptyByAssignment rule.
            foreach (ITakeoffEntity takeoffEntity in e.AssignedEntities)
            {
                CommonTreeListNode node = Entity2Node(takeoffEntity);
                if (node != null)
                {
                    node.Visible = false;
                }
            }
            RefreshTreeList();
            EntityModifiedHandler();
        }

        #region Menu picking handlers

        /// <summary>
        /// Event handler for menu items which executes relative commands defined by the menu.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void ToolStripCommandMenuItem_Click(object sender, EventArgs e)
        {
            // Every toolbar command item carries its own command identifier. The command runs with
            // a null context, so it acts on the current selection set.
            TakeoffContextMenuItem menuItem = sender as TakeoffContextMenuItem;
            if (menuItem != null)
            {
                mApplicationInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(menuItem.Command, null);
            }
        }

        /// <summary>
        /// Event handler for Show all items event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void ToolStripShowAllItemsClick(object sender, EventArgs e)
        {
            // The root entity is sent as the only entity, with true as the new visibility. This
            // makes the command show the whole project tree again.
            IList<ITakeoffEntity> isolatedEntitys = new List<ITakeoffEntity>();
            isolatedEntitys.Add(mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.RootEntity);
            TakeoffEntityVisibleCmdContext context = new TakeoffEntityVisibleCmdContext(isolatedEntitys, true, false);
            mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.EntityVisibleChangedCmd, context);
        }

        /// <summary>
        /// Event handler for Show/Hide objects event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void ToolStripShowObjectsClick(object sender, EventArgs e)
        {
            // Flips the show-objects option and rebuilds all nodes from the root without running
            // the filter again. PopulateControl reads the new state through
            // ShowObjectMenuItemChecked, so object nodes appear or disappear. This handler assumes
            // an active project is loaded.
            ShowObjectMenuItemChecked = !ShowObjectMenuItemChecked;
            ClearUI();
            BeginTreeListUpdate();
            PopulateControl(mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.RootEntity, null, mSelectionSet.SelectedEntity);
            EndTreeListUpdate();
        }

        /// <summary>
        /// Event handler for Display options event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void ToolStripDisplayOptionsClick(object sender, EventArgs e)
        {
            // The dialog is filled from the stored font size name. Only when the user confirms are
            // the new size saved and the font, row height and column widths applied.
            using (DisplayOptionsDlg dlg = new DisplayOptionsDlg())
            {
                InitializeLocalSettings(dlg);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    SaveLocalSettings(dlg.RowSize);
                    SetTakeoffPaletteDisplayOptions();
                }
            }
        }

        /// <summary>
        /// Event handler for options menu items item clicked, refreshing the enable states of all menu items in the options menu.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void mToolStrip_OptionsClicked(object sender, EventArgs e)
        {
            // Nothing is refreshed when the Views entry cannot be found. Otherwise each takeoff
            // menu item recomputes its enabled and checked state from its menu state object. The
            // Views item also has its dropdown rebuilt for the current selection.
            ToolStripItem view = mToolStrip.Options[Resources.STR_VIEWS];
            if (view == null)
            {
                return;
            }

            for (int menuIndex = 0; menuIndex < mToolStrip.Options.Count; menuIndex++)
            {
                TakeoffContextMenuItem menuItem = mToolStrip.Options[menuIndex] as TakeoffContextMenuItem;
                if (menuItem != null)
                {
                    menuItem.SetEnableState();
                    menuItem.SetCheckedState();
                    if (menuItem == view as ToolStripMenuItem)
                    {
                        RefreshViewItems(mToolStrip, view as ToolStripMenuItem);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Called when user add another custom filter
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void CustomFilterManager_CustomFilterAdded(object sender, EventArgs e)
        {
            // Rebuilds the custom part of the filter menu from the manager's full list instead of
            // appending one entry. Each custom filter's CboBoxSelectedIndex is set to its menu
            // position, which SaveProjectSetting stores as the last used filter. With two custom
            // filters they land at positions 10 and 11, and the final PerformClick on the last
            // menu entry activates the newest filter through mainFilter_Clicked.
            SetFileDirty();
            ClearCustomFilters();
            ADataView[] customFilters = CustomFilterManager.Instance.ToArray();
            int menuItemPosition = mCustomFilterStartPosition;
            for (int i = 0; i < customFilters.Length; i++)
            {
                customFilters[i].CboBoxSelectedIndex = menuItemPosition;
                mFilterContextMenu.MenuItems.Add(menuItemPosition++, new FilterMenuItem(customFilters[i], mainFilter_Clicked));
            }
            SetOptioanlFilterCheckState(customFilters[customFilters.Length - 1]);
            mFilterContextMenu.MenuItems[mFilterContextMenu.MenuItems.Count - 1].PerformClick();
        }

        /// <summary>
        /// Event handler for takeoff treelist column width changed event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mTakeoffTreeList_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
        {
            // Column widths are saved with the project, so any resize marks the project dirty.
            SetFileDirty();
        }

        /// <summary>
        /// Handling Tree content deleting
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments which contains the key owned information</param>
        private void mTakeoffTreeList_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key follows the same rule as the toolbar delete state. DeleteCmd runs
            // only when DeleteMenuState allows it for the current selection.
            if (e.KeyData == Keys.Delete)
            {
                DeleteMenuState deleteMenuState = new DeleteMenuState(mSelectionSet);
                if (deleteMenuState.Enable)
                {
                    mApplicationInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.DeleteCmd, null);
                }
            }
        }

        /// <summary>
        /// Clears the clipboard if user clears marquee.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void mTakeoffTreeList_EscKeyDown(object sender, EventArgs e)
        {
            // The clipboard is cleared only while the tree list shows copied entities. This ties
            // the Esc key to removing the copy marquee.
            if (mTakeoffTreeList.CopiedEntities != null &&
                mTakeoffTreeList.CopiedEntities.Count > 0)
            {
                mApplicationInstance.TakeoffCore.MarkupCCPProcessor.ClearClipBoard(mApplicationInstance);
            }
        }

        /// <summary>
        /// Event handle to notify whether the user can move object
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments which contains the drag object and drop information</param>
        private void mTakeoffTreeList_DragObjectOver(object sender, DragObjectOverEventArgs e)
        {
            // Only column drags are checked here, and dragging a column into visible positions 0,
            // 1 or 2 is rejected. Together with ImportProjectSetting, this keeps WBS and
            // Description as the first two columns.
            TreeListColumn col = e.DragObject as TreeListColumn;
            if (col == null)
            {
                return;
            }

            if (e.DropInfo.Index == 0 || e.DropInfo.Index == 1 || e.DropInfo.Index == 2)
            {
                e.DropInfo.Valid = false;
            }
        }

        /// <summary>
        /// Event handler for takeoff treelist item assigned interface event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments which contains source entities and target entities</param>
        private void mTakeoffTreeList_ItemAssigned(object sender, DragDropAssignmentEventArgs e)
        {
            // Dragging model items onto a catalog item becomes a DragDropAssignmentCmd. The
            // command's events then update the tree.
            DragDropAssignmentCmdContext context = new DragDropAssignmentCmdContext(e.ModelItems, e.CatalogItem);
            mApplicationInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.DragDropAssignmentCmd, context);
        }

        /// <summary>
        /// Event handler for treelist before node expanded event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments which contains node event expanding info</param>
        private void mTakeoffTreeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // This is where lazy population happens. Each child entity that has no node yet is
            // created now, and SetNodeProperties sets its object count and pre-selection. The
            // batched update starts only when at least one child needs a node. The project's dirty
            // flag is saved before and restored after, so expanding a node leaves it as it was
            // whatever the population and the batched update set in between.
            SaveDirtyState();
            CommonTreeListNode node = e.Node as CommonTreeListNode;
            if (node != null && node.TakeoffEntity != null)
            {
                ReadOnlyCollection<ITakeoffEntity> selectedEntities = mSelectionSet.SelectedEntity;
                bool beginUpdated = false;   //to check whether has begin update
                foreach (ITakeoffEntity childEntity in node.TakeoffEntity.Children)
                {
                    //expand a node that has not been expanded before
                    CommonTreeListNode childNode = Entity2Node(childEntity);
                    if (childNode == null)
                    {
                        if (!beginUpdated)
                        {
                            beginUpdated = true;
                            BeginTreeListUpdate();
                        }
                        PopulateControl(childEntity, node, selectedEntities);
                        SetNodeProperties(childEntity);
                    }
                }
                if (beginUpdated)
                {
                    EndTreeListUpdate();
                }
            }

            ResetDirtyState();
        }

        /// <summary>
        /// Called when treeList end sorting
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mTakeoffTreeList_EndSorting(object sender, EventArgs e)
        {
            // Sorting is saved with the project, so a finished sort marks the project dirty.
            SetFileDirty();
        }

        /// <summary>
        /// Handles the selected entities changed event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">New selection entities</param>
        private void mTakeoffTreeList_SelectedNodesChanged(object sender, SelectedNodesChangedEventArgs e)
        {
            // The lock stays set while the selection set is updated. SelectionSet_SelectionChanged
            // then leaves the tree list's own selection alone instead of clearing and rebuilding
            // it.
            mSelectionLocked = true;
            IList<ITakeoffEntity> selectedEntities = mTakeoffTreeList.SelectedEntities;
            mSelectionSet.Select(selectedEntities);
            mSelectionLocked = false;
        }

        /// <summary>
        /// Handles the mapping changed event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">New object mapping item</param>
        private void mTakeoffTreeList_ObjectMappingChanged(object sender, ObjectMappingValueChangedEventArgs e)
        {
            // Each object gets a one-element list with the same dimension name and mapping
            // property. The whole change is sent as one MapObjectCommand through OnCommandEvent
            // instead of through TakeoffCommandsManager.
            Dictionary<ITakeoffObject, IList<MapInfo>> mapInfos = new Dictionary<ITakeoffObject, IList<MapInfo>>();
            foreach (ITakeoffObject obj in e.Objects)
            {
                IList<MapInfo> mapInfoList = new List<MapInfo>();
                MapInfo mapInfo = new MapInfo();
                mapInfo.DimensionName = e.DimensionName;
                mapInfo.MappingPropertyName = e.MappingValue;
                mapInfoList.Add(mapInfo);
                mapInfos.Add(obj, mapInfoList);
            }

            MapObjectCommand command = new MapObjectCommand(mTakeoffCore.TakeoffInstance, mapInfos);
            mTakeoffCore.OnCommandEvent(command);
        }

        /// <summary>
        /// Handles the data replace event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mTakeoffEventManager_OnDataReplace(object sender, DataReplaceEventArgs e)
        {
            // Runs when project data is loaded or replaced. The dirty flag is captured first and
            // restored last, so reading the settings, rebuilding and sorting do not leave a
            // freshly loaded project marked as modified. The control is re-enabled here because
            // ProjectEventManager_Closed disables it.
            bool isDirty = mTakeoffCore.TakeoffInstance.ActiveProject.IsDirty;
            mTakeoffTreeList.RootTakeoffEntity = mApplicationInstance.ActiveProject.EntityProcessor.RootEntity;
            this.Enabled = true;
            SortColumn currentSortColumn;
            SortOrder currentSortOrder;
            // Restores the filter, show-objects state and column layout, and returns the saved
            // sort. The sort is applied only after RefreshTreeList has created the nodes.
            ImportProjectSetting(out currentSortColumn, out currentSortOrder);
            SetTakeoffPaletteDisplayOptions();
            RefreshTreeList();
            SortTreeList(currentSortColumn, currentSortOrder);
            mTakeoffCore.TakeoffInstance.ActiveProject.IsDirty = isDirty;
        }

        /// <summary>
        /// Handles the create entity event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mTakeoffEventManager_OnEntityCreated(object sender, CreateEntityEventArgs e)
        {
            // Each new entity gets a node only where its parent node is expanded, or where it sits
            // directly under the root. The parent items are collected so their aggregated
            // dimension strings (Area, Length and so on) can be recomputed once the new entities
            // exist.
            mTakeoffTreeList.RootTakeoffEntity = mApplicationInstance.ActiveProject.EntityProcessor.RootEntity;
            BeginTreeListUpdate();
            FastList<CommonTreeListNode> itemNodeList = new FastList<CommonTreeListNode>();
            foreach (ITakeoffEntity entity in e.NewTakeoffEntities)
            {
                CreateNode(entity);
                AddItemNodeToItemNodeList(itemNodeList, entity.Parent);
            }
            RestItemMapping(itemNodeList);
            RefreshObjectCount();
            EndTreeListUpdate();
            EntityModifiedHandler();
        }

        /// <summary>
        /// Handles the delete entity event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mTakeoffEventManager_OnEntityDeleted(object sender, DeleteTakeoffEntityEventArgs e)
        {
            // Deletes the nodes, recomputes the parents' expand indicators and dimension strings,
            // and updates object counts. All of this happens in one batched update.
            BeginTreeListUpdate();
            DeleteNode(e.DeletedEntities);
            RefreshObjectCount();
            EndTreeListUpdate();
            EntityModifiedHandler();
        }

        /// <summary>
        /// Handles the visible changed event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Take off entities with new visible states</param>
        private void mTakeoffEventManager_OnEntitiesVisibleChanged(object sender, StatesChangedEntitiesArgs e)
        {
            // The node state is taken from each entity's current Visible property, not from the
            // boolean carried in the event pair.
            foreach (KeyValuePair<ITakeoffEntity, bool> entity in e.Entities)
            {
                CommonTreeListNode node = Entity2Node(entity.Key);
                if (node != null)
                {
                    node.Show = entity.Key.Visible;
                }
            }
            mTakeoffTreeList.Invalidate();
            mTakeoffTreeList.DrawTopVisibleBox();
        }

        /// <summary>
        /// Handles the last modified time changed event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Take off entities with new last modified times</param>
        private void mTakeoffEventManager_LastModifiedTimeChanged(object sender, SetLastModifiedTimeEventArgs e)
        {
            // Only entities that currently have a node are updated, inside one batched update.
            BeginTreeListUpdate();
            foreach (ITakeoffEntity entity in e.Entities)
            {
                UpdateLastModifiedTime(entity);
            }
            EndTreeListUpdate();
            EntityModifiedHandler();
        }

        /// <summary>
        /// Handle the mRemarks modify event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data includes entities to change and new remarks</param>
        private void TakeoffEventManager_OnRemarksModify(object sender, RemarksModifyEventArgs e)
        {
            // This handler and mTakeoffEventManager_OnRemarksModify are both attached to
            // OnRemarksModify in InitTakeoffEvents. This one writes the Remarks cell for each
            // entity that has a node and does not touch the refresh or marquee state.
            if (e.TakeoffEntities != null)
            {
                foreach (ITakeoffEntity entity in e.TakeoffEntities)
                {
                    SetNodeValue("Remarks", entity, e.Remarks);
                }
            }
        }

        /// <summary>
        /// Does nothing for entities without a node. The value is written directly into the named
        /// column of that node.
        /// </summary>
        private void SetNodeValue(string colName, ITakeoffEntity takeoffentity, string newValue)
        {
            CommonTreeListNode node = Entity2Node(takeoffentity);
            if (node != null)
            {
                node.SetValue(colName, newValue);
            }
        }

        /// <summary>
        /// Handles the object mapping changed event 
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mTakeoffEventManager_OnObjectMappingChanged(object sender, MappingChangedEventArgs e)
        {
            BeginTreeListUpdate();
            Dictionary<CommonTreeListNode, IList<MapInfo>> itemNodes = new Dictionary<CommonTreeListNode, IList<MapInfo>>();
            foreach (KeyValuePair<ITakeoffObject, IList<MapInfo>> item in e.MapInfoDictionary)
            {
                CommonTreeListNode node = Entity2Node(item.Key);
                if (node != null)
                {
                    foreach (MapInfo info in item.Value)
                    {
                        node.SetValue(info.DimensionName, info.MappingPropertyName);
                    }
                }

                CommonTreeListNode parentNode = Entity2Node(item.Key.Parent);
                if (parentNode != null && !itemNodes.ContainsKey(parentNode))
                {
                    itemNodes.Add(parentNode, item.Value);
                }
            }

            foreach (KeyValuePair<CommonTreeListNode, IList<MapInfo>> item in itemNodes)
            {
                foreach (MapInfo info in item.Value)
                {
                    RestItemMapping(item.Key, item.Key.TakeoffEntity as ITakeoffItem, info.DimensionName);
                }
            }

            EndTreeListUpdate();
            EntityModifiedHandler();
        }

        /// <summary>
        /// Handles the locked changed event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Take off entities with new locked states</param>
        private void mTakeoffEventManager_OnEntitiesLockedChanged(object sender, StatesChangedEntitiesArgs e)
        {
            // As with visibility, the node's Locked state is copied from the entity itself, not
            // from the event value.
            foreach (KeyValuePair<ITakeoffEntity, bool> entity in e.Entities)
            {
                CommonTreeListNode node = Entity2Node(entity.Key);
                if (node != null)
                {
                    node.Locked = entity.Key.Locked;
                }
            }
            mTakeoffTreeList.Invalidate();
            mTakeoffTreeList.DrawTopLockedBox();
        }

        /// <summary>
        /// handles the selection changing on data palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Select data entities(it can be null)</param>
        private void SelectionSet_SelectionChanged(object sender, ObservablesSelectedEventArgs e)
        {
            // The delete button state always follows the new selection. When the change came from
            // the palette (the lock is set), the tree selection is already correct and is left
            // alone. Otherwise it is rebuilt from the selection set, and entities without a node
            // (filtered out or under a collapsed parent) are skipped.
            mDeleteEntityButton.Enabled = new DeleteMenuState(mSelectionSet).Enable;
            if (mSelectionLocked)
            {
                return;
            }
            mTakeoffTreeList.Selection.Clear();
            ReadOnlyCollection<ITakeoffEntity> selectedEntity = e.SelectedEntities;
            foreach (ITakeoffEntity entity in selectedEntity)
            {
                if (mTakeoffEntityToTreeNodeMap.ContainsKey(entity))
                {
                    mTakeoffTreeList.Selection.Add(mTakeoffEntityToTreeNodeMap[entity]);
                }
            }
        }

        /// <summary>
        /// Handles the new group button click.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void mNewGroupButton_Click(object sender, EventArgs e)
        {
            // These three buttons send their commands with a null context, so the commands act on
            // the current selection.
            mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.CreateTakeoffGroupCmd, null);
        }

        /// <summary>
        /// Handles the new item button click.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void mNewItemButton_Click(object sender, EventArgs e)
        {
            mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.CreateItemCmd, null);
        }

        /// <summary>
        /// Delete a takeoff entity from palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mDeleteEntityButton_Click(object sender, EventArgs e)
        {
            mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.DeleteCmd, null);
        }

        /// <summary>
        /// Handles Entity locked changed
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mTakeoffTreeList_EntityLockChanged(object sender, EntityLockChangedEventArgs e)
        {
            // The lock command gets just the entity whose lock icon was clicked, with false as its
            // second argument.
            IList<ITakeoffEntity> selectedEntities = new List<ITakeoffEntity>();
            selectedEntities.Add(e.Entity);
            TakeoffEntityLockedCmdContext context = new TakeoffEntityLockedCmdContext(selectedEntities, false);
            mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.EntityLockedChangedCmd, context);
        }

        /// <summary>
        /// Handles the on visibility change event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mTakeoffTreeList_EntityVisibilityChanged(object sender, EntityVisibilityChangedEventArgs e)
        {
            // Visibility is toggled by sending the opposite of the entity's current Visible value
            // for that single entity.
            IList<ITakeoffEntity> selectedEntities = new List<ITakeoffEntity>();
            selectedEntities.Add(e.Entity);
            TakeoffEntityVisibleCmdContext context = new TakeoffEntityVisibleCmdContext(selectedEntities, !e.Entity.Visible, false);
            mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.EntityVisibleChangedCmd, context);
        }

        /// <summary>
        /// Handles type changed event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mTakeoffTreeList_ItemTypeChanged(object sender, ItemTypeChangedEventArgs e)
        {
            // Every item chosen in the type editor is redefined to the new type through one
            // RedefineItemCmd.
            RedefineItemContext redefineContext = new RedefineItemContext(e.SourceItems, e.NewType);
            mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.RedefineItemCmd, redefineContext);
        }

        /// <summary>
        /// Refreshes the takeoff list palette.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void mRefreshButton_Click(object sender, EventArgs e)
        {
            // Applies the current filter again and rebuilds. This brings the tree back in line
            // with entities changed since the last filter pass.
            FilterContents();
            RefreshEnabled = false;
        }

        private void mTakeoffTreeList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a left double-click on a cell opens the properties command. Double-clicks on
            // headers, indicators or empty space are ignored.
            if (e.Button == MouseButtons.Left)
            {
                TreeListHitInfo hitInfo = mTakeoffTreeList.CalcHitInfo(e.Location);
                if (hitInfo != null && hitInfo.HitInfoType == HitInfoType.Cell)
                {
                    mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.ShowPropertiesCmd, null);
                }
            }
        }

        private void mTakeoffTreeList_DragDrop(object sender, DragEventArgs e)
        {
            // The drop target is null when the tree list found no new parent node. Dropping onto a
            // locked entity is ignored.
            ITakeoffEntity dragToEntity = null;
            if (mTakeoffTreeList.DragNewParentNode != null)
            {
                dragToEntity = mTakeoffTreeList.DragNewParentNode.TakeoffEntity;
                if (dragToEntity != null && dragToEntity.Locked)
                {
                    return;
                }
            }

            DragDropEntityCmdContext context = new DragDropEntityCmdContext(dragToEntity);
            mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.DragDopEntityCmd, context);
        }

        private void mTakeoffEventManager_OnEntityMoved(object sender, MoveEntityEventArgs e)
        {
            // A move is handled as delete and recreate. DeleteNode removes the entity and its
            // descendants from the node map and from mExpandedEntities, so entities whose nodes
            // were expanded are recorded first and re-added. CreateNode can then reopen them under
            // the new parent.
            BeginTreeListUpdate();

            FastList<ITakeoffEntity> refreshedEntities = new FastList<ITakeoffEntity>();
            CommonTreeListNode treeNode;
            foreach (ITakeoffEntity entity in e.MovedEntities)
            {
                treeNode = Entity2Node(entity);
                if (treeNode != null && treeNode.Expanded)
                {
                    refreshedEntities.Add(entity);
                }
                DeleteNode(entity);
            }

            foreach (ITakeoffEntity entity in refreshedEntities)
            {
                mExpandedEntities.Add(entity);
            }

            // A moved entity gets a node only when its new parent node is expanded, or when the
            // new parent is the root.
            foreach (ITakeoffEntity entity in e.MovedEntities)
            {
                CreateNode(entity);
            }

            {
                // The new parent and every old parent (the values of e.OldParent) are collected
                // when they are items. Their aggregated dimension strings then reflect both the
                // gained and the lost children.
                FastList<CommonTreeListNode> itemNodeList = new FastList<CommonTreeListNode>();
                AddItemNodeToItemNodeList(itemNodeList, e.NewParent);
                foreach (KeyValuePair<ITakeoffEntity, ITakeoffEntity> entityMapPairs in e.OldParent)
                {
                    AddItemNodeToItemNodeList(itemNodeList, entityMapPairs.Value);
                }

                RestItemMapping(itemNodeList);
                RefreshObjectCount();
                RefreshSelection();
                EndTreeListUpdate();
                EntityModifiedHandler();
            }
        }

        /// <summary>
        /// Handles the locate object event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Location objects for a specific Sheet</param>
        private void mTakeoffEventManager_OnLocateObject(object sender, LocateObjectEventArgs e)
        {
            // Scrolls to and selects the located entities, switching filters if needed. See
            // LocateSelectedInstancesOnCurrentSheet.
            LocateSelectedInstancesOnCurrentSheet(e.LocatedEntities);
        }

        /// <summary>
        /// Handles the node collapse event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data which contains the node which is collapsing </param>
        private void mTakeoffTreeList_AfterCollapse(object sender, NodeEventArgs e)
        {
            // Keeps mExpandedEntities in step with what the user collapsed, so a later rebuild
            // does not reopen this node.
            CommonTreeListNode node = e.Node as CommonTreeListNode;
            if (node != null && node.TakeoffEntity != null && EntityIsExpanded(node.TakeoffEntity))
            {
                mExpandedEntities.Remove(node.TakeoffEntity);
            }
        }

        /// <summary>
        /// Handles the node expand event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data which contains the node which is expanding</param>
        private void mTakeoffTreeList_AfterExpand(object sender, NodeEventArgs e)
        {
            // The check prevents the same entity from being listed twice.
            CommonTreeListNode node = e.Node as CommonTreeListNode;
            if (node != null && node.TakeoffEntity != null && !EntityIsExpanded(node.TakeoffEntity))
            {
                mExpandedEntities.Add(node.TakeoffEntity);
            }
        }

        /// <summary>
        /// Handles the data change event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mTakeoffEventManager_OnWBSModify(object sender, WBSModifyEventArgs e)
        {
            // An empty or null event leaves the tree and the refresh state unchanged.
            if (e.TakeoffEntities == null || e.TakeoffEntities.Count == 0)
            {
                return;
            }
            foreach (ITakeoffEntity entity in e.TakeoffEntities)
            {
                CommonTreeListNode node = Entity2Node(entity);
                if (node != null)
                {
                    node.SetValue("WBS", e.NewName);
                }
            }
            EntityModifiedHandler();
        }

        /// <summary>
        /// Handles the data change event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void mTakeoffEventManager_OnNameModify(object sender, NameModifyEventArgs e)
        {
            // Renaming writes the new name into the Description cell of each entity that has a
            // node.
            if (e.TakeoffEntities == null || e.TakeoffEntities.Count == 0)
            {
                return;
            }
            foreach (ITakeoffEntity entity in e.TakeoffEntities)
            {
                CommonTreeListNode node = Entity2Node(entity);
                if (node != null)
                {
                    node.SetValue("Description", e.NewName);
                }
            }
            EntityModifiedHandler();
        }

        /// <summary>
        /// Handles the data change event on the remark column
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data includes entity to change and changed data</param>
        private void mTakeoffEventManager_OnRemarksModify(object sender, RemarksModifyEventArgs e)
        {
            // Nothing happens when the event carries no entities. Otherwise each mapped node's
            // Remarks cell is updated and the entities are marked modified.
            if (e.TakeoffEntities == null || e.TakeoffEntities.Count == 0)
            {
                return;
            }
            foreach (ITakeoffEntity entity in e.TakeoffEntities)
            {
                CommonTreeListNode node = Entity2Node(entity);
                if (node != null)
                {
                    node.SetValue("Remarks", e.Remarks);
                }
            }
            EntityModifiedHandler();
        }

        /// <summary>
        /// Handles the cell value changed event on the palette
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data which contains new cell value</param>
        private void mTakeoffTreeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            //currently this event is triggered after cell editing
            CommonTreeListNode node = mTakeoffTreeList.FocusedNode as CommonTreeListNode;
            // The edit is applied to the focused node's entity; a node without an entity is
            // ignored.
            if (node == null || node.TakeoffEntity == null)
            {
                return;
            }

            // A non-string value becomes null before it is passed to the command.
            string newColValue = e.Value as string;

            // Only Description, WBS and Remarks edits become commands. Edits in any other column
            // are dropped, and the cells are updated later through the matching modify events.
            switch (e.Column.Name)
            {
                case "Description":
                    TakeoffEntityNameModifyContext nameContext = new TakeoffEntityNameModifyContext(node.TakeoffEntity, newColValue);
                    mApplicationInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.NameModifyCmd, nameContext);
                    break;
                case "WBS":
                    TakeoffEntityWBSModifyContext wbsContext = new TakeoffEntityWBSModifyContext(node.TakeoffEntity, newColValue);
                    mApplicationInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.WBSModifyCmd, wbsContext);
                    break;
                case "Remarks":
                    TakeoffEntityRemarksModifyContext remarksContext = new TakeoffEntityRemarksModifyContext(node.TakeoffEntity, newColValue);
                    mApplicationInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.RemarksModifyCmd, remarksContext);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Interface methods

        private void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
        {
            // After a project closes, the tree is emptied, every column is shown again in its
            // default order, and all filters, including custom ones, are dropped. The control
            // stays disabled until mTakeoffEventManager_OnDataReplace enables it.
            ClearUI();
            ResetColumns();
            ClearFilters();
            this.Enabled = false;
        }

        private void ProjectEventManager_Loading(object sender, ProjectCancelEventArgs e)
        {
            // Nodes from the previous project are removed before the new one loads, so none refer
            // to entities that are being replaced.
            ClearUI();
        }

        private void ProjectEventManager_Saving(object sender, ProjectCancelEventArgs e)
        {
            // Writes the palette's sort, filter and column layout into the project settings before
            // the project is saved.
            SaveProjectSetting();
        }

        private void CoreEventManager_MainMenuShown(object sender, EventArgs e)
        {
            // An open cell editor is closed when the main menu appears, so an edit in progress is
            // not left open behind the menu.
            if (mTakeoffTreeList.ActiveEditor != null)
            {
                mTakeoffTreeList.CloseEditor();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Refreshes the palette selection from the application.
        /// </summary>
        private void RefreshSelection()
        {
            // Rebuilds the tree list selection from the core selection set. Entities without a
            // node are left out.
            mTakeoffTreeList.Selection.Clear();

            foreach (ITakeoffEntity entity in mApplicationInstance.TakeoffCore.SelectionSet.SelectedEntity)
            {
                CommonTreeListNode node = Entity2Node(entity);
                if (node != null)
                {
                    mTakeoffTreeList.Selection.Add(node);
                }
            }
        }

        /// <summary>
        /// Add ITakeoffItem node to ItemNodeList
        /// </summary>
        /// <param name="itemNodeList">Item node list</param>
        /// <param name="entity">TakeOffEntity</param>
        private void AddItemNodeToItemNodeList(FastList<CommonTreeListNode> itemNodeList, ITakeoffEntity entity)
        {
            // Only item entities that currently have a node are added. Other entity kinds and
            // unmapped items are ignored.
            if (entity is ITakeoffItem)
            {
                CommonTreeListNode itemNode = Entity2Node(entity);
                if (itemNode != null)
                {
                    itemNodeList.Add(itemNode);
                }
            }
        }

        /// <summary>
        /// Create node from a takeoff entity
        /// </summary>
        /// <param name="newEntity">TakeOffEntity</param>
        private void CreateNode(ITakeoffEntity newEntity)
        {
            // A new entity under an expanded parent node gets its node at once. Under a collapsed
            // parent, only the parent's expand indicator is set, and mTakeoffTreeList_BeforeExpand
            // creates the node later. When the parent has no node at all, PopulateControl adds a
            // node only if the parent is the root.
            CommonTreeListNode parentNode = null;
            if (newEntity.Parent != null && mTakeoffEntityToTreeNodeMap.ContainsKey(newEntity.Parent))
            {
                parentNode = mTakeoffEntityToTreeNodeMap[newEntity.Parent];
            }

            if (parentNode != null)
            {
                parentNode.HasChildren = true;
                if (!parentNode.Expanded)
                {
                    return;     //populate child element only when a node is expanded
                }
            }
            PopulateControl(newEntity, parentNode, mSelectionSet.SelectedEntity);
        }

        /// <summary>
        /// Delete a node when a related takeoff entity is deleted
        /// </summary>
        /// <param name="entity">Deleted takeoff entity</param>
        private void DeleteNode(ITakeoffEntity entity)
        {
            // The node's expand indicator on the parent is cleared when the parent entity's Count
            // is zero. The entity and all its mapped descendants are removed from the node map
            // even when no node was found.
            CommonTreeListNode node = Entity2Node(entity);
            if (node != null)
            {
                mTakeoffTreeList.DeleteNode(node);
                CommonTreeListNode parentNode = Entity2Node(entity.Parent);
                if (parentNode != null && parentNode.TakeoffEntity.Count == 0)
                {
                    parentNode.HasChildren = false;
                }
            }
            RemoveEntityFromEntityMap(entity);
        }

        /// <summary>
        /// Delete a node when mutibel takeoff entities are deleted
        /// </summary>
        /// <param name="entities">Deleted takeoff entities</param>
        private void DeleteNode(ICollection<ITakeoffEntity> entities)
        {
            // A parent that is itself among the deleted entities is not collected, because its
            // node is gone. The remaining item parents get their expand indicators and dimension
            // strings recomputed.
            FastList<CommonTreeListNode> itemNodeList = new FastList<CommonTreeListNode>();
            foreach (ITakeoffEntity entity in entities)
            {
                DeleteNode(entity);
                if (!entities.Contains(entity.Parent))
                {
                    AddItemNodeToItemNodeList(itemNodeList, entity.Parent);
                }
            }
            SetHasChilrenState(itemNodeList);
            RestItemMapping(itemNodeList);
        }

        /// <summary>
        /// Set has children state of item node
        /// </summary>
        private void SetHasChilrenState(FastList<CommonTreeListNode> nodeList)
        {
            // An item keeps its expand indicator if any child already has a node, or could get one
            // under the current filter and show-objects state. Otherwise the indicator is cleared.
            foreach (CommonTreeListNode itemNode in nodeList)
            {
                ITakeoffEntity entity = itemNode.TakeoffEntity;
                if (entity != null)
                {
                    bool hasChildrenExist = false;
                    foreach (ITakeoffEntity child in entity.Children)
                    {
                        CommonTreeListNode modelNode = Entity2Node(child);
                        if (modelNode != null || CanAddEntityNode(child, ShowObject))
                        {
                            itemNode.HasChildren = true;
                            hasChildrenExist = true;
                            break;
                        }
                    }
                    if (hasChildrenExist)
                    {
                        continue;
                    }
                    itemNode.HasChildren = false;
                }
            }
        }

        /// <summary>
        /// Rest item mapping state
        /// </summary>
        private void RestItemMapping(FastList<CommonTreeListNode> itemNodeList)
        {
            // Recomputes all five dimension columns of each collected item node, using the string
            // that the tree list builds from the item's mapping.
            ITakeoffItem item;
            foreach (CommonTreeListNode itemNode in itemNodeList)
            {
                item = itemNode.TakeoffEntity as ITakeoffItem;
                RestItemMapping(itemNode, item, "Area");
                RestItemMapping(itemNode, item, "Length");
                RestItemMapping(itemNode, item, "Height");
                RestItemMapping(itemNode, item, "Thickness");
                RestItemMapping(itemNode, item, "Volume");
            }
        }

        private void RestItemMapping(CommonTreeListNode itemNode, ITakeoffItem item, string dimensionName)
        {
            // The tree list computes the display string for this item and dimension, and it is
            // written into the matching column.
            string mappingString = mTakeoffTreeList.GetItemMappingString(item, dimensionName);
            itemNode.SetValue(dimensionName, mappingString);
        }

        /// <summary>
        /// Recursively (count all the numbers of the descendant objects of the entity
        /// Until assigned item, locked group and the last level object)
        /// Most important: the value passed into by means of out will keep increasing during the calling, and the returned value of first calling is the flag of success or failure
        /// </summary>
        /// <param name="entity">The takeoff entity you need to get the descendant count of its descendant objects</param>
        /// <param name="descendantObjectCount">The value to store the result you need</param>
        /// <returns>true when successfully operate the entity, or false </returns>
        private bool GetEntityChildObjectCount(ITakeoffEntity entity, ref int descendantObjectCount)
        {
            // Adds to the ref counter the filtered objects found among the descendants, recursing
            // through every non-object child. Objects that do not pass the filter contribute
            // nothing, because the recursive call returns at once for any object. Example: a group
            // holding an item with two filtered objects and one unfiltered object adds 2. Only a
            // null entity returns false.
            if (entity == null)
            {
                return false;
            }
            if (entity is ITakeoffObject)
            {
                return true;    //treat it as success whatever it preforms
            }
            foreach (ITakeoffEntity subEntity in entity.Children)
            {
                if (subEntity is ITakeoffObject && subEntity.Filtered)
                {
                    ++descendantObjectCount;
                }
                else
                {
                    GetEntityChildObjectCount(subEntity, ref descendantObjectCount);
                }
            }

            return true;
        }

        /// <summary>
        /// Handle the application begin update event
        /// </summary>
        private void BeginTreeListUpdate()
        {
            // The tree list's batched begin and end calls must be paired; every caller here wraps
            // its node changes between them.
            mTakeoffTreeList.BeginUpdateAndSort();
        }

        /// <summary>
        /// Handle the application end update event
        /// </summary>
        private void EndTreeListUpdate()
        {
            mTakeoffTreeList.EndUpdateAndSort();
        }

        #region SaveProjectSetting/ImportProjectSetting

        /// <summary>
        /// Import project settings from profile
        /// </summary>
        /// <param name="column">TreeList Sort Column</param>
        /// <param name="sortOrder">TreeList Sort Order</param>
        private void ImportProjectSetting(out SortColumn column, out SortOrder sortOrder)
        {
            // Each setting falls back to a default when it is missing: filter index 0, show
            // objects true, sort column 0 (Description) and sort order 1, which is
            // SortOrder.Ascending. The values are read as doubles and converted to int.
            double lastDataView = 0;
            if (!mApplicationInstance.ActiveProject.ProjectSettings.GetProjectSetting(mLastFilterRecorderName, ref lastDataView))
            {
                lastDataView = 0;
            }
            bool showInstance = true;
            if (!mApplicationInstance.ActiveProject.ProjectSettings.GetProjectSetting(mShowInstanceName, ref showInstance))
            {
                showInstance = true;
            }

            // The show-objects state and custom filters are applied first. Clicking the restored
            // filter then refilters and rebuilds with them.
            InitDataView(mApplicationInstance.ActiveProject.ProjectSettings.CustomFilterList,
                (int)lastDataView, showInstance);

            List<ColumnInfo> columnInfoList = mApplicationInstance.ActiveProject.ProjectSettings.TLPColumnInfoList;

            // A saved layout that lists a WBS column already includes WBS in its positions. Older
            // layouts without WBS get every shown column moved one place right, to make room for
            // WBS at 0.
            bool wbsExist = false;
            foreach (ColumnInfo colInfo in columnInfoList)
            {
                TreeListColumn column1 = mTakeoffTreeList.Columns.ColumnByName(colInfo.Name);
                if (column1 != null && column1.Name == "WBS")
                {
                    wbsExist = true;
                    break;
                }
            }

            foreach (ColumnInfo colInfo in columnInfoList)
            {
                TreeListColumn col = mTakeoffTreeList.Columns.ColumnByName(colInfo.Name);
                if (col != null)
                {
                    col.Width = colInfo.Width;
                    if (wbsExist)
                    {
                        col.VisibleIndex = colInfo.VisibleIndex;
                    }
                    else
                    {
                        // Example: a layout without WBS that had Description at 0 and Type at 1
                        // becomes 1 and 2. Hidden columns (visible index -1) stay hidden.
                        if (colInfo.VisibleIndex != -1)
                        {
                            col.VisibleIndex = colInfo.VisibleIndex + 1;
                        }
                        else
                        {
                            col.VisibleIndex = colInfo.VisibleIndex;
                        }
                    }

                    //Both "WBS" and "Description" should always be shown when the program is launched.
                    if (col.Name == "WBS")
                    {
                        // WBS and Description are forced to positions 0 and 1 whatever was saved.
                        // This matches the rule in mTakeoffTreeList_DragObjectOver.
                        col.VisibleIndex = 0;
                    }
                    if (col.Name == "Description")
                    {
                        col.VisibleIndex = 1;
                    }
                }
            }

            double sortColumn = 0;
            if (!mApplicationInstance.ActiveProject.ProjectSettings.GetProjectSetting(mTLPSortColumnName, ref sortColumn))
            {
                sortColumn = 0;
            }
            // The stored number is cast straight to SortColumn. SortTreeList later matches it
            // against column absolute indexes.
            column = (SortColumn)(int)sortColumn;

            double tempSortOrder = 0;
            if (!mApplicationInstance.ActiveProject.ProjectSettings.GetProjectSetting(mTLPSortDirectionName, ref tempSortOrder))
            {
                tempSortOrder = 1;
            }
            sortOrder = (SortOrder)(int)tempSortOrder;
        }

        /// <summary>
        /// Save project settings to profile
        /// </summary>
        private void SaveProjectSetting()
        {
            // Saves the sort, the last filter's menu index and the show-objects state.
            // ImportProjectSetting reads them back under the same keys.
            mApplicationInstance.ActiveProject.ProjectSettings.AddProjectSetting(mTLPSortColumnName,
                (int)TLPSortColumn, true);
            mApplicationInstance.ActiveProject.ProjectSettings.AddProjectSetting(mTLPSortDirectionName,
                (int)TLPSortOrder, true);
            mApplicationInstance.ActiveProject.ProjectSettings.AddProjectSetting(mLastFilterRecorderName,
                mCurrentFilter.CboBoxSelectedIndex, true);
            mApplicationInstance.ActiveProject.ProjectSettings.AddProjectSetting(
                mShowInstanceName, ShowObject, true);

            // A ColumnInfo with absolute index, visible index, width and name is stored for every
            // column. ImportProjectSetting matches them again by name.
            List<ColumnInfo> infoList = new List<ColumnInfo>();
            ColumnInfo colInfo;
            foreach (TreeListColumn col in mTakeoffTreeList.Columns)
            {
                colInfo = new ColumnInfo();
                colInfo.Index = col.AbsoluteIndex;
                colInfo.VisibleIndex = col.VisibleIndex;
                colInfo.Width = col.Width;
                colInfo.Name = col.Name;
                infoList.Add(colInfo);
            }
            mApplicationInstance.ActiveProject.ProjectSettings.TLPColumnInfoList = infoList;

            // Custom filters that cannot be converted are left out of the saved list.
            List<CustomFilter> customFilterList = new List<CustomFilter>();
            CustomFilter customFilter;
            ADataView[] viewList = CustomFilterManager.Instance.ToArray();
            foreach (ADataView view in viewList)
            {
                if (ADataView2CustomFilterConvertor.TryConvertADataView2CustomFilter(view, out customFilter))
                {
                    customFilterList.Add(customFilter);
                }
            }
            mApplicationInstance.ActiveProject.ProjectSettings.CustomFilterList = customFilterList;
        }

        #endregion

        private void ClearDataWhenFileClosing()
        {
        }

        private void SetDefaultValues()
        {
        }

        /// <summary>
        /// Clear UI before updating UI
        /// </summary>
        private void ClearUI()
        {
            // The node map is cleared but mExpandedEntities is not. A following PopulateControl
            // can therefore reopen the nodes the user had expanded.
            mTakeoffTreeList.ClearNodes();
            mTakeoffEntityToTreeNodeMap.Clear();
        }

        private void ClearFilters()
        {
            // Empties the custom filter manager and removes the custom entries from the menu. The
            // current filter becomes null and the combo box text empty.
            CustomFilterManager.Instance.Clear();
            ClearCustomFilters();
            mCurrentFilter = null;
            this.mFilterComboBox.Text = string.Empty;
        }

        private void ResetColumns()
        {
            // Shows every column in its creation order, because each visible index is set to the
            // column's absolute index.
            for (int i = 0; i < mTakeoffTreeList.Columns.Count; i++)
            {
                mTakeoffTreeList.Columns[i].Visible = true;
                mTakeoffTreeList.Columns[i].VisibleIndex = mTakeoffTreeList.Columns[i].AbsoluteIndex;
            }
        }

        /// <summary>
        /// Init data view
        /// </summary>
        /// <param name="customFilters">Custom filters that were imported from profile</param>
        /// <param name="currentDataView">Last used filter that was imported from profile</param>
        /// <param name="showInstance">ShowObject state</param>
        private void InitDataView(List<CustomFilter> customFilters, int currentDataView, bool showInstance)
        {
            // The show-objects state is set before any filter is clicked, because the click
            // rebuilds the tree and PopulateControl reads this state.
            ShowObjectMenuItemChecked = showInstance;

            if (customFilters != null)
            {
                // The saved custom filters replace the manager's current list inside one
                // BeginUpdate/EndUpdate pair.
                CustomFilterManager.Instance.BeginUpdate();
                CustomFilterManager.Instance.Clear();
                ADataView view;
                foreach (CustomFilter cfilter in customFilters)
                {
                    if (ADataView2CustomFilterConvertor.TryConvertCustomFilter2ADataView(cfilter, out view))
                    {
                        CustomFilterManager.Instance.PushbackCustomFilter(view);
                    }
                }
                CustomFilterManager.Instance.EndUpdate();
            }

            // A saved index is used only when it points at a main filter, or at a menu entry from
            // the custom filter start onward. Example: index 11 with just one custom filter (menu
            // count 11) falls back to 0, the "all" filter. Clicking a filter that is already
            // current does nothing in mainFilter_Clicked.
            int index = 0;
            if ((0 <= currentDataView && currentDataView < mDefaultFiltersCount)
                || (mCustomFilterStartPosition <= currentDataView && currentDataView < mFilterContextMenu.MenuItems.Count))
            {
                index = currentDataView;
            }
            mFilterContextMenu.MenuItems[index].PerformClick();
            RefreshEnabled = false;
        }

        /// <summary>
        /// Sort treelist's content by column name and sort order
        /// </summary>
        /// <param name="sortColumn">TreelistColumn</param>
        /// <param name="sortOrder">SortOrder</param>
        private void SortTreeList(SortColumn sortColumn, SortOrder sortOrder)
        {
            // Existing sorting is cleared, then the column whose absolute index equals the stored
            // value gets the order. If no column matches, the tree stays unsorted. BeginSort and
            // EndSort make the tree list apply the new sort.
            mTakeoffTreeList.ClearSorting();
            TreeListColumn sortedTreeCol = null;
            foreach (TreeListColumn col in mTakeoffTreeList.Columns)
            {
                if (col.AbsoluteIndex == (int)sortColumn)
                {
                    sortedTreeCol = col;
                    break;
                }
            }

            if (sortedTreeCol != null)
            {
                sortedTreeCol.SortOrder = sortOrder;
                mTakeoffTreeList.BeginSort();
                mTakeoffTreeList.EndSort();
            }
        }

        /// <summary>
        /// Sets the take off palette display options.
        /// </summary>
        private void SetTakeoffPaletteDisplayOptions()
        {
            // Font size names other than Small, Medium and Large fall back to the medium font.
            switch (mApplicationInstance.TakeoffSettings.TLPDisplayOptionsFontSize)
            {
                case "Small":
                    mTakeoffTreeList.Font = mApplicationInstance.TakeoffSettings.SmallFont;
                    break;
                case "Medium":
                    mTakeoffTreeList.Font = mApplicationInstance.TakeoffSettings.MediumFont;
                    break;
                case "Large":
                    mTakeoffTreeList.Font = mApplicationInstance.TakeoffSettings.LargeFont;
                    break;
                default:
                    mTakeoffTreeList.Font = mApplicationInstance.TakeoffSettings.MediumFont;
                    break;
            }

            // Sizes follow from the chosen font. For example, if "M" measures 13 px high, the row
            // height is 17, the indicator width 36 and the header row 23. Column minimum widths
            // are recomputed last because they depend on the font.
            mTakeoffTreeList.RowHeight = GetTreeListRowHeight(mTakeoffTreeList);
            mTakeoffTreeList.IndicatorWidth = mTakeoffTreeList.RowHeight * 2 + 2;
            mTakeoffTreeList.ColumnPanelRowHeight = mTakeoffTreeList.RowHeight + 6;
            ResetColumnMinWidth();
        }

        /// <summary>
        /// Each column's minimum width is its caption width plus 26 plus 2. The Type and
        /// LastModified columns also take the widest value they can display: the type names, and
        /// the text for DateTime.MaxValue. Example: a 40 px caption gives 68, raised to 90 if the
        /// widest type name is 90 px.
        /// </summary>
        private void ResetColumnMinWidth()
        {
            string caption;
            int minWidth;
            int minWidthInPresetString;

            foreach (TreeListColumn column in mTakeoffTreeList.Columns)
            {
                caption = column.Caption;

                minWidth = GetColumnMinWidth(column) + 2;
                //Factors that should be taken into account when calculating column MinWidth
                if (caption == Resources.STR_TLPColumnCaption_Description)
                {
                    //caption only
                }
                else if (caption == Resources.STR_TLPColumnCaption_Type)
                {
                    //caption and column contents
                    minWidthInPresetString = StringHelper.Instance.GetMaxWidthOfStrings(mTakeoffTreeList.Font, Resources.STR_OBJECT_LINEARTYPE,
                        Resources.STR_OBJECT_AREATYPE, Resources.STR_OBJECT_COUNTTYPE, Resources.STR_OBJECT_VOLUMETYPE, Resources.STR_OBJECT_UNDEFINEDTYPE);
                    minWidth = minWidth >= minWidthInPresetString ? minWidth : minWidthInPresetString;
                }
                else if (caption == Resources.STR_TLPColumnCaption_LastModified)
                {
                    //caption and column contents
                    minWidthInPresetString = StringHelper.Instance.GetMaxWidthOfStrings(mTakeoffTreeList.Font,
                        new LastModifiedTime(DateTime.MaxValue).ToString());
                    minWidth = minWidth >= minWidthInPresetString ? minWidth : minWidthInPresetString;
                }
                column.MinWidth = minWidth;//Setting column.MinWidth will also reset column width
            }
        }

        /// <summary>
        /// Return column MinWidth contents only about column caption
        /// </summary>
        /// <param name="treeListColumn"></param>
        private int GetColumnMinWidth(TreeListColumn treeListColumn)
        {
            // 26 px of padding is added to the measured caption. A column without a caption gets
            // just the padding.
            int originalMinWidth = 26;
            if (treeListColumn == null || string.IsNullOrEmpty(treeListColumn.Caption))
            {
                return originalMinWidth;
            }
            return TextRenderer.MeasureText(treeListColumn.Caption, mTakeoffTreeList.Font).Width + originalMinWidth;
        }

        private int GetTreeListRowHeight(PaletteTreeList treeList)
        {
            // The text height is rounded to the nearest int after adding 4 px. Convert.ToInt32
            // rounds halves to even, so 17.5 becomes 18.
            int rowHeight = -1;
            using (Graphics graphic = treeList.CreateGraphics())
            {
                rowHeight = Convert.ToInt32(graphic.MeasureString("M", treeList.Font).Height + 4);
            }
            return rowHeight;
        }

        /// <summary>
        /// Converts the dialog's row size into the name stored in the settings; unknown values are
        /// stored as Medium.
        /// </summary>
        private void SaveLocalSettings(RowSize rowSize)
        {
            switch (rowSize)
            {
                case RowSize.Small:
                    mApplicationInstance.TakeoffSettings.TLPDisplayOptionsFontSize = "Small";
                    break;
                case RowSize.Medium:
                    mApplicationInstance.TakeoffSettings.TLPDisplayOptionsFontSize = "Medium";
                    break;
                case RowSize.Large:
                    mApplicationInstance.TakeoffSettings.TLPDisplayOptionsFontSize = "Large";
                    break;
                default:
                    mApplicationInstance.TakeoffSettings.TLPDisplayOptionsFontSize = "Medium";
                    break;
            }
        }

        /// <summary>
        /// This is the reverse of SaveLocalSettings; any other stored name opens the dialog on
        /// Medium.
        /// </summary>
        private void InitializeLocalSettings(DisplayOptionsDlg dlg)
        {
            switch (mApplicationInstance.TakeoffSettings.TLPDisplayOptionsFontSize)
            {
                case "Small":
                    dlg.RowSize = RowSize.Small;
                    return;
                case "Medium":
                    dlg.RowSize = RowSize.Medium;
                    return;
                case "Large":
                    dlg.RowSize = RowSize.Large;
                    return;
            }
            dlg.RowSize = RowSize.Medium;
        }

        /// <summary>
        /// to locate entities that were passed in into the center of the Treelist.
        /// </summary>
        /// <param name="selectedInstances">Selected entities</param>
        private void LocateSelectedInstancesOnCurrentSheet(IList<ITakeoffEntity> selectedInstances)
        {
            // Any entity to locate has to be reachable in the tree. When objects are hidden they
            // are shown and the tree is refiltered. When any entity fails the current filter, the
            // menu's first entry (the "all" filter) is activated.
            if (selectedInstances == null || selectedInstances.Count == 0)
            {
                return;
            }

            //if the entity are not filtered or hidden, show them
            if (!ShowObjectMenuItemChecked)
            {
                ShowObjectMenuItemChecked = true;
                FilterContents();
            }

            //if not all of the entities are shown, then move the filter to view all
            if (NotAllEntitiesFiltered(selectedInstances))
            {
                SetFilterToViewAll();
            }
            //do locate
            mTakeoffTreeList.BeginUpdate();

            //build a localNodesOnCurrentSheet sorted by visible index
            IList<TreeListNode> localNodesOnCurrentSheet = GetVisibleIndexSortedSelectedNodesOnCurrentSheet(selectedInstances);
            // The ancestors are expanded, the topmost located node is scrolled near the middle of
            // the view, and the located entities are added to the tree list's selected entity list
            // when missing.
            LocateTopMostSelectedNodeOnCurrentSheet(localNodesOnCurrentSheet);

            //add the entities of the located nodes to the palette selection list
            IList<ITakeoffEntity> selectionList = mTakeoffTreeList.SelectedEntities;
            foreach (CommonTreeListNode node in localNodesOnCurrentSheet)
            {
                if (node.TakeoffEntity != null && !selectionList.Contains(node.TakeoffEntity))
                {
                    selectionList.Add(node.TakeoffEntity);
                }
            }

            mTakeoffTreeList.EndUpdate();
        }

        /// <summary>
        /// Get visible index sorted TreeListNodes on Current Sheet from a selected entity
        /// the first node is always at top most
        /// </summary>
        /// <param name="selectedEntities">Selected entities</param>
        private IList<TreeListNode> GetVisibleIndexSortedSelectedNodesOnCurrentSheet(IList<ITakeoffEntity> selectedEntities)
        {
            // For each entity, a stack of its ancestors is built, with the topmost at the top.
            // Popping it walks down from that ancestor. The root has no node and is skipped, each
            // ancestor with a node is made visible and expanded so the next level's nodes can
            // exist, and only the entity's own node goes into the result. Entities whose nodes
            // cannot be reached are left out.
            List<TreeListNode> localNodes = new List<TreeListNode>();

            if (selectedEntities == null || selectedEntities.Count == 0)
            {
                return localNodes;
            }

            TreeListNode node;
            foreach (ITakeoffEntity takeoffEntity in selectedEntities)
            {
                Stack<ITakeoffEntity> entityStack = new Stack<ITakeoffEntity>();

                ITakeoffEntity tempEntity = takeoffEntity;
                entityStack.Push(tempEntity);

                while (tempEntity.Parent != null)
                {
                    entityStack.Push(tempEntity.Parent);
                    tempEntity = tempEntity.Parent;
                }

                while (entityStack.Count > 0)
                {
                    node = Entity2Node(entityStack.Pop());
                    if (node != null)
                    {
                        MakeNodeVisible(node);

                        if (entityStack.Count == 0)
                        {
                            localNodes.Add(node);
                        }
                        else
                        {
                            node.Expanded = true;
                        }
                    }
                }
            }
            // Sorting by visible index puts the node that appears highest in the tree first.
            // LocateTopMostSelectedNodeOnCurrentSheet relies on this.
            localNodes.Sort(CompareByVisibleIndex);
            return localNodes;
        }

        /// <summary>
        /// Sort logic for building localNodesOnCurrentSheet
        /// </summary>
        private static int CompareByVisibleIndex(TreeListNode nodeL, TreeListNode nodeR)
        {
            // Null nodes sort after all others. Nodes from different tree lists compare equal;
            // otherwise the lower visible index comes first.
            if (nodeL == null)
            {
                return 1;
            }
            if (nodeR == null)
            {
                return -1;
            }
            else if (nodeL.TreeList != nodeR.TreeList)
            {
                return 0;
            }

            TreeList treeList = nodeL.TreeList;
            int firstIndex = treeList.GetVisibleIndexByNode(nodeL);
            int secondIndex = treeList.GetVisibleIndexByNode(nodeR);
            if (firstIndex < secondIndex)
            {
                return -1;
            }
            else if (firstIndex == secondIndex)
            {
                return 0;
            }
            else if (firstIndex > secondIndex)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// The first node becomes the top row, and then the top moves up one visible node at a
        /// time, at most middleRows + 1 times. Example: with 20 visible rows, middleRows is 10, so
        /// up to 11 earlier rows are shown above the node, fewer when it is near the start of the
        /// tree.
        /// </summary>
        private void LocateTopMostSelectedNodeOnCurrentSheet(IList<TreeListNode> nodesOnCurrentSheet)
        {
            if (nodesOnCurrentSheet != null && nodesOnCurrentSheet.Count > 0)
            {
                MakeNodeVisible(nodesOnCurrentSheet[0]);
                IAccessibleGrid gridAccess = mTakeoffTreeList as IAccessibleGrid;
                if (gridAccess != null && gridAccess.VScroll != null)
                {
                    int index = mTakeoffTreeList.GetVisibleIndexByNode(nodesOnCurrentSheet[0]);

                    mTakeoffTreeList.TopVisibleNodeIndex = index;

                    int visibleRowCount = mTakeoffTreeList.ViewInfo.VisibleRowCount;
                    int middleRows = visibleRowCount / 2;

                    TreeListNode previousNode = nodesOnCurrentSheet[0].PrevVisibleNode;
                    for (int i = 0; i <= middleRows; i++)
                    {
                        if (previousNode == null)
                        {
                            break;
                        }
                        int prevIndex = mTakeoffTreeList.GetVisibleIndexByNode(previousNode);
                        mTakeoffTreeList.TopVisibleNodeIndex = prevIndex;
                        previousNode = previousNode.PrevVisibleNode;
                    }
                }
            }
        }

        /// <summary>
        /// Nodes not attached to a tree list are ignored.
        /// </summary>
        private void MakeNodeVisible(TreeListNode node)
        {
            if (node == null || node.TreeList == null)
            {
                return;
            }
            TreeList treeList = node.TreeList;
            treeList.MakeNodeVisible(node);
        }

        /// <summary>
        /// Returns true as soon as one entity fails the current filter, and also for a null list.
        /// It returns false only when every entity passes.
        /// </summary>
        private bool NotAllEntitiesFiltered(IList<ITakeoffEntity> selectedInstances)
        {
            if (selectedInstances == null)
            {
                return true;
            }

            foreach (ITakeoffEntity instance in selectedInstances)
            {
                if (!instance.Filtered)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Menu index 0 is the DataViewAll filter, because InitFilter adds it first.
        /// </summary>
        private void SetFilterToViewAll()
        {
            if (mFilterContextMenu.MenuItems.Count > 0)
            {
                MenuItem menuItem = mFilterContextMenu.MenuItems[0];
                menuItem.PerformClick();
            }
        }

        /// <summary>
        /// Inits the button image.
        /// </summary>
        private void InitButtonImage()
        {
            // The delete image has white made transparent and is stretched to fit the small
            // button.
            mNewGroupButton.BackgroundImage = Resources.ICO_TLP_NewGroup.ToBitmap();
            mNewItemButton.BackgroundImage = Resources.ICO_TLP_NewObject.ToBitmap();
            mRefreshButton.BackgroundImage = Resources.ICO_REFRESH16X16.ToBitmap();
            Resources.IMG_DELETE.MakeTransparent(Color.White);
            mDeleteEntityButton.BackgroundImage = Resources.IMG_DELETE;
            mDeleteEntityButton.BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>
        /// Inits the context menu controller.
        /// </summary>
        private void InitContextMenuController()
        {
            // The controller receives the core, the selection set and the tree list, which is why
            // it must be created after InitTakeoffTreeList.
            mContextMenuController = new ContextMenuController(mTakeoffCore, mSelectionSet, mTakeoffTreeList);
        }

        /// <summary>
        /// Configur string for tooltips
        /// </summary>
        private void InitToolTip()
        {
            // Tooltips for the four small image buttons, which have no text of their own.
            mToolTip = new ToolTipController();
            mToolTip.SetToolTip(mNewGroupButton, Resources.STR_NEWGROUP);
            mToolTip.SetToolTip(mNewItemButton, Resources.STR_NEWITEM);
            mToolTip.SetToolTip(mDeleteEntityButton, Resources.STR_DELETE);
            mToolTip.SetToolTip(mRefreshButton, Resources.STR_REFRESH);
        }

        /// <summary>
        /// Initializes the Palette Options tool strip
        /// </summary>
        private void InitToolStrip()
        {
            // Menu entries appear in the order they are added. Their enabled and checked states
            // are recomputed from their menu state objects each time the options button is
            // clicked. The Views entry has no click handler; its dropdown is built in
            // RefreshViewItems.
            mToolStrip.OptionsClicked += new EventHandler(mToolStrip_OptionsClicked);
            AddToolStripCommandMenu(new NewItemMenuState(mSelectionSet), CommandIdentifiers.CreateItemCmd, Resources.STR_NEWITEM);
            AddToolStripCommandMenu(new NewGroupMenuState(mSelectionSet), CommandIdentifiers.CreateTakeoffGroupCmd, Resources.STR_NEWGROUP);
            AddToolStripCommandMenu(new CreateItemFromSelectionToolStripMenuState(mSelectionSet), "CreateItemFromSelection", Resources.STR_CREATEOBJECTFROMSELECTION);

            AddToolStripCommandMenu(new MergeMenuState(mSelectionSet), CommandIdentifiers.MergeEntityCmd, Resources.STR_MERGE);
            AddToolStripCommandMenu(new DuplicateMenuState(mSelectionSet), CommandIdentifiers.DuplicateEntityCmd, Resources.STR_DUPLICACTE);
            AddToolStripCommandMenu(new DeleteMenuState(mSelectionSet), CommandIdentifiers.DeleteCmd, Resources.STR_TAKEOOFCONTEXTMENUEDELETE);
            mToolStrip.AddSeparator();

            TakeoffContextMenuItem showAllItemsMenuButton = new TakeoffContextMenuItem(new ShowAllItemsMenuState(), string.Empty, Resources.STR_SHOWALLITEMS);
            mToolStrip.AddTakeoffMenuItem(showAllItemsMenuButton, ToolStripShowAllItemsClick);
            TakeoffContextMenuItem showObjectsMenuItem = new TakeoffContextMenuItem(new ShowObjectMenuState(this), string.Empty, Resources.STR_SHOWOBJECTS);
            // Show objects starts checked. InitDataView later sets the saved state when a project
            // loads.
            showObjectsMenuItem.Checked = true;
            mToolStrip.AddTakeoffMenuItem(showObjectsMenuItem, ToolStripShowObjectsClick);
            mToolStrip.AddTakeoffMenuItem(new TakeoffContextMenuItem(new ViewsToolStripMenuState(mSelectionSet), string.Empty, Resources.STR_VIEWS));
            AddToolStripCommandMenu(new SelectAllObjectsToolStripMenuState(mSelectionSet), CommandIdentifiers.SelectObjectCmd, Resources.STR_TLPCONTEXTMENUSELECTALLINSTANCES);

            mToolStrip.AddSeparator();
            AddToolStripCommandMenu(new AssignMenuState(mSelectionSet), CommandIdentifiers.AssignmentCmd, Resources.STR_ASSIGN);
            AddToolStripCommandMenu(new UnassignMenuState(mSelectionSet), CommandIdentifiers.UnassignmentCmd, Resources.STR_UNASSIGN);
            AddToolStripCommandMenu(
                new AssimilateMenuState(mTakeoffCore, mSelectionSet), CommandIdentifiers.AssimilateCmd, Resources.STR_ASSIMILATEALLASSIGNEDITEMS);

            mToolStrip.AddSeparator();

            AddToolStripCommandMenu(new SaveAsTemplateMenuState(mApplicationInstance), "SAVEPROJECTASTEMPLATE", Resources.STR_SAVEASTEMPLATE);
            AddToolStripCommandMenu(new ImportItemsMenuState(), "ADDTEMPLATE", Resources.STR_TLPCONTEXTMENUIMPORTOBJECTS);
            mToolStrip.AddSeparator();

            TakeoffContextMenuItem displayOptionMenuItem =
                new TakeoffContextMenuItem(new DisplayOptionsMenuState(), string.Empty, Resources.STR_DISPLAYOPTIONS);
            mToolStrip.AddTakeoffMenuItem(displayOptionMenuItem, ToolStripDisplayOptionsClick);
        }

        /// <summary>
        /// Add a menu item CommandMenu
        /// </summary>
        private void AddToolStripCommandMenu(AMenuState state, string command, string text)
        {
            // Menu items added this way run their command through ToolStripCommandMenuItem_Click;
            // the command identifier travels with the item.
            TakeoffContextMenuItem menuItem = new TakeoffContextMenuItem(state, command, text);
            mToolStrip.AddTakeoffMenuItem(menuItem);
            menuItem.Click += new EventHandler(ToolStripCommandMenuItem_Click);
        }

        /// <summary>
        /// Update last modified time of a node
        /// </summary>
        /// <param name="entity">ITakeoffEntity</param>
        private void UpdateLastModifiedTime(ITakeoffEntity entity)
        {
            // Only entities with a node are updated. The LastModified cell receives the entity's
            // own value.
            CommonTreeListNode node = Entity2Node(entity);
            if (node != null)
            {
                node.SetValue("LastModified", entity.LastModifiedTime);
            }
        }

        private TreeListColumn GetColumn(string columnName)
        {
            return mTakeoffTreeList.Columns.ColumnByName(columnName);
        }

        /// <summary>
        /// True only for a node with an entity whose parent node is absent or expanded, and whose
        /// LastModified cell does not hold the same object reference as the entity's value. The !=
        /// on two object operands compares references.
        /// </summary>
        private bool CouldSetLastModifiedTime(CommonTreeListNode node)
        {
            if (node != null && node.TakeoffEntity != null)
            {
                if (node.ParentNode == null || node.ParentNode.Expanded)
                {
                    if (node.GetValue("LastModified") != (object)node.TakeoffEntity.LastModifiedTime)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A linear search of the list of expanded entities.
        /// </summary>
        private bool EntityIsExpanded(ITakeoffEntity entity)
        {
            return mExpandedEntities.Contains(entity);
        }

        /// <summary>
        /// Turn a takeoff entity into tree node
        /// </summary>
        /// <param name="entity">ITakeoffEntity</param>
        /// <returns>Common tree  list node</returns>
        private CommonTreeListNode Entity2Node(ITakeoffEntity entity)
        {
            // A null entity, or one without a node, gives null. Callers use this as the test for
            // whether an entity is displayed.
            if (entity == null)
            {
                return null;
            }
            if (mTakeoffEntityToTreeNodeMap.ContainsKey(entity))
            {
                return mTakeoffEntityToTreeNodeMap[entity];
            }
            return null;
        }

        /// <summary>
        /// The item is inserted at the current start position, and the position moves forward.
        /// Items added during InitFilter therefore push the custom filter area further down the
        /// menu.
        /// </summary>
        private FilterMenuItem AddFilterMenu(ADataView filter, EventHandler hanlder)
        {
            FilterMenuItem menuItem = new FilterMenuItem(filter, hanlder);
            mFilterContextMenu.MenuItems.Add(mCustomFilterStartPosition++, menuItem);
            return menuItem;
        }

        /// <summary>
        /// Add Main filter(ALL/Defined/Undefined) to filter base menu
        /// </summary>
        /// <param name="filter">A filter</param>
        private void AddMainFilterMenu(ADataView filter)
        {
            // The main filters are added first, so the index stored in CboBoxSelectedIndex equals
            // the menu position: 0, 1 and 2.
            AddFilterMenu(filter, this.mainFilter_Clicked);
            filter.CboBoxSelectedIndex = mDefaultFiltersCount;
            mDefaultFiltersCount++;
        }

        /// <summary>
        /// Add optional filter(Catalog/Project/Assignment) to filter base menu
        /// </summary>
        /// <param name="filter">A filter</param>
        private void AddOptionalFilterMenu(ADataView filter)
        {
            // Optional filters are also kept in mOptionalFilerMenus, so their check marks can be
            // synced and applied.
            FilterMenuItem menuItem = AddFilterMenu(filter, this.optionalFilter_Clicked);
            mOptionalFilerMenus.Add(menuItem);
        }

        /// <summary>
        /// Add filter menus which are not link to a real filter
        /// </summary>
        /// <param name="text">Menu text</param>
        /// <param name="handler">Click handler, may be null</param>
        private void AddFilterMenu(string text, EventHandler handler)
        {
            // Entries without a filter, such as separators ("-") and the custom filter manager
            // entry, take a fixed menu position like any other fixed item.
            MenuItem menuItem = new MenuItem(text);
            if (handler != null)
            {
                menuItem.Click += handler;
            }
            mFilterContextMenu.MenuItems.Add(mCustomFilterStartPosition++, menuItem);
        }

        /// <summary>
        /// Builds the fixed part of the filter menu in this order: main filters, separator,
        /// optional filters, separator, custom filter manager, separator. The counters start at 0,
        /// so the positions come out as 0 to 9. The handler for new custom filters is attached
        /// last.
        /// </summary>
        private void InitFilter()
        {
            string seperatorLine = "-";
            mFilterContextMenu = new ContextMenu();
            mOptionalFilerMenus = new List<FilterMenuItem>();
            mCustomFilterStartPosition = 0;
            mDefaultFiltersCount = 0;
            AddMainFilterMenu(new DataViewAll());
            AddMainFilterMenu(new DataViewDefined());
            AddMainFilterMenu(new DataViewUndefined());
            AddFilterMenu(seperatorLine, null);
            AddOptionalFilterMenu(new DataViewCatalog());
            AddOptionalFilterMenu(new DataViewProject());
            AddOptionalFilterMenu(new DataViewAssignment());
            AddFilterMenu(seperatorLine, null);
            AddFilterMenu(CustomFilterManager.Instance.ToString(), new EventHandler(customFilterManager_Clicked));
            AddFilterMenu(seperatorLine, null);

            mFilterComboBox.ContextMenu = mFilterContextMenu;
            CustomFilterManager.Instance.CustomFilterAdded += new EventHandler<EventArgs>(CustomFilterManager_CustomFilterAdded);
        }

        /// <summary>
        /// All optional check marks are cleared first. One is then set for each sub-filter of the
        /// given filter, matched by exact runtime type, so any instance of the same filter class
        /// checks the item.
        /// </summary>
        private void SetOptioanlFilterCheckState(ADataView filter)
        {
            foreach (FilterMenuItem menuItem in mOptionalFilerMenus)
            {
                menuItem.Checked = false;
            }

            foreach (ADataView subFilter in filter.SubFilters)
            {
                foreach (FilterMenuItem menuItem in mOptionalFilerMenus)
                {
                    if (menuItem.Filter.GetType() == subFilter.GetType())
                    {
                        menuItem.Checked = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Makes the current filter's sub-filters match the optional menu check marks, adding
        /// checked filters and removing unchecked ones.
        /// </summary>
        private void CustomizeOptionalFilter()
        {
            foreach (FilterMenuItem menuItem in mOptionalFilerMenus)
            {
                if (menuItem.Checked)
                {
                    mCurrentFilter.AddFilter(menuItem.Filter);
                }
                else
                {
                    mCurrentFilter.RemoveFilter(menuItem.Filter);
                }
            }
        }

        /// <summary>
        /// Initializes the takeoff events.
        /// </summary>
        private void InitTakeoffEvents()
        {
            // Connects every core, project, selection and main menu event that keeps the palette
            // in step with the project. OnRemarksModify gets two handlers, one through
            // mTakeoffEventManager and one through mTakeoffCore.TakeoffEventManager.
            mTakeoffEventManager.OnDataReplace += new EventHandler<DataReplaceEventArgs>(this.mTakeoffEventManager_OnDataReplace);
            mTakeoffEventManager.OnEntityCreated += new EventHandler<CreateEntityEventArgs>(this.mTakeoffEventManager_OnEntityCreated);
            mTakeoffEventManager.OnEntityDeleted += new EventHandler<DeleteTakeoffEntityEventArgs>(this.mTakeoffEventManager_OnEntityDeleted);
            mTakeoffEventManager.ColorChanged += new EventHandler<ColorModifiedEventArgs>(this.mTakeoffEventManager_ColorChanged);
            mTakeoffEventManager.OnEntitiesVisibleChanged += new EventHandler<StatesChangedEntitiesArgs>(this.mTakeoffEventManager_OnEntitiesVisibleChanged);
            mTakeoffEventManager.OnEntitiesLockedChanged += new EventHandler<StatesChangedEntitiesArgs>(this.mTakeoffEventManager_OnEntitiesLockedChanged);
            mTakeoffEventManager.OnEntityMoved += new EventHandler<MoveEntityEventArgs>(this.mTakeoffEventManager_OnEntityMoved);
            mTakeoffEventManager.OnLocateObject += new EventHandler<LocateObjectEventArgs>(this.mTakeoffEventManager_OnLocateObject);
            mTakeoffEventManager.OnWBSModify += new EventHandler<WBSModifyEventArgs>(mTakeoffEventManager_OnWBSModify);
            mTakeoffEventManager.OnNameModify += new EventHandler<NameModifyEventArgs>(mTakeoffEventManager_OnNameModify);
            mTakeoffEventManager.OnRemarksModify += new EventHandler<RemarksModifyEventArgs>(mTakeoffEventManager_OnRemarksModify);
            mTakeoffEventManager.LastModifiedTimeChanged += new EventHandler<SetLastModifiedTimeEventArgs>(mTakeoffEventManager_LastModifiedTimeChanged);
            mTakeoffEventManager.MappingChanged += new EventHandler<MappingChangedEventArgs>(this.mTakeoffEventManager_OnObjectMappingChanged);
            mTakeoffEventManager.EntitiesAssigned += new EventHandler<EntityAssignedEventArgs>(mTakeoffEventManager_EntitiesAssigned);
            mTakeoffEventManager.EntitiesUnassigned += new EventHandler<EntityUnassignedEventArgs>(mTakeoffEventManager_EntitiesUnassigned);
            mTakeoffEventManager.EntitiesAssimilated += new EventHandler<EntityAssimilatedEventArgs>(mTakeoffEventManager_EntitiesAssimilated);
            mTakeoffEventManager.EntityEditing += new EventHandler<EntityEditingEventArgs>(mTakeoffEventManager_EntityEditing);
            mTakeoffEventManager.EntityExpanded += new EventHandler<EntityExpandedEventArgs>(mTakeoffEventManager_EntityExpanded);
            mTakeoffEventManager.EntitiesCopied += new EventHandler<EntitiesCopiedEventArgs>(mTakeoffEventManager_EntitiesCopied);
            mTakeoffCore.TakeoffEventManager.OnRemarksModify += new EventHandler<RemarksModifyEventArgs>(TakeoffEventManager_OnRemarksModify);
            mTakeoffCore.ProjectEventManager.Loading += new EventHandler<ProjectCancelEventArgs>(this.ProjectEventManager_Loading);
            mTakeoffCore.ProjectEventManager.Closed += new EventHandler<ProjectEventArgs>(this.ProjectEventManager_Closed);
            mTakeoffCore.ProjectEventManager.Saving += new EventHandler<ProjectCancelEventArgs>(this.ProjectEventManager_Saving);
            mTakeoffCore.SelectionSet.SelectionChanged += new EventHandler<ObservablesSelectedEventArgs>(this.SelectionSet_SelectionChanged);
            mTakeoffCore.CoreEventManager.MainMenuShown += new EventHandler<EventArgs>(this.CoreEventManager_MainMenuShown);
        }

        /// <summary>
        /// Used to filter the contents according to the current selected filter
        /// </summary>
        private void FilterContents()
        {
            // Does nothing while no project is loaded. Otherwise the current filter is applied
            // recursively from the root and the tree is rebuilt. PopulateControl and the counting
            // helpers decide what to show from each entity's Filtered flag.
            ITakeoffEntity rootEntity = RootEntity;
            if (rootEntity == null)
            {
                return;
            }
            mCurrentFilter.FilterRecursive(rootEntity);
            RefreshTreeList();
        }

        private void RefreshTreeList()
        {
            // A full rebuild inside one batched update. Nodes come back selected according to the
            // selection set and expanded according to mExpandedEntities, and object counts are
            // then recomputed from the top-level nodes down.
            BeginTreeListUpdate();
            ClearUI();
            PopulateControl(RootEntity, null, mSelectionSet.SelectedEntity);
            RefreshObjectCount();
            EndTreeListUpdate();
        }

        /// <summary>
        /// Clears the custom filters.
        /// </summary>
        private void ClearCustomFilters()
        {
            // Removes entries from the end down to the custom start position, so each RemoveAt
            // index is still valid after the removal before it.
            for (int i = mFilterContextMenu.MenuItems.Count - 1; i >= mCustomFilterStartPosition; i--)
            {
                mFilterContextMenu.MenuItems.RemoveAt(i);
            }
        }

        /// <summary>
        /// Remove filtered entity from entity-tree list node map
        /// </summary>
        /// <param name="entity">Filtered ITakeoffEntity</param>
        private void RemoveEntityFromEntityMap(ITakeoffEntity entity)
        {
            // The recursion stops at entities without a node. A child only gets a node when its
            // parent has one, so the descendants below such an entity are not in the map.
            if (entity == null)
            {
                return;
            }
            //if has child , go deap to remove
            if (mTakeoffEntityToTreeNodeMap.ContainsKey(entity))
            {
                mTakeoffEntityToTreeNodeMap.Remove(entity);
                if (EntityIsExpanded(entity))
                {
                    mExpandedEntities.Remove(entity);
                }

                foreach (ITakeoffEntity child in entity.Children)
                {
                    RemoveEntityFromEntityMap(child);
                }
            }
        }

        /// <summary>
        /// Initializes the data palette.
        /// </summary>
        private void InitTakeoffTreeList()
        {
            // ElementBuilder needs the tree list, because it creates the columns and nodes on it.
            // The columns are added before the tree list is placed in the control, and
            // BringToFront keeps it above the docked layout panel.
            mTakeoffTreeList = new PaletteTreeList(mApplicationInstance);

            mElementBuilder = new ElementBuilder(mTakeoffTreeList);
            mTakeoffTreeList.Dock = DockStyle.Fill;
            mTakeoffTreeList.ContextMenuStrip = new TakeoffContextMenuStrip();
            mTakeoffTreeList.SelectedNodesChanged += new EventHandler<SelectedNodesChangedEventArgs>(
                mTakeoffTreeList_SelectedNodesChanged);
            mTakeoffTreeList.ItemTypeChanged += new EventHandler<ItemTypeChangedEventArgs>(mTakeoffTreeList_ItemTypeChanged);
            mTakeoffTreeList.EntityVisibilityChanged += new EventHandler<EntityVisibilityChangedEventArgs>(mTakeoffTreeList_EntityVisibilityChanged);
            mTakeoffTreeList.EntityLockChanged += new EventHandler<EntityLockChangedEventArgs>(mTakeoffTreeList_EntityLockChanged);
            mTakeoffTreeList.MouseDoubleClick += new MouseEventHandler(mTakeoffTreeList_MouseDoubleClick);
            mTakeoffTreeList.DragDrop += new DragEventHandler(mTakeoffTreeList_DragDrop);
            mTakeoffTreeList.AfterExpand += new NodeEventHandler(mTakeoffTreeList_AfterExpand);
            mTakeoffTreeList.AfterCollapse += new NodeEventHandler(mTakeoffTreeList_AfterCollapse);
            mTakeoffTreeList.ObjectMappingChanged += new EventHandler<ObjectMappingValueChangedEventArgs>(mTakeoffTreeList_ObjectMappingChanged);
            mTakeoffTreeList.CellValueChanged += new CellValueChangedEventHandler(mTakeoffTreeList_CellValueChanged);
            mTakeoffTreeList.EndSorting += new EventHandler(this.mTakeoffTreeList_EndSorting);
            mTakeoffTreeList.ColumnWidthChanged += new ColumnChangedEventHandler(this.mTakeoffTreeList_ColumnWidthChanged);
            mTakeoffTreeList.BeforeExpand += new BeforeExpandEventHandler(this.mTakeoffTreeList_BeforeExpand);
            mTakeoffTreeList.DragDropItemAssigned += new EventHandler<DragDropAssignmentEventArgs>(mTakeoffTreeList_ItemAssigned);
            mTakeoffTreeList.DragObjectOver += new DragObjectOverEventHandler(mTakeoffTreeList_DragObjectOver);
            mTakeoffTreeList.KeyDown += new KeyEventHandler(mTakeoffTreeList_KeyDown);
            mTakeoffTreeList.EscKeyDown += new EventHandler<EventArgs>(mTakeoffTreeList_EscKeyDown);

            AddColumns();
            this.Controls.Add(mTakeoffTreeList);
            mTakeoffTreeList.BringToFront();
        }

        /// <summary>
        /// Sets enable state of options menuitems that should be checked against a selected project item
        /// </summary>
        /// <param name="menu">Option button</param>
        /// <param name="viewMenuItem">menu item whose dropdown item's state will be refreshed by selection</param>
        private void RefreshViewItems(TakeoffToolStrip menu, ToolStripMenuItem viewMenuItem)
        {
            // The Views dropdown is always emptied first and refilled only for exactly one
            // selected observable that is a takeoff object with views. It stays empty otherwise,
            // including when no current view is reported.
            if (viewMenuItem == null)
            {
                return;
            }

            viewMenuItem.DropDownItems.Clear();
            if (mSelectionSet.SelectedObservable.Count != 1)
            {
                return;
            }
            ITakeoffObject instance = mSelectionSet.FocusedEntity as ITakeoffObject;
            if (instance == null)
            {
                return;
            }

            Dictionary<string, string> urlAndNameList = new Dictionary<string, string>();
            string currentUrl = string.Empty;
            ITakeoffEntityProcessor tep = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor;
            if (tep == null)
            {
                return;
            }
            tep.GetViews(instance, out urlAndNameList, out currentUrl);
            if (urlAndNameList == null || urlAndNameList.Count == 0 || string.IsNullOrEmpty(currentUrl))
            {
                return;
            }

            foreach (string url in urlAndNameList.Keys)
            {
                // "&" is doubled so the menu shows a literal ampersand instead of treating it as a
                // mnemonic marker.
                string text = urlAndNameList[url].Replace("&", "&&");
                // Each menu item's delegate captures its own url and picks that view for the
                // selected object. The current view is shown checked.
                ToolStripMenuItem viewitem = menu.AddMenuItem(viewMenuItem.DropDownItems, text, delegate(object sender, EventArgs e)
                {
                    tep.PickView(instance, url);
                });

                if (url == currentUrl)
                {
                    viewitem.Checked = true;
                }
            }
        }

        /// <summary>
        /// The column on the treelist
        /// </summary>
        private void AddColumns()
        {
            // Columns get absolute indexes 0 to 10 in this order. The stored sort column and
            // layout are matched against these indexes and names.
            int index = 0;
            mElementBuilder.AddColumn(index, Resources.STR_TLPColumnCaption_WBS, "WBS", true, true, false);
            mElementBuilder.AddColumn(++index, Resources.STR_TLPColumnCaption_Description, "Description", true, true,
                false);
            mElementBuilder.AddColumn(++index, Resources.STR_TLPColumnCaption_Type, "Type", false, true, false);
            mElementBuilder.AddColumn(++index, Resources.STR_TLPColumnCaption_Length, "Length", false, true, true);
            mElementBuilder.AddColumn(++index, Resources.STR_TLPColumnCaption_Area, "Area", false, true, true);
            mElementBuilder.AddColumn(++index, Resources.STR_TLPColumnCaption_Volume, "Volume", false, true, true);
            mElementBuilder.AddColumn(++index, Resources.STR_TLPColumnCaption_Height, "Height", false, true, true);
            mElementBuilder.AddColumn(++index, Resources.STR_TLPColumnCaption_Thickness, "Thickness", false, true, true);
            mElementBuilder.AddColumn(++index, Resources.STR_TLPColumnCaption_Assigned, "Assigned", false, false, true);
            mElementBuilder.AddColumn(++index, Resources.STR_TLPColumnCaption_LastModified, "LastModified", true, false, true);
            mElementBuilder.AddColumn(++index, Resources.STR_TLPColumnCaption_Remarks, "Remarks", true, true, true);
        }

        /// <summary>
        /// Initializes the tree control.
        /// </summary>
        public void PopulateControl(ITakeoffEntity takeoffEntity, CommonTreeListNode node, ReadOnlyCollection<ITakeoffEntity> selectedEntities)
        {
            // Creates nodes for only one level at a time. For the root, each child is added at top
            // level. For any other entity, one node is added when CanAddEntityNode allows it, and
            // its children only get an expand indicator, to be filled in by
            // mTakeoffTreeList_BeforeExpand. An entity that already has a node, or a null entity,
            // is skipped.
            if (takeoffEntity == null || mTakeoffEntityToTreeNodeMap.ContainsKey(takeoffEntity))
            {
                return;
            }

            CommonTreeListNode addedNode = null;
            try
            {
                bool showObject = ShowObjectMenuItemChecked;
                //begin to populate values for the whole project, update all nodes
                if (takeoffEntity is ITakeoffRoot)
                {
                    foreach (ITakeoffEntity child in takeoffEntity.Children)
                    {
                        PopulateControl(child, null, selectedEntities);
                    }
                }
                else if (CanAddEntityNode(takeoffEntity, showObject))
                {
                    addedNode = mElementBuilder.CreateTreeListNode(takeoffEntity, node);
                    mTakeoffEntityToTreeNodeMap.Add(takeoffEntity, addedNode);

                    // The node is unselected by default and selected only if the passed selection
                    // contains the entity. This keeps a rebuild in line with the core selection
                    // set.
                    addedNode.Selected = false;
                    addedNode.SetValue("Description", takeoffEntity.Name);
                    if (selectedEntities.Contains(takeoffEntity))
                    {
                        addedNode.Selected = true;
                    }

                    if (CouldEntityNodeExpand(takeoffEntity, showObject))
                    {
                        addedNode.HasChildren = true;
                    }

                    ITakeoffItem item = takeoffEntity as ITakeoffItem;
                    if (item != null)
                    {
                        // Items that assignment has left empty keep their node but are hidden.
                        if (item.EmptyByAssignment)
                        {
                            addedNode.Visible = false;
                        }
                    }
                }
            }
            finally
            {
                // Runs in finally, so a node that was added still gets re-expanded if it has
                // children and the user had expanded its entity before, even if a later step
                // threw.
                if (addedNode != null && addedNode.HasChildren)
                {
                    if (EntityIsExpanded(takeoffEntity))
                    {
                        addedNode.Expanded = true;
                    }
                }
            }
        }

        /// <summary>
        /// An entity gets a node only if all of these hold: it has a parent, it has no node yet,
        /// and it passes the filter. An object also needs show objects to be on, and the parent
        /// must either have a node or be the root. Example: a filtered object under an expanded
        /// item, with show objects off, gets no node.
        /// </summary>
        private bool CanAddEntityNode(ITakeoffEntity entity, bool showObject)
        {
            if (entity == null || entity.Parent == null)
            {
                return false;
            }

            CommonTreeListNode selfNode = Entity2Node(entity);
            CommonTreeListNode fatherNode = Entity2Node(entity.Parent);
            //If entity is filtered, entity must have no node
            //If it is in unselected object these entities will ignored 
            //And if its Parent is not in presentation
            //then that entity can not be added to presentation
            if (selfNode != null || !entity.Filtered || ((entity is ITakeoffObject) && !showObject)
                || (fatherNode == null && !(entity.Parent is ITakeoffRoot)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True once one child could get a node and is not an item left empty by assignment. Those
        /// empty items would be hidden, so they do not justify an expand indicator.
        /// </summary>
        private bool CouldEntityNodeExpand(ITakeoffEntity entity, bool showObject)
        {
            if (entity == null)
            {
                return false;
            }

            foreach (ITakeoffEntity child in entity.Children)
            {
                if (CanAddEntityNode(child, showObject))
                {
                    ITakeoffItem item = child as ITakeoffItem;
                    if (item == null || !item.EmptyByAssignment)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the node properties.
        /// </summary>
        private void SetNodeProperties(ITakeoffEntity entity)
        {
            //populate values for the entity and its children
            CommonTreeListNode node = Entity2Node(entity);
            if (node != null)
            {
                node.ObjectCount = GetObjectCount(entity);
                node.SetValue("Description", entity.Name);

                //initial set selection is not work, so I add it to PreSelction
                if (mApplicationInstance.TakeoffCore.SelectionSet.IsSelected(entity))
                {
                    if (!mTakeoffTreeList.PreSelection.Contains(node))
                    {
                        mTakeoffTreeList.PreSelection.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the child object count.
        /// </summary>
        private int GetObjectCount(ITakeoffEntity entity)
        {
            // A thin wrapper that starts the recursive count at zero.
            int count = 0;
            GetObjectCount(entity, ref count);
            return count;
        }

        /// <summary>
        /// Counts descendant objects that pass the filter, stopping at each object. Root entities
        /// and items left empty by assignment count 0. Example: a group holding two filtered
        /// objects and one empty item yields 2.
        /// </summary>
        private void GetObjectCount(ITakeoffEntity entity, ref int count)
        {
            if (entity == null || entity is ITakeoffRoot)
            {
                return;
            }
            if (entity is ITakeoffObject && entity.Filtered)
            {
                ++count;
                return;
            }
            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null && item.EmptyByAssignment)
            {
                return;
            }
            foreach (ITakeoffEntity subEntity in entity.Children)
            {
                GetObjectCount(subEntity, ref count);
            }
        }

        /// <summary>
        /// Takes the last sorted column, but only when between one and five columns are sorted.
        /// Otherwise it returns null, and TLPSortColumn and TLPSortOrder fall back to their
        /// defaults.
        /// </summary>
        private TreeListColumn GetSortColumn()
        {
            int SortColumnCnt = mTakeoffTreeList.SortedColumnCount - 1;

            TreeListColumn column = null;
            if (SortColumnCnt >= 0 && SortColumnCnt <= 4)
            {
                column = mTakeoffTreeList.GetSortColumn(SortColumnCnt);
            }
            return column;
        }

        /// <summary>
        /// Must be paired with ResetDirtyState, as in mTakeoffTreeList_BeforeExpand.
        /// ResetDirtyState also resets the stored copy to false.
        /// </summary>
        private void SaveDirtyState()
        {
            mDirtyState = mApplicationInstance.ActiveProject.IsDirty;
        }

        private void ResetDirtyState()
        {
            mApplicationInstance.ActiveProject.IsDirty = mDirtyState;
            mDirtyState = false;
        }

        /// <summary>
        /// Used for layout changes such as column width and sorting, which are saved with the
        /// project.
        /// </summary>
        private void SetFileDirty()
        {
            mApplicationInstance.ActiveProject.IsDirty = true;
        }

        /// <summary>
        /// Refreshes the object counts of all top level nodes on the palette.
        /// </summary>
        private void RefreshObjectCount()
        {
            // Starts from the top-level nodes. The recursive overload walks down through nodes
            // where they exist and falls back to entity counting below them.
            foreach (CommonTreeListNode node in mTakeoffTreeList.Nodes)
            {
                RefreshObjectCount(node);
            }
        }

        private void SetMarquee(IList<ITakeoffEntity> entities)
        {
            mTakeoffTreeList.CopiedEntities = entities;
        }

        /// <summary>
        /// After any entity change, the copy marquee is dropped and the refresh button enabled,
        /// because the filter was not run again.
        /// </summary>
        private void EntityModifiedHandler()
        {
            SetMarquee(null);
            RefreshEnabled = true;
        }

        /// <summary>
        /// Refreshes the count of the filtered descendant objects of a node.
        /// </summary>
        /// <param name="node">Nodes on the palette</param>
        /// <returns>Count of the filtered descendant objects</returns>
        private int RefreshObjectCount(CommonTreeListNode node)
        {
            // A filtered object counts 1. For any other node, children with nodes are counted
            // recursively and children without nodes are counted from their entities. Example: an
            // item with one expanded child group holding 2 objects and one collapsed group holding
            // 3 gives 5. The node's count and Description cell are rewritten only when the total
            // differs from the stored count.
            if (node.TakeoffEntity is ITakeoffObject && node.TakeoffEntity.Filtered)
            {
                return 1;
            }
            int oldCount = node.ObjectCount;
            int count = 0;
            CommonTreeListNode childNode;
            foreach (ITakeoffEntity entity in node.TakeoffEntity.Children)
            {
                childNode = Entity2Node(entity);
                if (childNode == null)
                {
                    count += GetObjectCount(entity);
                }
                else
                {
                    count += RefreshObjectCount(childNode);
                }
            }

            if (count != oldCount)
            {
                node.ObjectCount = count;
                node.SetValue("Description", node.TakeoffEntity.Name);
            }
            return count;
        }

        #endregion

        #region Windows Form Designer generated code


        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            mLayoutPanel = new Panel();
            mRefreshButton = new Button();
            mFilterComboBox = new ComboBoxEdit();
            mToolStrip = new TakeoffToolStrip();
            mDeleteEntityButton = new Button();
            mNewItemButton = new Button();
            mNewGroupButton = new Button();
            mLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(mFilterComboBox.Properties)).BeginInit();
            SuspendLayout();
            // 
            // mLayoutPanel
            // 
            mLayoutPanel.Controls.Add(mRefreshButton);
            mLayoutPanel.Controls.Add(mFilterComboBox);
            mLayoutPanel.Controls.Add(mToolStrip);
            mLayoutPanel.Controls.Add(mDeleteEntityButton);
            mLayoutPanel.Controls.Add(mNewItemButton);
            mLayoutPanel.Controls.Add(mNewGroupButton);
            mLayoutPanel.Dock = DockStyle.Top;
            mLayoutPanel.Location = new Point(0, 0);
            mLayoutPanel.Name = "mLayoutPanel";
            mLayoutPanel.Size = new Size(261, 29);
            mLayoutPanel.TabIndex = 0;
            // 
            // mRefreshButton
            // 
            mRefreshButton.BackColor = SystemColors.ButtonHighlight;
            mRefreshButton.Location = new Point(194, 7);
            mRefreshButton.Name = "mRefreshButton";
            mRefreshButton.Size = new Size(16, 16);
            mRefreshButton.TabIndex = 4;
            mRefreshButton.UseVisualStyleBackColor = false;
            mRefreshButton.Click += new EventHandler(mRefreshButton_Click);
            // 
            // mFilterComboBox
            // 
            this.mFilterComboBox.Location = new Point(65, 4);
            this.mFilterComboBox.Name = "mFilterComboBox";
            this.mFilterComboBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.mFilterComboBox.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Down)});
            this.mFilterComboBox.Properties.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.mFilterComboBox.Properties.DropDownRows = 1;
            this.mFilterComboBox.Properties.ShowDropDown = ShowDropDown.Never;
            this.mFilterComboBox.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            this.mFilterComboBox.ShowToolTips = false;
            this.mFilterComboBox.Size = new Size(123, 20);
            this.mFilterComboBox.TabIndex = 6;
            this.mFilterComboBox.Click += new EventHandler(this.mFilterComboBox_Click);
            // 
            // mToolStrip
            // 
            mToolStrip.Anchor = AnchorStyles.Right;
            mToolStrip.BackColor = Color.Transparent;
            mToolStrip.Location = new Point(225, 3);
            mToolStrip.Name = "mToolStrip";
            mToolStrip.ShowCloseTool = false;
            mToolStrip.Size = new Size(33, 23);
            mToolStrip.TabIndex = 3;
            // 
            // mDeleteEntityButton
            // 
            mDeleteEntityButton.BackColor = SystemColors.ButtonHighlight;
            mDeleteEntityButton.Location = new Point(36, 6);
            mDeleteEntityButton.Name = "mDeleteEntityButton";
            mDeleteEntityButton.Size = new Size(16, 16);
            mDeleteEntityButton.TabIndex = 2;
            mDeleteEntityButton.UseVisualStyleBackColor = false;
            mDeleteEntityButton.Click += new EventHandler(mDeleteEntityButton_Click);
            // 
            // mNewItemButton
            // 
            mNewItemButton.BackColor = SystemColors.ButtonHighlight;
            mNewItemButton.Location = new Point(19, 6);
            mNewItemButton.Name = "mNewItemButton";
            mNewItemButton.Size = new Size(16, 16);
            mNewItemButton.TabIndex = 1;
            mNewItemButton.UseVisualStyleBackColor = false;
            mNewItemButton.Click += new EventHandler(mNewItemButton_Click);
            // 
            // mNewGroupButton
            // 
            mNewGroupButton.BackColor = SystemColors.ButtonHighlight;
            mNewGroupButton.Location = new Point(2, 6);
            mNewGroupButton.Name = "mNewGroupButton";
            mNewGroupButton.Size = new Size(16, 16);
            mNewGroupButton.TabIndex = 0;
            mNewGroupButton.UseVisualStyleBackColor = false;
            mNewGroupButton.Click += new EventHandler(mNewGroupButton_Click);
            // 
            // TakeoffListPaletteControl
            //
            this.Controls.Add(mLayoutPanel);
            MinimumSize = new Size(261, 30);
            Name = "TakeoffListPaletteControl";
            Size = new Size(261, 371);
            mLayoutPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.mFilterComboBox.Properties)).EndInit();
            ResumeLayout(false);

        }

        #endregion
    }
}
