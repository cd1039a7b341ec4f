using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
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
            Assert.Equal("Summary", ((WorkbookTreeList)Workbook.SortedTreeList[0]).Name);
            WorkbookTreeList sitework = mWindow.View(mWindow.Sitework);
            Assert.NotNull(mWindow.View(mWindow.Electrical));
            Assert.Equal(2, Sheet.Nodes.Count);
            Assert.Equal(393.5, WorkbookWindow.Cell(Sheet, mWindow.Sitework, (int)SummaryViewColumn.QuantityValue));
            Assert.Equal("ft", WorkbookWindow.Cell(Sheet, mWindow.Sitework, (int)SummaryViewColumn.QuantityUOM));

            // The items are built when their group is expanded, and the components when their item is.
            Assert.Null(WorkbookWindow.Row(Sheet, mWindow.Curb));
            Assert.True(WorkbookWindow.Row(Sheet, mWindow.Sitework).HasChildren);
            mWindow.Reveal(Sheet, mWindow.WallLayer);
            Assert.Equal(88.0, WorkbookWindow.Cell(Sheet, mWindow.Curb, (int)SummaryViewColumn.QuantityValue));
            Assert.Equal("Wall 1", WorkbookWindow.Cell(Sheet, mWindow.WallLayer, (int)SummaryViewColumn.Name));
            Assert.Null(WorkbookWindow.Row(Sheet, WorkbookWindow.Object(mWindow.Curb)));

            // A group's view lists its items.
            Assert.Equal(3, sitework.Nodes.Count);
            Assert.Equal(265.5, WorkbookWindow.Cell(sitework, mWindow.Paving, (int)SummaryViewColumn.QuantityValue));
            Assert.Null(WorkbookWindow.Row(sitework, mWindow.Conduit));
        }

        private void AssertDetailShows(ITakeoffItem item)
        {
            Assert.True(Workbook.DetailViewVisible);
            Assert.Same(item, mWindow.Detail.Tag);
            Assert.Same(item, mWindow.Detail.Nodes[0].Tag);
            Assert.Equal(item.Children.Count, mWindow.Detail.Nodes[0].Nodes.Count);
        }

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

            mWindow.DoubleClick(electrical, 0, mWindow.Conduit);
            AssertDetailShows(mWindow.Conduit);
            Assert.Equal(2.5, WorkbookWindow.Cell(mWindow.Detail, mWindow.Conduit.Children[0], mWindow.Detail.Columns.ColumnByName("ObjectPropertyDiameterValueColumn").AbsoluteIndex));

            Prev();
            Assert.Same(electrical, Workbook.SelectedTreeList);

            mWindow.Reveal(Sheet, mWindow.Wall);
            Workbook.SelectedTreeList = Sheet;
            ContextMenuStrip menu = mWindow.RightClick(Sheet, 0, mWindow.Wall);
            WorkbookWindow.Item(menu.Items, "Open Item...").PerformClick();
            AssertDetailShows(mWindow.Wall);
            Assert.Equal(0.5, WorkbookWindow.Cell(mWindow.Detail, WorkbookWindow.Object(mWindow.Wall), DetailViewColumnDef.Thickness));
            Prev();

            mWindow.Click(Sheet, 0, mWindow.Curb);
            Next();
            AssertDetailShows(mWindow.Curb);
            Prev();
            Assert.Same(Sheet, Workbook.SelectedTreeList);
            Assert.False(Workbook.DetailViewVisible);
        }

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
            ShowColumns(detail, "Complexity", "Quantity1");
            ITakeoffObject wall = WorkbookWindow.Object(mWindow.Wall);

            mWindow.Edit(detail, DetailViewColumnDef.InstanceName, wall, "Wall north");
            Assert.Equal("Wall north", wall.Name);

            mWindow.Edit(detail, DetailViewColumnDef.Complexity, wall, "0");
            Assert.Equal(1.0, wall.Complexity);
            Assert.Equal(1.0, WorkbookWindow.Cell(detail, wall, DetailViewColumnDef.Complexity));
            mWindow.Edit(detail, DetailViewColumnDef.Complexity, wall, "1.5");
            Assert.Equal(1.5, wall.Complexity);

            mWindow.Edit(detail, DetailViewColumnDef.Length, wall, "45");
            mWindow.Edit(detail, DetailViewColumnDef.Thickness, wall, "0.75");
            Assert.Equal(45.0, wall.GetValue(TakeoffValueType.Length).Value);
            Assert.True(wall.GetValue(TakeoffValueType.Thickness).IsOverridden);
            Assert.Equal(0.75, WorkbookWindow.Cell(detail, mWindow.Wall, DetailViewColumnDef.Thickness));
            Assert.Equal(45.0, WorkbookWindow.Cell(detail, mWindow.Wall, DetailViewColumnDef.Quantity1));

            mWindow.Edit(detail, DetailViewColumnDef.AreaUnit, mWindow.Wall, "yd2");
            Assert.Equal("yd2", mWindow.Wall.GetValue(TakeoffValueType.Area).UomAbbreviation);
            Assert.Equal("yd2", WorkbookWindow.Cell(detail, mWindow.Wall, DetailViewColumnDef.AreaUnit));

            // The drawing property of an object taken off from a model is overridden in its own column.
            OpenInDetail(mWindow.Conduit);
            ShowColumns(detail, "Prop.Diameter");
            int diameter = detail.Columns.ColumnByName("ObjectPropertyDiameterValueColumn").AbsoluteIndex;
            ITakeoffObject run = WorkbookWindow.Object(mWindow.Conduit);
            mWindow.Edit(detail, diameter, run, "3");
            Assert.Equal("3", new List<InstanceDwfProperty>(run.GetAllObjectProperties())[0].NativeValue);
            Assert.Equal(3.0, WorkbookWindow.Cell(detail, run, diameter));
        }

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
            Assert.Equal("Paving", Workbook.Header.GetFormula());
            mWindow.Click(view, 1, mWindow.Curb);
            Assert.Equal("=88", Workbook.Header.GetFormula());

            // Typed in the bar and committed with Enter, as in the cell.
            WorkbookWindow.Call(FormulaBox, "OnEnter", EventArgs.Empty);
            ((DevExpress.XtraEditors.BaseEdit)FormulaBox).EditValue = "=Length*3";
            WorkbookWindow.Call(FormulaBox, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Assert.Equal("Length*3", mWindow.Curb.Quantity1.Formula);
            Assert.Equal(264.0, WorkbookWindow.Cell(view, mWindow.Curb, 1));
            Assert.Equal("=Length*3", Workbook.Header.GetFormula());

            // The editor's formula replaces the bar's text, and Enter commits it.
            List<string> dialogs = mWindow.Answering(() => WorkbookWindow.ClickControl(Workbook.Header, "mFormulaButton"), form =>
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
            Assert.Equal(new string[] { "Curb - Quantity1" }, dialogs);
            Assert.Equal("=Length*4", Workbook.Header.GetFormula());
            WorkbookWindow.Call(FormulaBox, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Assert.Equal("Length*4", mWindow.Curb.Quantity1.Formula);
        }

        /// <summary>Double-clicks the group's tab, types the name and presses Enter; returns the tab's text.</summary>
        private string RenameTab(ITakeoffGroup group, string name)
        {
            Control tabs = WorkbookWindow.Field(WorkbookWindow.Field(Workbook, "workbookTabControl1"), "mPageHeaderPanel");
            Autodesk.Takeoff.Workbook.TabControl.WorkbookTabHeaderItem tab = ((Autodesk.Takeoff.Workbook.TabControl.WorkbookTabPage)mWindow.View(group).Parent).HeaderItem;
            System.Drawing.Rectangle region = tab.Region;
            WorkbookWindow.Call(tabs, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, region.X + region.Width / 2, region.Y + region.Height / 2, 0));
            TextBox box = (TextBox)WorkbookWindow.Field(tabs, "mRenameBox");
            Assert.True(box.Visible);
            Assert.Equal(WorkbookState.Editing, Workbook.State);
            box.Text = name;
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

            Assert.Equal("Electrical", RenameTab(mWindow.Electrical, "site WORKS"));
            Assert.Equal("Electrical", mWindow.Electrical.Name);

            // The tab keeps the name when the group is refreshed.
            mWindow.Model.SetLocked(new ITakeoffEntity[] { mWindow.Sitework }, true);
            Assert.Equal("Site works", ((Autodesk.Takeoff.Workbook.TabControl.WorkbookTabPage)mWindow.View(mWindow.Sitework).Parent).HeaderItem.Name);
        }

        [Fact]
        public void SelectionFollowsTheSelectionSetBothWays()
        {
            ITakeoffSelectionSet selection = mWindow.Instance.TakeoffCore.SelectionSet;
            WorkbookTreeList view = mWindow.View(mWindow.Sitework);
            mWindow.Reveal(Sheet, mWindow.Curb);
            Workbook.SelectedTreeList = view;

            mWindow.Drag(view, 0, mWindow.Curb, 1, mWindow.Paving);
            Assert.Equal(new ITakeoffEntity[] { mWindow.Curb, mWindow.Paving }, selection.SelectedEntity);
            Assert.True(mWindow.Curb.Selected);
            Assert.Same(mWindow.Curb, selection.FocusedEntity);
            // The other sheets show the selection on the rows' names.
            Assert.True(WorkbookWindow.Row(Sheet, mWindow.Paving).CellSelected(0));

            selection.Select(new ITakeoffEntity[] { mWindow.Wall });
            Assert.True(WorkbookWindow.Row(view, mWindow.Wall).CellSelected(0));
            Assert.False(WorkbookWindow.Row(view, mWindow.Curb).CellSelected(0));
            Assert.True(WorkbookWindow.Row(Sheet, mWindow.Wall).CellSelected(1));
            Assert.False(mWindow.Curb.Selected);
        }

        [Fact]
        public void TheGridsFollowChangesMadeElsewhere()
        {
            WorkbookTreeList sitework = mWindow.View(mWindow.Sitework);
            mWindow.Reveal(Sheet, mWindow.WallLayer);
            mWindow.Reveal(Sheet, mWindow.Conduit);

            ITakeoffItem gravel = mWindow.Model.CreateItem(mWindow.Sitework, "Gravel");
            mWindow.Model.SetMeasuredValue(mWindow.Model.CreateObject(gravel, "Gravel 1", mWindow.GroundFloor.Href, null), TakeoffValueType.Length, 6.5);
            Assert.Equal(6.5, WorkbookWindow.Cell(sitework, gravel, 1));
            Assert.Equal(400.0, WorkbookWindow.Cell(Sheet, mWindow.Sitework, 1));

            mWindow.Model.Delete(new ITakeoffEntity[] { mWindow.Curb });
            Assert.Null(WorkbookWindow.Row(sitework, mWindow.Curb));
            Assert.Null(WorkbookWindow.Row(Sheet, mWindow.Curb));
            Assert.Equal(312.0, WorkbookWindow.Cell(Sheet, mWindow.Sitework, 1));

            mWindow.Model.Move(new ITakeoffEntity[] { mWindow.Paving }, mWindow.Electrical);
            Assert.Null(WorkbookWindow.Row(sitework, mWindow.Paving));
            Assert.NotNull(WorkbookWindow.Row(mWindow.View(mWindow.Electrical), mWindow.Paving));
            Assert.Equal(307.5, WorkbookWindow.Cell(Sheet, mWindow.Electrical, 1));

            mWindow.Execute(CommandIdentifiers.NameModifyCmd, new TakeoffEntityNameModifyContext(mWindow.Wall, "Retaining wall"));
            Assert.Equal("Retaining wall", WorkbookWindow.Cell(sitework, mWindow.Wall, 0));

            mWindow.Model.SetColor(mWindow.Wall, System.Drawing.Color.Orange);
            Assert.Equal(System.Drawing.Color.Orange, WorkbookWindow.Row(sitework, mWindow.Wall).GetImageColor(0));

            mWindow.Execute(CommandIdentifiers.AddComponentCmd, new AddComponentContext(mWindow.Wall));
            Assert.NotNull(WorkbookWindow.Row(Sheet, mWindow.Wall.Assembly.Components[1]));
            mWindow.Model.RemoveComponent(mWindow.WallLayer);
            Assert.Null(WorkbookWindow.Row(Sheet, mWindow.WallLayer));

            mWindow.Model.Assign(new ITakeoffObject[] { WorkbookWindow.Object(gravel) }, mWindow.Wall);
            Assert.False(WorkbookWindow.Row(sitework, gravel) != null && WorkbookWindow.Row(sitework, gravel).Visible);
            Assert.Equal(46.5, WorkbookWindow.Cell(sitework, mWindow.Wall, 1));

            // A locked group's tab can't be renamed; a hidden one's tab is dimmed and its row hidden.
            mWindow.Model.SetLocked(new ITakeoffEntity[] { mWindow.Sitework }, true);
            Assert.False(((Autodesk.Takeoff.Workbook.TabControl.WorkbookTabPage)sitework.Parent).CanRename);
            mWindow.Model.SetVisible(new ITakeoffEntity[] { mWindow.Electrical }, false);
            Assert.True(((Autodesk.Takeoff.Workbook.TabControl.WorkbookTabPage)mWindow.View(mWindow.Electrical).Parent).Dimmed);
            Assert.False(WorkbookWindow.Row(Sheet, mWindow.Electrical).Visible);
            List<ITakeoffEntity> wall = new List<ITakeoffEntity>(mWindow.Wall.Children);
            wall.Add(mWindow.Wall);
            mWindow.Model.SetVisible(wall, false);
            Assert.False(WorkbookWindow.Row(sitework, mWindow.Wall).Visible);
        }

        /// <summary>Shows the columns through the column-header menu.</summary>
        private void ShowColumns(WorkbookTreeList list, params string[] captions)
        {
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
            Assert.Equal(176.0, WorkbookWindow.Cell(view, curb, 1));
            Assert.Equal("yd", WorkbookWindow.Cell(view, curb, 2));

            List<string> boxes = mWindow.Answering(() => mWindow.Edit(view, 1, curb, "=Length*+"), null);
            Assert.Single(boxes);
            Assert.Equal("Length*2", curb.Quantity1.Formula);
            Assert.Equal(176.0, WorkbookWindow.Cell(view, curb, 1));

            mWindow.Edit(view, 5, curb, "0.5");
            mWindow.Edit(view, 7, curb, "min");
            Assert.Equal(0.5, curb.Time.UnitTime);
            Assert.Equal(88.0, curb.Time.Value);
            Assert.Equal("min", WorkbookWindow.Cell(view, curb, 7));
            mWindow.Edit(view, 6, curb, "100");
            Assert.True(curb.Time.IsOverridden);
            Assert.Equal(100.0, WorkbookWindow.Cell(view, curb, 6));

            mWindow.Edit(view, 8, curb, "2");
            mWindow.Edit(view, 10, curb, "3");
            mWindow.Edit(view, 12, curb, "4");
            mWindow.Edit(view, 14, curb, "5");
            Assert.Equal(352.0, WorkbookWindow.Cell(view, curb, 9));
            Assert.Equal(528.0, curb.LaborCost.OriginalValue);
            Assert.Equal(704.0, curb.SubcontractorTotalCost);
            Assert.Equal(880.0, WorkbookWindow.Cell(view, curb, 15));
            mWindow.Edit(view, 9, curb, "300");
            mWindow.Edit(view, 11, curb, "400");
            mWindow.Edit(view, 13, curb, "500");
            mWindow.Edit(view, 15, curb, "600");
            Assert.Equal(1800.0, curb.TotalCost);
            Assert.True(curb.SubcontractorCost.IsOverridden);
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
