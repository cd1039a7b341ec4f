/*
 * Runs the workbook's user jobs end to end on the window the test fixture builds, then checks both
 * the grids and the takeoff model. WorkbookWindow supplies the project of two groups (Sitework
 * with Curb, Paving and Wall; Electrical with Conduit) and the click, edit and reveal helpers.
 * Private helpers here reach header, tab and palette controls through their private fields, by
 * reflection, and drive them through their protected handlers. Several helpers toggle state, such
 * as the column-header menu items and the tab and header drags, so the order of calls in a test
 * matters. The quantity and cost figures chain together: Curb 88, Paving 265.5, Wall 40 and
 * Conduit 42 give the group totals the tests check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Tests.FileMenu;
using Autodesk.Takeoff.Workbook;
using Autodesk.Takeoff.Workbook.Processor;
using Autodesk.Takeoff.Workbook.TreeList;
using Xunit;

namespace Autodesk.Takeoff.Tests.Workbook
{
    /// <summary>
    /// The workbook's jobs, each as the user does it on the workbook the window creates, over a project built
    /// through the core: what the grids show, and what the model holds afterwards.
    /// </summary>
    public class WorkbookJobTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test method, so each test gets its own window and
        /// project, closed by Dispose.
        /// </summary>
        private readonly WorkbookWindow mWindow = new WorkbookWindow();

        public void Dispose()
        {
            mWindow.Dispose();
        }

        private WorkbookControl Workbook
        {
            get { return mWindow.Workbook; }
        }

        private WorkbookTreeList Sheet
        {
            get { return mWindow.Sheet; }
        }

        [Fact]
        public void SheetAndGroupViewsAreFilledAndRowsExpandOnDemand()
        {
            Assert.Equal("Summary", Sheet.Name);
            Assert.Contains(Sheet, Workbook.SortedTreeList);
            WorkbookTreeList sitework = mWindow.View(mWindow.Sitework);
            Assert.NotNull(mWindow.View(mWindow.Electrical));
            // Two root rows, one for each group.
            Assert.Equal(2, Sheet.Nodes.Count);
            // 393.5 is Curb 88 plus Paving 265.5 plus Wall 40, the item values the other tests
            // show.
            Assert.Equal(393.5, WorkbookWindow.Cell(Sheet, mWindow.Sitework, (int)SummaryViewColumn.QuantityValue));
            Assert.Equal("ft", WorkbookWindow.Cell(Sheet, mWindow.Sitework, (int)SummaryViewColumn.QuantityUOM));

            // The items are built when their group is expanded, and the components when their item is.
            Assert.Null(WorkbookWindow.Row(Sheet, mWindow.Curb));
            Assert.True(WorkbookWindow.Row(Sheet, mWindow.Sitework).HasChildren);
            // Reveal builds and expands each row down to the wall's component, which also creates
            // its sibling Curb.
            mWindow.Reveal(Sheet, mWindow.WallLayer);
            Assert.Equal(88.0, WorkbookWindow.Cell(Sheet, mWindow.Curb, (int)SummaryViewColumn.QuantityValue));
            Assert.Equal("Wall 1", WorkbookWindow.Cell(Sheet, mWindow.WallLayer, (int)SummaryViewColumn.Name));
            // The curb's object row is still absent, because the curb itself has not been
            // expanded.
            Assert.Null(WorkbookWindow.Row(Sheet, WorkbookWindow.Object(mWindow.Curb)));

            // A group's view lists its items.
            Assert.Equal(3, sitework.Nodes.Count);
            Assert.Equal(265.5, WorkbookWindow.Cell(sitework, mWindow.Paving, (int)SummaryViewColumn.QuantityValue));
            // Conduit belongs to Electrical, so the Sitework view has no row for it.
            Assert.Null(WorkbookWindow.Row(sitework, mWindow.Conduit));
        }

        /// <summary>
        /// The detail tree's tag and its first root row are the item. That row has one child row
        /// for each child of the item.
        /// </summary>
        private void AssertDetailShows(ITakeoffItem item)
        {
            Assert.True(Workbook.DetailViewVisible);
            Assert.Same(item, mWindow.Detail.Tag);
            Assert.Same(item, mWindow.Detail.Nodes[0].Tag);
            Assert.Equal(item.Children.Count, mWindow.Detail.Nodes[0].Nodes.Count);
        }

        /// <summary>
        /// Both navigation helpers click header buttons found by their private field names.
        /// </summary>
        private void Prev()
        {
            WorkbookWindow.ClickControl(Workbook.Header, "preNavigationBtn");
        }

        private void Next()
        {
            WorkbookWindow.ClickControl(Workbook.Header, "nextNavigationBtn");
        }

        [Fact]
        public void AnItemOpensInTheDetailViewAndPrevLeavesIt()
        {
            WorkbookTreeList electrical = mWindow.View(mWindow.Electrical);
            Workbook.SelectedTreeList = electrical;

            // Double-clicking the description cell of a view row opens that item in the detail
            // view.
            mWindow.DoubleClick(electrical, 0, mWindow.Conduit);
            AssertDetailShows(mWindow.Conduit);
            Assert.Equal(2.5, WorkbookWindow.Cell(mWindow.Detail, mWindow.Conduit.Children[0], mWindow.Detail.Columns.ColumnByName("ObjectPropertyDiameterValueColumn").AbsoluteIndex));

            // Prev returns to the view the detail was opened from.
            Prev();
            Assert.Same(electrical, Workbook.SelectedTreeList);

            // The wall's row is built before the right-click, since sheet rows exist only once
            // revealed.
            mWindow.Reveal(Sheet, mWindow.Wall);
            Workbook.SelectedTreeList = Sheet;
            ContextMenuStrip menu = mWindow.RightClick(Sheet, 0, mWindow.Wall);
            WorkbookWindow.Item(menu.Items, "Open Item...").PerformClick();
            AssertDetailShows(mWindow.Wall);
            Assert.Equal(0.5, WorkbookWindow.Cell(mWindow.Detail, WorkbookWindow.Object(mWindow.Wall), DetailViewColumnDef.Thickness));
            Prev();

            mWindow.Click(Sheet, 0, mWindow.Curb);
            // Next reopens the detail view, now for the item focused last, which is Curb.
            Next();
            AssertDetailShows(mWindow.Curb);
            Prev();
            // Prev from the detail goes back to the sheet and hides the detail view.
            Assert.Same(Sheet, Workbook.SelectedTreeList);
            Assert.False(Workbook.DetailViewVisible);
        }

        /// <summary>
        /// Makes the sheet current, builds the item's row, then double-clicks its description cell.
        /// The detail view must then be visible.
        /// </summary>
        private void OpenInDetail(ITakeoffItem item)
        {
            Workbook.SelectedTreeList = Sheet;
            mWindow.Reveal(Sheet, item);
            mWindow.DoubleClick(Sheet, 0, item);
            Assert.True(Workbook.DetailViewVisible);
        }

        [Fact]
        public void DetailCellsAreEdited()
        {
            OpenInDetail(mWindow.Wall);
            WorkbookTreeList detail = mWindow.Detail;
            // The header-menu items toggle, so this shows two columns that start hidden.
            ShowColumns(detail, "Complexity", "Quantity1");
            ITakeoffObject wall = WorkbookWindow.Object(mWindow.Wall);

            mWindow.Edit(detail, DetailViewColumnDef.InstanceName, wall, "Wall north");
            Assert.Equal("Wall north", wall.Name);

            mWindow.Edit(detail, DetailViewColumnDef.Complexity, wall, "0");
            // A complexity of 0 is stored as 1.0, both in the model and in the cell.
            Assert.Equal(1.0, wall.Complexity);
            Assert.Equal(1.0, WorkbookWindow.Cell(detail, wall, DetailViewColumnDef.Complexity));
            mWindow.Edit(detail, DetailViewColumnDef.Complexity, wall, "1.5");
            Assert.Equal(1.5, wall.Complexity);

            // Typed length, thickness and width become the object's values. The thickness is
            // marked as overridden.
            mWindow.Edit(detail, DetailViewColumnDef.Length, wall, "45");
            mWindow.Edit(detail, DetailViewColumnDef.Thickness, wall, "0.75");
            mWindow.Edit(detail, DetailViewColumnDef.Width, wall, "3");
            Assert.Equal("Width", WorkbookWindow.Column(detail, DetailViewColumnDef.Width).Parent.Caption);
            Assert.Equal("Slope", WorkbookWindow.Column(detail, DetailViewColumnDef.Slope).Parent.Caption);
            Assert.Equal(3.0, wall.GetValue(TakeoffValueType.Width).Value);
            Assert.Equal(45.0, wall.GetValue(TakeoffValueType.Length).Value);
            Assert.True(wall.GetValue(TakeoffValueType.Thickness).IsOverridden);
            Assert.Equal(0.75, WorkbookWindow.Cell(detail, mWindow.Wall, DetailViewColumnDef.Thickness));
            // Quantity1 follows the new length of 45.
            Assert.Equal(45.0, WorkbookWindow.Cell(detail, mWindow.Wall, DetailViewColumnDef.Quantity1));

            mWindow.Edit(detail, DetailViewColumnDef.AreaUnit, mWindow.Wall, "yd2");
            Assert.Equal("yd2", mWindow.Wall.GetValue(TakeoffValueType.Area).UomAbbreviation);
            Assert.Equal("yd2", WorkbookWindow.Cell(detail, mWindow.Wall, DetailViewColumnDef.AreaUnit));
            // The area is shown in square yards: 120 ft² ÷ 9 = 13.333333 to six places.
            Assert.Equal(120 / 9.0, (double)WorkbookWindow.Cell(detail, mWindow.Wall, DetailViewColumnDef.Area), 6);

            // The drawing property of an object taken off from a model is overridden in its own column.
            OpenInDetail(mWindow.Conduit);
            ShowColumns(detail, "Prop.Diameter");
            int diameter = detail.Columns.ColumnByName("ObjectPropertyDiameterValueColumn").AbsoluteIndex;
            ITakeoffObject run = WorkbookWindow.Object(mWindow.Conduit);
            mWindow.Edit(detail, diameter, run, "3");
            // The edit is stored as the first drawing property's native text, "3".
            Assert.Equal("3", new List<InstanceDwfProperty>(run.GetAllObjectProperties())[0].NativeValue);
            Assert.Equal(3.0, WorkbookWindow.Cell(detail, run, diameter));
        }

        /// <summary>
        /// The header's formula text box, read from its private field.
        /// </summary>
        private Control FormulaBox
        {
            get { return WorkbookWindow.Field(Workbook.Header, "mFormulaTextBox"); }
        }

        [Fact]
        public void TheFormulaBarShowsTheFocusedCellAndCommitsAndTheFormulaEditorInsertsIntoIt()
        {
            WorkbookTreeList view = mWindow.View(mWindow.Sitework);
            Workbook.SelectedTreeList = view;
            mWindow.Click(view, 0, mWindow.Paving);
            // A text cell shows its text as it is. The quantity cell below shows its value 88 as
            // "=88".
            Assert.Equal("Paving", Workbook.Header.GetFormula());
            mWindow.Click(view, 1, mWindow.Curb);
            Assert.Equal("=88", Workbook.Header.GetFormula());

            // Typed in the bar and committed with Enter, as in the cell.
            WorkbookWindow.Call(FormulaBox, "OnEnter", EventArgs.Empty);
            ((DevExpress.XtraEditors.BaseEdit)FormulaBox).EditValue = "=Length*3";
            // Enter commits the text without its "=" as Quantity1's formula. The curb's length of
            // 88 gives 88 × 3 = 264.
            WorkbookWindow.Call(FormulaBox, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Assert.Equal("Length*3", mWindow.Curb.Quantity1.Formula);
            Assert.Equal(264.0, WorkbookWindow.Cell(view, mWindow.Curb, 1));
            Assert.Equal("=Length*3", Workbook.Header.GetFormula());

            // Escape returns to the formula committed last; Left and Right move the caret one place, and the box not again.
            WorkbookWindow.Call(FormulaBox, "OnKeyDown", new KeyEventArgs(Keys.Escape));
            Assert.Equal("=Length*3", Workbook.Header.GetFormula());
            Assert.Equal("Length*3", mWindow.Curb.Quantity1.Formula);
            ((TextBox)FormulaBox).Select(9, 0);
            foreach (Keys keys in new Keys[] { Keys.Left, Keys.Right })
            {
                KeyEventArgs moving = new KeyEventArgs(keys);
                WorkbookWindow.Call(FormulaBox, "OnKeyDown", moving);
                // The caret goes from 9 to 8, then back to 9, never to 7. The test needs Handled
                // to be set for this.
                Assert.Equal(keys == Keys.Left ? 8 : 9, ((TextBox)FormulaBox).SelectionStart);
                Assert.True(moving.Handled, keys + " was left to the box, which moves the caret again");
            }

            // Its cancel button drops what was typed.
            mWindow.Form.Activate();
            FormulaBox.Focus();
            ((DevExpress.XtraEditors.BaseEdit)FormulaBox).EditValue = "=Length*9";
            WorkbookWindow.ClickControl(Workbook.Header, "mDeleteButton");
            Assert.Equal("Length*3", mWindow.Curb.Quantity1.Formula);
            Assert.NotEqual("=Length*9", Workbook.Header.GetFormula());
            // The cancel leaves the workbook's editing state.
            Assert.Equal(WorkbookState.Regular, Workbook.State);
            // Clicking the curb again reloads the bar from the cell.
            mWindow.Click(view, 1, mWindow.Curb);

            // The editor's formula replaces the bar's text, and Enter commits it.
            List<string> dialogs = FileWindow.Answering(() => WorkbookWindow.ClickControl(Workbook.Header, "mFormulaButton"), form =>
            {
                foreach (Control control in form.Controls)
                {
                    if (control is TextBox)
                    {
                        control.Text = "Length*4";
                    }
                }
                ((Form)form).AcceptButton.PerformClick();
            });
            // Exactly one dialog is expected, captioned with the item and the quantity.
            Assert.Equal(new string[] { "Curb - Quantity1" }, dialogs);
            // The bar gets the editor's formula with "=" in front, but the model keeps Length*3
            // until Enter below.
            Assert.Equal("=Length*4", Workbook.Header.GetFormula());
            WorkbookWindow.Call(FormulaBox, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Assert.Equal("Length*4", mWindow.Curb.Quantity1.Formula);
        }

        /// <summary>Double-clicks the group's tab, types the name and presses Enter; returns the tab's text.</summary>
        private string RenameTab(ITakeoffGroup group, string name)
        {
            // The tab header panel is a private field of the workbook's tab control. The tab is
            // found through the page that hosts the group's view.
            Control tabs = WorkbookWindow.Field(WorkbookWindow.Field(Workbook, "workbookTabControl1"), "mPageHeaderPanel");
            Autodesk.Takeoff.Workbook.TabControl.WorkbookTabHeaderItem tab = ((Autodesk.Takeoff.Workbook.TabControl.WorkbookTabPage)mWindow.View(group).Parent).HeaderItem;
            System.Drawing.Rectangle region = tab.Region;
            WorkbookWindow.Call(tabs, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, region.X + region.Width / 2, region.Y + region.Height / 2, 0));
            TextBox box = (TextBox)WorkbookWindow.Field(tabs, "mRenameBox");
            Assert.True(box.Visible);
            Assert.Equal(WorkbookState.Editing, Workbook.State);
            box.Text = name;
            // The workbook is in the Editing state while the rename box is open, and Enter ends
            // it. The returned tab name shows whether the new name was taken or refused.
            WorkbookWindow.Call(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Assert.Equal(WorkbookState.Regular, Workbook.State);
            return tab.Name;
        }

        [Fact]
        public void RenamingATabRenamesItsGroupUnlessTheNameIsTaken()
        {
            Assert.Equal("Site works", RenameTab(mWindow.Sitework, "Site works"));
            Assert.Equal("Site works", mWindow.Sitework.Name);
            Assert.Equal("Site works", WorkbookWindow.Cell(Sheet, mWindow.Sitework, 0));

            // "site WORKS" differs from Sitework's new name only in case. The rename is expected
            // to be refused, leaving both the tab and the group as Electrical.
            Assert.Equal("Electrical", RenameTab(mWindow.Electrical, "site WORKS"));
            Assert.Equal("Electrical", mWindow.Electrical.Name);

            // The tab keeps the name when the group is refreshed.
            mWindow.Model.SetLocked(new ITakeoffEntity[] { mWindow.Sitework }, true);
            Assert.Equal("Site works", ((Autodesk.Takeoff.Workbook.TabControl.WorkbookTabPage)mWindow.View(mWindow.Sitework).Parent).HeaderItem.Name);
        }

        /// <summary>The main window's takeoff list's node of the entity, its parents expanded; null when it has none.</summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode PaletteNode(ITakeoffEntity entity)
        {
            // Reads the palette's private entity-to-node map. First it expands every ancestor
            // below the root, outermost first, through the recursion, and only then looks the
            // entity up. TryGetValue leaves the node null when the entity has none.
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            Control palette = TestProgram.Form.TakeoffListPalette.Control;
            IDictionary<ITakeoffEntity, Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl.CommonTreeListNode> nodes =
                (IDictionary<ITakeoffEntity, Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl.CommonTreeListNode>)
                palette.GetType().GetField("mTakeoffEntityToTreeNodeMap", flags).GetValue(palette);
            if (entity.Parent != null && !(entity.Parent is ITakeoffRoot))
            {
                PaletteNode(entity.Parent).Expanded = true;
            }
            Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl.CommonTreeListNode node;
            nodes.TryGetValue(entity, out node);
            return node;
        }

        [Fact]
        public void SelectionFollowsTheTakeoffListBothWays()
        {
            WorkbookTreeList view = mWindow.View(mWindow.Sitework);
            Workbook.SelectedTreeList = view;
            mWindow.Click(view, 0, mWindow.Curb);
            Assert.True(PaletteNode(mWindow.Curb).Selected);
            Assert.False(PaletteNode(mWindow.Paving).Selected);

            // A click in the takeoff list selects the row in the workbook.
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            Control palette = TestProgram.Form.TakeoffListPalette.Control;
            DevExpress.XtraTreeList.TreeList tree = (DevExpress.XtraTreeList.TreeList)palette.GetType().GetField("mTakeoffTreeList", flags).GetValue(palette);
            DevExpress.XtraTreeList.Nodes.TreeListNode paving = PaletteNode(mWindow.Paving);
            // The main form is repainted so the palette's ViewInfo row bounds are current before
            // the click point is computed from them.
            TestProgram.Form.Refresh();
            System.Drawing.Rectangle row = tree.ViewInfo.RowsInfo[paving][tree.Columns.ColumnByName("Description")].Bounds;
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, row.X + row.Width / 2, row.Y + row.Height / 2, 0);
            WorkbookWindow.Call(tree, "OnMouseDown", click);
            WorkbookWindow.Call(tree, "OnMouseUp", click);
            // After the palette click, the core's selection set holds only Paving. The workbook
            // then selects Paving's name cell and drops Curb's.
            Assert.Equal(new ITakeoffEntity[] { mWindow.Paving }, mWindow.Instance.TakeoffCore.SelectionSet.SelectedEntity);
            Assert.True(WorkbookWindow.Row(view, mWindow.Paving).CellSelected(0));
            Assert.False(WorkbookWindow.Row(view, mWindow.Curb).CellSelected(0));
        }

        [Fact]
        public void SelectionFollowsTheSelectionSetBothWays()
        {
            ITakeoffSelectionSet selection = mWindow.Instance.TakeoffCore.SelectionSet;
            WorkbookTreeList view = mWindow.View(mWindow.Sitework);
            // Curb's sheet row is built so the sheet can show the selection made in the group
            // view.
            mWindow.Reveal(Sheet, mWindow.Curb);
            Workbook.SelectedTreeList = view;

            // The drag runs from Curb's name cell to Paving's quantity cell. Both items are
            // selected in row order, and the focused entity is the row where the drag began.
            mWindow.Drag(view, 0, mWindow.Curb, 1, mWindow.Paving);
            Assert.Equal(new ITakeoffEntity[] { mWindow.Curb, mWindow.Paving }, selection.SelectedEntity);
            Assert.True(mWindow.Curb.Selected);
            Assert.Same(mWindow.Curb, selection.FocusedEntity);
            // The other sheets show the selection on the rows' names.
            Assert.True(WorkbookWindow.Row(Sheet, mWindow.Paving).CellSelected(0));

            // Setting the selection set directly moves the grids' selection to Wall and clears
            // Curb's Selected flag.
            selection.Select(new ITakeoffEntity[] { mWindow.Wall });
            Assert.True(WorkbookWindow.Row(view, mWindow.Wall).CellSelected(0));
            Assert.False(WorkbookWindow.Row(view, mWindow.Curb).CellSelected(0));
            Assert.True(WorkbookWindow.Row(Sheet, mWindow.Wall).CellSelected(1));
            Assert.False(mWindow.Curb.Selected);
        }

        /// <summary>Selects the entities as the takeoff list does, then runs its command.</summary>
        private void RunOn(string identifier, object context, params ITakeoffEntity[] selected)
        {
            // selected must hold at least one entity, since its first element takes the focus.
            // Execute must report that the command ran.
            ITakeoffSelectionSet selection = mWindow.Instance.TakeoffCore.SelectionSet;
            selection.Select(selected);
            selection.SetFocus(selected[0]);
            Assert.True(mWindow.Execute(identifier, context), identifier + " was not run");
        }

        [Fact]
        public void TheGridsFollowChangesMadeElsewhere()
        {
            WorkbookTreeList sitework = mWindow.View(mWindow.Sitework);
            // Building these rows lets the later changes be checked against the sheet's component
            // and electrical rows.
            mWindow.Reveal(Sheet, mWindow.WallLayer);
            mWindow.Reveal(Sheet, mWindow.Conduit);

            RunOn(CommandIdentifiers.CreateItemCmd, null, mWindow.Curb);
            // CreateItemCmd on Curb adds a fourth child to Sitework, at index 3.
            ITakeoffItem gravel = (ITakeoffItem)mWindow.Sitework.Children[3];
            mWindow.Model.SetMeasuredValue(mWindow.Model.CreateObject(gravel, "Gravel 1", mWindow.GroundFloor.Href, null), TakeoffValueType.Length, 6.5);
            Assert.Equal(6.5, WorkbookWindow.Cell(sitework, gravel, 1));
            // The new object's length of 6.5 raises Sitework from 393.5 to 400.
            Assert.Equal(400.0, WorkbookWindow.Cell(Sheet, mWindow.Sitework, 1));

            RunOn(CommandIdentifiers.DeleteCmd, null, mWindow.Curb);
            Assert.Null(WorkbookWindow.Row(sitework, mWindow.Curb));
            Assert.Null(WorkbookWindow.Row(Sheet, mWindow.Curb));
            // Deleting Curb takes its 88 off: 400 − 88 = 312.
            Assert.Equal(312.0, WorkbookWindow.Cell(Sheet, mWindow.Sitework, 1));

            RunOn(CommandIdentifiers.DragDopEntityCmd, new DragDropEntityCmdContext(mWindow.Electrical), mWindow.Paving);
            Assert.Null(WorkbookWindow.Row(sitework, mWindow.Paving));
            Assert.NotNull(WorkbookWindow.Row(mWindow.View(mWindow.Electrical), mWindow.Paving));
            // Paving moves to Electrical: Conduit's 42 + 265.5 = 307.5.
            Assert.Equal(307.5, WorkbookWindow.Cell(Sheet, mWindow.Electrical, 1));

            mWindow.Execute(CommandIdentifiers.NameModifyCmd, new TakeoffEntityNameModifyContext(mWindow.Wall, "Retaining wall"));
            Assert.Equal("Retaining wall", WorkbookWindow.Cell(sitework, mWindow.Wall, 0));

            mWindow.Model.SetColor(mWindow.Wall, System.Drawing.Color.Orange);
            Assert.Equal(System.Drawing.Color.Orange, WorkbookWindow.Row(sitework, mWindow.Wall).GetImageColor(0));

            mWindow.Execute(CommandIdentifiers.AddComponentCmd, new AddComponentContext(mWindow.Wall));
            Assert.NotNull(WorkbookWindow.Row(Sheet, mWindow.Wall.Assembly.Components[1]));
            mWindow.Model.RemoveComponent(mWindow.WallLayer);
            Assert.Null(WorkbookWindow.Row(Sheet, mWindow.WallLayer));

            // The gravel and paving objects are assigned to Wall, so their quantities roll into
            // it: 40 + 6.5 + 265.5 = 312. Electrical drops back to Conduit's 42.
            ITakeoffObject[] assigned = { WorkbookWindow.Object(gravel), WorkbookWindow.Object(mWindow.Paving) };
            mWindow.Model.Assign(assigned, mWindow.Wall);
            Assert.False(WorkbookWindow.Row(sitework, gravel) != null && WorkbookWindow.Row(sitework, gravel).Visible);
            Assert.Equal(312.0, WorkbookWindow.Cell(sitework, mWindow.Wall, 1));
            Assert.Equal(42.0, WorkbookWindow.Cell(Sheet, mWindow.Electrical, 1));
            // Unassigning returns Wall to 40 and Paving's 265.5 to its row in Electrical.
            mWindow.Model.Unassign(assigned);
            Assert.Equal(40.0, WorkbookWindow.Cell(sitework, mWindow.Wall, 1));
            Assert.Equal(265.5, WorkbookWindow.Cell(mWindow.View(mWindow.Electrical), mWindow.Paving, 1));

            // A locked group's tab can't be renamed; a hidden one's tab is dimmed and its row hidden, and so is a hidden item's.
            mWindow.Execute(CommandIdentifiers.EntityLockedChangedCmd, new TakeoffEntityLockedCmdContext(new ITakeoffEntity[] { mWindow.Sitework }, false));
            // The command locks Sitework, so its tab can no longer be renamed.
            Assert.False(((Autodesk.Takeoff.Workbook.TabControl.WorkbookTabPage)sitework.Parent).CanRename);
            mWindow.Execute(CommandIdentifiers.EntityVisibleChangedCmd, new TakeoffEntityVisibleCmdContext(new ITakeoffEntity[] { mWindow.Electrical }, false, false));
            Assert.True(((Autodesk.Takeoff.Workbook.TabControl.WorkbookTabPage)mWindow.View(mWindow.Electrical).Parent).Dimmed);
            Assert.False(WorkbookWindow.Row(Sheet, mWindow.Electrical).Visible);
            mWindow.Execute(CommandIdentifiers.EntityVisibleChangedCmd, new TakeoffEntityVisibleCmdContext(new ITakeoffEntity[] { mWindow.Wall }, false, false));
            Assert.False(WorkbookWindow.Row(sitework, mWindow.Wall).Visible);
        }

        /// <summary>Points at the cell and lets the list paint; returns the hint then shown, or null.</summary>
        private string Hover(WorkbookTreeList list, int absoluteIndex, ITakeoffEntity entity)
        {
            // Moves the pointer onto the cell, then repaints so the tooltip controller acts on it.
            // It reads the hint window and its text from private fields, and returns null when
            // there is no window or it is hidden.
            mWindow.Hover(list, absoluteIndex, entity);
            list.Refresh();
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            object controller = typeof(WorkbookTreeList).GetField("mToolTipController", flags).GetValue(list);
            Control hint = (Control)controller.GetType().GetField("mWindow", flags).GetValue(controller);
            return hint != null && hint.Visible ? (string)hint.GetType().GetField("mText", flags).GetValue(hint) : null;
        }

        [Fact]
        public void OverriddenCellsShowTheirFlagAndTooltip()
        {
            WorkbookTreeList view = mWindow.View(mWindow.Sitework);
            Workbook.SelectedTreeList = view;
            ShowColumns(view, "Material");
            // Overrides Curb's quantity with Length*2, 88 × 2 = 176, against the transferred 88.
            mWindow.Execute(CommandIdentifiers.QuantityModifyCmd, new TakeoffEntityQuantityModifyContext(mWindow.Curb, TakeoffQuantityType.One, "Length*2", "ft", true));
            ICost cost = (ICost)mWindow.Curb.MaterialCost.Clone();
            cost.OverrideValue = 99;
            mWindow.Execute(CommandIdentifiers.CostModifyCmd, new TakeoffItemCostModifyContext(mWindow.Curb, cost, null, null, null));

            // The flag is on the quantity cell of the overridden item only.
            Assert.True(WorkbookWindow.Row(view, mWindow.Curb).ShowFlag(1));
            Assert.False(WorkbookWindow.Row(view, mWindow.Paving).ShowFlag(1));
            // The tooltip lists the transferred 88, the override 176 and their difference, 176 −
            // 88 = 88.
            Assert.Equal("Original quantity transferred from item above: 88.000 ft" + Environment.NewLine
                + "Overridden quantity: 176.000 ft" + Environment.NewLine
                + "Difference between transfered quantity and override quantity: 88.000 ft" + Environment.NewLine,
                Hover(view, 1, mWindow.Curb));
            // Column 9 is the material total, which now shows the cost override of 99.
            Assert.Contains("USD99.00", Hover(view, 9, mWindow.Curb));
            Assert.Null(Hover(view, 1, mWindow.Paving));

            // The detail row of an item whose object is overridden shows the roll-up marker.
            OpenInDetail(mWindow.Wall);
            // A length override on the wall's object marks the item row above it, in column 0.
            mWindow.Edit(mWindow.Detail, DetailViewColumnDef.Length, WorkbookWindow.Object(mWindow.Wall), "41");
            Assert.True(WorkbookWindow.Row(mWindow.Detail, mWindow.Wall).ShowFlag(0));
            Assert.StartsWith("Value is not available due to being used-in in upper level", Hover(mWindow.Detail, 0, mWindow.Wall));
        }

        [Fact]
        public void EachUnitCellListsTheUnitsOfItsType()
        {
            WorkbookTreeList view = mWindow.View(mWindow.Sitework);
            Workbook.SelectedTreeList = view;
            ShowColumns(view, "Time");
            // The time unit cell offers exactly h, min and d, in that order.
            mWindow.StartEdit(view, 7, mWindow.Curb);
            Assert.Equal(new object[] { "h", "min", "d" }, Items(view));
            mWindow.EndEdit(view, "h");
            mWindow.StartEdit(view, 2, mWindow.Curb);
            // The quantity unit list holds units of more than one kind, such as yd2 and ea.
            Assert.Contains("yd2", Items(view));
            Assert.Contains("ea", Items(view));
            mWindow.EndEdit(view, "ft");

            OpenInDetail(mWindow.Wall);
            mWindow.StartEdit(mWindow.Detail, DetailViewColumnDef.AreaUnit, mWindow.Wall);
            // The detail's area unit lists only ft2 and yd2, and its thickness unit only length
            // units.
            Assert.Equal(new object[] { "ft2", "yd2" }, Items(mWindow.Detail));
            mWindow.EndEdit(mWindow.Detail, "ft2");
            mWindow.StartEdit(mWindow.Detail, DetailViewColumnDef.ThicknessUnit, mWindow.Wall);
            Assert.Equal(new object[] { "ft", "in", "yd" }, Items(mWindow.Detail));
            // A list still open when its editor has gone closes quietly.
            Control list = WorkbookWindow.Field(mWindow.Detail.ActiveEditor, "mPopup");
            mWindow.EndEdit(mWindow.Detail, "ft");
            Application.DoEvents();
            ((ToolStripDropDown)list).Close();
        }

        private static object[] Items(WorkbookTreeList list)
        {
            // The focused column's editor must be a combo box repository item, or the cast throws.
            // Its items are copied out as an array.
            DevExpress.XtraEditors.Repository.RepositoryItemComboBox combo = (DevExpress.XtraEditors.Repository.RepositoryItemComboBox)list.FocusedColumn.ColumnEdit;
            return new List<object>(combo.Items).ToArray();
        }

        private void Choose(ContextMenuStrip menu, params string[] path)
        {
            // Walks the menu path one level at a time. Each text must exist and be enabled. Only
            // the last item is clicked, so the path needs at least one text.
            ToolStripItemCollection items = menu.Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = WorkbookWindow.Item(items, text);
                Assert.True(item != null && item.Enabled, text + " is not offered");
                items = item.DropDownItems;
            }
            item.PerformClick();
        }

        [Fact]
        public void TheCellMenuCopiesResetsAutofillsAddsAndShowsProperties()
        {
            WorkbookTreeList view = mWindow.View(mWindow.Sitework);
            Workbook.SelectedTreeList = view;
            ShowColumns(view, "Material", "Subcontractor");

            Choose(mWindow.RightClick(view, 1, mWindow.Paving), "Copy");
            // Copy puts the quantity on the clipboard with three decimals.
            Assert.Equal("265.500", Clipboard.GetText());

            mWindow.Edit(view, 1, mWindow.Curb, "=Length*2");
            mWindow.Edit(view, 9, mWindow.Curb, "50");
            mWindow.Edit(view, 13, mWindow.Curb, "70");
            // Reset Cells clears the material and subcontractor overrides, one cell at a time.
            Choose(mWindow.RightClick(view, 9, mWindow.Curb), "Reset Cells");
            Choose(mWindow.RightClick(view, 13, mWindow.Curb), "Reset Cells");
            Assert.False(mWindow.Curb.MaterialCost.IsOverridden);
            Assert.False(mWindow.Curb.SubcontractorCost.IsOverridden, "subcontractor total still overridden");

            // The focused cell's formula goes to the other quantity cells selected.
            mWindow.Drag(view, 1, mWindow.Curb, 1, mWindow.Wall);
            Choose(mWindow.RightClick(view, 1, mWindow.Curb), "Autofill Formula");
            Assert.Equal("Length*2", mWindow.Paving.Quantity1.Formula);
            // Wall gets the copied formula: its length 40 × 2 = 80.
            Assert.Equal(80.0, WorkbookWindow.Cell(view, mWindow.Wall, 1));
            Choose(mWindow.RightClick(view, 1, mWindow.Curb), "Reset Cells");
            Assert.False(mWindow.Curb.Quantity1.IsOverridden);
            // Resetting Curb's quantity takes it back to the transferred 88.
            Assert.Equal(88.0, WorkbookWindow.Cell(view, mWindow.Curb, 1));

            Choose(mWindow.RightClick(view, 0, mWindow.Paving), "Add Item...");
            // Add Item on Paving turns it into an assembly, whose first component then gets a row.
            Assert.True(mWindow.Paving.IsAssembly);
            mWindow.Reveal(view, mWindow.Paving.Assembly.Components[0]);
            Assert.NotNull(WorkbookWindow.Row(view, mWindow.Paving.Assembly.Components[0]));

            Choose(mWindow.RightClick(view, 0, mWindow.Paving), "Properties");
            Form properties = null;
            // Keeps the last open form titled "Paving", which is the properties window the menu
            // opened.
            foreach (Form form in Application.OpenForms)
            {
                properties = form.Text == "Paving" ? form : properties;
            }
            Assert.NotNull(properties);
            properties.Close();
        }

        [Fact]
        public void TheEditedCellsMenuInsertsIntoTheFormula()
        {
            OpenInDetail(mWindow.Conduit);
            WorkbookTreeList detail = mWindow.Detail;
            ShowColumns(detail, "Quantity1");
            ITakeoffObject run = WorkbookWindow.Object(mWindow.Conduit);

            mWindow.StartEdit(detail, DetailViewColumnDef.Quantity1, run);
            ContextMenuStrip menu = detail.ActiveEditor.ContextMenuStrip;
            // The first entry under Values is disabled.
            Assert.False(WorkbookWindow.Item(menu.Items, "Values").DropDownItems[0].Enabled);
            Choose(menu, "Values", "Length");
            Choose(menu, "Operator", "*");
            Choose(menu, "Functions", "ROUND");
            Choose(menu, "Object Properties", "Diameter");
            // Each menu choice appends its text. ROUND comes without brackets and the property is
            // quoted, so the committed formula below adds the brackets.
            Assert.Equal("Length*ROUND\"Prop.Diameter\"", detail.ActiveEditor.EditValue);
            mWindow.EndEdit(detail, "=Length*ROUND(\"Prop.Diameter\")");
            // 90 = 30 × 3 with the diameter's 2.5 rounded to 3. The length of 30 also gives 75 =
            // 30 × 2.5 in the column-menu test.
            Assert.Equal(90.0, run.Quantity1.Value);

            mWindow.StartEdit(detail, DetailViewColumnDef.Quantity1, run);
            ToolStripMenuItem recent = WorkbookWindow.Item(detail.ActiveEditor.ContextMenuStrip.Items, "Recently Used");
            // Recently Used lists the latest choice first.
            Assert.Equal(new string[] { "\"Prop.Diameter\"", "ROUND", "*", "Length" }, new string[] { recent.DropDownItems[0].Text,
                recent.DropDownItems[1].Text, recent.DropDownItems[2].Text, recent.DropDownItems[3].Text });
            // The editor is emptied so the recent choice is the whole text.
            detail.ActiveEditor.EditValue = string.Empty;
            Choose(detail.ActiveEditor.ContextMenuStrip, "Recently Used", "Length");
            Assert.Equal("Length", detail.ActiveEditor.EditValue);
            mWindow.EndEdit(detail, "=Length");
        }

        [Fact]
        public void TheColumnFormulaFieldAndOptionsMenusWork()
        {
            WorkbookTreeList electrical = mWindow.View(mWindow.Electrical);
            Workbook.SelectedTreeList = electrical;
            ContextMenuStrip columns = mWindow.RightClickHeader(electrical, 1);
            // Description can't be hidden from the header menu.
            Assert.False(WorkbookWindow.Item(columns.Items, "Description").Enabled);
            Assert.False(WorkbookWindow.Item(columns.Items, "Quantity2").Checked);
            Choose(columns, "Quantity2");
            Assert.True(WorkbookWindow.Column(electrical, 3).Visible);
            // Showing Quantity2 in one view shows it in the sheet as well.
            Assert.True(WorkbookWindow.Column(Sheet, 3).Visible);
            Choose(mWindow.RightClickHeader(electrical, 1), "Remarks");
            // Remarks starts visible, so the click hides it in every summary view.
            Assert.False(WorkbookWindow.Column(mWindow.View(mWindow.Sitework), 17).Visible);

            // Typing the property prefix in the formula bar lists the properties; the chosen one is closed with a quote.
            OpenInDetail(mWindow.Conduit);
            ShowColumns(mWindow.Detail, "Quantity1");
            ITakeoffObject run = WorkbookWindow.Object(mWindow.Conduit);
            mWindow.Click(mWindow.Detail, DetailViewColumnDef.Quantity1, run);
            ContextMenuStrip list = null;
            // Captures the menu the workbook shows for property names. It is unsubscribed right
            // after the key press so that no later menu overwrites it.
            EventHandler<BeforeShowContextMenuEventArgs> listed = delegate(object sender, BeforeShowContextMenuEventArgs e) { list = e.ContextMenuStrip; };
            Workbook.BeforeShowContextMenu += listed;
            WorkbookWindow.Call(FormulaBox, "OnEnter", EventArgs.Empty);
            DevExpress.XtraEditors.TextEdit box = (DevExpress.XtraEditors.TextEdit)FormulaBox;
            box.EditValue = "=Length*\"Prop";
            box.SelectionStart = box.Text.Length;
            WorkbookWindow.Call(box, "OnKeyPress", new KeyPressEventArgs('.'));
            Workbook.BeforeShowContextMenu -= listed;
            // The text is set with the dot and the caret at its end, as typing would leave it, so
            // the chosen name goes after the dot.
            box.EditValue = "=Length*\"Prop.";
            box.SelectionStart = box.Text.Length;
            Choose(list, "Diameter");
            Assert.Equal("=Length*\"Prop.Diameter\"", Workbook.Header.GetFormula());
            WorkbookWindow.Call(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
            // 30 × 2.5 = 75 with the conduit's length and diameter.
            Assert.Equal(75.0, run.Quantity1.Value);
            Prev();

            // The options menu: the filter, the row size, and printing when the project has objects.
            Autodesk.Takeoff.Utilities.Controls.TakeoffToolStrip tools = (Autodesk.Takeoff.Utilities.Controls.TakeoffToolStrip)WorkbookWindow.Field(Workbook.Header, "mTakeoffToolStrip");
            WorkbookWindow.Call(tools, "OnOptionsClicked", EventArgs.Empty);
            Assert.True(WorkbookWindow.Item(tools.Options, "Project").Checked);
            Assert.True(WorkbookWindow.Item(tools.Options, "Print Workbook...").Enabled);
            // Printing goes to a text file in a temporary spool folder.
            Autodesk.Takeoff.Printing.Printer.SpoolFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Workbook Jobs Printer");
            string printed = System.IO.Path.Combine(Autodesk.Takeoff.Printing.Printer.SpoolFolder, "Workbook.txt");
            System.IO.Directory.CreateDirectory(Autodesk.Takeoff.Printing.Printer.SpoolFolder);
            // The old output is removed so the read below sees only this print; File.Delete does
            // nothing when the file is missing.
            System.IO.File.Delete(printed);
            WorkbookWindow.Item(tools.Options, "Print Workbook...").PerformClick();
            Assert.Contains("Conduit", System.IO.File.ReadAllText(printed));
            WorkbookWindow.Call(tools, "OnOptionsClicked", EventArgs.Empty);
            WorkbookWindow.Item(tools.Options, "Sheet").PerformClick();
            Assert.Equal(WorkbookFilter.Sheet, Workbook.Filter);
            // Starts at 1 so that reading 0 proves the setting was written. Here 0 stands for the
            // Sheet filter.
            int filter = 1;
            mWindow.Project.ProjectSettings.GetProjectSetting("WorkbookFilter", ref filter);
            Assert.Equal(0, filter);
            WorkbookWindow.Call(tools, "OnOptionsClicked", EventArgs.Empty);
            WorkbookWindow.Item(tools.Options, "Large").PerformClick();
            Assert.Same(mWindow.Instance.TakeoffSettings.LargeFont, electrical.Appearance.Row.Font);
            Assert.Same(mWindow.Instance.TakeoffSettings.LargeFont, Sheet.Appearance.Row.Font);
            WorkbookWindow.Call(tools, "OnOptionsClicked", EventArgs.Empty);
            // The font size goes back to Medium.
            WorkbookWindow.Item(tools.Options, "Medium").PerformClick();
        }

        private string Title
        {
            // The header's title label, read from its private field.
            get { return WorkbookWindow.Field(Workbook.Header, "sheetNameLabel").Text; }
        }

        [Fact]
        public void TheTitleFollowsTheProjectAndTheActiveSheet()
        {
            Assert.Equal("Workbook Jobs", Title);
            mWindow.Instance.SaveProject(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Workbook Jobs 2.xml"), false);
            // The title follows the project's file name without its extension.
            Assert.Equal("Workbook Jobs 2", Title);

            mWindow.Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(true));
            // With the sheet filter on, the title shows the active section's title instead.
            Assert.Equal("Ground floor", Title);
            mWindow.Project.DocumentManager.Activate(mWindow.FirstFloor);
            Assert.Equal("First floor", Title);
            ((Autodesk.Takeoff.Core.Projects.Section)mWindow.FirstFloor).Title = "Level 1";
            Assert.Equal("Level 1", Title);
            ((Autodesk.Takeoff.Core.Projects.Section)mWindow.GroundFloor).Title = "Level 0";
            // Retitling a section that is not active leaves the title alone.
            Assert.Equal("Level 1", Title);
        }

        [Fact]
        public void TheSheetFilterShowsWhatIsOnTheActiveSheet()
        {
            WorkbookTreeList sitework = mWindow.View(mWindow.Sitework);
            // With Ground floor active, Paving's row is hidden and Curb's is shown.
            mWindow.Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(true));
            Assert.False(WorkbookWindow.Row(sitework, mWindow.Paving).Visible);
            Assert.True(WorkbookWindow.Row(sitework, mWindow.Curb).Visible);
            OpenInDetail(mWindow.Conduit);
            // The conduit's second object has no detail row at all under this filter.
            Assert.Null(WorkbookWindow.Row(mWindow.Detail, mWindow.Conduit.Children[1]));

            // Activating First floor swaps which rows are shown.
            mWindow.Project.DocumentManager.Activate(mWindow.FirstFloor);
            Assert.True(WorkbookWindow.Row(sitework, mWindow.Paving).Visible);
            Assert.False(WorkbookWindow.Row(sitework, mWindow.Curb).Visible);
            Assert.True(WorkbookWindow.Row(mWindow.Detail, mWindow.Conduit.Children[1]).Visible);
            Assert.False(WorkbookWindow.Row(mWindow.Detail, mWindow.Conduit.Children[0]).Visible);

            // Turning the filter off shows every row again.
            mWindow.Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(false));
            Assert.True(WorkbookWindow.Row(sitework, mWindow.Curb).Visible);
            Assert.True(WorkbookWindow.Row(mWindow.Detail, mWindow.Conduit.Children[0]).Visible);
        }

        /// <summary>The columns shown, by absolute index, left to right.</summary>
        private static int[] Order(WorkbookTreeList list)
        {
            List<int> order = new List<int>();
            foreach (WorkbookTreeListColumn column in list.VisibleColumns)
            {
                order.Add(column.AbsoluteIndex);
            }
            return order.ToArray();
        }

        /// <summary>Drags a column's header onto another's.</summary>
        private void DragHeader(WorkbookTreeList list, int absoluteIndex, int ontoIndex)
        {
            // Presses 10 px inside the dragged header and moves left in 20 px steps while x stays
            // right of 3 px inside the target, then releases there. The dragged column must lie to
            // the right of the target. For example, headers at 200 and 0 give moves at 210, 190,
            // …, 10 and then 3.
            System.Drawing.Rectangle from = list.ViewInfo.ColumnsInfo[WorkbookWindow.Column(list, absoluteIndex)].Bounds;
            System.Drawing.Rectangle onto = list.ViewInfo.ColumnsInfo[WorkbookWindow.Column(list, ontoIndex)].Bounds;
            int y = from.Y + from.Height / 2;
            WorkbookWindow.Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X + 10, y, 0));
            for (int x = from.X + 10; x > onto.X + 3; x -= 20)
            {
                WorkbookWindow.Call(list, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
            }
            WorkbookWindow.Call(list, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, onto.X + 3, y, 0));
            WorkbookWindow.Call(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, onto.X + 3, y, 0));
        }

        /// <summary>Drags the right edge of the column's header by the offset.</summary>
        private void Widen(WorkbookTreeList list, int absoluteIndex, int offset)
        {
            // Grabs 1 px inside the header's right edge. A positive offset widens the column by
            // that amount, as the +40 test checks.
            System.Drawing.Rectangle header = list.ViewInfo.ColumnsInfo[WorkbookWindow.Column(list, absoluteIndex)].Bounds;
            int y = header.Y + header.Height / 2;
            WorkbookWindow.Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, header.Right - 1, y, 0));
            WorkbookWindow.Call(list, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, header.Right - 1 + offset, y, 0));
            WorkbookWindow.Call(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, header.Right - 1 + offset, y, 0));
        }

        [Fact]
        public void ColumnWidthsAndVisibilityAreSharedAcrossSummaryViews()
        {
            WorkbookTreeList sitework = mWindow.View(mWindow.Sitework);
            Workbook.SelectedTreeList = sitework;
            int width = WorkbookWindow.Column(sitework, 0).Width;

            Widen(sitework, 0, 40);
            Assert.Equal(width + 40, WorkbookWindow.Column(sitework, 0).Width);
            Assert.Equal(width + 40, WorkbookWindow.Column(Sheet, 0).Width);
            Assert.Equal(width + 40, WorkbookWindow.Column(mWindow.View(mWindow.Electrical), 0).Width);
            // A width change marks the project dirty.
            Assert.True(mWindow.Project.IsDirty);

            ShowColumns(sitework, "Material");
            // Material is shown in every summary view at the same visible index.
            Assert.True(WorkbookWindow.Column(mWindow.View(mWindow.Electrical), 8).Visible);
            Assert.Equal(WorkbookWindow.Column(sitework, 8).VisibleIndex, WorkbookWindow.Column(Sheet, 8).VisibleIndex);

            // A new group's view takes the layout, and the detail view keeps its own.
            ITakeoffGroup concrete = mWindow.Model.CreateGroup(null, "Concrete");
            mWindow.Model.SetMeasuredValue(mWindow.Model.CreateObject(mWindow.Model.CreateItem(concrete, "Slab"), "Slab 1", mWindow.GroundFloor.Href, null), TakeoffValueType.Area, 30);
            Assert.Equal(width + 40, WorkbookWindow.Column(mWindow.View(concrete), 0).Width);
            Assert.True(WorkbookWindow.Column(mWindow.View(concrete), 9).Visible);
            // The detail view keeps its own width.
            Assert.NotEqual(width + 40, WorkbookWindow.Column(mWindow.Detail, 0).Width);
        }

        /// <summary>Drags a group's tab onto another's.</summary>
        private void DragTab(ITakeoffGroup group, ITakeoffGroup onto)
        {
            // Presses 3 px inside the dragged tab and moves left in 5 px steps until 2 px inside
            // the target. The dragged tab must lie to the right of the target.
            Control tabs = WorkbookWindow.Field(WorkbookWindow.Field(Workbook, "workbookTabControl1"), "mPageHeaderPanel");
            System.Drawing.Rectangle from = ((Autodesk.Takeoff.Workbook.TabControl.WorkbookTabPage)mWindow.View(group).Parent).HeaderItem.Region;
            System.Drawing.Rectangle to = ((Autodesk.Takeoff.Workbook.TabControl.WorkbookTabPage)mWindow.View(onto).Parent).HeaderItem.Region;
            int y = from.Y + from.Height / 2;
            WorkbookWindow.Call(tabs, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X + 3, y, 0));
            for (int x = from.X + 3; x > to.X + 2; x -= 5)
            {
                WorkbookWindow.Call(tabs, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
            }
            WorkbookWindow.Call(tabs, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X + 2, y, 0));
        }

        /// <summary>The groups of the tabs, left to right.</summary>
        private List<object> TabGroups()
        {
            // Skips null entries and lists whose tag is not a group, so only group tabs are
            // listed, left to right.
            List<object> groups = new List<object>();
            foreach (WorkbookTreeList list in Workbook.SortedTreeList)
            {
                if (list != null && list.Tag is ITakeoffGroup)
                {
                    groups.Add(list.Tag);
                }
            }
            return groups;
        }

        [Fact]
        public void TheWorkbookStateIsSavedWithTheProjectAndRestoredWhenItIsOpened()
        {
            WorkbookTreeList electrical = mWindow.View(mWindow.Electrical);
            // Electrical's tab is dragged before Sitework's.
            DragTab(mWindow.Electrical, mWindow.Sitework);
            Assert.Equal(new object[] { mWindow.Electrical, mWindow.Sitework }, TabGroups());
            Workbook.SelectedTreeList = electrical;
            // Column 17's header is dropped on column 0, so it moves in front of it.
            DragHeader(electrical, 17, 0);
            ShowColumns(electrical, "Quantity2");
            Widen(electrical, 0, 30);
            int width = WorkbookWindow.Column(electrical, 0).Width;
            OpenInDetail(mWindow.Wall);
            ShowColumns(mWindow.Detail, "Complexity");
            Prev();
            Workbook.SelectedTreeList = electrical;
            mWindow.StartEdit(electrical, 1, mWindow.Conduit);
            // Picking ^ records it in the recently used formulas, which are saved with the
            // settings.
            Choose(electrical.ActiveEditor.ContextMenuStrip, "Operator", "^");
            mWindow.EndEdit(electrical, "=Length");
            mWindow.Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(true));

            Assert.True(mWindow.Instance.SaveProject(null, false));
            // The saved file holds Electrical's database id.
            Assert.Contains(mWindow.Electrical.DatabaseID.ToString(), System.IO.File.ReadAllText(mWindow.Project.FilePath));
            Assert.Equal("^", mWindow.Instance.TakeoffSettings.RecentlyUsedFormula[0]);

            // Everything changed back, then the project is opened again.
            DragTab(mWindow.Sitework, mWindow.Electrical);
            Workbook.SelectedTreeList = Sheet;
            // The header item toggles, so this click hides Quantity2 again.
            ShowColumns(electrical, "Quantity2");
            mWindow.Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(false));
            // Writes 0, the Sheet value, into the settings before the load, which is expected to
            // read it.
            mWindow.Project.ProjectSettings.AddProjectSetting("WorkbookFilter", 0, true);
            // Invokes the core's private project-loaded event, so the workbook restores its state
            // as when a project is opened.
            typeof(Autodesk.Takeoff.Core.ProjectEventManager).GetMethod("RaiseLoaded", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(mWindow.Instance.Core.ProjectEventManager, new object[] { mWindow.Project, false });

            Assert.Same(electrical, Workbook.SelectedTreeList);
            Assert.Equal(new object[] { mWindow.Electrical, mWindow.Sitework }, TabGroups());
            Assert.Equal(WorkbookFilter.Sheet, Workbook.Filter);
            foreach (WorkbookTreeList list in new WorkbookTreeList[] { Sheet, electrical, mWindow.View(mWindow.Sitework) })
            {
                Assert.Equal(width, WorkbookWindow.Column(list, 0).Width);
                // Every summary view shows 19, 17 and 18, then 0 to 4, with 17 moved before 0 and
                // Quantity2 (3) shown.
                Assert.Equal(new int[] { 19, 17, 18, 0, 1, 2, 3, 4 }, Order(list));
            }
            OpenInDetail(mWindow.Wall);
            Assert.True(WorkbookWindow.Column(mWindow.Detail, DetailViewColumnDef.Complexity).Visible, "complexity");
        }

        [Fact]
        public void GlobalHotkeysAreBlockedWhileACellIsEditedOrTakesTheKey()
        {
            WorkbookTreeList view = mWindow.View(mWindow.Sitework);
            Workbook.SelectedTreeList = view;
            // Editing the Remarks cell blocks the global hotkeys until the edit ends.
            mWindow.StartEdit(view, 17, mWindow.Paving);
            Assert.True(mWindow.Instance.BlockGlobalKeyboardEvents);
            mWindow.EndEdit(view, "north side");
            Assert.False(mWindow.Instance.BlockGlobalKeyboardEvents);

            mWindow.Click(view, 1, mWindow.Paving);
            // Entering the formula box blocks them too, and Escape releases them.
            WorkbookWindow.Call(FormulaBox, "OnEnter", EventArgs.Empty);
            Assert.True(mWindow.Instance.BlockGlobalKeyboardEvents);
            WorkbookWindow.Call(FormulaBox, "OnKeyDown", new KeyEventArgs(Keys.Escape));
            Assert.False(mWindow.Instance.BlockGlobalKeyboardEvents);

            // A key the focused cell takes as text doesn't reach the window's tool keys.
            mWindow.Click(view, 0, mWindow.Curb);
            mWindow.Form.Activate();
            // B typed on the focused cell is taken as text, so the active tool stays the select
            // tool.
            Autodesk.Takeoff.Tests.MainWindow.MainWindow.PressKey(Keys.B, view);
            Assert.Equal("SELECTTOOL", mWindow.Instance.Core.Tools.ActiveTool);
            // Elsewhere in the window it chooses a tool.
            TestProgram.Form.Activate();
            Autodesk.Takeoff.Tests.MainWindow.MainWindow.PressKey(Keys.B, TestProgram.Form.TakeoffListPalette.Control);
            Assert.Equal("POLYLINEBACKOUTTOOL", mWindow.Instance.Core.Tools.ActiveTool);
            // Returns to the Select tool for the tests that follow.
            Autodesk.Takeoff.Tests.MainWindow.MainWindow.Item(Autodesk.Takeoff.Tests.MainWindow.MainWindow.Bar("Tools").Items, "Select").PerformClick();

            // Opening the main menu ends the edit.
            mWindow.StartEdit(view, 17, mWindow.Paving);
            view.ActiveEditor.EditValue = "south side";
            // Showing the main menu ends the edit, releases the hotkeys and keeps the typed text.
            mWindow.Instance.Core.CoreEvents.RaiseMainMenuShown();
            Assert.Null(view.ActiveEditor);
            Assert.False(mWindow.Instance.BlockGlobalKeyboardEvents);
            Assert.Equal("south side", mWindow.Paving.Remarks);
        }

        /// <summary>Shows the columns through the column-header menu.</summary>
        private void ShowColumns(WorkbookTreeList list, params string[] captions)
        {
            // Each header-menu item toggles its column, so a column already shown is hidden again.
            foreach (string caption in captions)
            {
                WorkbookWindow.Item(mWindow.RightClickHeader(list, 0).Items, caption).PerformClick();
            }
        }

        [Fact]
        public void SummaryCellsAreEditedAndABrokenFormulaIsRefused()
        {
            WorkbookTreeList view = mWindow.View(mWindow.Sitework);
            Workbook.SelectedTreeList = view;
            ShowColumns(view, "Time", "Material", "Labor", "Subcontractor", "Equipment");
            ITakeoffItem curb = mWindow.Curb;

            mWindow.Edit(view, 0, curb, "Kerb");
            mWindow.Edit(view, 1, curb, "=Length*2");
            mWindow.Edit(view, 2, curb, "yd");
            Assert.Equal("Kerb", curb.Name);
            Assert.Equal("Length*2", curb.Quantity1.Formula);
            Assert.Equal("yd", curb.Quantity1.UomAbbreviation);
            // The curb's length of 88 gives 88 × 2 = 176.
            Assert.Equal(176.0, WorkbookWindow.Cell(view, curb, 1));
            Assert.Equal("yd", WorkbookWindow.Cell(view, curb, 2));

            // The broken formula raises one message box. The old formula and its value of 176
            // stay.
            List<string> boxes = FileWindow.Answering(() => mWindow.Edit(view, 1, curb, "=Length*+"));
            Assert.Single(boxes);
            Assert.Equal("Length*2", curb.Quantity1.Formula);
            Assert.Equal(176.0, WorkbookWindow.Cell(view, curb, 1));

            mWindow.Edit(view, 5, curb, "0.5");
            mWindow.Edit(view, 7, curb, "min");
            Assert.Equal(0.5, curb.Time.UnitTime);
            // Unit time 0.5 × quantity 176 = 88. Changing the unit to min leaves that value.
            Assert.Equal(88.0, curb.Time.Value);
            Assert.Equal("min", WorkbookWindow.Cell(view, curb, 7));
            mWindow.Edit(view, 6, curb, "100");
            Assert.True(curb.Time.IsOverridden);
            Assert.Equal(100.0, WorkbookWindow.Cell(view, curb, 6));

            mWindow.Edit(view, 8, curb, "2");
            mWindow.Edit(view, 10, curb, "3");
            mWindow.Edit(view, 12, curb, "4");
            mWindow.Edit(view, 14, curb, "5");
            // The unit costs 2, 3, 4 and 5 each times 176 give 352, 528, 704 and 880.
            Assert.Equal(352.0, WorkbookWindow.Cell(view, curb, 9));
            Assert.Equal(528.0, curb.LaborCost.OriginalValue);
            Assert.Equal(704.0, curb.SubcontractorTotalCost);
            Assert.Equal(880.0, WorkbookWindow.Cell(view, curb, 15));
            mWindow.Edit(view, 9, curb, "300");
            mWindow.Edit(view, 11, curb, "400");
            mWindow.Edit(view, 13, curb, "500");
            mWindow.Edit(view, 15, curb, "600");
            // The four overridden totals add up: 300 + 400 + 500 + 600 = 1800.
            Assert.Equal(1800.0, curb.TotalCost);
            Assert.True(curb.SubcontractorCost.IsOverridden);
            // The group total on the sheet equals Curb's 1800 alone.
            Assert.Equal(1800.0, WorkbookWindow.Cell(mWindow.Sheet, mWindow.Sitework, (int)SummaryViewColumn.TotalCost));

            mWindow.Edit(view, 17, curb, "check the radius");
            Assert.Equal("check the radius", curb.Remarks);

            // Each edit is one command, undone in turn.
            mWindow.Instance.Core.Commands.Undo();
            mWindow.Instance.Core.Commands.Undo();
            Assert.Equal(string.Empty, curb.Remarks);
            Assert.Equal(880.0, WorkbookWindow.Cell(view, curb, 15));
        }
    }
}
