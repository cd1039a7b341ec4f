using System;
using System.Globalization;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>When an entity was changed last; shown in the local time of the user.</summary>
    public class LastModifiedTime
    {
        /// <summary>Creates the time.</summary>
        public LastModifiedTime(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        /// <summary>The time.</summary>
        public DateTime DateTime { get; private set; }

        /// <summary>Below zero if the first time is earlier, zero if they are equal, above zero otherwise; null is earliest.</summary>
        public static int Compare(LastModifiedTime first, LastModifiedTime second)
        {
            if (first == null || second == null)
            {
                return first == null ? (second == null ? 0 : -1) : 1;
            }
            return DateTime.Compare(first.DateTime, second.DateTime);
        }

        /// <summary>The date and time in the short formats of the current culture.</summary>
        public override string ToString()
        {
            return DateTime.ToString("g", CultureInfo.CurrentCulture);
        }
    }

    /// <summary>A dimension of an object and the drawing property it is read from.</summary>
    public class MapInfo
    {
        /// <summary>The dimension: Length, Area, Volume, Height or Thickness.</summary>
        public string DimensionName { get; set; }
        /// <summary>The name of the drawing property.</summary>
        public string MappingPropertyName { get; set; }
    }
}
