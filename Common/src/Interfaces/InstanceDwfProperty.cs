using System;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A property of a drawing object (as read from the drawing), whose value the user may override.
    /// Two properties are equal when they have the same name.
    /// </summary>
    public class InstanceDwfProperty
    {
        private string mOverrideNativeValue;

        /// <summary>Creates a property with the value read from the drawing.</summary>
        public InstanceDwfProperty(string name, string nativeValue, string nativeDataType)
        {
            Name = name;
            OriginalNativeValue = nativeValue;
            NativeDataType = nativeDataType;
        }

        /// <summary>The name of the property.</summary>
        public string Name { get; private set; }

        /// <summary>The data type read from the drawing: a unit or what is measured.</summary>
        public string NativeDataType { get; private set; }

        /// <summary>The value read from the drawing.</summary>
        public string OriginalNativeValue { get; private set; }

        /// <summary>The value given by the user; null when there is none.</summary>
        public string OverrideNativeValue
        {
            get { return mOverrideNativeValue; }
            set { mOverrideNativeValue = value; }
        }

        /// <summary>Whether the user gave a value.</summary>
        public bool IsOverridden
        {
            get { return mOverrideNativeValue != null; }
        }

        /// <summary>The value in use.</summary>
        public string NativeValue
        {
            get { return IsOverridden ? mOverrideNativeValue : OriginalNativeValue; }
        }

        /// <summary>The unit of the value.</summary>
        public UnitOfMeasurement UOM
        {
            get
            {
                UnitType type;
                return UOMStringConverter.ConvertDWFStringToUOM(NativeDataType, out type);
            }
        }

        /// <summary>What the value measures.</summary>
        public UnitType UnitType
        {
            get
            {
                UnitType type;
                UOMStringConverter.ConvertDWFStringToUOM(NativeDataType, out type);
                return type;
            }
        }

        /// <summary>Properties are equal by name.</summary>
        public override bool Equals(object obj)
        {
            InstanceDwfProperty other = obj as InstanceDwfProperty;
            return other != null && string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The hash of the name.</summary>
        public override int GetHashCode()
        {
            return (Name ?? string.Empty).ToUpperInvariant().GetHashCode();
        }
    }
}
