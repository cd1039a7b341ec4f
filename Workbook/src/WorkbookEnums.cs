using Autodesk.Takeoff.Common;
using DevExpress.XtraEditors;
using System.Linq;

namespace Autodesk.Takeoff.Workbook
{
    /// <summary>
    /// The source that triggered the workbook's focused node & column change event
    /// </summary>
    public enum SourceControl
    {
        /// <summary>
        /// TreeList node is the source
        /// </summary>
        TreeListCell,
        /// <summary>
        /// TreeList column is the source
        /// </summary>
        TreeListColumn,
        /// <summary>
        /// Formula bar is the source
        /// </summary>
        Formula,
        /// <summary>
        /// Selection summary bar is the source
        /// </summary>
        SelectionField,
        /// <summary>
        /// Workbook menu is the source
        /// </summary>
        WorkbookMenu,
        /// <summary>
        /// Tab Header is the source
        /// </summary>
        TabHeader
    }

    /// <summary>
    /// Filter requested for retrieving the sheet entities
    /// </summary>
    public enum WorkbookFilter
    {
        /// <summary>
        /// Retrieve entities from current sheet only
        /// </summary>
        Sheet,
        /// <summary>
        /// Retrieve entities from all project sheets
        /// </summary>
        Project
    }

    /// <summary>
    /// The state being used by workbook control
    /// </summary>
    public enum WorkbookState
    {
        /// <summary>
        /// Default state
        /// </summary>
        Regular,
        /// <summary>
        /// The formula bar is on edit state
        /// </summary>
        Editing
    }

    /// <summary>
    /// Navigation state
    /// </summary>
    public enum NavigationState
    {
        /// <summary>
        /// Home and End jump to the ends; Prev and Next step one position.
        /// </summary>
        Home, Prev, Next, End
    }
}

namespace Autodesk.Takeoff.Workbook.TreeList
{
    /// <summary>
    /// The style of tree list column for formatting purpose
    /// </summary>
    public enum ColumnStyle
    {
        /// <summary>
        /// Use regular style
        /// </summary>
        Regular,
        /// <summary>
        /// Use quantity style for quantity related column
        /// </summary>
        Quantity,
        /// <summary>
        /// Use dimension style for dimension related column
        /// </summary>
        Dimension,
        /// <summary>
        /// Use cost style for cost related column
        /// </summary>
        Cost,
        /// <summary>
        /// Use time style
        /// </summary>
        Time
    }

    /// <summary>
    /// The position of a tree list column
    /// </summary>
    public enum ColumnPosition
    {
        /// <summary>
        /// Regular column, no special position
        /// </summary>
        None,
        /// <summary>
        /// Left-most column in each group
        /// </summary>
        Left,
        /// <summary>
        /// Middle column in each group
        /// </summary>
        Middle,
        /// <summary>
        /// Right-most column in each group
        /// </summary>
        Right,
    }
}
