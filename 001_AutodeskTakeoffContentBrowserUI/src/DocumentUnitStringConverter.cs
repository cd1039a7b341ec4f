using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.ContentBrowser.UI
{
    /// <summary>
    /// Util class that provide method to convert unit to string value.
    /// </summary>
    internal class DocumentUnitStringConverter
    {
        private DocumentUnitStringConverter()
        {
        }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <param name="uom">The uom.</param>
        /// <returns></returns>
        public static string ConvertToString(UnitOfMeasurement uom)
        {
            return GetUnitString(uom);
        }

        /// <summary>
        /// Gets the unit string.
        /// </summary>
        /// <param name="units">The units.</param>
        /// <returns></returns>
        private static string GetUnitString(UnitOfMeasurement units)
        {
            string retVal = string.Empty;
            switch (units)
            {
                case UnitOfMeasurement.Centimeters:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_CENTIMETERS;
                    break;
                case UnitOfMeasurement.Feet:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_FEET;
                    break;
                case UnitOfMeasurement.FeetAndInches:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_FEETANDINCHES;
                    break;
                case UnitOfMeasurement.Inches:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_INCHES;
                    break;
                case UnitOfMeasurement.Kilometers:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_KILOMETERS;
                    break;
                // The enum member is spelled Metes and maps to the meters text.
                case UnitOfMeasurement.Metes:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_METERS;
                    break;
                case UnitOfMeasurement.Miles:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_MILES;
                    break;
                case UnitOfMeasurement.Millimeters:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_MILLIMETERS;
                    break;
                case UnitOfMeasurement.Points:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_POINTS;
                    break;
                case UnitOfMeasurement.Twips:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_TWIPS;
                    break;
                case UnitOfMeasurement.Unknown:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_UNKNOWN;
                    break;
                case UnitOfMeasurement.Yards:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_YARDS;
                    break;
                // Any unit not listed, including values added to the enum later, shows the same
                // text as Unknown rather than failing.
                default:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_UNKNOWN;
                    break;
            }
            return retVal;
        }
    }
}
