namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    using DevExpress.XtraTreeList;

    /// <summary>
    /// Common column menu state class.
    /// </summary>
    internal class CommonColumnMenuState : AColumnMenuState
    {
        /// <summary>
        /// Initializes a new instance of the CommonColumnMenuState class.
        /// </summary>
        /// <param name="treeList">Tree list.</param>
        /// <param name="mapColumnName">Name of the mapped column.</param>
        internal CommonColumnMenuState(TreeList treeList, string mapColumnName)
            : base(treeList, mapColumnName)
        {
        }
    }
}
