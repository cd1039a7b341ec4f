/*
 * Turns edits, unit lists, tooltips and header updates in a summary workbook tree list into
 * takeoff-model operations, keyed entirely on each column's AbsoluteIndex. CellValueChanged reads
 * the edited node's entity, checks the input, and usually changes a clone of the entity's time or
 * cost object before passing it to a CommandSender call. AllowEdit decides per entity kind and
 * lock state which columns accept input, and it rewrites the shared column's read-only options on
 * every call. GetUnitList, GetTooltipInfo, UpdateFormulaBar and UpdateNavigationBar fill the unit
 * pickers, tooltips and workbook header for the focused cell, and return early when the workbook,
 * node, column or entity is missing.
 */
#region Imports

using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Formula;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Workbook.TreeList;
using Autodesk.Takeoff.Workbook.Utilities;
using System.Windows.Forms;

#endregion

namespace Autodesk.Takeoff.Workbook.Processor
{
	/// <summary>
	/// Summary-view processor; the base class calls the overrides below, and the two factory
	/// methods hand it the summary-specific receiver and update provider.
	/// </summary>
	public class SummaryViewProcessor : BaseProcessor
	{
		#region Public Constructors

		public SummaryViewProcessor() : base()
		{
		}

		#endregion Public Constructors

		#region Protected Methods

		protected override ExternalEventReceiver CreateExternalEventReceiver()
		{
			return new ExternalEventReceiver(this);
		}

		/// <summary>
		/// Gives the base class the summary-specific view update provider instead of a generic one.
		/// </summary>
		protected override BaseViewUpdateProvider CreateViewUpdateProvider()
		{
			return new SummaryViewUpdateProvider(this);
		}

		#endregion Protected Methods

		#region Public Methods

		/// <summary>
		/// Returns true only when a modify command was sent; a missing node or column, a non-entity
		/// tag, a cancelled or rejected edit, or an unmapped column all return false.
		/// </summary>
		public override bool CellValueChanged(CellValueChangedEventArgs e)
		{
			if (e.Node == null || e.Column == null)
			{
				return false;
			}

			// Only nodes whose Tag is a takeoff entity can be edited; group rows, object rows and
			// item rows all qualify here, and the per-column cases narrow this further.
			ITakeoffEntity entity = e.Node.Tag as ITakeoffEntity;
			if (entity == null)
			{
				return false;
			}

			// Column meaning comes from AbsoluteIndex: 0 name, 1 and 3 quantities, 2 and 4 their
			// units, 5 to 7 time, 8 to 15 costs, 17 remarks.
			switch (e.Column.AbsoluteIndex)
			{
				case 0:
					if (e.Value == null)
					{
						return false;
					}
					string strDesc = e.Value.ToString();

					if (!e.Cancel)
					{
						CommandSender.SendNameModifyCmd(entity, e.Value);
						return true;
					}
					else
					{
						return false;
					}
				case 1:
					{
						e.Handled = true;
						// Restore the previous cell value; an unknown unit type shows an empty cell.
						if (entity.Quantity1.UnitType == UnitType.Unknown)
						{
							e.Node.UpdateCellData(e.Column, string.Empty);
						}
						else
						{
							e.Node.UpdateCellData(e.Column, entity.Quantity1.Value);
						}

						// The entity's current formula for the main quantity is passed to the
						// validator with the typed value, so the input is checked against the
						// existing formula.
						string formula = GetQuatityFormula(entity, TakeoffQuantityType.One);
						if (!e.Cancel && Validator.ValidateFormula(e.Value, entity, formula))
						{
							// Apply the main quantity.
							IQuantity mainQty = entity.Quantity1;
							string newUnitString = mainQty.UomAbbreviation;
							// A quantity with no unit of measure gets the default unit for this
							// column's unit type, so the command never carries an unknown unit.
							if (mainQty != null && mainQty.UOM == UnitOfMeasurement.UOMUnknown)
							{
								newUnitString = UnitProvider.GetDefaultUnit(this.GetUnitType(e.Column, e.Node));
							}
							CommandSender.SendQuantityModifyCmd(entity, TakeoffQuantityType.One, e.Value, newUnitString);

							// the quantity modified successfully
							return true;
						}

						// the formula is not applied, show the formula editing text in formula bar
						// and restore the previous edit cell style.
						formula = "=" + formula;
						// The "=formula" text goes to the formula bar only when the rejected cell
						// is still the focused one, so another cell's header content is not
						// overwritten.
						WorkbookControl wbControl = CommonInterfacesProvider.Instance.Workbook;
						if (wbControl != null && e.Column == wbControl.FocusedColumn && e.Node == wbControl.FocusedNode)
						{
							wbControl.Header.SetCellInfo(e.Column, e.Node, e.Node.Name, formula);
						}
					}
					// A rejected quantity edit leaves the case here and ends in the final return
					// false.
					break;
				case 2:
					// Unit cells are handled by the shared base helper, bound to the first
					// quantity.
					return ApplyUnitChanges(e, entity, TakeoffQuantityType.One);
				case 3:
					{
						e.Handled = true;
						// Restore the previous cell value; an unknown unit type shows an empty cell.
						if (entity.Quantity2.UnitType == UnitType.Unknown)
						{
							e.Node.UpdateCellData(e.Column, string.Empty);
						}
						else
						{
							e.Node.UpdateCellData(e.Column, entity.Quantity2.Value);
						}

						// Same flow as column 1, applied to the second quantity and its formula.
						string formula = GetQuatityFormula(entity, TakeoffQuantityType.Two);
						if (!e.Cancel && Validator.ValidateFormula(e.Value, entity, formula))
						{
							// Apply the secondary quantity.
							IQuantity secondaryQty = entity.Quantity2;
							string newUnitString = secondaryQty.UomAbbreviation;
							if (secondaryQty != null && secondaryQty.UOM == UnitOfMeasurement.UOMUnknown)
							{
								newUnitString = UnitProvider.GetDefaultUnit(this.GetUnitType(e.Column, e.Node));
							}
							CommandSender.SendQuantityModifyCmd(entity, TakeoffQuantityType.Two, e.Value, newUnitString);

							// the quantity modified successfully
							return true;
						}

						// the formula is not applied, show the formula editing text in formula bar
						// and restore the previous edit cell style.
						formula = "=" + formula;
						WorkbookControl wbControl = CommonInterfacesProvider.Instance.Workbook;
						if (wbControl != null && e.Column == wbControl.FocusedColumn && e.Node == wbControl.FocusedNode)
						{
							wbControl.Header.SetCellInfo(e.Column, e.Node, e.Node.Name, formula);
						}
					}
					break;
				case 4:
					return ApplyUnitChanges(e, entity, TakeoffQuantityType.Two);
				case 5:
					{
						// Time and cost columns only apply to takeoff items; for any other entity
						// the case breaks and the method returns false.
						ITakeoffItem item = entity as ITakeoffItem;
						if (item != null)
						{
							double time = 0.0;
							// Input must parse as a double under the current culture; for example
							// "2.5" gives a unit time of 2.5, and "abc" rejects the edit.
							if (!double.TryParse(e.Value.ToString(), out time))
							{
								return false;
							}

							if (e.Cancel)
							{
								return false;
							}

							// The change is made on a clone of item.Time, and that clone is what
							// the command receives.
							ITime t = (item.Time as ICloneable).Clone() as ITime;
							if (t != null)
							{
								t.UnitTime = time;
								if (t.UOM == UnitOfMeasurement.UOMUnknown)
								{
									// A time with no unit defaults to hours, so entering 2.5 on a
									// new item records 2.5 hours.
									t.UOM = UnitOfMeasurement.HourH;
								}
								// Set the type if it is unknown.
								if (t.QuantityType == TakeoffQuantityType.None)
								{
									t.QuantityType = TakeoffQuantityType.One;
								}
							}

							CommandSender.SendTimeModifyCmd(item, t);

							return true;
						}
					}
					break;
				case 6:
					{
						ITakeoffItem item = entity as ITakeoffItem;
						if (item != null)
						{
							double time = 0.0;
							if (!double.TryParse(e.Value.ToString(), out time))
							{
								return false;
							}

							if (e.Cancel)
							{
								return false;
							}

							// Column 6 writes the override value instead of the unit time and
							// leaves the unit and quantity type as they are.
							ITime t = (item.Time as ICloneable).Clone() as ITime;
							if (t != null)
							{
								t.OverrideValue = time;
							}

							CommandSender.SendTimeModifyCmd(item, t);

							return true;
						}
					}
					break;
				case 7:
					{
						ITakeoffItem item = entity as ITakeoffItem;
						if (item != null)
						{
							// Get the list of units which only contains time units.
							string[] unitList = this.GetUnitList(e.Column, e.Node);

							// Validate the string.
							if (!e.Cancel && Validator.ValidateUnit(e.Value, unitList))
							{
								// Get the unit name.
								string unit = string.Empty;
								if (e.Value != null)
								{
									unit = e.Value.ToString();
								}

								// Reset the time object's unit.
								ITime t = (item.Time as ICloneable).Clone() as ITime;
								if (t != null)
								{
									t.UpdateUOM(unit);
									// The cell value is replaced with the normalised abbreviation,
									// so the cell shows the unit's abbreviation rather than the
									// text as typed.
									e.Value = t.UomAbbreviation;
								}
								CommandSender.SendTimeModifyCmd(item, t);
								return true;
							}
						}
					}
					break;
				// Cost columns come in pairs, unit cost then override: 8/9 material, 10/11 labor,
				// 12/13 subcontractor, 14/15 equipment.
				case 14: //equipment cost
					{
						ITakeoffItem item = entity as ITakeoffItem;
						if (item != null)
						{
							double cost = 0.0;
							if (!double.TryParse(e.Value.ToString(), out cost))
							{
								return false;
							}

							if (e.Cancel)
							{
								return false;
							}

							ICost c = (item.EquipmentCost as ICloneable).Clone() as ICost;
							if (c != null)
							{
								c.UnitCost = cost;
								if (c.QuantityType == TakeoffQuantityType.None)
								{
									// A cost with no quantity type is tied to the first
									// quantity, as material, labour and subcontractor costs
									// are.
									c.QuantityType = TakeoffQuantityType.One;
								}
							}
							// SendCostModifyCmd takes material, labor, subcontractor and equipment
							// costs in that order; only the changed slot is filled and the rest
							// are null.
							CommandSender.SendCostModifyCmd(item, null, null, null, c);

							return true;
						}
					}
					break;
				case 10:	// labor cost
					{
						ITakeoffItem item = entity as ITakeoffItem;
						if (item != null)
						{
							double cost = 0.0;
							if (!double.TryParse(e.Value.ToString(), out cost))
							{
								return false;
							}

							if (e.Cancel)
							{
								return false;
							}

							ICost c = (item.LaborCost as ICloneable).Clone() as ICost;
							if (c != null)
							{
								c.UnitCost = cost;
								if (c.QuantityType == TakeoffQuantityType.None)
								{
									c.QuantityType = TakeoffQuantityType.One;
								}
							}
							// Labor goes in the second slot of the cost command.
							CommandSender.SendCostModifyCmd(item, null, c, null, null);

							return true;
						}
					}
					break;
				case 8: //material cost
					{
						ITakeoffItem item = entity as ITakeoffItem;
						if (item != null)
						{
							double cost = 0.0;
							if (!double.TryParse(e.Value.ToString(), out cost))
							{
								return false;
							}

							if (e.Cancel)
							{
								return false;
							}

							ICost c = (item.MaterialCost as ICloneable).Clone() as ICost;
							if (c != null)
							{
								c.UnitCost = cost;
								if (c.QuantityType == TakeoffQuantityType.None)
								{
									c.QuantityType = TakeoffQuantityType.One;
								}
							}
							// Material goes in the first slot of the cost command.
							CommandSender.SendCostModifyCmd(item, c, null, null, null);

							return true;
						}
					}
					break;
				case 12: //sub unit cost
					{
						ITakeoffItem item = entity as ITakeoffItem;
						if (item != null)
						{
							double cost = 0.0;
							if (!double.TryParse(e.Value.ToString(), out cost))
							{
								return false;
							}

							if (e.Cancel)
							{
								return false;
							}

							ICost c = (item.SubcontractorCost as ICloneable).Clone() as ICost;
							if (c != null)
							{
								c.UnitCost = cost;
								if (c.QuantityType == TakeoffQuantityType.None)
								{
									c.QuantityType = TakeoffQuantityType.One;
								}
							}
							// Subcontractor goes in the third slot of the cost command.
							CommandSender.SendCostModifyCmd(item, null, null, c, null);

							return true;
						}
					}
					break;
				case 15: //equipment cost overridden
					{
						ITakeoffItem item = entity as ITakeoffItem;
						if (item != null)
						{
							double cost = 0.0;
							if (!double.TryParse(e.Value.ToString(), out cost))
							{
								return false;
							}

							if (e.Cancel)
							{
								return false;
							}

							ICost c = (item.EquipmentCost as ICloneable).Clone() as ICost;
							if (c != null)
							{
								// Override columns set OverrideValue only; UnitCost and
								// QuantityType keep their current values.
								c.OverrideValue = cost;
							}
							CommandSender.SendCostModifyCmd(item, null, null, null, c);

							return true;
						}
					}
					break;
				case 11:	// overridden labor
					{
						ITakeoffItem item = entity as ITakeoffItem;
						if (item != null)
						{
							double cost = 0.0;
							if (!double.TryParse(e.Value.ToString(), out cost))
							{
								return false;
							}

							if (e.Cancel)
							{
								return false;
							}

							ICost c = (item.LaborCost as ICloneable).Clone() as ICost;
							if (c != null)
							{
								c.OverrideValue = cost;
							}
							CommandSender.SendCostModifyCmd(item, null, c, null, null);

							return true;
						}
					}
					break;
				case 9:	//material cost overrides
					{
						ITakeoffItem item = entity as ITakeoffItem;
						if (item != null)
						{
							double cost = 0.0;
							if (!double.TryParse(e.Value.ToString(), out cost))
							{
								return false;
							}

							if (e.Cancel)
							{
								return false;
							}

							ICost c = (item.MaterialCost as ICloneable).Clone() as ICost;
							if (c != null)
							{
								c.OverrideValue = cost;
							}
							CommandSender.SendCostModifyCmd(item, c, null, null, null);

							return true;
						}
					}
					break;
				case 13:	// overridden sub unit cost
					{
						ITakeoffItem item = entity as ITakeoffItem;
						if (item != null)
						{
							double cost = 0.0;
							if (!double.TryParse(e.Value.ToString(), out cost))
							{
								return false;
							}

							if (e.Cancel)
							{
								return false;
							}

							ICost c = (item.SubcontractorCost as ICloneable).Clone() as ICost;
							if (c != null)
							{
								c.OverrideValue = cost;
							}
							CommandSender.SendCostModifyCmd(item, null, null, c, null);

							return true;
						}
					}
					break;
				case 17:
					// Remarks accept any non-null value as-is, with no parsing or validation.
					if (e.Value == null || e.Cancel)
					{
						return false;
					}
					CommandSender.SendRemarksModifyCmd(entity, e.Value);
					return true;
				// Columns 16, 18, 19 and any other unmapped index are not handled here.
				default:
					return false;
			}
			return false;
		}

		/// <summary>
		/// Unit columns on components list every unit; on other entities the list comes from the
		/// quantity's own unit list; the time unit column lists time units only.
		/// </summary>
		public override string[] GetUnitList(WorkbookTreeListColumn column, WorkbookTreeListNode node)
		{
			if (column == null || node == null)
			{
				// With no column or node, the list for the unknown unit type is returned rather
				// than null.
				return UnitProvider.GetUnits(UnitType.Unknown);
			}

            ITakeoffEntity entity = node.Tag as ITakeoffEntity;
			if (entity == null)
			{
				return UnitProvider.GetUnits(UnitType.Unknown);
			}

			string[] units = null;
			switch (column.AbsoluteIndex)
			{
				case 2: // Main Quantity Units
					if (entity is ITakeoffComponent)
						return UnitProvider.GetAllUnits();
					units = GetQuantityUnitList(entity.Quantity1);
					break;
				case 4: // Secondary Quantity Units
					if (entity is ITakeoffComponent)
						return UnitProvider.GetAllUnits();
					units = GetQuantityUnitList(entity.Quantity2);
					break;
				case 7: // Time Units
					return UnitProvider.GetUnits(UnitType.Time);
			}

			if (units != null)
			{
				return units;
			}
			// Columns other than 2, 4 and 7, or a null quantity unit list, fall back to the base
			// class list.
			return base.GetUnitList(column, node);
		}

		/// <summary>
		/// Groups and non-entity nodes get no tooltip; for columns without a case, tooltip and show
		/// keep the values passed in by the caller.
		/// </summary>
		public override void GetTooltipInfo(WorkbookTreeListColumn column, WorkbookTreeListNode node, ref string tooltip, ref bool show)
		{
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
				case 0:
					// For a takeoff object the cast yields null, and the result depends on how
					// GetDescriptionTooltip handles null.
					show = GetDescriptionTooltip(entity as ITakeoffItem, ref tooltip);
					break;
				case 1:
					show = GetQuantityTooltip(entity, TakeoffQuantityType.One, ref tooltip);
					break;
				case 3:
					show = GetQuantityTooltip(entity, TakeoffQuantityType.Two, ref tooltip);
					break;
				// Time and cost tooltips are attached to the override columns (6, 9, 11, 13, 15),
				// not to the unit value columns.
				case 6:
					show = GetTimeTooltip(entity, ref tooltip);
					break;
				case 15:	//equipment cost
					show = GetCostTooltip(entity, CostType.Equipment, ref tooltip);
					break;
				case 11:	// labor cost
					show = GetCostTooltip(entity, CostType.Labor, ref tooltip);
					break;
				case 9: //material cost
					show = GetCostTooltip(entity, CostType.Material, ref tooltip);
					break;
				case 13: //sub unit cost
					show = GetCostTooltip(entity, CostType.Subcontractor, ref tooltip);
					break;
			}
		}

		public override void UpdateWorkbookHeader()
		{
			WorkbookControl wbControl = CommonInterfacesProvider.Instance.Workbook;
			// While the detail view is the selected tree list, this view leaves the header alone.
			if (wbControl == null || wbControl.SelectedTreeListType == TreeListType.DetailView)
			{
				return;
			}

			base.UpdateWorkbookHeader();
		}

		public override bool IsPartialSelected(WorkbookTreeListColumn column, WorkbookTreeListNode node)
		{
			if (column == null || node == null)
			{
				return false;
			}

			// Partial selection is reported only on the name column, even when the base class
			// would report it elsewhere.
			if (column.AbsoluteIndex == 0 && base.IsPartialSelected(column, node))
			{
				return true;
			}
			return false;
		}

		#endregion Public Methods

		#region Protected Methods

		protected override void UpdateFormulaBar(WorkbookTreeListNode node, WorkbookTreeListColumn column, bool allowEdit)
		{
			WorkbookControl wbControl = CommonInterfacesProvider.Instance.Workbook;
			if (wbControl == null)
			{
				return;
			}

			// The header is cleared and the formula button disabled first, so every early return
			// below leaves an empty, non-editable header.
			wbControl.Header.SetCellInfo(null, null, string.Empty, string.Empty);

			// Formula editor in formula bar is always disabled unless
			// the current cell is formula editable
			wbControl.Header.DisableFormulaEditorButton();

			if (node == null || column == null)
			{
				return;
			}

			ITakeoffEntity entity = node.Tag as ITakeoffEntity;

			// Entities the view update provider reports as not visible keep the cleared header.
			if (entity == null || !this.mViewUpdatePrivider.IsVisible(entity))
			{
				return;
			}

			object nodeValue = string.Empty;
			if (node.TreeList != null && column.TreeList != null)
			{
				// The cell value is read only when both the node and the column are attached to a
				// tree list; otherwise it stays an empty string.
				nodeValue = node[column.AbsoluteIndex];
			}

			bool isFormulaEditable = false;
			// Quantity columns show the formula instead of the computed value; a formula F is
			// shown as "=F".
			if (column.AbsoluteIndex == 1)	// main quantity
			{
				nodeValue = "=" + GetQuatityFormula(entity, TakeoffQuantityType.One);
				isFormulaEditable = true;
			}
			else if (column.AbsoluteIndex == 3)	// secondary quantity
			{
				nodeValue = "=" + GetQuatityFormula(entity, TakeoffQuantityType.Two);
				isFormulaEditable = true;
			}

			//Enable formula editor?
			if (entity is ITakeoffItem || entity is ITakeoffObject)
			{
				if (isFormulaEditable)
				{
					if (allowEdit)
					{
						wbControl.Header.EnableFormulaEditorButton();
					}
				}
			}

			if (nodeValue == null)
			{
				nodeValue = string.Empty;
			}
			// The node's string form is used as the row name in the header.
			wbControl.Header.SetCellInfo(column, node, node.ToString(), nodeValue.ToString());
		}

		protected override void UpdateNavigationBar(WorkbookTreeListNode node)
		{
			WorkbookControl wbControl = CommonInterfacesProvider.Instance.Workbook;
			if (wbControl == null)
			{
				return;
			}

			// Both navigation flags are cleared first; the second one is turned back on only for a
			// visible item that is not a component.
			wbControl.Header.EnableNavigationBar(false, false);

			if (node == null)
			{
				return;
			}

			ITakeoffItem entity = node.Tag as ITakeoffItem;
			if (entity != null && !(entity is ITakeoffComponent) && this.mViewUpdatePrivider.IsVisible(entity))
			{
				wbControl.Header.EnableNavigationBar(false, true);
			}
		}

		/// <summary>
		/// Column objects are shared by every row, so their read-only options are reset on each
		/// call and end up reflecting the node last asked about.
		/// </summary>
		protected override bool AllowEdit(WorkbookTreeListColumn column, WorkbookTreeListNode node)
		{
			if (column == null || node == null)
			{
				return false;
			}

			// All columns in this view are read only by default.
			column.Locked = false;
			column.OptionsColumn.ReadOnly = true;
			column.OptionsColumn.AllowEdit = false;

			ITakeoffEntity entity = node.Tag as ITakeoffEntity;
			if (entity == null || entity.Type == TakeoffEntityType.View)
			{
				return false;
			}

			// A locked entity also marks the column locked, and nothing in that row can be edited.
			if (entity.Locked)
			{
				column.Locked = true;
				return false;
			}

			if (entity is ITakeoffGroup)
			{
				// For several columns they can be edited in the takeoff group
				if (column.AbsoluteIndex == 0 || column.AbsoluteIndex == 17)
				{
					column.OptionsColumn.ReadOnly = false;
					column.OptionsColumn.AllowEdit = true;
					return true;
				}
			}
			else if (entity is ITakeoffItem)
			{
				if (entity.IsAssembly)
				{
					// Assembly items cannot edit time columns 5 to 7 or the unit cost columns 8,
					// 10, 12 and 14; their cost override columns and quantities stay editable.
					if (column.AbsoluteIndex == 14 || column.AbsoluteIndex == 10
						|| column.AbsoluteIndex == 8 || column.AbsoluteIndex == 12
						|| column.AbsoluteIndex == 5 || column.AbsoluteIndex == 6
						|| column.AbsoluteIndex == 7)
					{
						return false;
					}
				}

				// For takeoff item, not all columns are editable
				if (column.AbsoluteIndex != 16 && column.AbsoluteIndex != 18 && column.AbsoluteIndex != 19)
				{
					column.OptionsColumn.ReadOnly = false;
					column.OptionsColumn.AllowEdit = true;
					return true;
				}
			}
			else if (entity is ITakeoffObject)
			{
				// For takeoff object, the columns are different from those of
				// takeoff items
				if( column.AbsoluteIndex == 0 || column.AbsoluteIndex == 1
					|| column.AbsoluteIndex == 3 || column.AbsoluteIndex == 17)
				{
					column.OptionsColumn.ReadOnly = false;
					column.OptionsColumn.AllowEdit = true;
					return true;
				}
			}

			return false;
		}

		protected override void InternalGetSelectedValueCells(ITakeoffEntity entity, WorkbookTreeListColumn column,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensionEntities,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities,
			ref IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> objectPropertyEntities)
		{
			// The name column counts as the main quantity, so selecting a row's name selects its
			// first quantity; dimension and object-property dictionaries are not filled here.
			switch (column.AbsoluteIndex)
			{
				case 0:
				case 1: //main quantity
					GetQuantityCell(entity, TakeoffQuantityType.One,
						ref quantityEntities);
					break;
				case 3: //Secondary quantity
					GetQuantityCell(entity, TakeoffQuantityType.Two,
						ref quantityEntities);
					break;
			}
		}

		protected override void InternalGetSelectedQuantityCells(ITakeoffEntity entity, WorkbookTreeListColumn column,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities)
		{
			// Unlike the value-cell variant, only the two quantity columns are collected, so a
			// selection on the name column adds nothing here.
			switch (column.AbsoluteIndex)
			{
				case 1: //main quantity
					GetCurrentQuantityCell(entity, TakeoffQuantityType.One,
						ref quantityEntities);
					break;
				case 3: //Secondary quantity
					GetCurrentQuantityCell(entity, TakeoffQuantityType.Two,
						ref quantityEntities);
					break;
			}
		}

		#endregion Protected Methods
	}
}
