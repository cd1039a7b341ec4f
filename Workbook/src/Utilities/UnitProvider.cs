using System;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Core.Utilities;

namespace Autodesk.Takeoff.Workbook.Utilities
{
    /// <summary>
    /// Manage units and it's format.
    /// </summary>
    public class UnitProvider
    {
        /// <summary>
        /// Get possible units with out label for given type.
        /// </summary>
        /// <returns>if the UOM system returns null, this returns an empty string array.</returns>
        public static string[] GetUnits(UnitType type)
        {
            // A null active project falls through to Imperial, as does any project not flagged
            // metric.
            if (CommonInterfacesProvider.Instance.ActiveProject != null && CommonInterfacesProvider.Instance.ActiveProject.IsMetric)
            {
                return ProjectUOMManager.GetUnit(UnitSystem.Metric, type);
            }
            else
            {
                return ProjectUOMManager.GetUnit(UnitSystem.Imperial, type);
            }
        }

        /// <summary>
        /// Reads the default from the takeoff instance rather than the active project, so it does
        /// not follow the Metric or Imperial switch the other methods use.
        /// </summary>
        public static string GetDefaultUnit(UnitType type)
        {
            UnitOfMeasurement defaultUOM = Core.Utilities.ProjectUOMManager.GetDefaultUOM(CommonInterfacesProvider.Instance.TakeoffInstance, type);
            return UOMStringConverter.ConvertUOMToString(defaultUOM, type, Quantifier.None);
        }


        /// <summary>
        /// for the given collection of types, return all possible unit strings, removing duplicates
        /// </summary>
        /// <param name="types">the types to look up units for</param>
        /// <returns>an array of all possible uom strings</returns>
        public static string[] GetUnits(UnitType[] types)
        {
            // Same Metric or Imperial choice as the single-type overload; duplicate removal is
            // left to ProjectUOMManager.
            if (CommonInterfacesProvider.Instance.ActiveProject != null && CommonInterfacesProvider.Instance.ActiveProject.IsMetric)
            {
                return ProjectUOMManager.GetUnit(UnitSystem.Metric, types);
            }
            else
            {
                return ProjectUOMManager.GetUnit(UnitSystem.Imperial, types);
            }
        }

        /// <summary>
        /// Get all possible units.
        /// </summary>
        public static string[] GetAllUnits()
        {
            if (CommonInterfacesProvider.Instance.ActiveProject != null && CommonInterfacesProvider.Instance.ActiveProject.IsMetric)
            {
                return ProjectUOMManager.GetAllUnits(UnitSystem.Metric);
            }
            else
            {
                return ProjectUOMManager.GetAllUnits(UnitSystem.Imperial);
            }
        }

        /// <summary>
        /// Get Max Length unit.
        /// </summary>
        public static string GetMaxUnit()
        {
            // Starts empty, so an empty unit list returns an empty string.
            string maxunit = String.Empty;
            foreach (string unit in UnitProvider.GetAllUnits())
            {
                // Strict less-than keeps the first unit of a tied length, e.g. "ft" is kept over a
                // later "yd".
                if (maxunit.Length < unit.Length)
                {
                    maxunit = unit;
                }
            }

            return maxunit;
        }
    }
}
