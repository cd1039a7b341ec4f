/*
 * Handles the detail view of the takeoff workbook: it turns cell edits into commands, supplies
 * unit lists and tooltips, decides which cells can be edited, and fills the formula bar and
 * navigation bar. CellValueChanged reads the takeoff entity stored in the node's Tag and
 * dispatches on the column's AbsoluteIndex against DetailViewColumnDef. Each accepted edit ends in
 * one CommandSender call, and most rejected edits return false or set e.Cancel. AllowEdit and
 * AllowDetailViewColumnEdit apply the same column mapping to set the column's ReadOnly and
 * AllowEdit options. State is shared through mUpdateProvider, which CreateViewUpdateProvider
 * creates and which several methods use to look up object properties by category, so it must exist
 * before those cells are used.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Workbook.TreeList;
using Autodesk.Takeoff.Workbook.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Takeoff.Workbook.Processor
{
    /// <summary>
    /// Processor for Detail View
    /// </summary>
    public class DetailViewProcessor : BaseProcessor
    {
        #region Variables

        /// <summary>
        /// Update provider for detail view
        /// </summary>
        protected DetailViewUpdateProvider mUpdateProvider;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public DetailViewProcessor()
            : base()
        {

        }

        #endregion

        #region Base processor Create functions

        /// <summary>
        /// Create the external event receiver, which eventually will processed the incoming external events
        /// </summary>
        /// <returns>The external event receiver</returns>
        protected override ExternalEventReceiver CreateExternalEventReceiver()
        {
            // The receiver is given this processor, so the events it receives are handed back to
            // this instance.
            return new ExternalEventReceiver(this);
        }

        /// <summary>
        /// Create the view update provider, which eventually will process the external events affecting the view drawn on the tree list
        /// </summary>
        /// <returns>The view update provider</returns>
        protected override BaseViewUpdateProvider CreateViewUpdateProvider()
        {
            // The provider is kept in a field as well as returned. CellValueChanged,
            // GetTooltipInfo, InternalGetSelectedValueCells and AllowDetailViewColumnEdit call
            // mUpdateProvider.GetProperty without checking it for null, so they rely on this
            // method having run first.
            mUpdateProvider = new DetailViewUpdateProvider(this);
            return mUpdateProvider;
        }

        #endregion

        #region Override processor functions

        /// <summary>
        /// This event handler will be called when a cell value has been changed in order to perform the relevant actions
        /// </summary>
        /// <param name="e">Event arguments</param>
        /// <returns>True if the value change event is successfully handled, false otherwise</returns>
        public override bool CellValueChanged(CellValueChangedEventArgs e)
        {
            // Without both a node and a column there is no entity or field to change, so the edit
            // is reported as not handled.
            if (e.Node == null || e.Column == null)
            {
                return false;
            }

            // Each detail row carries its takeoff entity in Tag. A row whose Tag is null or some
            // other object yields no entity, and the edit is not handled.
            ITakeoffEntity entity = e.Node.Tag as ITakeoffEntity;
            if (entity == null)
            {
                return false;
            }

            // Every case either sends one command and returns true, or returns false. The false
            // path covers a cancelled edit, a failed check and a column with no handling.
            switch (e.Column.AbsoluteIndex)
            {
                case DetailViewColumnDef.InstanceName:
                    // A null name is rejected before the cancel check. Otherwise the raw e.Value
                    // object is passed on, not its string form.
                    if (e.Value == null)
                    {
                        return false;
                    }
                    string instanceName = e.Value.ToString();
                    // A cancelled name edit sends nothing, breaks out of the switch and ends in
                    // the final return false.
                    if (!e.Cancel)
                    {
                        CommandSender.SendNameModifyCmd(entity, e.Value);
                        return true;
                    }
                    break;
                case DetailViewColumnDef.Complexity:
                    // Complexity is only sent when the text parses to a double and passes
                    // ValidateComplexity. Either failure sets e.Cancel so the grid refuses the
                    // edit. For example, "abc" fails ParseToDouble, so e.Cancel becomes true and
                    // the method returns false.
                    if (!e.Cancel)
                    {
                        // The starting value of 1 is always replaced by the out argument of
                        // ParseToDouble.
                        double factor = 1;
                        if (!Validator.ParseToDouble(e.Value, out factor, false))
                        {
                            e.Cancel = true;
                        }
                        else if (!Validator.ValidateComplexity(factor))
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            // The command receives e.Value as entered; the parsed factor is used
                            // only for the range check.
                            CommandSender.SendComplexityModifyCmd(entity, e.Value);
                            return true;
                        }
                    }
                    break;
                case DetailViewColumnDef.Thickness:
                    if (!e.Cancel)
                    {
                        // Dimension value cells are passed to SendDimensionValueChangedCmd. It
                        // returns false when the entity has no value of this type or when the text
                        // does not parse as a number.
                        return SendDimensionValueChangedCmd(entity, TakeoffValueType.Thickness, e.Value, e.Column, e.Node);
                    }
                    break;
                case DetailViewColumnDef.ThicknessUnit:
                    if (!e.Cancel)
                    {
                        // Dimension unit cells are passed to SendDimensionUnitChangedCmd. It
                        // checks the text against GetUnitList for this cell and may rewrite
                        // e.Value to the normalized unit string.
                        return SendDimensionUnitChangedCmd(entity, TakeoffValueType.Thickness, e);
                    }
                    break;
                case DetailViewColumnDef.Area:
                    if (!e.Cancel)
                    {
                        return SendDimensionValueChangedCmd(entity, TakeoffValueType.Area, e.Value, e.Column, e.Node);
                    }
                    break;
                case DetailViewColumnDef.AreaUnit:
                    if (!e.Cancel)
                    {
                        return SendDimensionUnitChangedCmd(entity, TakeoffValueType.Area, e);
                    }
                    break;
                case DetailViewColumnDef.Count:
                    if (!e.Cancel)
                    {
                        return SendDimensionValueChangedCmd(entity, TakeoffValueType.Count, e.Value, e.Column, e.Node);
                    }
                    break;
                case DetailViewColumnDef.CountUnit:
                    if (!e.Cancel)
                    {
                        return SendDimensionUnitChangedCmd(entity, TakeoffValueType.Count, e);
                    }
                    break;
                case DetailViewColumnDef.Length:
                    if (!e.Cancel)
                    {
                        return SendDimensionValueChangedCmd(entity, TakeoffValueType.Length, e.Value, e.Column, e.Node);
                    }
                    break;
                case DetailViewColumnDef.LengthUnit:
                    if (!e.Cancel)
                    {
                        return SendDimensionUnitChangedCmd(entity, TakeoffValueType.Length, e);
                    }
                    break;
                case DetailViewColumnDef.Slope:
                    if (!e.Cancel)
                    {
                        return SendDimensionValueChangedCmd(entity, TakeoffValueType.Slope, e.Value, e.Column, e.Node);
                    }
                    break;
                case DetailViewColumnDef.SlopeUnit:
                    if (!e.Cancel)
                    {
                        return SendDimensionUnitChangedCmd(entity, TakeoffValueType.Slope, e);
                    }
                    break;
                case DetailViewColumnDef.Width:
                    if (!e.Cancel)
                    {
                        return SendDimensionValueChangedCmd(entity, TakeoffValueType.Width, e.Value, e.Column, e.Node);
                    }
                    break;
                case DetailViewColumnDef.WidthUnit:
                    if (!e.Cancel)
                    {
                        return SendDimensionUnitChangedCmd(entity, TakeoffValueType.Width, e);
                    }
                    break;
                case DetailViewColumnDef.Height:
                    if (!e.Cancel)
                    {
                        return SendDimensionValueChangedCmd(entity, TakeoffValueType.Height, e.Value, e.Column, e.Node);
                    }
                    break;
                case DetailViewColumnDef.HeightUnit:
                    if (!e.Cancel)
                    {
                        return SendDimensionUnitChangedCmd(entity, TakeoffValueType.Height, e);
                    }
                    break;
                case DetailViewColumnDef.Quantity1:
                    // The edit is marked handled, and the cell is set back to the entity's stored
                    // quantity before the new value is checked. The grid therefore shows the
                    // stored value, or an empty string when the unit type is Unknown, rather than
                    // the typed text.
                    e.Handled = true;
                    if (entity.Quantity1.UnitType == UnitType.Unknown)
                    {
                        e.Node.UpdateCellData(e.Column, string.Empty);
                    }
                    else
                    {
                        e.Node.UpdateCellData(e.Column, entity.Quantity1.Value);
                    }

                    // The current formula is read before validation. ValidateFormula receives it
                    // together with the new value and the entity.
                    string focusedQuantity1 = GetQuatityFormula(entity, TakeoffQuantityType.One);
                    if (!e.Cancel)
                    {
                        if (Validator.ValidateFormula(e.Value, entity, focusedQuantity1))
                        {
                            // The unit sent with the formula is the quantity's own abbreviation.
                            // When its UOM is UOMUnknown, the default unit for the cell's unit
                            // type from GetUnitType is used instead.
                            IQuantity quantity = entity.Quantity1;
                            string unitAbbreviation = quantity.UomAbbreviation;
                            if (quantity != null && quantity.UOM == UnitOfMeasurement.UOMUnknown)
                            {
                                unitAbbreviation = UnitProvider.GetDefaultUnit(GetUnitType(e.Column, e.Node));
                            }

                            // The raw formula text in e.Value is sent together with the unit
                            // resolved above.
                            CommandSender.SendQuantityModifyCmd(entity, TakeoffQuantityType.One, e.Value, unitAbbreviation);
                            return true;
                        }
                    }

                    // This point is reached when the edit was cancelled or the formula failed
                    // validation. The formula bar is reset to the stored formula, but only if the
                    // edited cell is the workbook's focused cell. For example, a stored formula
                    // "A*2" is shown as "=A*2".
                    focusedQuantity1 = "=" + focusedQuantity1;
                    WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
                    if (workbook != null && e.Column == workbook.FocusedColumn && e.Node == workbook.FocusedNode)
                    {
                        workbook.Header.SetCellInfo(e.Column, e.Node, e.Node.Name, focusedQuantity1);
                    }

                    break;
                case DetailViewColumnDef.QuantityUnit1:
                    // Quantity unit edits are passed to ApplyUnitChanges, and its result is
                    // returned as is.
                    return ApplyUnitChanges(e, entity, TakeoffQuantityType.One);
                case DetailViewColumnDef.Quantity2:
                    // Follows the same steps as the Quantity1 case, using Quantity2 and
                    // TakeoffQuantityType.Two throughout.
                    e.Handled = true;
                    if (entity.Quantity2.UnitType == UnitType.Unknown)
                    {
                        e.Node.UpdateCellData(e.Column, string.Empty);
                    }
                    else
                    {
                        e.Node.UpdateCellData(e.Column, entity.Quantity2.Value);
                    }

                    string focusedQuantity2 = GetQuatityFormula(entity, TakeoffQuantityType.Two);
                    if (!e.Cancel)
                    {
                        if (Validator.ValidateFormula(e.Value, entity, focusedQuantity2))
                        {
                            IQuantity quantity = entity.Quantity2;
                            string unitAbbreviation = quantity.UomAbbreviation;
                            if (quantity != null && quantity.UOM == UnitOfMeasurement.UOMUnknown)
                            {
                                unitAbbreviation = UnitProvider.GetDefaultUnit(GetUnitType(e.Column, e.Node));
                            }

                            CommandSender.SendQuantityModifyCmd(entity, TakeoffQuantityType.Two, e.Value, unitAbbreviation);
                            return true;
                        }
                    }

                    // The stored formula for the second quantity gets the same "=" prefix before
                    // it is written back to the focused cell's formula bar.
                    focusedQuantity2 = "=" + focusedQuantity2;
                    WorkbookControl workbookControl = CommonInterfacesProvider.Instance.Workbook;
                    if (workbookControl != null && e.Column == workbookControl.FocusedColumn && e.Node == workbookControl.FocusedNode)
                    {
                        workbookControl.Header.SetCellInfo(e.Column, e.Node, e.Node.Name, focusedQuantity2);
                    }

                    break;
                case DetailViewColumnDef.QuantityUnit2:
                    return ApplyUnitChanges(e, entity, TakeoffQuantityType.Two);
                case DetailViewColumnDef.Remarks:
                    // Remarks are sent as entered, with no check in this method beyond null and
                    // cancel.
                    if (e.Value == null || e.Cancel)
                    {
                        return false;
                    }
                    CommandSender.SendRemarksModifyCmd(entity, e.Value);
                    return true;
                default:
                    // Any other column is handled only when it is an object property value column
                    // with a parent column. It is also limited to ITakeoffObject entities. The
                    // parent column's Name is the category name used to look up the property.
                    if (ObjectPropertyManager.IsObjectPropertyValueColumn(e.Column) && e.Column.Parent != null)
                    {
                        ITakeoffObject takeoffObject = entity as ITakeoffObject;
                        if (takeoffObject != null)
                        {
                            string categoryName = e.Column.Parent.Name;
                            InstanceDwfProperty property = mUpdateProvider.GetProperty(takeoffObject, categoryName);
                            CommandSender.SendObjectPropertyOverrideCmd(takeoffObject, property, e.Value);
                            return true;
                        }
                    }
                    break;
            }

            // Reached for cancelled edits, failed validation, a null name and columns that need no
            // command.
            return false;
        }

        /// <summary>
        /// This event will be called when the cell of specified column and node is clicked and requests returning unit list
        /// </summary>
        /// <param name="column">Target column</param>
        /// <param name="node">Target node</param>
        /// <returns>The unit list</returns>
        public override string[] GetUnitList(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            // Without a column, node or entity, the list for UnitType.Unknown is returned.
            if (column == null || node == null)
            {
                return UnitProvider.GetUnits(UnitType.Unknown);
            }

            ITakeoffEntity entity = node.Tag as ITakeoffEntity;
            if (entity == null)
            {
                return UnitProvider.GetUnits(UnitType.Unknown);
            }

            // Dimension unit columns use fixed lists by unit type; the row's own values are not
            // consulted.
            switch (column.AbsoluteIndex)
            {
                case DetailViewColumnDef.AreaUnit:
                    return UnitProvider.GetUnits(UnitType.Area);
                case DetailViewColumnDef.LengthUnit:
                // Slope, width, height and thickness units are chosen from the length unit list.
                case DetailViewColumnDef.ThicknessUnit:
                case DetailViewColumnDef.SlopeUnit:
                case DetailViewColumnDef.WidthUnit:
                case DetailViewColumnDef.HeightUnit:
                    return UnitProvider.GetUnits(UnitType.Length);
                case DetailViewColumnDef.CountUnit:
                    return UnitProvider.GetUnits(UnitType.Count);
                case DetailViewColumnDef.QuantityUnit1:
                    // Components may choose from every unit. Other entities get the list that
                    // GetQuantityUnitList builds from the quantity. When that list is null,
                    // control breaks out and the base processor's list is used.
                    if (entity is ITakeoffComponent)
                    {
                        return UnitProvider.GetAllUnits();
                    }

                    string[] unitList1 = GetQuantityUnitList(entity.Quantity1);
                    if (unitList1 != null)
                    {
                        return unitList1;
                    }
                    break;
                case DetailViewColumnDef.QuantityUnit2:
                    if (entity is ITakeoffComponent)
                    {
                        return UnitProvider.GetAllUnits();
                    }

                    string[] unitList2 = GetQuantityUnitList(entity.Quantity2);
                    if (unitList2 != null)
                    {
                        return unitList2;
                    }
                    break;
            }

            // Columns not listed above, and quantity unit columns whose list came back null, use
            // the base processor's unit list.
            return base.GetUnitList(column, node);
        }

        /// <summary>
        /// This event will be called when the cell within specified column and node is hovered over with the mouse so that the application can display proper tooltip information
        /// </summary>
        /// <param name="column">Target column for tooltip</param>
        /// <param name="node">Target node for tooltip</param>
        /// <param name="tooltip">Target returned tooltip</param>
        /// <param name="show">Return true if the tooltip should be shown</param>
        public override void GetTooltipInfo(WorkbookTreeListColumn column, WorkbookTreeListNode node, ref string tooltip, ref bool show)
        {
            // On these early returns tooltip and show are left unchanged, so the caller keeps
            // whatever values it passed in. Group rows get no tooltip from this method.
            if (node == null || column == null)
            {
                return;
            }

            ITakeoffEntity entity = node.Tag as ITakeoffEntity;
            if (entity == null || entity is ITakeoffGroup)
            {
                return;
            }

            switch (column.AbsoluteIndex)
            {
                case DetailViewColumnDef.InstanceName:
                    // Only items get a description here. For any other entity the cast yields
                    // null, and that null is what GetDescriptionTooltip receives.
                    show = GetDescriptionTooltip(entity as ITakeoffItem, ref tooltip);
                    break;
                case DetailViewColumnDef.Thickness:
                    // show takes the return value of the helper, which fills tooltip through its
                    // ref parameter.
                    show = GetDimensionTooltip(entity, TakeoffValueType.Thickness, ref tooltip);
                    break;
                case DetailViewColumnDef.Area:
                    show = GetDimensionTooltip(entity, TakeoffValueType.Area, ref tooltip);
                    break;
                case DetailViewColumnDef.Count:
                    show = GetDimensionTooltip(entity, TakeoffValueType.Count, ref tooltip);
                    break;
                case DetailViewColumnDef.Length:
                    show = GetDimensionTooltip(entity, TakeoffValueType.Length, ref tooltip);
                    break;
                case DetailViewColumnDef.Slope:
                    show = GetDimensionTooltip(entity, TakeoffValueType.Slope, ref tooltip);
                    break;
                case DetailViewColumnDef.Width:
                    show = GetDimensionTooltip(entity, TakeoffValueType.Width, ref tooltip);
                    break;
                case DetailViewColumnDef.Height:
                    show = GetDimensionTooltip(entity, TakeoffValueType.Height, ref tooltip);
                    break;
                case DetailViewColumnDef.Quantity1:
                    show = GetQuantityTooltip(entity, TakeoffQuantityType.One, ref tooltip);
                    break;
                case DetailViewColumnDef.Quantity2:
                    show = GetQuantityTooltip(entity, TakeoffQuantityType.Two, ref tooltip);
                    break;
                default:
                    // The property is looked up by the parent column's name, which is the
                    // category. For entities that are not ITakeoffObject, the cast passes null to
                    // GetProperty.
                    if (ObjectPropertyManager.IsObjectPropertyValueColumn(column) && column.Parent != null)
                    {
                        InstanceDwfProperty property = mUpdateProvider.GetProperty(entity as ITakeoffObject, column.Parent.Name);
                        show = GetObjectPropertyTooltip(entity, property, ref tooltip);
                    }
                    break;
            }
        }

        /// <summary>
        /// This event will be called when the cell within specified column and node has been clicked and in order to determine whether the cell is allowed to be edited or not
        /// </summary>
        /// <param name="column">Target column to be examined</param>
        /// <param name="node">Target node to be examined</param>
        /// <returns>True if the cell is allowed to be edited, false otherwise</returns>
        protected override bool AllowEdit(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            if (column == null || node == null)
            {
                return false;
            }

            // The column settings are reset to unlocked, read-only and not editable before any
            // check. Because they are column-wide, each call works them out again for the node
            // being examined, and every false return leaves the column not editable.
            column.Locked = false;
            column.OptionsColumn.ReadOnly = true;
            column.OptionsColumn.AllowEdit = false;
            ITakeoffEntity focusedEntity = node.Tag as ITakeoffEntity;
            // Category rows can never be edited.
            if (focusedEntity == null || focusedEntity.Type == TakeoffEntityType.Category)
            {
                return false;
            }

            // A locked entity also marks the column as Locked, so that state is visible to
            // whatever reads the column afterwards.
            if (focusedEntity.Locked)
            {
                column.Locked = true;
                return false;
            }

            // Name, both quantities and remarks can be edited for any entity that is neither a
            // category nor locked.
            if (column.AbsoluteIndex == DetailViewColumnDef.InstanceName
                || column.AbsoluteIndex == DetailViewColumnDef.Quantity1
                || column.AbsoluteIndex == DetailViewColumnDef.Quantity2
                || column.AbsoluteIndex == DetailViewColumnDef.Remarks)
            {
                column.OptionsColumn.ReadOnly = false;
                column.OptionsColumn.AllowEdit = true;
                return true;
            }
            else if (focusedEntity is ITakeoffItem)
            {
                // Items can also edit the two quantity unit columns. Any other item column,
                // Complexity included, falls through to AllowDetailViewColumnEdit.
                if (column.AbsoluteIndex == DetailViewColumnDef.QuantityUnit1
                    || column.AbsoluteIndex == DetailViewColumnDef.QuantityUnit2)
                {
                    column.OptionsColumn.ReadOnly = false;
                    column.OptionsColumn.AllowEdit = true;
                    return true;
                }
            }
            else if (focusedEntity is ITakeoffObject)
            {
                // Objects can also edit Complexity. Their other columns fall through to
                // AllowDetailViewColumnEdit.
                if (column.AbsoluteIndex == DetailViewColumnDef.Complexity)
                {
                    column.OptionsColumn.ReadOnly = false;
                    column.OptionsColumn.AllowEdit = true;
                    return true;
                }
            }

            // Dimension, dimension unit and object property columns are decided by
            // AllowDetailViewColumnEdit.
            if (AllowDetailViewColumnEdit(focusedEntity, column))
            {
                column.OptionsColumn.ReadOnly = false;
                column.OptionsColumn.AllowEdit = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Update the workbook header
        /// </summary>
        public override void UpdateWorkbookHeader()
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            // The header is only refreshed while the detail view is the selected tree list type,
            // so this processor does not overwrite the header of another view.
            if (workbook != null && workbook.SelectedTreeListType == TreeListType.DetailView)
            {
                base.UpdateWorkbookHeader();
            }
        }

        /// <summary>
        /// Return true if the node is the only selected node in the tree list
        /// </summary>
        /// <param name="column">Target column</param>
        /// <param name="node">Target node</param>
        /// <returns>Whether the node is only selected node in the tree list or not</returns>
        public override bool IsPartialSelected(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            if (column == null || node == null)
            {
                return false;
            }

            // Only the name column can report partial selection. Every other column returns false
            // even when the base processor would return true.
            if (column.AbsoluteIndex == DetailViewColumnDef.InstanceName)
            {
                if (base.IsPartialSelected(column, node))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Update information in formula bar
        /// </summary>
        /// <param name="node">Target node</param>
        /// <param name="column">Target column</param>
        /// <param name="allowEdit">If the formula bar should be editable or not</param>
        protected override void UpdateFormulaBar(WorkbookTreeListNode node, WorkbookTreeListColumn column, bool allowEdit)
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook == null)
            {
                return;
            }

            // With no cell, the header is cleared and no cell is passed to it.
            if (node == null || column == null)
            {
                workbook.Header.SetCellInfo(null, null, string.Empty, string.Empty);
                return;
            }

            ITakeoffEntity takeoffEntity = node.Tag as ITakeoffEntity;
            string displayedString = string.Empty;

            // The formula editor button is disabled first. It is turned back on below only for a
            // quantity cell of an item or object when allowEdit is true.
            workbook.Header.DisableFormulaEditorButton();

            // For rows without an entity, or whose entity the view update provider reports as not
            // visible, only the button is disabled. The header's cell info keeps its previous
            // content.
            if (takeoffEntity == null || !mViewUpdatePrivider.IsVisible(takeoffEntity))
            {
                return;
            }

            object nodeData = string.Empty;
            // The cell's value is read only when both the node and the column belong to a tree
            // list. Otherwise the empty-string default is shown.
            if (node.TreeList != null && column.TreeList != null)
            {
                nodeData = node[column.AbsoluteIndex];
            }

            if (nodeData != null)
            {
                displayedString = nodeData.ToString();
            }

            bool isQuantity = false;
            // Quantity cells show the stored formula with "=" in front, not the computed value.
            // For example, a cell showing 12.5 with formula "L*W" displays "=L*W".
            if (column.AbsoluteIndex == DetailViewColumnDef.Quantity1)
            {
                displayedString = "=" + GetQuatityFormula(takeoffEntity, TakeoffQuantityType.One);
                isQuantity = true;
            }
            else if (column.AbsoluteIndex == DetailViewColumnDef.Quantity2)
            {
                displayedString = "=" + GetQuatityFormula(takeoffEntity, TakeoffQuantityType.Two);
                isQuantity = true;
            }

            if (takeoffEntity is ITakeoffItem || takeoffEntity is ITakeoffObject)
            {
                if (isQuantity)
                {
                    if (allowEdit)
                    {
                        workbook.Header.EnableFormulaEditorButton();
                    }
                }
            }

            // ToString on the cell value can return null, so the text is normalized to empty
            // before it reaches the header.
            if (displayedString == null)
            {
                displayedString = string.Empty;
            }

            workbook.Header.SetCellInfo(column, node, node.Name, displayedString);
        }

        /// <summary>
        /// Update information in navigation bar
        /// </summary>
        /// <param name="node">Target node</param>
        protected override void UpdateNavigationBar(WorkbookTreeListNode node)
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook == null)
            {
                return;
            }

            // The first argument follows DetailViewVisible; the second is always false. The node
            // parameter does not affect the result.
            if (workbook.DetailViewVisible)
            {
                workbook.Header.EnableNavigationBar(true, false);
                return;
            }

            workbook.Header.EnableNavigationBar(false, false);
        }

        /// <summary>
        /// Retrieve the selected value only (i.e. dimension, quantity & object property value) from the current selection
        /// </summary>
        /// <param name="entity">Selected entity</param>
        /// <param name="column">Selected column</param>
        /// <param name="dimensionEntities">To keep the entities with related dimension</param>
        /// <param name="quantityEntities">To keep the entities with related quantity</param>
        /// <param name="objectPropertyEntities">To keep the objects with related instance properties category</param>
        protected override void InternalGetSelectedValueCells(ITakeoffEntity entity,
                                                              WorkbookTreeListColumn column,
                                                              ref IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensionEntities,
                                                              ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities,
                                                              ref IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> objectPropertyEntities)
        {
            // column is dereferenced without a null check, so callers must pass a column.
            switch (column.AbsoluteIndex)
            {
                case DetailViewColumnDef.InstanceName:
                case DetailViewColumnDef.Complexity:
                case DetailViewColumnDef.QuantityUnit1:
                case DetailViewColumnDef.QuantityUnit2:
                case DetailViewColumnDef.ThicknessUnit:
                case DetailViewColumnDef.AreaUnit:
                case DetailViewColumnDef.CountUnit:
                case DetailViewColumnDef.LengthUnit:
                case DetailViewColumnDef.SlopeUnit:
                case DetailViewColumnDef.WidthUnit:
                case DetailViewColumnDef.HeightUnit:
                case DetailViewColumnDef.Remarks:
                    //These columns should not be taken into consideration for determining the selected dimension/instance property values
                    break;
                // Each dimension value column adds the entity and its value type to
                // dimensionEntities through GetDimensionCell.
                case DetailViewColumnDef.Thickness:
                    GetDimensionCell(entity, TakeoffValueType.Thickness, ref dimensionEntities);
                    break;
                case DetailViewColumnDef.Length:
                    GetDimensionCell(entity, TakeoffValueType.Length, ref dimensionEntities);
                    break;
                case DetailViewColumnDef.Slope:
                    GetDimensionCell(entity, TakeoffValueType.Slope, ref dimensionEntities);
                    break;
                case DetailViewColumnDef.Area:
                    GetDimensionCell(entity, TakeoffValueType.Area, ref dimensionEntities);
                    break;
                case DetailViewColumnDef.Count:
                    GetDimensionCell(entity, TakeoffValueType.Count, ref dimensionEntities);
                    break;
                case DetailViewColumnDef.Width:
                    GetDimensionCell(entity, TakeoffValueType.Width, ref dimensionEntities);
                    break;
                case DetailViewColumnDef.Height:
                    GetDimensionCell(entity, TakeoffValueType.Height, ref dimensionEntities);
                    break;
                // Quantity columns add the entity and the quantity slot to quantityEntities
                // through GetQuantityCell.
                case DetailViewColumnDef.Quantity1:
                    GetQuantityCell(entity, TakeoffQuantityType.One, ref quantityEntities);
                    break;
                case DetailViewColumnDef.Quantity2:
                    GetQuantityCell(entity, TakeoffQuantityType.Two, ref quantityEntities);
                    break;

                default:
                    // This branch does not call IsObjectPropertyValueColumn, so any other column
                    // with a parent is treated as an object property of its parent's category. For
                    // non-objects, the cast passes null to both GetProperty and
                    // GetObjectPropertyCell.
                    if (column.Parent != null)
                    {
                        InstanceDwfProperty property = mUpdateProvider.GetProperty(entity as ITakeoffObject, column.Parent.Name);
                        GetObjectPropertyCell(entity as ITakeoffObject, property, ref objectPropertyEntities);
                    }
                    break;
            }
        }

        /// <summary>
        /// Retrieve the selected quantity cells from the current selection
        /// </summary>
        /// <param name="entity">Selected entity</param>
        /// <param name="column">Selected column</param>
        /// <param name="quantityEntities">To keep the entities with related quantity</param>
        protected override void InternalGetSelectedQuantityCells(ITakeoffEntity entity,
                                            WorkbookTreeListColumn column,
                                            ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities)
        {
            // Only the two quantity columns add anything; every other column leaves
            // quantityEntities unchanged. This path uses GetCurrentQuantityCell, not the
            // GetQuantityCell used for value cells.
            switch (column.AbsoluteIndex)
            {
                case DetailViewColumnDef.Quantity1:
                    GetCurrentQuantityCell(entity, TakeoffQuantityType.One, ref quantityEntities);
                    break;
                case DetailViewColumnDef.Quantity2:
                    GetCurrentQuantityCell(entity, TakeoffQuantityType.Two, ref quantityEntities);
                    break;
            }
        }

        #endregion

        #region Internal Functions

        /// <summary>
        /// Determines whether the cell is allowed to be edited or not
        /// </summary>
        /// <param name="entity">Target entity to be examined</param>
        /// <param name="column">Target column to be examined</param>
        /// <returns>True if the cell is allowed to be edited, false otherwise</returns>
        private bool AllowDetailViewColumnEdit(ITakeoffEntity entity, WorkbookTreeListColumn column)
        {
            // Each dimension column maps to its value type and is flagged as a value or a unit
            // column. A unit column is never editable for an object. Otherwise a cell is editable
            // only when the entity has a value of that type.
            bool isObject = (entity is ITakeoffObject);
            bool isUnit = false;
            TakeoffValueType type = TakeoffValueType.None;
            switch (column.AbsoluteIndex)
            {
                case DetailViewColumnDef.SlopeUnit:
                    isUnit = true;
                    type = TakeoffValueType.Slope;
                    break;
                case DetailViewColumnDef.Slope:
                    type = TakeoffValueType.Slope;
                    break;
                case DetailViewColumnDef.ThicknessUnit:
                    isUnit = true;
                    type = TakeoffValueType.Thickness;
                    break;
                case DetailViewColumnDef.Thickness:
                    type = TakeoffValueType.Thickness;
                    break;
                case DetailViewColumnDef.LengthUnit:
                    isUnit = true;
                    type = TakeoffValueType.Length;
                    break;
                case DetailViewColumnDef.Length:
                    type = TakeoffValueType.Length;
                    break;
                case DetailViewColumnDef.AreaUnit:
                    isUnit = true;
                    type = TakeoffValueType.Area;
                    break;
                case DetailViewColumnDef.Area:
                    type = TakeoffValueType.Area;
                    break;
                case DetailViewColumnDef.CountUnit:
                    isUnit = true;
                    type = TakeoffValueType.Count;
                    break;
                case DetailViewColumnDef.Count:
                    type = TakeoffValueType.Count;
                    break;
                case DetailViewColumnDef.WidthUnit:
                    isUnit = true;
                    type = TakeoffValueType.Width;
                    break;
                case DetailViewColumnDef.Width:
                    type = TakeoffValueType.Width;
                    break;
                case DetailViewColumnDef.HeightUnit:
                    isUnit = true;
                    type = TakeoffValueType.Height;
                    break;
                case DetailViewColumnDef.Height:
                    type = TakeoffValueType.Height;
                    break;
                default:
                    // Columns without a dimension mapping are considered only for objects; for any
                    // other entity they are not editable.
                    if (!isObject)
                    {
                        return false;
                    }

                    // Object property unit columns are never editable.
                    if (ObjectPropertyManager.IsObjectPropertyUnitColumn(column))
                    {
                        return false;
                    }

                    // An object property value is editable only for an auto takeoff object whose
                    // property exists for the column's category, which is the parent column's
                    // name.
                    if (ObjectPropertyManager.IsObjectPropertyValueColumn(column) && column.Parent != null)
                    {
                        ITakeoffObject takeoffObject = entity as ITakeoffObject;
                        if (takeoffObject != null && takeoffObject.IsAutoTakeoff)
                        {
                            string categoryName = column.Parent.Name;
                            InstanceDwfProperty property = mUpdateProvider.GetProperty(takeoffObject, categoryName);
                            if (property != null)
                            {
                                return true;
                            }
                        }

                        return false;
                    }

                    // Other object columns leave the switch with type still None, so the answer
                    // depends on entity.GetValue(TakeoffValueType.None).
                    break;
            }

            // For example, an object on LengthUnit has isUnit and isObject both true and returns
            // false. An item on LengthUnit goes on to the value check below.
            if (isUnit)
            {
                if (isObject)
                {
                    return false;
                }
            }

            // An item on Length returns true only when GetValue(Length) is not null, meaning the
            // entity carries a length.
            if (entity.GetValue(type) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Send the dimension unit change command
        /// </summary>
        /// <param name="entity">The selected entity</param>
        /// <param name="type">Dimension type of the selected entity</param>
        /// <param name="e">Cell value changed event argument</param>
        /// <returns>True if successful, false otherwise</returns>
        private bool SendDimensionUnitChangedCmd(ITakeoffEntity entity, TakeoffValueType type, CellValueChangedEventArgs e)
        {
            // An entity without a value of this type sends nothing and returns false.
            IOverridableValue dimensionValue = entity.GetValue(type);
            if (dimensionValue != null)
            {
                // The list comes from this class's GetUnitList, so thickness, slope, width and
                // height units are checked against the length list.
                string[] unitList = GetUnitList(e.Column, e.Node);
                if (Validator.ValidateUnit(e.Value, unitList))
                {
                    string origValueString = e.Value as string;
                    UnitType unitType = UnitType.Unknown;
                    // The text is turned into a UOM and back into a string. If the two spellings
                    // differ, e.Value is rewritten, so the command and anything that reads the
                    // event args afterwards see the normalized form.
                    UnitOfMeasurement uom = UOMStringConverter.ConvertStringToUOM(origValueString, out unitType);
                    string uomString = UOMStringConverter.ConvertUOMToString(uom, unitType, Quantifier.None);
                    if (!string.Equals(origValueString, uomString))
                    {
                        e.Value = uomString;
                    }

                    // The current dimension value is passed along with the new unit.
                    CommandSender.SendDimensionUnitChangedCmd(entity, type, dimensionValue, e.Value);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Send the dimension value change command
        /// </summary>
        /// <param name="entity">The selected entity</param>
        /// <param name="type">Dimension type of the selected entity</param>
        /// <param name="value">New dimension value</param>
        /// <param name="column">Column object of the cell related to this event</param>
        /// <param name="node">Node object of the cell related to this node</param>
        /// <returns>True if successful, false otherwise</returns>
        private bool SendDimensionValueChangedCmd(ITakeoffEntity entity, TakeoffValueType type, object value, WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            IOverridableValue dimensionValue = entity.GetValue(type);
            if (dimensionValue != null)
            {
                // A null value counts as 0.0, so clearing a dimension cell sends an override of
                // zero.
                if (value == null)
                {
                    value = 0.0;
                }

                double valueDouble = 0.0;
                // Parsing uses double.TryParse with the current culture. Text that does not parse,
                // such as "abc", sends nothing and returns false.
                if (!double.TryParse(value.ToString(), out valueDouble))
                {
                    return false;
                }
                // NaN is rejected even when the text parses.
                if (double.IsNaN(valueDouble))
                {
                    return false;
                }

                // The command receives the value as entered, not the parsed double, along with the
                // dimension's OriginalValue and its current unit abbreviation, so the unit stays
                // the same.
                CommandSender.SendTakeoffValueOverrideCmd(entity, type, value, dimensionValue.OriginalValue, dimensionValue.UomAbbreviation);
                return true;
            }

            return false;
        }

        #endregion
    }
}
