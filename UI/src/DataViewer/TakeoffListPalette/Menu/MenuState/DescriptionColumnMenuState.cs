/*
 * Menu states for a column-visibility entry on a tree list. The base class is always visible and
 * enabled, and it shows checked when the named column exists and is visible. The description
 * column variant replaces this: its entry always shows checked but disabled.
 */
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    using Autodesk.Takeoff.UI.MenuState;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;

    internal abstract class AColumnMenuState : AMenuState
    {
        protected TreeList mTreeList; // We keep parent TreeList to have access to Columns (visibility, readonly etc...) Therefore it's an abstract class
        protected string mColumnName;

        internal AColumnMenuState(TreeList treeList, string columnName)
        {
            mColumnName = columnName;
            mTreeList = treeList;
        }

        protected override bool GetVisibleState()
        {
            return true;
        }

        protected override bool GetEnableState()
        {
            return true;
        }

        protected override bool GetCheckedState()
        {
            // A name that matches no column gives null here, and that is reported as unchecked
            // rather than failing.
            TreeListColumn col = mTreeList.Columns.ColumnByName(mColumnName);
            return (col != null ? col.Visible : false);
        }
    }

    internal class DescriptionColumnMenuState : AColumnMenuState
    {
        internal DescriptionColumnMenuState(TreeList treeList, string columnName) : base (treeList, columnName)
        {
        }

        protected override bool GetEnableState()
        {
            return false;
        }

        protected override bool GetCheckedState()
        {
            return true;
        }
    }
}
