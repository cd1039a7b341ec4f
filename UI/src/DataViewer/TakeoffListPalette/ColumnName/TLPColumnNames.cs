/*
 * Gathers the takeoff list palette's predefined column names as compile-time string constants,
 * each one spelled exactly like its member name.
 */
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.ColumnName
{
    /// <summary>
    /// Predefined column names
    /// </summary>
    internal static class TLPColumnNames
    {
        public const string WBS = "WBS";
        public const string Description = "Description";
        public const string Type = "Type";
        public const string Assigned = "Assigned";
        public const string Length = "Length";
        public const string Area = "Area";
        public const string Volume = "Volume";
        public const string Height = "Height";
        public const string Thickness = "Thickness";
        /// <summary>
        /// Spelled as one word with no space between its parts, the same as the member name.
        /// </summary>
        public const string LastModified = "LastModified";
        public const string Remarks = "Remarks";
    }
}
