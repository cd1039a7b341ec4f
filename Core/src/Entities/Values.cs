using System;
using System.Globalization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Entities
{
    /// <summary>
    /// A measured value of an entity: measured on an object, summed over the children of any other entity;
    /// the user may override it.
    /// </summary>
    public class DimensionValue : IOverridableValue
    {
        private readonly TakeoffEntity mOwner;
        private readonly TakeoffValueType mType;

        internal DimensionValue(TakeoffEntity owner, TakeoffValueType type, UnitOfMeasurement uom)
        {
            mOwner = owner;
            mType = type;
            UOM = uom;
        }

        /// <summary>The value measured on an object.</summary>
        public double Measured { get; internal set; }

        /// <summary>The value given by the user; null when there is none.</summary>
        public double? Override { get; internal set; }

        /// <summary>The unit of the value.</summary>
        public UnitOfMeasurement UOM { get; internal set; }

        /// <summary>The override when there is one, else the original value.</summary>
        public double Value
        {
            get { return IsOverridden ? OverrideValue : OriginalValue; }
        }

        /// <summary>
        /// The measured value of an object; for any other entity the sum of the children's values, each converted
        /// into its unit (values of another kind can't be added).
        /// </summary>
        public double OriginalValue
        {
            get
            {
                if (mOwner is TakeoffObject)
                {
                    return Measured;
                }
                double sum = 0;
                foreach (ITakeoffEntity child in mOwner.Children)
                {
                    DimensionValue value = child.GetValue(mType) as DimensionValue;
                    double converted = value != null ? ProjectUOMManager.Convert(value.Value, value.UOM, UOM) : double.NaN;
                    if (!double.IsNaN(converted))
                    {
                        sum += converted;
                    }
                }
                return sum;
            }
        }

        /// <summary>The value given by the user; 0 when there is none.</summary>
        public double OverrideValue
        {
            get { return Override ?? 0; }
        }

        /// <summary>Whether the user gave a value.</summary>
        public bool IsOverridden
        {
            get { return Override.HasValue; }
        }

        /// <summary>The abbreviation of the unit.</summary>
        public string UomAbbreviation
        {
            get { return UOMStringConverter.ConvertUOMToString(UOM, UnitType.Unknown, Quantifier.None); }
        }
    }

    /// <summary>
    /// A quantity of an entity. On an object or a component it is its formula computed with the measured values
    /// (and drawing properties); on any other entity it is the sum over its children. An override formula, when
    /// given, is computed with the entity's own values instead.
    /// </summary>
    public class Quantity : IQuantity
    {
        private readonly TakeoffEntity mOwner;
        private readonly int mIndex;
        private UnitOfMeasurement mUOM;

        internal Quantity(TakeoffEntity owner, int index, string defaultFormula, UnitOfMeasurement uom)
        {
            mOwner = owner;
            mIndex = index;
            DefaultFormula = defaultFormula ?? string.Empty;
            UOM = uom;
        }

        /// <summary>The formula the entity gets from its item.</summary>
        public string DefaultFormula { get; internal set; }

        /// <summary>The formula given by the user; null when there is none.</summary>
        public string OverrideFormula { get; internal set; }

        /// <summary>
        /// The unit. A group's (and the root's) is the unit that its children's quantities share; none when they have
        /// different units.
        /// </summary>
        public UnitOfMeasurement UOM
        {
            get
            {
                if (!(mOwner is TakeoffGroup || mOwner is TakeoffRoot))
                {
                    return mUOM;
                }
                UnitOfMeasurement shared = UnitOfMeasurement.UOMUnknown;
                foreach (ITakeoffEntity child in mOwner.Children)
                {
                    UnitOfMeasurement unit = Of(child).UOM;
                    if (unit != UnitOfMeasurement.UOMUnknown && shared != UnitOfMeasurement.UOMUnknown && unit != shared)
                    {
                        return UnitOfMeasurement.UOMUnknown;
                    }
                    shared = unit != UnitOfMeasurement.UOMUnknown ? unit : shared;
                }
                return shared;
            }
            internal set { mUOM = value; }
        }

        private IQuantity Of(ITakeoffEntity entity)
        {
            return mIndex == 1 ? entity.Quantity1 : entity.Quantity2;
        }

        /// <summary>The formula in use.</summary>
        public string Formula
        {
            get { return IsOverridden ? OverrideFormula : DefaultFormula; }
        }

        /// <summary>Whether the user gave a formula.</summary>
        public bool IsOverridden
        {
            get { return OverrideFormula != null; }
        }

        /// <summary>The override when there is one, else the original value.</summary>
        public double Value
        {
            get { return IsOverridden ? OverrideValue : OriginalValue; }
        }

        /// <summary>
        /// The default formula computed (objects, components), or the sum of the children's quantities in the unit
        /// (others can't be added).
        /// </summary>
        public double OriginalValue
        {
            get
            {
                if (mOwner is TakeoffObject || mOwner is TakeoffComponent)
                {
                    return mOwner.Calculate(DefaultFormula);
                }
                double sum = 0;
                UnitOfMeasurement unit = UOM;
                foreach (ITakeoffEntity child in mOwner.Children)
                {
                    IQuantity quantity = Of(child);
                    if (quantity != null && !double.IsNaN(quantity.Value) && quantity.UOM == unit)
                    {
                        sum += quantity.Value;
                    }
                }
                return sum;
            }
        }

        /// <summary>The override formula computed; 0 when there is none.</summary>
        public double OverrideValue
        {
            get { return IsOverridden ? mOwner.Calculate(OverrideFormula) : 0; }
        }

        /// <summary>The abbreviation of the unit.</summary>
        public string UomAbbreviation
        {
            get { return UOMStringConverter.ConvertUOMToString(UOM, UnitType, Quantifier.None); }
        }

        /// <summary>What the unit measures.</summary>
        public UnitType UnitType
        {
            get
            {
                UnitType type;
                UOMStringConverter.ConvertStringToUOM(UOMStringConverter.ConvertUOMToString(UOM, UnitType.Unknown, Quantifier.None), out type);
                return type;
            }
        }
    }

    /// <summary>
    /// A cost of an item: its unit cost times one of the item's quantities, unless the user gave the cost.
    /// </summary>
    public class Cost : ICost
    {
        private double? mOverride;

        internal Cost(TakeoffItem owner)
        {
            Owner = owner;
            QuantityType = TakeoffQuantityType.None;
        }

        /// <summary>The item that the cost belongs to.</summary>
        public TakeoffItem Owner { get; private set; }

        /// <summary>The cost of one unit.</summary>
        public double UnitCost { get; set; }

        /// <summary>The quantity that the unit cost applies to.</summary>
        public TakeoffQuantityType QuantityType { get; set; }

        /// <summary>The override when there is one, else the computed cost.</summary>
        public double Value
        {
            get { return IsOverridden ? OverrideValue : OriginalValue; }
        }

        /// <summary>The unit cost times the quantity; 0 without a quantity.</summary>
        public double OriginalValue
        {
            get { return UnitCost * Owner.QuantityValue(QuantityType); }
        }

        /// <summary>The cost given by the user; 0 when there is none.</summary>
        public double OverrideValue
        {
            get { return mOverride ?? 0; }
            set { mOverride = value; }
        }

        /// <summary>Whether the user gave the cost.</summary>
        public bool IsOverridden
        {
            get { return mOverride.HasValue; }
        }

        /// <summary>Drops the cost given by the user.</summary>
        public void ClearOverrideValue()
        {
            mOverride = null;
        }

        /// <summary>A copy of the cost, for the same item.</summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// The time of an item: its unit time times one of the item's quantities, unless the user gave the time.
    /// </summary>
    public class Time : Cost, ITime
    {
        internal Time(TakeoffItem owner) : base(owner)
        {
            UOM = UnitOfMeasurement.HourH;
        }

        /// <summary>The time for one unit.</summary>
        public double UnitTime
        {
            get { return UnitCost; }
            set { UnitCost = value; }
        }

        /// <summary>The unit of time.</summary>
        public UnitOfMeasurement UOM { get; set; }

        /// <summary>The abbreviation of the unit.</summary>
        public string UomAbbreviation
        {
            get { return UOMStringConverter.ConvertUOMToString(UOM, UnitType.Time, Quantifier.None); }
        }

        /// <summary>Sets the unit from its abbreviation; an unknown text leaves it as it is.</summary>
        public void UpdateUOM(string uom)
        {
            UnitType type;
            UnitOfMeasurement unit = UOMStringConverter.ConvertStringToUOM(uom, out type);
            if (type == UnitType.Time)
            {
                UOM = unit;
            }
        }
    }

    /// <summary>Reads the numbers of drawing properties, which are written with a dot.</summary>
    internal static class NativeNumber
    {
        internal static double Parse(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
        }
    }
}
