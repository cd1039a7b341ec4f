/*
 * Routes the workbook's UI events to the detail-view or summary-view processor that owns the
 * affected tree list, and feeds the results back into the shared selection set, the header and the
 * active project. The constructor subscribes every handler once through InitEvents, against the
 * workbook and header that CommonInterfacesProvider returns at that moment. Most handlers look up
 * the workbook again on each call and pick a processor from the selected tree list type, the
 * visible view or the node kind. The shared WorkbookProcessor.Instance.IsUpdating flag keeps
 * selection and focus syncing from re-entering itself while another guarded update runs.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Events;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Workbook.Header;
using Autodesk.Takeoff.Workbook.Properties;
using Autodesk.Takeoff.Workbook.TreeList;
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Workbook.Utilities;

namespace Autodesk.Takeoff.Workbook.Processor
{
    /// <summary>
    /// Workbook event processor, all the events handler are fired here. From this level once the event is fired, the processor will redirect 
    /// the event to the detail processor or the summary processor to resolve this event.
    /// </summary>
    internal class WorkbookEventProcessor
    {
        #region Constructor

        /// <summary>
        /// Supplies DetailViewProcessor and SummaryViewProcessor to most handlers; it is set once
        /// in the constructor, while several handlers go through WorkbookProcessor.Instance
        /// instead.
        /// </summary>
        private WorkbookProcessor mProcessor;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="processor">Workbook processor instance</param>
        public WorkbookEventProcessor(WorkbookProcessor processor)
        {
            // Assigned before subscribing, so any event raised once the handlers are attached
            // finds the processor already set.
            mProcessor = processor;

            // Subscriptions happen only here; nothing in this class attaches handlers at a later
            // point.
            InitEvents();
        }

        #endregion Constructor

        #region Event Subscribe & Unsubscribe

        /// <summary>
        /// Initialize the workbook events.
        /// </summary>
        private void InitEvents()
        {
            // The workbook is read once; if it is null at construction, no handler in this class
            // is ever attached.
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook != null)
            {
                // BeforeExpand lets the handler veto detail-row expansion and load summary
                // children before they are shown.
                workbook.BeforeExpand += new EventHandler<BeforeExpandEventArgs>(mWorkbook_BeforeExpand);
                workbook.TreeNodeMouseDoubleClick += new EventHandler<TreeNodeMouseDoubleClickEventArgs>(mWorkbook_TreeNodeMouseDoubleClick);

                // Summary and detail edits arrive on separate events, so each goes straight to its
                // own processor's CellValueChanged.
                workbook.SummaryViewCellValueChanged += new EventHandler<Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs>(mWorkbook_SummaryViewCellValueChanged);
                workbook.DetailViewCellValueChanged += new EventHandler<Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs>(mWorkbook_DetailViewCellValueChanged);

                workbook.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(mWorkbook_SelectionChanged);
                workbook.SummaryViewNameChanged += new EventHandler<SummaryViewNameChangedEventArgs>(mWorkbook_SummaryViewNameChanged);
                workbook.FocusedCellChanged += new EventHandler<Autodesk.Takeoff.Workbook.TreeList.WorkbookCellEventArgs>(mWorkbook_FocusedCellChanged);
                workbook.WorkbookStateChanged += new EventHandler<WorkbookStateChangedEventArgs>(mWorkbook_WorkbookStateChanged);
                workbook.SelectedTreeListChanged += new EventHandler<WorkbookTreeListEventArgs>(mWorkbook_SelectedTreeListChanged);
                workbook.BeforeDrawCell += new EventHandler<Workbook.TreeList.BeforeDrawCellEventArgs>(mWorkbook_BeforeDrawCell);
                workbook.LayoutChanged += new EventHandler(mWorkbook_LayoutChanged);
                workbook.AfterExpand += new EventHandler<Workbook.TreeList.WorkbookNodeEventArgs>(workbook_AfterExpand);

                // The header raises its own events, so these two handlers hang off workbook.Header
                // rather than the workbook.
                workbook.Header.ShowFormulaEditor += new EventHandler<Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs>(Header_ShowFormulaEditor);
                workbook.Header.BeforeNavigationState += new EventHandler<Autodesk.Takeoff.Workbook.Header.NavigationStateChangedEventArgs>(Header_BeforeNavigationState);
            }
        }

        #endregion Event Subscribe & Unsubscribe

        #region Event Handlers

        /// <summary>
        /// A left double-click on a summary row opens that row's entity in the detail view; other
        /// buttons, missing nodes and clicks made while the detail view is shown do nothing.
        /// </summary>
        void mWorkbook_TreeNodeMouseDoubleClick(object sender, TreeNodeMouseDoubleClickEventArgs e)
        {
            if (e.Node == null || e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            WorkbookControl wb = CommonInterfacesProvider.Instance.Workbook;
            if (wb.DetailViewVisible)
            {
                // In Detail view
                return;
            }

            // The tag is cast with 'as', so a row whose tag is not an ITakeoffEntity passes null
            // to UpdateView.
            ITakeoffEntity entity = e.Node.Tag as ITakeoffEntity;
            mProcessor.DetailViewProcessor.UpdateProvider.UpdateView(entity);

            // The workbook is fetched again after UpdateView, so the header refresh below sees the
            // tree list that is selected once the view has been updated.
            wb = CommonInterfacesProvider.Instance.Workbook;
            if (wb == null)
            {
                return;
            }

            // Whichever processor owns the now-selected tree list rebuilds the header.
            if (wb.SelectedTreeListType == Autodesk.Takeoff.Workbook.TreeListType.DetailView)
            {
                WorkbookProcessor.Instance.DetailViewProcessor.UpdateWorkbookHeader();
            }
            else
            {
                WorkbookProcessor.Instance.SummaryViewProcessor.UpdateWorkbookHeader();
            }
        }

        /// <summary>
        /// Handle workbook's BeforeExpand event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event argument.</param>
        private void mWorkbook_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // In the detail view, can't expand.
            if (e.TreeListType == TreeListType.DetailView)
            {
                // Rows in the detail view never expand. The summary sheet and views load their children
                // through ExpandNode before the tree expands them.
                e.CanExpand = false;
                // Returning here skips ExpandNode, so detail rows never load children.
                return;
            }

            // Expand handler
            if (e.TreeListType == TreeListType.SummarySheet ||
                e.TreeListType == TreeListType.SummaryView)
            {
                // Children are loaded into the node before the tree expands it; tree list types
                // other than these two, and the detail view, get no loading.
                mProcessor.SummaryViewProcessor.UpdateProvider.ExpandNode(e.Node, e.TreeListType);
            }
        }

        /// <summary>
        /// After a summary node expands, the rows just added need the current selection marked on
        /// them, and the header is refreshed to match.
        /// </summary>
        void workbook_AfterExpand(object sender, Autodesk.Takeoff.Workbook.TreeList.WorkbookNodeEventArgs e)
        {
            WorkbookControl wb = CommonInterfacesProvider.Instance.Workbook;
            if (wb == null)
            {
                return;
            }

            // Expansion while the detail view is selected triggers no refresh.
            if (wb.SelectedTreeListType != TreeListType.DetailView)
            {
                BaseProcessor processor = WorkbookProcessor.Instance.SummaryViewProcessor;
                ITakeoffSelectionSet selection = CommonInterfacesProvider.Instance.TakeoffCore.SelectionSet;
                if (selection != null && processor != null)
                {
                    // After expand, we need to refresh the selection.
                    processor.UpdateProvider.UpdateSelection(selection.SelectedEntity, true, true, null);
                    // The header is refreshed only when both the selection set and the summary
                    // processor exist.
                    processor.UpdateWorkbookHeader();
                }
            }
        }

        /// <summary>
        /// Handle detail workbook's CellValueChange event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event argument.</param>
        private void mWorkbook_DetailViewCellValueChanged(object sender, Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs e)
        {
            // A false result from the processor sets Cancel, which tells the workbook to reject
            // the edit.
            if (!mProcessor.DetailViewProcessor.CellValueChanged(e))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handle summary workbook's CellValueChange event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event argument.</param>
        private void mWorkbook_SummaryViewCellValueChanged(object sender, Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs e)
        {
            // Same rule as the detail edit: the summary processor decides, and a false result
            // cancels the edit.
            if (!mProcessor.SummaryViewProcessor.CellValueChanged(e))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handle Workbook's SelectionChanged event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event argument.</param>
        void mWorkbook_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Re-entrancy guard: any SelectionChanged raised while this handler or another guarded
            // update is running returns at once, so the selection push below cannot loop back into
            // itself.
            if (WorkbookProcessor.Instance.IsUpdating)
            {
                return;
            }

            // The flag is reset only on the last line, so if anything in between throws, it stays
            // set and later selection events are ignored.
            WorkbookProcessor.Instance.IsUpdating = true;

            ITakeoffSelectionSet selection = CommonInterfacesProvider.Instance.TakeoffCore.SelectionSet;
            if (selection != null)
            {
                // Every previously selected entity is cleared first, so any entity that is not
                // among the new nodes ends up deselected.
                foreach (ITakeoffEntity item in selection.SelectedEntity)
                {
                    item.Selected = false;
                }

                IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
                // Nodes whose tag is not an entity are skipped; for example, three selected nodes
                // with one untagged row select two entities.
                foreach (WorkbookTreeListNode node in e.Nodes)
                {
                    ITakeoffEntity entity = node.Tag as ITakeoffEntity;
                    if (entity != null)
                    {
                        entity.Selected = true;
                        entities.Add(entity);
                    }
                }
                // The selection set is replaced with exactly the entities collected from the
                // nodes.
                selection.Select(entities);

                //Select in the other workbook...
                WorkbookProcessor.Instance.DetailViewProcessor.UpdateProvider.UpdateSelection(entities, true, true, e.TreeList);
                // Both views receive the same entity list together with the tree list that raised
                // the event, so the detail and summary views show the same selection.
                WorkbookProcessor.Instance.SummaryViewProcessor.UpdateProvider.UpdateSelection(entities, true, true, e.TreeList);

                WorkbookControl wb = CommonInterfacesProvider.Instance.Workbook;
                if (wb != null)
                {
                    // Make sure there is not a problem with tab navigation.
                    if (wb.SelectedTreeList != null && !wb.SelectedTreeList.Focused)
                    {
                        // Any open editor is closed before the selected tree list takes focus.
                        wb.SelectedTreeList.CloseEditor();
                        wb.SelectedTreeList.Focus();
                    }
                }
            }

            // Clears the guard so the next user-driven selection change is processed again.
            WorkbookProcessor.Instance.IsUpdating = false;
        }

        /// <summary>
        /// Handle Workbook's SummaryViewNameChanging event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event argument.</param>
        void mWorkbook_SummaryViewNameChanged(object sender, SummaryViewNameChangedEventArgs e)
        {
            // Without a tree list or tag, the rename is neither committed nor cancelled here.
            if (e.SummaryViewTreeList != null && e.SummaryViewTreeList.Tag != null)
            {
                ITakeoffGroup group = e.SummaryViewTreeList.Tag as ITakeoffGroup;

                // The rename is committed only when the tag is a group and Validator accepts the
                // new name for it; otherwise Cancel is set below.
                if (group != null && Validator.ValidateName(e.NewName, group))
                {
                    // The new name is applied by sending a name-modify command, and the early
                    // return keeps Cancel unset.
                    CommandSender.SendNameModifyCmd(group, e.NewName);
                    return;
                }

                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handle Workbook's FocusedCellChanged event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event argument.</param>
        void mWorkbook_FocusedCellChanged(object sender, Autodesk.Takeoff.Workbook.TreeList.WorkbookCellEventArgs e)
        {
            // Order: the selection set's focus is updated first, then the owning processor handles
            // the focused cell, then the unit combo box is refilled.
            UpdateSelectionSet(e);

            WorkbookControl wb = CommonInterfacesProvider.Instance.Workbook;
            if (wb == null)
            {
                return;
            }

            // Process the unit.
            if (wb.SelectedTreeListType == Autodesk.Takeoff.Workbook.TreeListType.DetailView)
            {
                // Only the detail processor is told about focus changes in the detail view.
                mProcessor.DetailViewProcessor.FocusedCellChanged(e.Column, e.Node);
            }
            else if (wb.SelectedTreeListType == Autodesk.Takeoff.Workbook.TreeListType.SummarySheet ||
                     wb.SelectedTreeListType == Autodesk.Takeoff.Workbook.TreeListType.SummaryView)
            {
                // Both summary tree list types go to the summary processor; any other type reaches
                // neither processor.
                mProcessor.SummaryViewProcessor.FocusedCellChanged(e.Column, e.Node);
            }
            // Runs whatever the tree list type, since the combo box is filled from the node kind
            // instead.
            SetUnits(e);
        }

        /// <summary>
        /// Handle Workbook's StateChanged event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event argument.</param>
        void mWorkbook_WorkbookStateChanged(object sender, WorkbookStateChangedEventArgs e)
        {
            // Global keyboard events are blocked only while the state is Editing, and every other
            // state unblocks them.
            if (e.State == WorkbookState.Editing)
            {
                CommonInterfacesProvider.Instance.TakeoffInstance.BlockGlobalKeyboardEvents = true;
            }
            else
            {
                CommonInterfacesProvider.Instance.TakeoffInstance.BlockGlobalKeyboardEvents = false;
            }
        }

        /// <summary>
        /// Handle Workbook's SelectedTreeListChanged event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event argument.</param>
        void mWorkbook_SelectedTreeListChanged(object sender, WorkbookTreeListEventArgs e)
        {
            // With no tree list in the event there is no view to sync, so neither the selection
            // nor the header is touched.
            if (e.TreeList == null)
            {
                return;
            }

            WorkbookControl wb = CommonInterfacesProvider.Instance.Workbook;
            if (wb == null)
            {
                return;
            }

            if (wb.SelectedTreeListType == Autodesk.Takeoff.Workbook.TreeListType.DetailView)
            {             
                // When the detail tree list's tag is an entity, the current selection is reapplied
                // to the detail view with IsUpdating set, so SelectionChanged events raised
                // meanwhile return early.
                ITakeoffEntity entity = e.TreeList.Tag as ITakeoffEntity;
                if (entity != null)
                {
                    WorkbookProcessor.Instance.IsUpdating = true;
                    ITakeoffSelectionSet selection = CommonInterfacesProvider.Instance.TakeoffCore.SelectionSet;
                    if (selection != null)
                    {
                        WorkbookProcessor.Instance.DetailViewProcessor.UpdateProvider.UpdateSelection(selection.SelectedEntity, true, true, null);
                    }
                    WorkbookProcessor.Instance.IsUpdating = false;
                }
                // The detail header is refreshed even when the tag is not an entity.
                WorkbookProcessor.Instance.DetailViewProcessor.UpdateWorkbookHeader();
            }
            else
            {
                WorkbookProcessor.Instance.SummaryViewProcessor.UpdateWorkbookHeader();
            }
        }

        /// <summary>
        /// Runs before each cell is drawn: a hot cell gets tooltip text and a flag, and every cell
        /// gets a partial-selection state.
        /// </summary>
        void mWorkbook_BeforeDrawCell(object sender, Autodesk.Takeoff.Workbook.TreeList.BeforeDrawCellEventArgs e)
        {
            if (e.IsHot)
            {
                // The current values are copied into locals so the processor can replace them
                // through ref and they can be written back.
                string toolTip = e.ToolTip;
                bool showFlag = e.ShowFlag;
                if (CommonInterfacesProvider.Instance.Workbook.DetailViewVisible)
                {
                    // The visible view decides which processor answers, not the kind of node being
                    // drawn.
                    mProcessor.DetailViewProcessor.GetTooltipInfo(e.Column, e.Node, ref toolTip, ref showFlag);
                }
                else
                {
                    mProcessor.SummaryViewProcessor.GetTooltipInfo(e.Column, e.Node, ref toolTip, ref showFlag);
                }

                e.ToolTip = toolTip;
                e.ShowFlag = showFlag;

                // An empty tooltip forces ShowFlag off, whatever the processor returned.
                if (string.IsNullOrEmpty(toolTip))
                {
                    e.ShowFlag = false;
                }
            }

            if (CommonInterfacesProvider.Instance.Workbook.DetailViewVisible)
            {
                // Partial-selection state is computed for every cell, hot or not, by the processor
                // of the visible view.
                e.ShowPartialSelected = mProcessor.DetailViewProcessor.IsPartialSelected(e.Column, e.Node);
            }
            else
            {
                e.ShowPartialSelected = mProcessor.SummaryViewProcessor.IsPartialSelected(e.Column, e.Node);
            }
        }

        private void mWorkbook_LayoutChanged(object sender, EventArgs e)
        {
            // A layout change marks the active project dirty so that it counts as unsaved.
            ITakeoffProject project = CommonInterfacesProvider.Instance.ActiveProject;

            if (project != null)
            {
                // While the project is loading, being created, importing its local format or
                // saving, layout changes leave the dirty flag alone.
                if (project.State == TakeoffProjectState.Loading || project.State == TakeoffProjectState.Creating ||
                    project.State == TakeoffProjectState.ImportingLocalFormat || project.State == TakeoffProjectState.Saving)
                {
                    return;
                }

                project.IsDirty = true;
            }
        }

        /// <summary>
        /// Opens the formula dialog for the focused quantity cell and pastes back the result if it
        /// is new.
        /// </summary>
        void Header_ShowFormulaEditor(object sender, Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs e)
        {
            if (e.Node == null || e.Column == null)
            {
               return;
            }

            ITakeoffEntity entity = e.Node.Tag as ITakeoffEntity;
            if (entity != null)
            {
               // Default that GetQuantity overwrites through its out parameter.
               TakeoffQuantityType type = TakeoffQuantityType.One;
               IQuantity quantity = GetQuantity(entity, e.Node, e.Column, out type);
               string uom = quantity.UomAbbreviation;
               // A null cell value becomes an empty string, so the ToString calls below always get
               // text.
               object value = string.Empty;
               if (e.Value != null)
               {
                   value = e.Value;
               }

               string title = string.Empty;
               // The dialog title follows the quantity pair; for example, detail column 4 gives
               // type Two and the Quantity2 title.
               if (type == TakeoffQuantityType.One)
               {
                   title = Resources.STR_COLUMN_QUANTITY1;
               }
               else if (type == TakeoffQuantityType.Two)
               {
                   title = Resources.STR_COLUMN_QUANTITY2;
               }

               // The result is pasted into the header's formula editor only when it is non-empty
               // and differs from the text it started with; for example, a value of 12 that comes
               // back as "12" pastes nothing.
               string result = Validator.ShowFormulaDlg(entity, e.Node, e.Column, title, value.ToString());
               if (!string.IsNullOrEmpty(result) && !result.Equals(value.ToString()))
               {
                   CommonInterfacesProvider.Instance.Workbook.Header.PasteToFormulaEditor(result);
               }
            }
        }

        /// <summary>
        /// Only the Next navigation state with a focused node does anything here.
        /// </summary>
        void Header_BeforeNavigationState(object sender, Autodesk.Takeoff.Workbook.Header.NavigationStateChangedEventArgs e)
        {
            WorkbookControl wb = CommonInterfacesProvider.Instance.Workbook;
            if (wb == null)
            {
                return;
            }

            if (e.State == NavigationState.Next && wb.FocusedNode != null)
            {
                ITakeoffEntity entity = wb.FocusedNode.Tag as ITakeoffEntity;

                // A focused summary row opens its entity in the detail view, as a double-click
                // does; detail rows are already on show, so they are not reopened.
                if (!wb.IsDetailViewNode(wb.FocusedNode))
                {
                    mProcessor.DetailViewProcessor.UpdateProvider.UpdateView(entity);
                }

                // The header is then rebuilt by the processor of the tree list that is currently
                // selected.
                if (wb.SelectedTreeListType == Autodesk.Takeoff.Workbook.TreeListType.DetailView)
                {
                    WorkbookProcessor.Instance.DetailViewProcessor.UpdateWorkbookHeader();
                }
                else
                {
                    WorkbookProcessor.Instance.SummaryViewProcessor.UpdateWorkbookHeader();
                }
            }
        }

        #endregion Event Handlers    

        #region Private Methods

        /// <summary>
        /// Moves the selection set's focus to the entity of the newly focused row, under the same
        /// IsUpdating guard as selection changes.
        /// </summary>
        private void UpdateSelectionSet(WorkbookCellEventArgs e)
        {
            if (WorkbookProcessor.Instance.IsUpdating)
            {
                return;
            }
            WorkbookProcessor.Instance.IsUpdating = true;

            ITakeoffSelectionSet sel = CommonInterfacesProvider.Instance.TakeoffCore.SelectionSet;
            if (sel != null && e.Node != null)
            {
                ITakeoffEntity entity = e.Node.Tag as ITakeoffEntity;
                // SetFocus is skipped when the entity is already focused, and for rows with no
                // entity tag.
                if (entity != null && sel.FocusedEntity != entity)
                {
                    sel.SetFocus(entity);
                }
            }
            WorkbookProcessor.Instance.IsUpdating = false;
        }

        /// <summary>
        /// Refills the unit combo box of the focused column for the focused row.
        /// </summary>
        private void SetUnits(WorkbookCellEventArgs e)
        {
            // Columns with no editor, or an editor that is not the workbook combo box, are left
            // untouched.
            if (e.Column == null || e.Column.ColumnEdit == null)
            {
                return;
            }

            // Validate all the condition.
            WorkbookRepositoryItemComboBox editor = e.Column.ColumnEdit as WorkbookRepositoryItemComboBox;
            if (editor != null)
            {
                // The list is cleared first, so a disabled cell ends up with an empty unit list
                // rather than the previous row's units.
                editor.Items.Clear();
                // Enablement depends only on the node's tag, not on the column.
                if (IsCellEnable(e.Column, e.Node))
                {
                    string[] uoms = new string[] { };
                    // The node kind, not the selected tree list, picks the processor that supplies
                    // the units.
                    if (CommonInterfacesProvider.Instance.Workbook.IsDetailViewNode(e.Node))
                    {
                        uoms = mProcessor.DetailViewProcessor.GetUnitList(e.Column, e.Node);
                    }
                    else
                    {
                        uoms = mProcessor.SummaryViewProcessor.GetUnitList(e.Column, e.Node);
                    }
                    // The processor's list replaces the cleared items.
                    editor.Items.AddRange(uoms);
                }
            }
        }

        /// <summary>
        /// Maps a column to a quantity by absolute column index; detail rows are offset by one,
        /// columns 2-3 and 4-5, against 1-2 and 3-4 in the summary view. The first pair gives
        /// Quantity1 with type One and the second pair gives Quantity2 with type Two.
        /// Any other column returns null, and type stays One.
        /// </summary>
        private IQuantity GetQuantity(ITakeoffEntity entity, WorkbookTreeListNode node, WorkbookTreeListColumn column, out TakeoffQuantityType type)
        {
            type = TakeoffQuantityType.One;
            // Detail and summary rows index their quantity columns differently: summary column 3
            // gives Quantity2 and type Two, while detail column 3 gives Quantity1 and type One.
            if (CommonInterfacesProvider.Instance.Workbook.IsDetailViewNode(node))
            {
                if (column.AbsoluteIndex == 2 || column.AbsoluteIndex == 3)
                {
                    type = TakeoffQuantityType.One;
                    return entity.Quantity1;
                }
                else if (column.AbsoluteIndex == 4 || column.AbsoluteIndex == 5)
                {
                    type = TakeoffQuantityType.Two;
                    return entity.Quantity2;
                }
            }
            else
            {
                if (column.AbsoluteIndex == 1 || column.AbsoluteIndex == 2)
                {
                    type = TakeoffQuantityType.One;
                    return entity.Quantity1;
                }
                else if (column.AbsoluteIndex == 3 || column.AbsoluteIndex == 4)
                {
                    type = TakeoffQuantityType.Two;
                    return entity.Quantity2;
                }
            }
            // Reached for any column outside the two pairs; type keeps the One set at the top.
            return null;
        }

        /// <summary>
        /// Judge whether a cell is enable?
        /// </summary>
        /// <param name="column">WorkbookTreeListColumn instance</param>
        /// <param name="node">WorkbookTreeListNode instance</param>
        /// <returns>Return true if the cell is enable.</returns>
        private bool IsCellEnable(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            // A missing row is treated as disabled.
            if (node == null)
            {
                return false;
            }

            // A cell is enabled only when the row's tag is an ITakeoffItem; the column is never
            // consulted.
            ITakeoffItem item = node.Tag as ITakeoffItem;
            if (item != null)
            {
                return true;
            }
            return false;
        }
        #endregion Private Methods
    }
}
