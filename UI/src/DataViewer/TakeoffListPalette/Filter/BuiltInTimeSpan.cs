namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    /// <summary>
    /// General timespans used in last modified filter
    /// </summary>
    public enum BuiltInTimeSpan
    {
        /// <summary>
        /// Any time
        /// </summary>
        AnyTime,
        /// <summary>
        /// Last 24 hours
        /// </summary>
        Last24Hours,
        /// <summary>
        /// Last 36 hours
        /// </summary>
        Last36Hours,
        /// <summary>
        /// Last 48 hours
        /// </summary>
        Last48Hours,
        /// <summary>
        /// Last 7 days
        /// </summary>
        PastWeek
    }
}
