/*
 * Turns workbook edits into commands. Each method checks its input and normalizes raw cell values,
 * either null to an empty string or objects to strings or doubles. It then packs them into a
 * context object and hands that to the shared command manager under a matching command identifier.
 * SendQuantityModifyCmd also calls ObjectPropertyManager to set formula properties before sending,
 * and SendDimensionUnitChangedCmd sends two commands one after the other. Value overrides go
 * through a private helper that builds a single OverridableValueInfo record. No state is kept
 * between calls.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Interface;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Workbook.Utilities
{
    public class CommandSender
    {
        /// <summary>
        /// A null entity sends nothing. A null name becomes an empty string, so passing null still
        /// issues a command that sets the WBS to empty instead of being ignored.
        /// </summary>
        internal static void SendWBSModifyCmd(ITakeoffEntity entity, object newName)
        {
            if(null == entity) return;

            if(null == newName) newName = string.Empty;

            TakeoffEntityWBSModifyContext context = new TakeoffEntityWBSModifyContext(entity, newName.ToString());
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.WBSModifyCmd, context);
        }

        /// <summary>
        /// Uses the same normalization as SendWBSModifyCmd: a null entity returns silently, and a
        /// null name is sent as an empty string.
        /// </summary>
        internal static void SendNameModifyCmd(ITakeoffEntity entity, object newName)
        {
            if(null == entity) return;

            if(null == newName) newName = string.Empty;

            TakeoffEntityNameModifyContext context = new TakeoffEntityNameModifyContext(entity, newName.ToString());
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.NameModifyCmd, context);
        }

        /// <summary>
        /// Only entities that are ITakeoffObject are handled; any other entity, or null, returns
        /// without sending.
        /// </summary>
        internal static void SendComplexityModifyCmd(ITakeoffEntity entity, object value)
        {
            ITakeoffObject obj = entity as ITakeoffObject;
            if(null == obj) return;
            // ParseToDouble assigns complexity through its out parameter, so the initial 1 never
            // reaches the context, and the command is sent whatever the parse result.
            double complexity = 1;
            Validator.ParseToDouble(value, out complexity, false);
            ModifyComplexityCmdContext context = new ModifyComplexityCmdContext(obj, complexity);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.ComplexityModifyCmd, context);
        }

        /// <summary>
        /// The four cost arguments are passed through without null checks; SendResetCostCmd builds
        /// this same context with just one non-null cost.
        /// </summary>
        internal static void SendCostModifyCmd(ITakeoffItem item, ICost materialCost, ICost laborCost, ICost 
            subcontractorCost, ICost equipmentCost)
        {
            if(null == item) return;
            TakeoffItemCostModifyContext context = new TakeoffItemCostModifyContext(item, materialCost,
                laborCost, subcontractorCost, equipmentCost);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.CostModifyCmd, context);
        }

        /// <summary>
        /// Builds a cost-modify command that touches only the chosen category: that category's cost
        /// is cloned and its override cleared, while the other three stay null. For example, Labor
        /// gives a context whose only cost is a clone of the item's labor cost with the override
        /// removed.
        /// </summary>
        internal static void SendResetCostCmd(ITakeoffItem item, CostType type)
        {
            if (null == item)
            {
                return;
            }

            ICost materialCost = null;
            ICost laborCost = null;
            ICost subcontractorCost = null;
            ICost equipmentCost = null;

            // A CostType outside these four cases leaves every cost null, and the command is still
            // sent with no cost in it.
            switch (type)
            {
                case CostType.Labor:
                    // ClearOverrideValue is later called on the object Clone returns, not on
                    // item.LaborCost itself.
                    laborCost = item.LaborCost.Clone() as ICost;
                    break;

                case CostType.Material:
                    materialCost = item.MaterialCost.Clone() as ICost;
                    break;

                case CostType.Subcontractor:
                    subcontractorCost = item.SubcontractorCost.Clone() as ICost;
                    break;

                case CostType.Equipment:
                    equipmentCost = item.EquipmentCost.Clone() as ICost;
                    break;
            }

            // Only the one selected cost reaches ClearOverrideValue; these checks also cover an
            // 'as ICost' cast that yields null.
            if (null != materialCost)
            {
                materialCost.ClearOverrideValue();
            }
            if (null != laborCost)
            {
                laborCost.ClearOverrideValue();
            }
            if (null != subcontractorCost)
            {
                subcontractorCost.ClearOverrideValue();
            }
            if (null != equipmentCost)
            {
                equipmentCost.ClearOverrideValue();
            }

            TakeoffItemCostModifyContext context = new TakeoffItemCostModifyContext(item, materialCost,
                laborCost, subcontractorCost, equipmentCost);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.CostModifyCmd, context);
        }

        /// <summary>
        /// Only a null item stops the command; a null time is passed into the context as is.
        /// </summary>
        internal static void SendTimeModifyCmd(ITakeoffItem item, ITime time)
        {
            if(null == item) return;
            TakeoffItemTimeModifyContext context = new TakeoffItemTimeModifyContext(item, time);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.TimeModifyCmd, context);
        }

        /// <summary>
        /// Null remarks become an empty string, so they are sent as a clear rather than skipped.
        /// </summary>
        internal static void SendRemarksModifyCmd(ITakeoffEntity entity, object newRemarks)
        {
            if (null == entity) return;

            string value = string.Empty;
            if (null != newRemarks) { value = newRemarks.ToString(); }

            TakeoffEntityRemarksModifyContext context = new TakeoffEntityRemarksModifyContext(entity, value);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.RemarksModifyCmd, context);
        }

        /// <summary>
        /// Components are sent with isOverride false and every other entity with true. With false,
        /// the five-argument overload keeps both stored formulas unchanged when it sets the formula
        /// properties.
        /// </summary>
        internal static void SendQuantityModifyCmd(ITakeoffEntity entity, TakeoffQuantityType type,
            object formula, object unit)
        {
            if (entity is ITakeoffComponent)
            {
                SendQuantityModifyCmd(entity, type, formula, unit, false);
            }
            else
            {
                SendQuantityModifyCmd(entity, type, formula, unit, true);
            }
            return;   
        }

        /// <summary>
        /// Returns without sending if the entity or either quantity is null, since both current
        /// formulas are read below.
        /// </summary>
        internal static void SendQuantityModifyCmd(ITakeoffEntity entity, TakeoffQuantityType type, 
            object formula, object unit, bool isOverride)
        {
            if ((null == entity) || 
                (null == entity.Quantity1) ||
                (null == entity.Quantity2))
            {
                return;
            }

            string formulaValue = string.Empty;
            if (null != formula)
            {
                formulaValue = formula.ToString();
                // All leading '=' characters are removed, so '==A*2' becomes 'A*2'.
                formulaValue = formulaValue.TrimStart("=".ToCharArray());
            }

            string unitValue = string.Empty;
            if (null != unit)
            {
                unitValue = unit.ToString();
            }

            // Both current formulas are the starting point, so the quantity not being edited keeps
            // its stored formula.
            string formula1 = entity.Quantity1.Formula;
            string formula2 = entity.Quantity2.Formula;

            // For example, isOverride true with type Two and formula '=B+1' sets formula2 to 'B+1'
            // and leaves formula1 as stored. Any other type value changes neither formula.
            if (isOverride)
            {
                if (type == TakeoffQuantityType.One)
                {
                    formula1 = formulaValue;
                }
                else if (type == TakeoffQuantityType.Two)
                {
                    formula2 = formulaValue;
                }
            }

            // The formula properties are set before the command runs. The context still carries
            // the trimmed formula, the unit string and the isOverride flag as given.
            ObjectPropertyManager.SetFormulaObjectProperties(entity, formula1, formula2);

            TakeoffEntityQuantityModifyContext context = new TakeoffEntityQuantityModifyContext(entity, type, 
                formulaValue, unitValue, isOverride);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.QuantityModifyCmd, context);
        }

        /// <summary>
        /// An override always goes through the shared value-modify path with isOverride true.
        /// </summary>
        internal static void SendTakeoffValueOverrideCmd(ITakeoffEntity entity, TakeoffValueType type, 
            object overrideValue, object originalValue, object unit)
        {
            SendTakeoffValueModifyCmd(entity, type, overrideValue, originalValue, unit, true);
        }

        /// <summary>
        /// A null entity or property sends nothing. The override value is converted with
        /// ParseToDouble and its result is not checked before packing.
        /// </summary>
        internal static void SendObjectPropertyOverrideCmd(ITakeoffObject entity, InstanceDwfProperty property, 
            object overrideValue)
        {
            if ((null == entity) || (null == property))
            {
                return;
            }

            double overrideDouble = 0;
            Validator.ParseToDouble(overrideValue, out overrideDouble, false);

            ObjectPropertyModifyContext context = new ObjectPropertyModifyContext(entity, property, overrideDouble);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.ObjectPropertyModfiyCmd, context);
        }

        /// <summary>
        /// A null or empty map sends nothing. The formula and unit are passed through untouched,
        /// unlike SendQuantityModifyCmd, which strips a leading '='.
        /// </summary>
        internal static void SendAutoFillFormula(IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities, 
            string formula, string unit)
        {
            if ((null == quantityEntities) || (quantityEntities.Count < 1))
            {
                return;
            }

            AutoFillFormulaContext context = new AutoFillFormulaContext(quantityEntities, formula, unit);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.AutoFillFormulaCmd, context);
        }

        /// <summary>
        /// There are no input checks here, so every call sends a filter-changed command carrying
        /// the sheetOnly choice.
        /// </summary>
        internal static void SendWorkbookFilterChangedCmd(bool sheetOnly)
        {
            WorkbookFilterChangedContext context = new WorkbookFilterChangedContext(sheetOnly);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.WorkbookFilterChangedCmd, context);
        }

        internal static void SendAddComponentCmd(ITakeoffItem item)
        {
            if (null == item) return;

            AddComponentContext context = new AddComponentContext(item);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.AddComponentCmd, context);
        }

        /// <summary>
        /// Returns only when all three maps are null. If any one is present, the context is built
        /// with the others possibly null, and empty maps are not filtered out.
        /// </summary>
        internal static void SendResetValueCmd(IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensionEntities,
            IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities,
            IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> objectPropertyEntities)
        {
            if ((null == dimensionEntities) && (null == quantityEntities) && (null == objectPropertyEntities))
            {
                return;
            }

            ResetValueContext context = new ResetValueContext(dimensionEntities, quantityEntities, 
                objectPropertyEntities);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.ResetValueCmd, context);
        }

        /// <summary>
        /// Requires a non-null originalTakeoffValue. The current override and original values are
        /// re-sent with the new unit and the existing override state. After that, a unit-changed
        /// command for this single entity follows the value update.
        /// </summary>
        internal static void SendDimensionUnitChangedCmd(ITakeoffEntity entity, TakeoffValueType type, 
            IOverridableValue originalTakeoffValue, object unit)
        {
            SendTakeoffValueModifyCmd(entity, type, originalTakeoffValue.OverrideValue, 
                originalTakeoffValue.OriginalValue, unit, originalTakeoffValue.IsOverridden);

            IList<ITakeoffEntity> entities = new List<ITakeoffEntity>(1);
            entities.Add(entity);

            DimensionUnitChangedContext context = new DimensionUnitChangedContext(entities);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.DimensionUnitChangedCmd, context);
        }

        /// <summary>
        /// Both values are converted with ParseToDouble. A null unit is converted from an empty
        /// string by UOMStringConverter.
        /// </summary>
        private static void SendTakeoffValueModifyCmd(ITakeoffEntity entity, TakeoffValueType type,
            object overrideValue, object originalValue, object unit, bool isOverride)
        {
            double overrideDouble = 0;
            Validator.ParseToDouble(overrideValue, out overrideDouble, false);
            double originalDouble = 0;
            Validator.ParseToDouble(originalValue, out originalDouble, false);
            string unitString = string.Empty;
            if (null != unit)
            {
                unitString = unit.ToString();
            }

            // OverridableValueInfo is a struct assigned field by field before use. It is wrapped
            // in a one-element list because the context takes a list of records.
            OverridableValueInfo overrideRecord;
            overrideRecord.Type = type;
            overrideRecord.OriginalValue = originalDouble;
            overrideRecord.OverrideValue = overrideDouble;
            overrideRecord.UOM = UOMStringConverter.ConvertStringToUOM(unitString);
            overrideRecord.IsOverride = isOverride;

            IList<OverridableValueInfo> overrideRecords = new List<OverridableValueInfo>();
            overrideRecords.Add(overrideRecord);

            TakeoffValueModifyContext context = new TakeoffValueModifyContext(entity, overrideRecords);
            CommonInterfacesProvider.Instance.CommandManager.ExcuteCommand(
                CommandIdentifiers.TakeoffValueModifyCmd, context);
        }
    }
}
