using Autodesk.Takeoff.Common;

namespace Autodesk.Takeoff.Workbook
{
    /// <summary>
    /// Workbook tree list type
    /// </summary>
    public enum TreeListType
    {
        /// <summary>
        /// Summary sheet view
        /// </summary>
        SummarySheet,
        /// <summary>
        /// Summary list view
        /// </summary>
        SummaryView,
        /// <summary>
        /// Detail view
        /// </summary>
        DetailView
    }
}
