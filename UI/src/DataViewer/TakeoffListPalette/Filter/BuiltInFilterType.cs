using System;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    /// <summary>
    /// Built-in filter data type
    /// </summary>
    [Flags]
    internal enum BuiltInFilterType
    {
        /// <summary>
        /// Built-in filter for viewall
        /// </summary>
        ViewAll = 1,
        /// <summary>
        /// Built-in filter for undefined objects
        /// </summary>
        ViewUndefined = 2,
        /// <summary>
        /// Built-in filter for items belongs to catalog
        /// </summary>
        ViewCatalog = 4,
        /// <summary>
        /// Built-in filter for items belongs to project
        /// </summary>
        ViewProject = 8,
        /// <summary>
        /// Built-in filter for assigned objects
        /// </summary>
        ViewAssignment = 16,
        /// <summary>
        /// Built-in filter for defined objects
        /// </summary>
        ViewDefined = 32
    }
}
