namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuBuilder
{
    using System;
    using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState;
    using Autodesk.Takeoff.Utilities.Controls;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;

    /// <summary>
    /// Builds the menu of the column headers: an item per column, checked while the column is shown, that shows
    /// or hides it. Description is always shown.
    /// </summary>
    internal class ColumnContextMenuBuilder : IContextMenuBuilder
    {
        private TreeList mTreeList;

        /// <summary>Creates the builder of the tree list's column menu.</summary>
        internal ColumnContextMenuBuilder(TreeList treeList)
        {
            mTreeList = treeList;
        }

        /// <summary>Builds the menu with an item per column, in the order the columns were added.</summary>
        public TakeoffContextMenuStrip BuildMenu()
        {
            TakeoffContextMenuStrip menu = new TakeoffContextMenuStrip();
            foreach (TreeListColumn column in mTreeList.Columns)
            {
                AColumnMenuState state = column.Name == "Description"
                    ? (AColumnMenuState)new DescriptionColumnMenuState(mTreeList, column.Name)
                    : new CommonColumnMenuState(mTreeList, column.Name);
                TakeoffContextMenuItem item = new TakeoffContextMenuItem(state, string.Empty, column.Caption);
                TreeListColumn shownColumn = column;
                item.Click += delegate(object sender, EventArgs e)
                {
                    shownColumn.Visible = !shownColumn.Visible;
                };
                menu.Items.Add(item);
            }
            return menu;
        }
    }
}
