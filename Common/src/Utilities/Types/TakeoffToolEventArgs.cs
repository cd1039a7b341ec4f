using System;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Utilities.Types
{
    /// <summary>What a measuring tool measured: a length and its unit.</summary>
    public class TakeoffToolData
    {
        /// <summary>Creates the data.</summary>
        public TakeoffToolData(double measurement, UnitOfMeasurement unit)
        {
            Measurement = measurement;
            Unit = unit;
        }

        /// <summary>The length measured.</summary>
        public double Measurement { get; private set; }
        /// <summary>The unit of the length.</summary>
        public UnitOfMeasurement Unit { get; private set; }
    }

    /// <summary>Data of the events of a measuring tool.</summary>
    public class TakeoffToolEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public TakeoffToolEventArgs(TakeoffToolData data) { TakeoffToolData = data; }
        /// <summary>What the tool measured.</summary>
        public TakeoffToolData TakeoffToolData { get; private set; }
    }
}
