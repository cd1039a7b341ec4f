using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter;
using Autodesk.Takeoff.Utilities.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Autodesk.Takeoff.Tests.TakeoffList
{
    /// <summary>
    /// The jobs of the takeoff list palette, each driven as the user drives it: through the palette's own
    /// handlers, buttons and menus, on the palette shown over a project built through the core.
    /// </summary>
    public class TakeoffListPaletteTests
    {
        /// <summary>
        /// Every test starts from a fresh fixture, since xunit creates a new instance per test.
        /// </summary>
        private readonly PaletteFixture f = new PaletteFixture();

        private ContextMenu FilterMenu
        {
            // Private members are looked up by name string, so renaming one fails the tests only
            // when they run.
            get { return PaletteFixture.Field<ContextMenu>(f.Palette, "mFilterContextMenu"); }
        }

        private ToolStripItem Option(string text)
        {
            PaletteFixture.Call(f.Palette, "mToolStrip_OptionsClicked", null, EventArgs.Empty);
            return PaletteFixture.Field<TakeoffToolStrip>(f.Palette, "mToolStrip").Options[text];
        }

        private IList<ITakeoffEntity> Selected
        {
            get { return f.Instance.TakeoffCore.SelectionSet.SelectedEntity; }
        }

        [Fact]
        public void ShowsTheTreeWithItsColumnsAndObjectCounts()
        {
            List<string> captions = new List<string>();
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn column in f.Tree.Columns)
            {
                captions.Add(column.Caption);
            }
            Assert.Equal(new[] { "WBS", "Description", "Type", "Length", "Area", "Volume", "Height", "Thickness", "Assigned", "Last Modified", "Remarks" }, captions);
            Assert.Equal(new ITakeoffEntity[] { f.Sitework, f.Electrical }, f.TopEntities());
            // The count is the objects below: three under Curb plus one under Paving gives 4.
            Assert.Equal("Sitework (4)", f.Text(f.Sitework, "Description"));
            // Rows below a collapsed group have no node until it is expanded.
            Assert.Null(f.Node(f.Curb));

            f.Expand(f.Sitework);

            Assert.Equal("Curb (3)", f.Text(f.Curb, "Description"));
            Assert.Equal("Linear", f.Text(f.Curb, "Type"));
            Assert.Equal("2", f.Text(f.Paving, "WBS"));
            Assert.True(f.Node(f.Curb).HasChildren);
        }

        [Fact]
        public void FiltersByTheMainOptionalAndCustomFilters()
        {
            // Menu item 2 is the undefined-only filter. Item 0 clears the main filter, item 4
            // toggles the optional one, and item 8 opens the custom filter dialog.
            FilterMenu.MenuItems[2].PerformClick();
            Assert.Equal(new ITakeoffEntity[] { f.Electrical }, f.TopEntities());
            Assert.Equal("View Undefined", PaletteFixture.Field<ComboBoxEdit>(f.Palette, "mFilterComboBox").Text);

            FilterMenu.MenuItems[0].PerformClick();
            FilterMenu.MenuItems[4].PerformClick();
            f.Expand(f.Sitework);
            Assert.Equal(new ITakeoffEntity[] { f.Sitework }, f.TopEntities());
            Assert.Null(f.Node(f.Curb));
            Assert.NotNull(f.Node(f.Paving));

            FilterMenu.MenuItems[4].PerformClick();
            // The flag is cleared first, so the final check shows that adding a custom filter
            // marks the project dirty.
            f.Instance.Project.IsDirty = false;
            // The answer is set up before the click that opens the dialog.
            PaletteFixture.Answer<CustomFilterDlg>(dlg =>
            {
                PaletteFixture.Field<TextBox>(dlg, "mTextBoxAllWords").Text = "wall";
                PaletteFixture.Field<Button>(dlg, "mButtonFilter").PerformClick();
            });
            FilterMenu.MenuItems[8].PerformClick();

            Assert.Equal("wall", FilterMenu.MenuItems[10].Text);
            Assert.Equal(new ITakeoffEntity[] { f.Electrical }, f.TopEntities());
            Assert.True(f.Instance.Project.IsDirty);
        }

        [Fact]
        public void CreatesGroupsAndItemsAndDeletesByButtonAndKey()
        {
            f.Click(f.Sitework, "Description", MouseButtons.Left);
            PaletteFixture.Call(f.Palette, "mNewGroupButton_Click", null, EventArgs.Empty);
            // The new row opens an in-place editor; closing it keeps the default name.
            f.Tree.CloseEditor();
            ITakeoffEntity group = f.Sitework.Children[2];
            Assert.Equal("New Group", group.Name);
            // The new group is appended after Curb (1) and Paving (2), so it gets WBS 3.
            Assert.Equal("3", group.WBS);
            Assert.True(f.Node(group).Selected);

            PaletteFixture.Call(f.Palette, "mNewItemButton_Click", null, EventArgs.Empty);
            f.Tree.CloseEditor();
            ITakeoffEntity item = group.Children[0];
            Assert.IsAssignableFrom<ITakeoffItem>(item);
            Assert.Equal(new[] { item }, Selected);

            PaletteFixture.Call(f.Palette, "mDeleteEntityButton_Click", null, EventArgs.Empty);
            Assert.Equal(0, group.Count);
            Assert.Null(f.Node(item));

            f.Click(group, "Description", MouseButtons.Left);
            PaletteFixture.Call(f.Tree, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            Assert.Equal(2, f.Sitework.Count);
            Assert.Null(f.Node(group));
        }

        [Fact]
        public void RenamesInPlaceMovesOnWithTabAndRefusesATakenWbs()
        {
            f.Expand(f.Sitework);
            f.Click(f.Curb, "WBS", MouseButtons.Left);
            // Running the tick directly opens the editor without waiting out the slow double
            // click.
            PaletteFixture.Call(f.Tree, "mSlowDblClickTimer_Tick", null, EventArgs.Empty);
            TextEdit editor = (TextEdit)f.Tree.ActiveEditor;
            Assert.Equal("1", editor.Text);
            // WBS "2" belongs to Paving, so the edit is refused and Curb keeps "1".
            editor.Text = "2";
            f.Tree.CloseEditor();
            Assert.Equal("1", f.Curb.WBS);
            Assert.Equal("1", f.Text(f.Curb, "WBS"));

            PaletteFixture.Call(f.Tree, "mSlowDblClickTimer_Tick", null, EventArgs.Empty);
            editor = (TextEdit)f.Tree.ActiveEditor;
            editor.Text = "7";
            System.Threading.Thread.Sleep(SystemInformation.DoubleClickTime + 100);

            // Tab as the message loop takes a quick press: the window's dialog keys first (Tab moves to the next control
            // unless the control takes it), then the key down and the key up, both in the editor.
            Message tab = Message.Create(editor.Handle, 0x100, (IntPtr)Keys.Tab, IntPtr.Zero);
            if (editor.PreProcessControlMessage(ref tab) != PreProcessControlState.MessageProcessed)
            {
                PaletteFixture.Call(editor, "OnKeyDown", new KeyEventArgs(Keys.Tab));
                PaletteFixture.Call(editor, "OnKeyUp", new KeyEventArgs(Keys.Tab));
            }
            // Tab commits the edit, moves to Description and starts the timer rather than opening
            // the next editor at once.
            Assert.Equal("7", f.Curb.WBS);
            Assert.Equal("Description", f.Tree.FocusedColumn.Name);
            Assert.True(PaletteFixture.Field<Timer>(f.Tree, "mSlowDblClickTimer").Enabled, "the next cell's editor is not on its way");
            PaletteFixture.Call(f.Tree, "mSlowDblClickTimer_Tick", null, EventArgs.Empty);
            Assert.Equal("Curb", ((TextEdit)f.Tree.ActiveEditor).Text);
            ((TextEdit)f.Tree.ActiveEditor).Text = "Kerb";
            f.Tree.CloseEditor();
            Assert.Equal("Kerb", f.Curb.Name);
            Assert.Equal("Kerb (3)", f.Text(f.Curb, "Description"));

            f.Tree.FocusedColumn = f.Tree.Columns["Remarks"];
            PaletteFixture.Call(f.Tree, "mSlowDblClickTimer_Tick", null, EventArgs.Empty);
            ((TextEdit)f.Tree.ActiveEditor).Text = "west side";
            f.Tree.CloseEditor();
            Assert.Equal("west side", f.Curb.Remarks);
            Assert.Equal("west side", f.Text(f.Curb, "Remarks"));
        }

        [Fact]
        public void ChangesTheItemTypeInItsCombo()
        {
            f.Expand(f.Electrical);
            f.Click(f.Walls, "Description", MouseButtons.Left);
            f.Click(f.Walls, "Type", MouseButtons.Left);
            ComboBoxEdit combo = (ComboBoxEdit)f.Tree.ActiveEditor;
            ToolStripDropDown list = PaletteFixture.Field<ToolStripDropDown>(combo, "mPopup");
            // Entry 3 of the drop-down is Volume, as the assertions below show. DoEvents runs the
            // queued messages before the checks.
            PaletteFixture.Call(list, "OnItemClicked", new ToolStripItemClickedEventArgs(list.Items[3]));
            list.Close(ToolStripDropDownCloseReason.ItemClicked);
            Application.DoEvents();

            // Changing the type replaces the item, so it is read again from its parent. Undo puts
            // back the very same instance.
            ITakeoffItem walls = (ITakeoffItem)f.Electrical.Children[0];
            Assert.IsAssignableFrom<IVolumeTakeoffItem>(walls);
            Assert.IsAssignableFrom<IVolumeTakeoffObject>(walls.Children[1]);
            Assert.Equal("Volume", f.Text(walls, "Type"));
            Assert.Equal(new ITakeoffEntity[] { walls }, Selected);

            f.Instance.Core.Commands.Undo();
            Assert.Same(f.Walls, f.Electrical.Children[0]);
            Assert.Equal("Undefined", f.Text(f.Walls, "Type"));
        }

        [Fact]
        public void ShowsHidesLocksAndUnlocksRowsAndAllRows()
        {
            f.Expand(f.Sitework);
            Rectangle row = f.Tree.ViewInfo.RowsInfo[f.Node(f.Curb)][f.Tree.Columns["WBS"]].Bounds;
            // The row indicator holds a show box in its left half and a lock box in its right
            // half. Each click hits the middle of a box 2 pixels in: with an IndicatorWidth of 40,
            // box is 16, show is at x = 10 and lock at x = 30.
            int box = f.Tree.IndicatorWidth / 2 - 4;
            MouseEventArgs show = new MouseEventArgs(MouseButtons.Left, 1, 2 + box / 2, row.Y + 2 + box / 2, 0);
            MouseEventArgs lockBox = new MouseEventArgs(MouseButtons.Left, 1, f.Tree.IndicatorWidth / 2 + 2 + box / 2, row.Y + 2 + box / 2, 0);

            PaletteFixture.Call(f.Tree, "OnMouseClick", show);
            // Hiding a row hides its objects too.
            Assert.False(f.Curb.Visible);
            Assert.False(f.Curb.Children[0].Visible);
            Assert.False(f.Node(f.Curb).Show);
            PaletteFixture.Call(f.Tree, "OnMouseClick", show);
            Assert.True(f.Curb.Visible);

            PaletteFixture.Call(f.Tree, "OnMouseClick", lockBox);
            Assert.True(f.Curb.Locked);
            Assert.True(f.Node(f.Curb).Locked);

            MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
            PaletteFixture.Call(f.Tree, "mAllVisiblePicBox_MouseDown", null, press);
            Assert.False(f.Walls.Children[1].Visible);
            Assert.False(f.Node(f.Electrical).Show);
            // The second press shows everything again. In the same way, the second lock press
            // unlocks everything, including Curb, which was locked on its own.
            PaletteFixture.Call(f.Tree, "mAllVisiblePicBox_MouseDown", null, press);
            Assert.True(f.Walls.Children[1].Visible);

            PaletteFixture.Call(f.Tree, "mAllLockedPicBox_MouseDown", null, press);
            Assert.True(f.Paving.Locked);
            PaletteFixture.Call(f.Tree, "mAllLockedPicBox_MouseDown", null, press);
            Assert.False(f.Paving.Locked);
            Assert.False(f.Curb.Locked);
        }

        [Fact]
        public void MovesRowsByDragAndDrop()
        {
            f.Expand(f.Sitework);
            DragEventArgs e = f.Drag(f.Paving, f.Electrical);
            Assert.Equal(DragDropEffects.All, e.Effect);
            PaletteFixture.Call(f.Tree, "OnDragDrop", e);

            Assert.Same(f.Electrical, f.Paving.Parent);
            // Paving takes its one object along: Sitework drops from 4 to 3.
            Assert.Equal("Electrical (3)", f.Text(f.Electrical, "Description"));
            Assert.Equal("Sitework (3)", f.Text(f.Sitework, "Description"));
        }

        [Fact]
        public void RunsTheCommandsOfTheOptionsMenuAndBothContextMenus()
        {
            f.Expand(f.Sitework);
            f.Click(f.Curb, "Description", MouseButtons.Left);
            ToolStripItem selectAll = Option("Select All Instances");
            Assert.True(selectAll.Enabled);
            selectAll.PerformClick();
            Assert.Equal(f.Curb.Children, Selected);

            f.Click(f.Paving, "Description", MouseButtons.Right);
            TakeoffContextMenuStrip rowMenu = (TakeoffContextMenuStrip)f.Tree.ContextMenuStrip;
            // Enabled states are set while the menu opens, so they are read after OnOpening.
            PaletteFixture.Call(rowMenu, "OnOpening", new CancelEventArgs());
            Assert.False(rowMenu.Items["Merge"].Enabled);
            rowMenu.Items["Duplicate"].PerformClick();
            Assert.Equal("Paving 2", f.Sitework.Children[2].Name);

            Point header = f.Tree.ViewInfo.ColumnsInfo[f.Tree.Columns["Area"]].Bounds.Location + new Size(5, 5);
            Cursor.Position = f.Tree.PointToScreen(header);
            // A right click on a column header swaps in the column menu.
            PaletteFixture.Call(f.Tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, header.X, header.Y, 0));
            TakeoffContextMenuStrip columnMenu = (TakeoffContextMenuStrip)f.Tree.ContextMenuStrip;
            PaletteFixture.Call(columnMenu, "OnOpening", new CancelEventArgs());
            // Description cannot be hidden.
            Assert.False(columnMenu.Items["Description"].Enabled);
            Assert.True(((ToolStripMenuItem)columnMenu.Items["Area"]).Checked);
            columnMenu.Items["Area"].PerformClick();
            Assert.False(f.Tree.Columns["Area"].Visible);
        }

        [Fact]
        public void SortsAndSetsTheDisplayOptions()
        {
            // The flag is cleared so that the check after sorting shows the sort marks the project
            // dirty.
            f.Instance.Project.IsDirty = false;
            Point header = f.Tree.ViewInfo.ColumnsInfo[f.Tree.Columns["Description"]].Bounds.Location + new Size(5, 5);
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, header.X, header.Y, 0);
            PaletteFixture.Call(f.Tree, "OnMouseDown", click);
            PaletteFixture.Call(f.Tree, "OnMouseClick", click);
            PaletteFixture.Call(f.Tree, "OnMouseUp", click);
            Assert.Equal(new ITakeoffEntity[] { f.Electrical, f.Sitework }, f.TopEntities());
            Assert.True(f.Instance.Project.IsDirty);

            PaletteFixture.Answer<DisplayOptionsDlg>(dlg =>
            {
                dlg.RowSize = RowSize.Large;
                dlg.DialogResult = DialogResult.OK;
            });
            PaletteFixture.Call(f.Palette, "ToolStripDisplayOptionsClick", null, EventArgs.Empty);
            Assert.Equal("Large", f.Instance.TakeoffSettings.TLPDisplayOptionsFontSize);
            Assert.Same(f.Instance.TakeoffSettings.LargeFont, f.Tree.Font);
            // The indicator gets twice the row height plus 2, room for both boxes; a row height of
            // 20 gives 42.
            Assert.Equal(f.Tree.RowHeight * 2 + 2, f.Tree.IndicatorWidth);
            // This puts the stored font size back to Medium after the change.
            f.Instance.Settings.TLPDisplayOptionsFontSize = "Medium";
        }

        [Fact]
        public void SavesItsStateToTheProjectSettingsAndReadsItBack()
        {
            f.Tree.Columns["Description"].SortOrder = SortOrder.Descending;
            PaletteFixture.Call(f.Palette, "ToolStripShowObjectsClick", null, EventArgs.Empty);
            f.Tree.Columns["Remarks"].Width = 140;
            PaletteFixture.Answer<CustomFilterDlg>(dlg =>
            {
                PaletteFixture.Field<TextBox>(dlg, "mTextBoxAllWords").Text = "curb";
                PaletteFixture.Field<Button>(dlg, "mButtonFilter").PerformClick();
            });
            FilterMenu.MenuItems[8].PerformClick();

            Assert.True(f.Instance.SaveProject(null, false));
            TakeoffProjectSettings settings = f.Instance.Project.ProjectSettings;
            // The defaults differ from the expected values, so a setting that is not found fails
            // the assertions.
            double sortColumn = -1, sortOrder = -1, filter = -1;
            bool showObjects = true;
            settings.GetProjectSetting("TLPSortColumn", ref sortColumn);
            settings.GetProjectSetting("TLPSortDirection", ref sortOrder);
            settings.GetProjectSetting("LastFilterRecorder", ref filter);
            settings.GetProjectSetting("ShowInstance", ref showObjects);
            // Column 1 is Description, second after WBS. The sort direction is stored as the int
            // of SortOrder. Filter 10 is the menu position the custom filter takes, as
            // MenuItems[10] in the filter test shows.
            Assert.Equal(new double[] { 1, (int)SortOrder.Descending, 10 }, new[] { sortColumn, sortOrder, filter });
            Assert.False(showObjects);
            Assert.Equal(140, settings.TLPColumnInfoList.Find(c => c.Name == "Remarks").Width);
            Assert.Equal("curb", settings.CustomFilterList[0].Words);

            // Everything is moved away from the saved state, so the checks after the reload can
            // only pass if the settings are read back.
            f.Tree.Columns["WBS"].SortOrder = SortOrder.Ascending;
            PaletteFixture.Call(f.Palette, "ToolStripShowObjectsClick", null, EventArgs.Empty);
            f.Tree.Columns["Remarks"].Width = 80;
            FilterMenu.MenuItems[0].PerformClick();

            // Replacing the data makes the palette read its state from the project settings again.
            PaletteFixture.Call(f.Palette, "mTakeoffEventManager_OnDataReplace", null, new DataReplaceEventArgs(f.Processor.RootEntity));

            Assert.Equal(f.Tree.Columns["Description"], f.Tree.GetSortColumn(f.Tree.SortedColumnCount - 1));
            Assert.Equal(SortOrder.Descending, f.Tree.Columns["Description"].SortOrder);
            Assert.Equal(140, f.Tree.Columns["Remarks"].Width);
            Assert.False(f.Palette.ShowObject);
            Assert.Equal("curb", PaletteFixture.Field<ComboBoxEdit>(f.Palette, "mFilterComboBox").Text);
            Assert.Equal(new ITakeoffEntity[] { f.Sitework }, f.TopEntities());
        }

        [Fact]
        public void SelectsBothWaysWithTheSelectionSet()
        {
            f.Expand(f.Sitework);
            f.Click(f.Curb, "Description", MouseButtons.Left);
            Assert.Equal(new ITakeoffEntity[] { f.Curb }, Selected);

            f.Instance.TakeoffCore.SelectionSet.Select(new ITakeoffEntity[] { f.Paving, f.Electrical });
            // A selection made in the core replaces the tree's selection.
            Assert.False(f.Node(f.Curb).Selected);
            Assert.True(f.Node(f.Paving).Selected);
            Assert.True(f.Node(f.Electrical).Selected);
        }

        [Fact]
        public void LocatesObjects()
        {
            // With only undefined items shown and objects hidden, locating must switch to View
            // All, show objects and expand Curb.
            FilterMenu.MenuItems[2].PerformClick();
            PaletteFixture.Call(f.Palette, "ToolStripShowObjectsClick", null, EventArgs.Empty);
            ITakeoffEntity curb2 = f.Curb.Children[1];

            f.Processor.LocateObjects(new[] { curb2 });

            Assert.True(f.Palette.ShowObject);
            Assert.Equal("View All", PaletteFixture.Field<ComboBoxEdit>(f.Palette, "mFilterComboBox").Text);
            Assert.True(f.Node(f.Curb).Expanded);
            // A visible index of 0 or more means the row is on view, not merely built.
            Assert.True(f.Tree.GetVisibleIndexByNode(f.Node(curb2)) >= 0);
        }

        [Fact]
        public void ShowsTheQuantityTooltip()
        {
            f.Expand(f.Sitework);
            // The hover handler gets no point, so the cursor is put over the Curb cell first.
            Cursor.Position = f.Tree.PointToScreen(f.Cell(f.Curb, "Description"));
            PaletteFixture.Call(f.Tree, "PaletteTreeList_MouseHover", f.Tree, EventArgs.Empty);

            object toolTip = PaletteFixture.Field<object>(f.Tree, "mQuantityToolTip");
            Assert.NotNull(toolTip.GetType().GetProperty("ShownObject").GetValue(toolTip, null));
            NameValueCollection tip = (NameValueCollection)PaletteFixture.Call(f.Tree, "GetItemTipMap", f.Curb);
            Assert.Equal("Linear", tip["Type"]);
            Assert.Equal("3", tip["Objects"]);
            Assert.Equal("60.000 ft", tip["Length"]);
            Assert.Equal("120.000 ft2", ((NameValueCollection)PaletteFixture.Call(f.Tree, "GetItemTipMap", f.Paving))["Area"]);
        }
    }
}
