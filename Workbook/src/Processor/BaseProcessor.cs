/*
 * Holds the data-level logic shared by workbook cell processors: derived classes supply edit
 * handling, header updates and the two factory methods, while this base builds override tooltips,
 * flags, unit lists and the cell collections the calculator gadget reads. Focus changes go through
 * UpdateWorkbookHeader, which works out editability once and hands it to the navigation bar, the
 * formula bar and the header fields. Selection gathering walks the selected tree list's cell
 * selection and passes each cell to the derived Internal methods. Those feed the shared Get…Cell
 * helpers, which create the result dictionaries on first use and skip duplicates. The tooltip
 * builders report whether a value is overridden, and the IsFlag overloads reuse them only for that
 * boolean.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Core.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Workbook.Utilities;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Workbook.TreeList;
using Autodesk.Takeoff.Workbook.Properties;
using System.Collections.ObjectModel;

namespace Autodesk.Takeoff.Workbook.Processor
{
	/// <summary>
	/// This is base class for handling cell value changed
	/// This class always handle data level data, not including any UI actions
	/// </summary>
	public abstract class BaseProcessor
	{
		/// <summary>
		/// Both fields are filled once by the constructor through the derived factory methods;
		/// nothing in this class reassigns them.
		/// </summary>
		protected ExternalEventReceiver mExternalEventReceiver;
		protected BaseViewUpdateProvider mViewUpdatePrivider;

		/// <summary>
		/// Backing field for IsUpdating; this class only stores it, so any meaning comes from the
		/// code that reads and sets the property.
		/// </summary>
		protected bool mIsUpdating;

		/// <summary>
		/// Both factory methods are abstract and are called here, before the derived constructor
		/// body runs, so an override must not depend on fields that the derived constructor sets.
		/// The receiver is created before the view update provider.
		/// </summary>
		public BaseProcessor()
		{
			mExternalEventReceiver = CreateExternalEventReceiver();
			mViewUpdatePrivider = CreateViewUpdateProvider();
		}

		public bool IsUpdating
		{
			get { return mIsUpdating; }
			set { mIsUpdating = value; }
		}

		/// <summary>
		/// Exposes the provider built in the constructor; with no setter, it stays the same
		/// instance unless a derived class writes the protected field.
		/// </summary>
		public BaseViewUpdateProvider UpdateProvider
		{
			get { return mViewUpdatePrivider; }
		}

		#region Abstract Methods
		/// <summary>
		/// Main API for base processor. All cell change start from here
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public abstract Boolean CellValueChanged(CellValueChangedEventArgs e);

		/// <summary>
		/// Update formula bar for different entity cell
		/// </summary>
		/// <param name="node"></param>
		/// <param name="column"></param>
		protected abstract void UpdateFormulaBar(WorkbookTreeListNode node, WorkbookTreeListColumn column, Boolean allowEdit);

		/// <summary>
		/// Navigaiton bar is not enabled in assemblies.
		/// </summary>
		/// <param name="node"></param>
		protected abstract void UpdateNavigationBar(WorkbookTreeListNode node);

		/// <summary>
		/// Drives UpdateWorkbookHeader: its answer goes to the formula bar and, inverted, to both
		/// header field states.
		/// </summary>
		protected abstract Boolean AllowEdit(WorkbookTreeListColumn column, WorkbookTreeListNode node);

		protected abstract ExternalEventReceiver CreateExternalEventReceiver();
		protected abstract BaseViewUpdateProvider CreateViewUpdateProvider();

		/// <summary>
		/// Get all possible selected value cells according to the provided entity
		/// This function will serve the "Calculator" gadget, and return selected value cell information
		/// </summary>
		/// <param name="entity">item or component</param>
		/// <param name="column"></param>
		/// <param name="dimensionEntities"></param>
		/// <param name="quantityEntities"></param>
		/// <param name="objectPropertyEntities"></param>
		protected abstract void InternalGetSelectedValueCells(ITakeoffEntity entity, WorkbookTreeListColumn column,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensionEntities,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities,
			ref IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> objectPropertyEntities);

		/// <summary>
		/// Quantity-only counterpart of InternalGetSelectedValueCells, called by
		/// GetSelectedQuantityCells once for each selected column of a non-group entity.
		/// </summary>
		protected abstract void InternalGetSelectedQuantityCells(ITakeoffEntity entity, WorkbookTreeListColumn column,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities);
		#endregion

		#region Virtual methods
		/// <summary>
		/// The unit family comes from GetUnitType, which reads only the node's entity type; for
		/// example, a node tagged with an item yields the Length unit list.
		/// </summary>
		public virtual String[] GetUnitList(WorkbookTreeListColumn column, WorkbookTreeListNode node)
		{
			return UnitProvider.GetUnits(GetUnitType(column, node));
		}

		/// <summary>
		/// Dynamically sets the tool tips
		/// </summary>
		/// <param name="column"></param>
		/// <param name="node"></param>
		/// <param name="tooltip"></param>
		/// <param name="show"></param>
		public virtual void GetTooltipInfo(WorkbookTreeListColumn column, WorkbookTreeListNode node, ref String tooltip, ref Boolean show)
		{
			// show is cleared before any check, so every path through this base version reports
			// false. Only the tooltip text is filled, with the entity name when the tag is an
			// entity; otherwise tooltip keeps the caller's value.
			show = false;
			if (column == null || node == null) return;

			ITakeoffEntity entity = node.Tag as ITakeoffEntity;
			if (entity != null)
				tooltip = entity.Name;
		}

		public virtual void UpdateWorkbookHeader()
		{
			// Uses the workbook's currently focused cell; when no workbook is available nothing is
			// updated.
			WorkbookControl wb = CommonInterfacesProvider.Instance.Workbook;
			if (wb != null)
				UpdateWorkbookHeader(wb.FocusedColumn, wb.FocusedNode);
		}

		public virtual void UpdateWorkbookHeader(WorkbookTreeListColumn column, WorkbookTreeListNode node)
		{
			// Editability is computed once so the formula bar and both header fields see the same
			// answer; the header states receive its inverse, so an editable cell passes false.
			Boolean bAllowEdit = AllowEdit(column, node);

			UpdateNavigationBar(node);
			UpdateFormulaBar(node, column, bAllowEdit);

			CommonInterfacesProvider.Instance.Workbook.Header.SetSelectionFieldState(!bAllowEdit);
			CommonInterfacesProvider.Instance.Workbook.Header.SetFormulaFieldState(!bAllowEdit);
		}

		public virtual void FocusedCellChanged(WorkbookTreeListColumn column, WorkbookTreeListNode node)
		{
			UpdateWorkbookHeader(column, node);
		}

		public virtual Boolean IsPartialSelected(WorkbookTreeListColumn column, WorkbookTreeListNode node)
		{
			// Returns true when the node is an item and at least one selected entity has that item
			// as its parent, meaning some of its children are selected. A null node, a non-item
			// tag or a missing selection set gives false.
			if (node == null) return false;

			ITakeoffItem item = node.Tag as ITakeoffItem;
			if (item == null) return false;

			ITakeoffSelectionSet selectionSet = CommonInterfacesProvider.Instance.TakeoffCore.SelectionSet;
			if (selectionSet == null) return false;

			foreach (ITakeoffEntity entity in selectionSet.SelectedEntity)
			{
				if (item == entity.Parent)
					return true;
			}

			return false;
		}

		public void GetSelectedValueCells(ref IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensionEntities,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities,
			ref IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> objectPropertyEntities)
		{
			// The three dictionaries are passed by ref because the Get…Cell helpers create them on
			// first use. With no tree list or an empty selection, they come back exactly as given,
			// possibly null.
			WorkbookTreeList list = CommonInterfacesProvider.Instance.Workbook.SelectedTreeList;
			if (list == null)	return;
			if (list.CellSelection == null || list.CellSelection.IsEmtpy) return;

			// Only calculates for data entities
			foreach (WorkbookTreeListNode node in list.CellSelection.Nodes)
			{
				ITakeoffEntity entity = node.Tag as ITakeoffEntity;
				// Locked entities and groups contribute nothing. A group's own row is skipped,
				// while its components are still visited when they appear as separate selected
				// nodes.
				if (entity != null && !entity.Locked && !(entity is ITakeoffGroup))
				{
					foreach (WorkbookTreeListColumn column in list.CellSelection[node])
					{
						// Only columns for which the node's ShowFlag is true at the column's
						// absolute index reach the derived handler, which decides what each cell
						// adds.
						if (node.ShowFlag(column.AbsoluteIndex))
						{
							InternalGetSelectedValueCells(entity, column, ref dimensionEntities, ref quantityEntities, ref objectPropertyEntities);
						}
					}
				}
			}
		}

		public void GetSelectedQuantityCells(ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities)
		{
			// Unlike GetSelectedValueCells, this keeps locked entities and never consults
			// ShowFlag, so every selected column of a non-group entity reaches
			// InternalGetSelectedQuantityCells.
			WorkbookTreeList list = CommonInterfacesProvider.Instance.Workbook.SelectedTreeList;
			if (list == null) return;
			if (list.CellSelection == null || list.CellSelection.IsEmtpy) return;

			// Only calculates for data entities
			foreach (WorkbookTreeListNode node in list.CellSelection.Nodes)
			{
				ITakeoffEntity entity = node.Tag as ITakeoffEntity;
				//Not Include Group, including the component of group
				if (entity != null && !(entity is ITakeoffGroup))
				{
					foreach (WorkbookTreeListColumn column in list.CellSelection[node])
					{
						{
							InternalGetSelectedQuantityCells(entity, column, ref quantityEntities);
						}
					}
				}
			}
		}

		public Boolean IsFlag(ITakeoffEntity entity, TakeoffQuantityType type)
		{
			// The IsFlag overloads discard the tooltip text and return only whether the matching
			// builder found an override. Cost quantities never flag, and Time is checked through
			// the item's time value rather than through a quantity.
			string value = string.Empty;
			if (type == TakeoffQuantityType.Cost) return false;
			if (type == TakeoffQuantityType.Time) return GetTimeTooltip(entity, ref value);
			return GetQuantityTooltip(entity, type, ref value);
		}

		public Boolean IsFlag(ITakeoffEntity entity, TakeoffValueType type)
		{
			string value = string.Empty;
			return GetDimensionTooltip(entity, type, ref value);
		}

		public Boolean IsFlag(ITakeoffEntity entity, CostType type)
		{
			string value = string.Empty;
			return GetCostTooltip(entity, type, ref value);
		}

		public Boolean IsFlag(ITakeoffEntity entity)
		{
			// A non-item becomes null through the cast, and GetDescriptionTooltip returns false
			// for null.
			string value = string.Empty;
			return GetDescriptionTooltip(entity as ITakeoffItem, ref value);
		}
		#endregion

		#region Protected function for setting tooltips
		protected string[] GetQuantityUnitList(IQuantity qty)
		{
			// The quantity only gates the result: any non-null quantity gets the full unit list,
			// and null yields null rather than an empty array.
			if (qty != null)
				return UnitProvider.GetAllUnits();
			else
				return null;
		}

		protected UnitType GetUnitType(WorkbookTreeListColumn column, WorkbookTreeListNode node)
		{
			// The unit family depends only on the tagged entity's type; the column is not read. A
			// tag that is not an entity, or an entity type outside the four cases, falls back to
			// Number.
			ITakeoffEntity entity = node.Tag as ITakeoffEntity;
			if (entity != null)
			{
				switch (entity.Type)
				{
					case TakeoffEntityType.Summary:
					{
						return UnitType.Volume;
					}
					case TakeoffEntityType.Item:
					{
						return UnitType.Length;
					}
					case TakeoffEntityType.Component:
					{
						return UnitType.Area;
					}
					case TakeoffEntityType.Object:
					{
						return UnitType.Weight;
					}
				}
			}
			return UnitType.Number;
		}

		//Don't change the tooltip for Quantity -- eg: count
		//Don't set tooltip for NonData (Catagory/Takeoff/Group) Items
		protected Boolean GetDescriptionTooltip(ITakeoffItem item, ref string tooltip)
		{
			// Components and non-items get no description flag. The search stops at the first
			// overridden non-cost value, first on the item itself and then on each direct child,
			// and sets the roll-up text; deeper descendants are not inspected.
			if (item == null || item is ITakeoffComponent) return false;

			//check current Items's valuetype
			foreach (TakeoffValueType type in Enum.GetValues(typeof(TakeoffValueType)))
			{
				// Cost is excluded from both loops, so an overridden cost alone never raises the
				// description flag.
				if (type != TakeoffValueType.Cost)
				{
					IOverridableValue value = item.GetValue(type);
					if (value != null && value.IsOverridden)
					{
						tooltip = Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_ROLLUP;
						return true;
					}
				}
			}

			//check current item's children's valuetype
			foreach (ITakeoffEntity child in item.Children)
			{
				foreach (TakeoffValueType type in Enum.GetValues(typeof(TakeoffValueType)))
				{
					if (type != TakeoffValueType.Cost)
					{
						IOverridableValue value = child.GetValue(type);
						if (value != null && value.IsOverridden)
						{
							tooltip = Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_ROLLUP;
							return true;
						}
					}
				}
			}
			return false;
		}

		protected Boolean GetQuantityTooltip(ITakeoffEntity entity, TakeoffQuantityType type, ref string tooltip)
		{
			// An override on the entity's own quantity yields the detailed original, override and
			// difference tooltip. Otherwise, for items, an override of the same quantity on any
			// direct child yields the shorter roll-up text. Types other than One and Two return
			// false.
			ITakeoffItem item = entity as ITakeoffItem;
			if (type == TakeoffQuantityType.One)
			{
				if (entity.Quantity1.IsOverridden)
					return GetQuantityTooltip(entity.Quantity1, ref tooltip);
			}
			else if (type == TakeoffQuantityType.Two)
			{
				if (entity.Quantity2.IsOverridden)
					return GetQuantityTooltip(entity.Quantity2, ref tooltip);
			}

			// The child scan is reached only when the entity's own quantity is not overridden,
			// because an overridden one has already returned.
			if (item != null)
			{
				foreach (ITakeoffEntity child in item.Children)
				{
					if (type == TakeoffQuantityType.One)
					{
						if (child.Quantity1.IsOverridden)
						{
							tooltip = Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_ROLLUP;
							return true;
						}
					}
					else if (type == TakeoffQuantityType.Two)
					{
						if (child.Quantity2.IsOverridden)
						{
							tooltip = Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_ROLLUP;
							return true;
						}
					}
				}
			}

			return false;
		}

		protected Boolean GetDimensionTooltip(ITakeoffEntity entity, TakeoffValueType type, ref string tooltip)
		{
			// Builds three lines in the value's unit: original, override, and difference as
			// override minus original. For example, original 10 and override 12.5 give 2.5, and a
			// smaller override gives a negative difference. A null or non-overridden value leaves
			// tooltip untouched and returns false.
			IOverridableValue value = entity.GetValue(type);
			if (value != null && value.IsOverridden)
			{
				StringBuilder sbTooltip = new StringBuilder();

				String strUOM = value.UomAbbreviation;
				double originalvalue = value.OriginalValue;
				double overridevalue = value.OverrideValue;
				double diffvalue = overridevalue - originalvalue;

				sbTooltip.AppendLine(CreateToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_ORIGINALVALUE, 
					originalvalue, strUOM));
				sbTooltip.AppendLine(CreateToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_OVERRIDEVALUE, 
					overridevalue, strUOM));
				sbTooltip.AppendLine(CreateToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_DIFFERENCE, 
					diffvalue, strUOM));
				tooltip = sbTooltip.ToString();
				return true;
			}
			return false;
		}

		protected Boolean GetCostTooltip(ITakeoffEntity entity, CostType type, ref string tooltip)
		{
			// Only items carry cost, so other entities return false. The switch picks the matching
			// cost object, and a cost type that is not listed leaves cost null, so the method
			// returns false.
			ITakeoffItem item = entity as ITakeoffItem;
			if (item == null) return false;

			ICost cost = null;
			switch (type)
			{
				case Common.Data.CostType.Labor:
					cost = item.LaborCost;
					break;
				case Common.Data.CostType.Material:
					cost = item.MaterialCost;
					break;
				case Common.Data.CostType.Subcontractor:
					cost = item.SubcontractorCost;
					break;
				case Common.Data.CostType.Equipment:
					cost = item.EquipmentCost;
					break;
			}

			if(cost!=null && cost.IsOverridden)
			{
				StringBuilder sbTooltip = new StringBuilder();

				// The workbook currency string stands in for the unit and becomes the currency
				// symbol on each line.
				String strUOM = CommonInterfacesProvider.Instance.Currency;
				double originalvalue = cost.OriginalValue;
				double overridevalue = cost.OverrideValue;
				double diffvalue = overridevalue - originalvalue;

				sbTooltip.AppendLine(CreateCostToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_ORIGINALVALUE,
					strUOM, originalvalue));
				sbTooltip.AppendLine(CreateCostToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_OVERRIDEVALUE,
					strUOM, overridevalue));
				sbTooltip.AppendLine(CreateCostToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_DIFFERENCE,
					strUOM, diffvalue));

				tooltip = sbTooltip.ToString();
				return true;
			}

			return false;
		}

		protected Boolean GetTimeTooltip(ITakeoffEntity entity, ref string tooltip)
		{
			// Uses the same three-line layout as the dimension tooltip, but reads the item's time
			// value and formats it through CreateTimeToolTipString.
			ITakeoffItem item = entity as ITakeoffItem;
			if (item == null) return false;

			ITime time = item.Time;
			if (time != null && time.IsOverridden)
			{
				StringBuilder sbTooltip = new StringBuilder();

				String strUOM = time.UomAbbreviation;
				double originalvalue = time.OriginalValue;
				double overridevalue = time.OverrideValue;
				double diffvalue = overridevalue - originalvalue;

				sbTooltip.AppendLine(CreateTimeToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_ORIGINALVALUE, 
					originalvalue, strUOM));
				sbTooltip.AppendLine(CreateTimeToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_OVERRIDEVALUE, 
					overridevalue, strUOM));
				sbTooltip.AppendLine(CreateTimeToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_DIFFERENCE, 
					diffvalue, strUOM));

				tooltip = sbTooltip.ToString();
				return true;
			}

			return false;
		}

		/// <summary>
		/// We can not use the locked property to check whether this flag should be shown
		/// There might be some mismatches in property overrides
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="property"></param>
		/// <param name="tooltip"></param>
		/// <returns></returns>
		protected Boolean GetObjectPropertyTooltip(ITakeoffEntity entity, InstanceDwfProperty property, ref string tooltip)
		{
			// The unit comes from the property's native data type. Both values are parsed from
			// their native strings before the difference is taken, so the lines match the layout
			// used for numeric overrides.
			if (property != null && property.IsOverridden)
			{
				StringBuilder sbTooltip = new StringBuilder();

				UnitType measureType;
				UnitOfMeasurement uomType = UOMStringConverter.ConvertDWFStringToUOM(property.NativeDataType, out measureType);
				String strUOM = UOMStringConverter.ConvertUOMToString(uomType, measureType, Quantifier.None);

				double originalvalue = 0;
				double overridevalue = 0;

				Validator.ParseToDouble(property.OriginalNativeValue,out originalvalue, true);
				Validator.ParseToDouble(property.OverrideNativeValue,out overridevalue, true);

				double diffvalue = overridevalue - originalvalue;

				sbTooltip.AppendLine(CreateToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_ORIGINALVALUE, originalvalue, strUOM));
				sbTooltip.AppendLine(CreateToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_OVERRIDEVALUE, overridevalue, strUOM));
				sbTooltip.AppendLine(CreateToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_DIFFERENCE, diffvalue, strUOM));

				tooltip = sbTooltip.ToString();
				return true;
			}
			return false;
		}

		protected Boolean GetQuantityTooltip(IQuantity quantity, ref String tooltip)
		{
			// Used by the entity-level quantity tooltip when the entity's own quantity is
			// overridden; for example, original 40 and override 35 give a difference of -5.
			if (quantity != null && quantity.IsOverridden)
			{
				StringBuilder sbTooltip = new StringBuilder();

				String strUOM = quantity.UomAbbreviation;
				double originalvalue = quantity.OriginalValue;
				double overridevalue = quantity.OverrideValue;
				double diffvalue = overridevalue - originalvalue;

				sbTooltip.AppendLine(CreateToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_ORIGINALVALUE, 
					originalvalue, strUOM));
				sbTooltip.AppendLine(CreateToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_OVERRIDEVALUE, 
					overridevalue, strUOM));
				sbTooltip.AppendLine(CreateToolTipString(Autodesk.Takeoff.Workbook.Properties.Resources.STR_TOOLTIP_DIFFERENCE, diffvalue, 
					strUOM));

				tooltip = sbTooltip.ToString();
				return true;
			}
			return false;
		}
		#endregion

		#region Protected functions to handle cell modification
		protected Boolean ApplyUnitChanges(CellValueChangedEventArgs e, ITakeoffEntity entity, TakeoffQuantityType takeoffQuantityType)
		{
			// Runs only when the edit was not cancelled and the entered text is one of the units
			// offered for this cell. The text is turned into its full spelling and written back to
			// e.Value. The quantity is then re-sent with its default formula and the new unit,
			// with roll-up updating off. When the unit is rejected, nothing changes and the method
			// returns false.
			String[] unitList = GetUnitList(e.Column, e.Node);
			if (!e.Cancel && Validator.ValidateUnit(e.Value, unitList))
			{
				// Convert abbreviation to full spell
				String enteredUnit = e.Value as String;
				UnitType type = UnitType.Number;
				UnitOfMeasurement units = UOMStringConverter.ConvertStringToUOM(enteredUnit, out type);
				String changedUnit = UOMStringConverter.ConvertUOMToString(units, type, Quantifier.None);

				if (!String.Equals(enteredUnit, changedUnit))
					e.Value = changedUnit;

				// Quantity types other than One and Two send an empty formula.
				string quantityFormula = string.Empty;
				if (takeoffQuantityType == TakeoffQuantityType.One)
					quantityFormula = entity.Quantity1.DefaultFormula;
				else if (takeoffQuantityType == TakeoffQuantityType.Two)
					quantityFormula = entity.Quantity2.DefaultFormula;

				Boolean applyRollupUpdate = false;

				CommandSender.SendQuantityModifyCmd(entity, takeoffQuantityType, quantityFormula, changedUnit, applyRollupUpdate);
				return true;
			}
			return false;
		}
		#endregion

		#region Protected functions to help get all the selected cells for calculator gadget
		/// <summary>
		/// Get all the affected value cells by selecting the catagory's dedscription
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="dimensions"></param>
		/// <param name="quantities"></param>
		protected void GetDescriptionCell(ITakeoffItem entity,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensionEntities,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities,
			ref IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> objectPropertyEntities)
		{
			// We don't consider components at this stage, if anyone has a better idea please
			// feel free to add this feature.
			if (entity == null || entity is ITakeoffComponent) return;

			// Get all the mapped properties for item and children
			IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> objectPropertyCollection =
				ObjectPropertyManager.GetAllMappedObjectProperties(entity);

			// Only direct children are scanned, mirroring the child part of GetDescriptionTooltip.
			// Each overridden quantity, each overridden non-cost dimension and each overridden
			// mapped object property on a child is recorded for the calculator.
			foreach (ITakeoffEntity child in entity.Children)
			{
				// Get all the affected quantity/dimension cells from child items
				if (child.Quantity1.IsOverridden)
					GetQuantityCell(child, TakeoffQuantityType.One, ref quantityEntities);
				if (child.Quantity2.IsOverridden)
					GetQuantityCell(child, TakeoffQuantityType.Two, ref quantityEntities);

				foreach (TakeoffValueType type in Enum.GetValues(typeof(TakeoffValueType)))
				{
					if (type != TakeoffValueType.Cost)
					{
						IOverridableValue value = child.GetValue(type);
						if (value != null && value.IsOverridden)
						{
							GetDimensionCell(child, type, ref dimensionEntities);
						}
					}
				}

				//Iterate and get all the showed object properties
				ITakeoffObject objChild = child as ITakeoffObject;
				// A child gets property cells only when it is an object and the item's
				// mapped-property lookup holds an entry for it; the ContainsKey check avoids a
				// missing-key exception.
				if (objChild != null && objectPropertyCollection.ContainsKey(objChild))
				{
					foreach (InstanceDwfProperty overrideProperty in objectPropertyCollection[objChild])
					{
						if (overrideProperty != null && overrideProperty.IsOverridden)
						{
							GetObjectPropertyCell(objChild, overrideProperty, ref objectPropertyEntities);
						}
					}
				}
			}
		}

		/// <summary>
		/// Get all the needed cells for Quantity for calculator gadget
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="type"></param>
		/// <param name="quantityEntities"></param>
		protected void GetQuantityCell(ITakeoffEntity entity, TakeoffQuantityType type,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities)
		{
			// Creates the dictionary on first use, which is why it is passed by ref. Each entity
			// gets one collection and each type is stored once. For example, adding (A, One) twice
			// and (A, Two) once gives A mapped to {One, Two}.
			if (quantityEntities == null)
				quantityEntities = new Dictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>>();

			ICollection<TakeoffQuantityType> types = null;
			if (!quantityEntities.TryGetValue(entity, out types))
			{
				types = new Collection<TakeoffQuantityType>();
				quantityEntities.Add(entity, types);
			}

			if (!types.Contains(type))
				types.Add(type);
		}

		/// <summary>
		/// This function is very alike the "GetQuantityCell",because when 
		/// we select a cell then Ctrl + R it will call the "GetSelectedValueCells" again.
		/// So here, it should get the current selected cells not the cells we tracked
		/// before. Aside from that, it almost the same as GetQuantityCell.
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="type"></param>
		/// <param name="quantityEntities"></param>
		protected void GetCurrentQuantityCell(ITakeoffEntity entity, TakeoffQuantityType type,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities)
		{
			// Behaves the same as GetQuantityCell: it creates the dictionary on first use, then
			// records each type once per entity.
			if (quantityEntities == null)
				quantityEntities = new Dictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>>();

			ICollection<TakeoffQuantityType> types = null;
			if (!quantityEntities.TryGetValue(entity, out types))
			{
				types = new Collection<TakeoffQuantityType>();
				quantityEntities.Add(entity, types);
			}

			if (!types.Contains(type))
				types.Add(type);
		}

		/// <summary>
		/// Get all the needed cells for Dimension for calculator gadget
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="type"></param>
		/// <param name="dimensionEntities"></param>
		protected void GetDimensionCell(ITakeoffEntity entity, TakeoffValueType type,
			ref IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensionEntities)
		{
			// Follows the same create-on-first-use and no-duplicate rule as GetQuantityCell, keyed
			// by entity and holding dimension types.
			if (dimensionEntities == null)
				dimensionEntities = new Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>>();

			ICollection<TakeoffValueType> types = null;
			if (!dimensionEntities.TryGetValue(entity, out types))
			{
				types = new Collection<TakeoffValueType>();
				dimensionEntities.Add(entity, types);
			}

			if (!types.Contains(type))
				types.Add(type);
		}

		/// <summary>
		/// Get all the needed Object Properties for Properties for calculator gadget
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="type"></param>
		/// <param name="dimensionEntities"></param>
		protected void GetObjectPropertyCell(ITakeoffObject entity, InstanceDwfProperty property,
			ref IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> objectPropertyEntities)
		{
			// A null object returns before the dictionary is created, so calls with only null
			// objects leave a null dictionary null. Duplicate properties are filtered with
			// Contains, which relies on the property type's equality.
			if (entity == null) return;

			if (objectPropertyEntities == null)
				objectPropertyEntities = new Dictionary<ITakeoffObject, ICollection<InstanceDwfProperty>>();

			ICollection<InstanceDwfProperty> properties = null;
			if (!objectPropertyEntities.TryGetValue(entity, out properties))
			{
				properties = new Collection<InstanceDwfProperty>();
				objectPropertyEntities.Add(entity, properties);
			}

			if (!properties.Contains(property))
				properties.Add(property);
		}
		#endregion

		#region Protected functions for the hyperlinks features
		protected string GetQuatityFormula(ITakeoffEntity entity, TakeoffQuantityType type)
		{
			String strFormula = string.Empty;

			if (entity == null)
				return strFormula;

			// Starts from Quantity1, so types other than One and Two still read Quantity1.
			IQuantity quantity = entity.Quantity1;
			if (type == TakeoffQuantityType.One)
				quantity = entity.Quantity1;
			else if (type == TakeoffQuantityType.Two)
				quantity = entity.Quantity2;

			if (quantity == null) return strFormula;

			// A plain item with a non-overridden quantity returns its computed value as text, and
			// NaN or infinity gives an empty string. Components, other entities and overridden
			// quantities return the stored formula.
			if ((entity is ITakeoffItem) && !(entity is ITakeoffComponent) && !quantity.IsOverridden)
			{
				if (!double.IsNaN(quantity.Value) && !double.IsInfinity(quantity.Value))
					strFormula = quantity.Value.ToString();
			}
			else
			{
				strFormula = quantity.Formula;
			}
			return strFormula;
		}
		#endregion

		#region Private functions to create the value strings
		private String CreateCostToolTipString(String name, String strUOM, double value)
		{
			// The current culture is cloned because the clone is writable, so setting
			// CurrencySymbol does not alter the shared culture used elsewhere.
			System.Globalization.CultureInfo cultureInfo =
				System.Globalization.CultureInfo.CurrentCulture.Clone() as System.Globalization.CultureInfo;

			cultureInfo.NumberFormat.CurrencySymbol = strUOM;

			string strCost = string.Empty;
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				strCost = Autodesk.Takeoff.Workbook.Properties.Resources.STR_DATAERROR;
			}
			else
			{
				// The c2 format prints currency with two decimals in the cloned culture; for
				// example, 1234.5 with symbol $ under en-US becomes $1,234.50.
				strCost = value.ToString("c2", cultureInfo);
			}

			return name + ": " + strCost;
		}

		private String CreateToolTipString(string name, double value, String strUOM)
		{
			// Returns the name, a colon and the value followed by its unit, using the shared value
			// edit format. NaN or infinity prints the data-error resource with no unit.
			string strValue = string.Empty;
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				strValue = Autodesk.Takeoff.Workbook.Properties.Resources.STR_DATAERROR;
			}
			else
			{
				strValue = value.ToString(CommonStrings.VALUE_EDIT_FORMAT) + " " + strUOM;
			}
			return name + ": " + strValue;
		}

		private String CreateTimeToolTipString(string name, double value, String strUOM)
		{
			// Same shape as CreateToolTipString, except that numbers use the cost edit format
			// before the time unit.
			string strValue = string.Empty;
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				strValue = Autodesk.Takeoff.Workbook.Properties.Resources.STR_DATAERROR;
			}
			else
			{
				strValue = value.ToString(CommonStrings.COST_EDIT_FORMAT) + " " + strUOM;
			}
			return name + ": " + strValue;
		}
		#endregion
	}
}
