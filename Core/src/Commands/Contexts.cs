using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>The entity a command applies to.</summary>
    public class TakeoffEntityContext
    {
        /// <summary>Creates the context.</summary>
        public TakeoffEntityContext(ITakeoffEntity entity) { Entity = entity; }
        /// <summary>The entity.</summary>
        public ITakeoffEntity Entity { get; private set; }
    }

    /// <summary>An entity and a new text for it.</summary>
    public class TakeoffEntityTextContext : TakeoffEntityContext
    {
        /// <summary>Creates the context.</summary>
        public TakeoffEntityTextContext(ITakeoffEntity entity, string text) : base(entity) { Text = text; }
        /// <summary>The new text.</summary>
        public string Text { get; private set; }
    }

    /// <summary>Context of WBSModifyCmd: the entity and its new code.</summary>
    public class TakeoffEntityWBSModifyContext : TakeoffEntityTextContext
    {
        /// <summary>Creates the context.</summary>
        public TakeoffEntityWBSModifyContext(ITakeoffEntity entity, string wbs) : base(entity, wbs) { }
    }

    /// <summary>Context of NameModifyCmd: the entity and its new name.</summary>
    public class TakeoffEntityNameModifyContext : TakeoffEntityTextContext
    {
        /// <summary>Creates the context.</summary>
        public TakeoffEntityNameModifyContext(ITakeoffEntity entity, string name) : base(entity, name) { }
    }

    /// <summary>Context of RemarksModifyCmd: the entity and its new remarks.</summary>
    public class TakeoffEntityRemarksModifyContext : TakeoffEntityTextContext
    {
        /// <summary>Creates the context.</summary>
        public TakeoffEntityRemarksModifyContext(ITakeoffEntity entity, string remarks) : base(entity, remarks) { }
    }

    /// <summary>Context of ComplexityModifyCmd: the object and its new complexity.</summary>
    public class ModifyComplexityCmdContext : TakeoffEntityContext
    {
        /// <summary>Creates the context.</summary>
        public ModifyComplexityCmdContext(ITakeoffObject obj, double complexity) : base(obj) { Complexity = complexity; }
        /// <summary>The new complexity.</summary>
        public double Complexity { get; private set; }
    }

    /// <summary>Context of CostModifyCmd: the item and its new costs; a null cost stays as it is.</summary>
    public class TakeoffItemCostModifyContext : TakeoffEntityContext
    {
        /// <summary>Creates the context.</summary>
        public TakeoffItemCostModifyContext(ITakeoffItem item, ICost material, ICost labor, ICost subcontractor, ICost equipment) : base(item)
        {
            Costs = new ICost[] { material, labor, subcontractor, equipment };
        }
        /// <summary>The material, labor, subcontractor and equipment costs.</summary>
        public ICost[] Costs { get; private set; }
    }

    /// <summary>Context of TimeModifyCmd: the item and its new time.</summary>
    public class TakeoffItemTimeModifyContext : TakeoffEntityContext
    {
        /// <summary>Creates the context.</summary>
        public TakeoffItemTimeModifyContext(ITakeoffItem item, ITime time) : base(item) { Time = time; }
        /// <summary>The new time.</summary>
        public ITime Time { get; private set; }
    }

    /// <summary>
    /// Context of QuantityModifyCmd: a quantity's new formula and unit, as an override of the entity or as the
    /// formula it (and, for an item, its objects) computes by default.
    /// </summary>
    public class TakeoffEntityQuantityModifyContext : TakeoffEntityContext
    {
        /// <summary>Creates the context.</summary>
        public TakeoffEntityQuantityModifyContext(ITakeoffEntity entity, TakeoffQuantityType type, string formula, string unit, bool isOverride) : base(entity)
        {
            QuantityType = type;
            Formula = formula;
            Unit = unit;
            IsOverride = isOverride;
        }
        /// <summary>The quantity.</summary>
        public TakeoffQuantityType QuantityType { get; private set; }
        /// <summary>The formula; empty drops an override.</summary>
        public string Formula { get; private set; }
        /// <summary>The unit; empty keeps it.</summary>
        public string Unit { get; private set; }
        /// <summary>Whether the formula overrides the default.</summary>
        public bool IsOverride { get; private set; }
    }

    /// <summary>Context of ObjectPropertyModfiyCmd: the object, its property and the value given.</summary>
    public class ObjectPropertyModifyContext : TakeoffEntityContext
    {
        /// <summary>Creates the context.</summary>
        public ObjectPropertyModifyContext(ITakeoffObject obj, InstanceDwfProperty property, double value) : base(obj)
        {
            Property = property;
            Value = value;
        }
        /// <summary>The property.</summary>
        public InstanceDwfProperty Property { get; private set; }
        /// <summary>The value given.</summary>
        public double Value { get; private set; }
    }

    /// <summary>Context of AutoFillFormulaCmd: the quantities of each entity that get the formula and unit.</summary>
    public class AutoFillFormulaContext
    {
        /// <summary>Creates the context.</summary>
        public AutoFillFormulaContext(IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantities, string formula, string unit)
        {
            Quantities = quantities;
            Formula = formula;
            Unit = unit;
        }
        /// <summary>The quantities of each entity.</summary>
        public IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> Quantities { get; private set; }
        /// <summary>The formula.</summary>
        public string Formula { get; private set; }
        /// <summary>The unit; empty keeps it.</summary>
        public string Unit { get; private set; }
    }

    /// <summary>Context of WorkbookFilterChangedCmd.</summary>
    public class WorkbookFilterChangedContext
    {
        /// <summary>Creates the context.</summary>
        public WorkbookFilterChangedContext(bool sheetOnly) { SheetOnly = sheetOnly; }
        /// <summary>Whether the workbook shows the active sheet only.</summary>
        public bool SheetOnly { get; private set; }
    }

    /// <summary>Context of AddComponentCmd: the item that gets a component.</summary>
    public class AddComponentContext : TakeoffEntityContext
    {
        /// <summary>Creates the context.</summary>
        public AddComponentContext(ITakeoffItem item) : base(item) { }
    }

    /// <summary>Context of ResetValueCmd: the measured values, quantities and properties whose overrides are dropped.</summary>
    public class ResetValueContext
    {
        /// <summary>Creates the context; any map may be null.</summary>
        public ResetValueContext(IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensions,
            IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantities,
            IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> properties)
        {
            Dimensions = dimensions;
            Quantities = quantities;
            Properties = properties;
        }
        /// <summary>The measured values of each entity.</summary>
        public IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> Dimensions { get; private set; }
        /// <summary>The quantities of each entity.</summary>
        public IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> Quantities { get; private set; }
        /// <summary>The properties of each object.</summary>
        public IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> Properties { get; private set; }
    }

    /// <summary>Context of DimensionUnitChangedCmd: the entities whose units changed.</summary>
    public class DimensionUnitChangedContext
    {
        /// <summary>Creates the context.</summary>
        public DimensionUnitChangedContext(IList<ITakeoffEntity> entities) { Entities = entities; }
        /// <summary>The entities.</summary>
        public IList<ITakeoffEntity> Entities { get; private set; }
    }

    /// <summary>A measured value given by the user, or its override dropped.</summary>
    public struct OverridableValueInfo
    {
        /// <summary>The value.</summary>
        public TakeoffValueType Type;
        /// <summary>The measured value.</summary>
        public double OriginalValue;
        /// <summary>The value given.</summary>
        public double OverrideValue;
        /// <summary>The unit; UOMUnknown keeps it.</summary>
        public UnitOfMeasurement UOM;
        /// <summary>Whether the value is given (else the override is dropped).</summary>
        public bool IsOverride;
    }

    /// <summary>Context of TakeoffValueModifyCmd: the entity and its values.</summary>
    public class TakeoffValueModifyContext : TakeoffEntityContext
    {
        /// <summary>Creates the context.</summary>
        public TakeoffValueModifyContext(ITakeoffEntity entity, IList<OverridableValueInfo> values) : base(entity) { Values = values; }
        /// <summary>The values.</summary>
        public IList<OverridableValueInfo> Values { get; private set; }
    }
}
