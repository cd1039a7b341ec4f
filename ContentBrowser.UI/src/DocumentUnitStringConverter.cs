/*
 * Turns a unit-of-measurement value into its localized display name taken from the content
 * browser's resource strings. The public static method passes the value to a private switch that
 * picks one resource string per unit. The class holds no state and cannot be instantiated.
 */
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.ContentBrowser.UI
{
    /// <summary>
    /// Util class that provide method to convert unit to string value.
    /// </summary>
    internal class DocumentUnitStringConverter
    {
        /// <summary>
        /// The private constructor blocks instances, so callers use only the static method.
        /// </summary>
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
            // Just forwards to GetUnitString; all the unit matching lives there.
            return GetUnitString(uom);
        }

        /// <summary>
        /// Gets the unit string.
        /// </summary>
        /// <param name="units">The units.</param>
        /// <returns></returns>
        private static string GetUnitString(UnitOfMeasurement units)
        {
            // Every branch, the default included, assigns a resource string before the return, so
            // this empty starting value is never handed back.
            string retVal = string.Empty;
            switch (units)
            {
                // Each case reads a property of the generated resources class, so the text follows
                // the current UI culture at the moment of the call.
                case UnitOfMeasurement.CentimeterCM:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_CENTIMETERS;
                    break;
                case UnitOfMeasurement.FootFT:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_FEET;
                    break;
                // Feet-and-inches is its own unit with its own text, separate from feet and from
                // inches.
                case UnitOfMeasurement.FeetAndInches:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_FEETANDINCHES;
                    break;
                case UnitOfMeasurement.InchIN:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_INCHES;
                    break;
                case UnitOfMeasurement.Kilometers:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_KILOMETERS;
                    break;
                case UnitOfMeasurement.MeterM:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_METERS;
                    break;
                case UnitOfMeasurement.Miles:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_MILES;
                    break;
                case UnitOfMeasurement.MillimeterMM:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_MILLIMETERS;
                    break;
                case UnitOfMeasurement.Points:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_POINTS;
                    break;
                case UnitOfMeasurement.Twips:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_TWIPS;
                    break;
                // This explicit case and the default below return the same string, so a caller
                // cannot tell an explicit unknown unit from one that is not listed.
                case UnitOfMeasurement.UOMUnknown:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_UNKNOWN;
                    break;
                case UnitOfMeasurement.YardYD:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_YARDS;
                    break;
                // Any unit not listed, including values added to the enum later, shows the same
                // text as Unknown rather than failing.
                default:
                    retVal = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_UNKNOWN;
                    break;
            }
            // There is a single exit point, and it returns whichever string the switch chose.
            return retVal;
        }
    }
}
