using System;
using System.Globalization;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>Writes dates as the user reads them.</summary>
    public static class DateTimeUtility
    {
        /// <summary>The date in local time, written in the current culture.</summary>
        public static string TranslateDateToLocal(DateTime date)
        {
            return date.ToLocalTime().ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>A written date rewritten in the current culture; text that is no date stays as it is.</summary>
        public static string TranslateDateToLocal(string date)
        {
            DateTime parsed;
            return DateTime.TryParse(date, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed) ? parsed.ToString(CultureInfo.CurrentCulture) : date;
        }
    }
}
