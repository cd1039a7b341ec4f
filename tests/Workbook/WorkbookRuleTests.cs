/*
 * Drives a shared workbook fixture through its own input handlers (header menus, clicks, F2 and
 * Enter) and checks what the user then sees. Each test builds a fresh WorkbookWindow, because
 * xUnit makes a new instance of the class per test, and Dispose hands the workbook back to its
 * window. Editable, Show and OpenInDetail wrap the fixture's calls into the steps the tests
 * repeat. Columns are named by absolute index, so a column must be shown through Show before its
 * cells can be clicked or edited.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Tests.FileMenu;
using Autodesk.Takeoff.Workbook.Processor;
using Autodesk.Takeoff.Workbook.TreeList;
using Xunit;

namespace Autodesk.Takeoff.Tests.Workbook
{
    /// <summary>
    /// The rules the workbook's jobs rest on, as the user meets them: which cells may be edited, which formulas
    /// are taken, which cells show the override flag, and the recently used list.
    /// </summary>
    public class WorkbookRuleTests : IDisposable
    {
        /// <summary>
        /// Built anew for each test, so entities, locks and formulas changed by one test never
        /// reach another.
        /// </summary>
        private readonly WorkbookWindow mWindow = new WorkbookWindow();

        public void Dispose()
        {
            mWindow.Dispose();
        }

        /// <summary>Whether the cell takes an editor once the user has clicked it.</summary>
        private bool Editable(WorkbookTreeList list, int absoluteIndex, ITakeoffEntity entity)
        {
            // The column's flag is read only after the click, so the check sees the state that
            // clicking this cell leaves behind. A cell that is already the single focused
            // selection is not clicked again.
            mWindow.Click(list, absoluteIndex, entity);
            return WorkbookWindow.Column(list, absoluteIndex).OptionsColumn.AllowEdit;
        }

        private void Show(WorkbookTreeList list, params string[] captions)
        {
            foreach (string caption in captions)
            {
                // RightClickHeader first scrolls the shared bar back to zero and right-clicks
                // column 0. The menu is opened again for each caption, and Item also searches the
                // submenus for it.
                WorkbookWindow.Item(mWindow.RightClickHeader(list, 0).Items, caption).PerformClick();
            }
        }

        private WorkbookTreeList OpenInDetail(ITakeoffItem item)
        {
            // Selecting the sheet, expanding the item's parents and double-clicking its name cell
            // is the path by which the detail view gets filled. The detail list is then returned
            // as it stands.
            mWindow.Workbook.SelectedTreeList = mWindow.Sheet;
            mWindow.Reveal(mWindow.Sheet, item);
            mWindow.DoubleClick(mWindow.Sheet, 0, item);
            return mWindow.Detail;
        }

        [Fact]
        public void EditRightsFollowTheEntityKindAndTheLock()
        {
            WorkbookTreeList sheet = mWindow.Sheet;
            mWindow.Workbook.SelectedTreeList = sheet;
            // Shows columns that are hidden at first, so that the higher indices used below point
            // at visible cells.
            Show(sheet, "Time", "Material", "Total");
            // Expanding down to the component also opens Sitework and Wall, so every row checked
            // below has bounds that can be clicked.
            mWindow.Reveal(sheet, mWindow.WallLayer);

            // A group: its name and remarks only.
            Assert.True(Editable(sheet, 0, mWindow.Sitework));
            Assert.False(Editable(sheet, 1, mWindow.Sitework));
            Assert.True(Editable(sheet, 17, mWindow.Sitework));
            // An item: all but the total cost; an assembly's time and unit costs come from its parts.
            Assert.True(Editable(sheet, 5, mWindow.Curb));
            Assert.True(Editable(sheet, 8, mWindow.Curb));
            Assert.False(Editable(sheet, 16, mWindow.Curb));
            Assert.False(Editable(sheet, 5, mWindow.Wall));
            Assert.False(Editable(sheet, 8, mWindow.Wall));
            Assert.True(Editable(sheet, 9, mWindow.Wall));
            Assert.True(Editable(sheet, 8, mWindow.WallLayer));

            // A locked entity: nothing, and editing is refused with a message.
            mWindow.Model.SetLocked(new ITakeoffEntity[] { mWindow.Paving }, true);
            Assert.False(Editable(sheet, 0, mWindow.Paving));
            // Presses F2 straight through the list's own handler without the editor assert that
            // StartEdit makes, since no editor may open here. The returned list holds the one
            // refusal message.
            List<string> boxes = FileWindow.Answering(() => WorkbookWindow.Call(sheet, "OnKeyDown", new KeyEventArgs(Keys.F2)));
            Assert.Single(boxes);
            Assert.Null(sheet.ActiveEditor);

            // In the detail view complexity belongs to objects, units to items, properties to objects taken off a model.
            WorkbookTreeList detail = OpenInDetail(mWindow.Wall);
            Show(detail, "Complexity");
            ITakeoffObject wall = WorkbookWindow.Object(mWindow.Wall);
            Assert.True(Editable(detail, DetailViewColumnDef.Complexity, wall));
            Assert.False(Editable(detail, DetailViewColumnDef.Complexity, mWindow.Wall));
            Assert.True(Editable(detail, DetailViewColumnDef.LengthUnit, mWindow.Wall));
            Assert.False(Editable(detail, DetailViewColumnDef.LengthUnit, wall));
            Assert.True(Editable(detail, DetailViewColumnDef.Length, wall));
            detail = OpenInDetail(mWindow.Conduit);
            Show(detail, "Prop.Diameter");
            // The property column is found by name because its index depends on which columns have
            // been shown.
            int diameter = detail.Columns.ColumnByName("ObjectPropertyDiameterValueColumn").AbsoluteIndex;
            Assert.True(Editable(detail, diameter, WorkbookWindow.Object(mWindow.Conduit)));
            // The column right after the property value is checked as well, so that editing stays
            // limited to the value itself.
            Assert.False(Editable(detail, diameter + 1, WorkbookWindow.Object(mWindow.Conduit)));
        }

        [Fact]
        public void OnlyFormulasOfKnownValuesAndPropertiesAreTaken()
        {
            WorkbookTreeList sitework = mWindow.View(mWindow.Sitework);
            mWindow.Workbook.SelectedTreeList = sitework;
            Show(sitework, "Quantity2");

            mWindow.Edit(sitework, 3, mWindow.Curb, "=Length*Width+Area/2");
            // The leading "=" is dropped and the rest is stored as the quantity's formula.
            Assert.Equal("Length*Width+Area/2", mWindow.Curb.Quantity2.Formula);
            // Each refused formula raises exactly one message and leaves the stored formula as it
            // was, which is checked again just below.
            Assert.Single(FileWindow.Answering(() => mWindow.Edit(sitework, 3, mWindow.Curb, "=Length*Depth")));
            Assert.Single(FileWindow.Answering(() => mWindow.Edit(sitework, 3, mWindow.Curb, "=\"Prop.Diameter\"")));
            Assert.Single(FileWindow.Answering(() => mWindow.Edit(sitework, 3, mWindow.Curb, "=ROUND(Length")));
            Assert.Equal("Length*Width+Area/2", mWindow.Curb.Quantity2.Formula);

            // The same formula again sends nothing; an empty one drops the override.
            int dirtyChanges = 0;
            // Counts every entity update raised while the same formula is entered again. The
            // handler is removed before the assert so that later edits are not counted.
            EventHandler<Autodesk.Takeoff.Common.Events.UpdateEntityEventArgs> count = delegate { dirtyChanges++; };
            mWindow.Instance.TakeoffCore.TakeoffEventManager.OnEntityUpdated += count;
            mWindow.Edit(sitework, 3, mWindow.Curb, "=Length*Width+Area/2");
            mWindow.Instance.TakeoffCore.TakeoffEventManager.OnEntityUpdated -= count;
            Assert.Equal(0, dirtyChanges);
            // A bare "=" is an empty formula. It clears the override and the formula falls back to
            // "Area".
            mWindow.Edit(sitework, 3, mWindow.Curb, "=");
            Assert.False(mWindow.Curb.Quantity2.IsOverridden);
            Assert.Equal("Area", mWindow.Curb.Quantity2.Formula);

            // A property is known where the entity's objects have it; an item's formula reads its objects' values, summed.
            WorkbookTreeList electrical = mWindow.View(mWindow.Electrical);
            mWindow.Workbook.SelectedTreeList = electrical;
            mWindow.Edit(electrical, 3, mWindow.Conduit, "=\"Prop.Diameter\"*2");
            // The item sums its objects' diameters before applying the formula: (2.5 + 4) * 2 =
            // 13.
            Assert.Equal(13.0, WorkbookWindow.Cell(electrical, mWindow.Conduit, 3));
            WorkbookTreeList detail = OpenInDetail(mWindow.Conduit);
            Show(detail, "Quantity2");
            mWindow.Edit(detail, DetailViewColumnDef.Quantity2, WorkbookWindow.Object(mWindow.Conduit), "=\"Prop.Diameter\"*2");
            // On a single object only that object's value is read: 2.5 * 2 = 5.
            Assert.Equal(5.0, WorkbookWindow.Object(mWindow.Conduit).Quantity2.Value);
        }

        [Fact]
        public void OverrideFlagsMarkOverriddenValuesAndRollUpToTheirItem()
        {
            WorkbookTreeList detail = OpenInDetail(mWindow.Wall);
            Show(detail, "Quantity1");
            ITakeoffObject wall = WorkbookWindow.Object(mWindow.Wall);
            // Before any edit the item shows no flag on its quantity.
            Assert.False(WorkbookWindow.Row(detail, mWindow.Wall).ShowFlag(DetailViewColumnDef.Quantity1));

            // An object's quantity formula: flagged there and rolled up on its item's quantity.
            mWindow.Edit(detail, DetailViewColumnDef.Quantity1, wall, "=Length+1");
            Assert.True(WorkbookWindow.Row(detail, wall).ShowFlag(DetailViewColumnDef.Quantity1));
            Assert.True(WorkbookWindow.Row(detail, mWindow.Wall).ShowFlag(DetailViewColumnDef.Quantity1));
            // The rolled-up quantity flag stays on the quantity column and does not reach the name
            // column.
            Assert.False(WorkbookWindow.Row(detail, mWindow.Wall).ShowFlag(DetailViewColumnDef.InstanceName));

            // A measured value: flagged there, and the item's name carries the roll-up marker.
            mWindow.Edit(detail, DetailViewColumnDef.Height, wall, "3");
            Assert.True(WorkbookWindow.Row(detail, wall).ShowFlag(DetailViewColumnDef.Height));
            Assert.True(WorkbookWindow.Row(detail, mWindow.Wall).ShowFlag(DetailViewColumnDef.InstanceName));
            // A measured value behaves the other way: the item's name shows the marker, while the
            // item's own column stays unflagged.
            Assert.False(WorkbookWindow.Row(detail, mWindow.Wall).ShowFlag(DetailViewColumnDef.Height));

            // Costs and time are flagged on the item only when given by the user.
            WorkbookTreeList sheet = mWindow.Sheet;
            mWindow.Workbook.SelectedTreeList = sheet;
            Show(sheet, "Time", "Labor");
            mWindow.Edit(sheet, 10, mWindow.Curb, "2");
            // A value that was typed into another column leaves this column unflagged. Only typing
            // into the column itself sets its flag, as the next edit shows.
            Assert.False(WorkbookWindow.Row(sheet, mWindow.Curb).ShowFlag(11));
            mWindow.Edit(sheet, 11, mWindow.Curb, "12");
            Assert.True(WorkbookWindow.Row(sheet, mWindow.Curb).ShowFlag(11));
            mWindow.Edit(sheet, 5, mWindow.Curb, "1");
            Assert.False(WorkbookWindow.Row(sheet, mWindow.Curb).ShowFlag(6));
            mWindow.Edit(sheet, 6, mWindow.Curb, "7");
            Assert.True(WorkbookWindow.Row(sheet, mWindow.Curb).ShowFlag(6));
            mWindow.Reveal(sheet, mWindow.WallLayer);
            // The component row shows no flag in its first column after the item edits above.
            Assert.False(WorkbookWindow.Row(sheet, mWindow.WallLayer).ShowFlag(0));
        }

        [Fact]
        public void TheRecentlyUsedListKeepsTheLastTenMostRecentFirst()
        {
            WorkbookTreeList sitework = mWindow.View(mWindow.Sitework);
            mWindow.Workbook.SelectedTreeList = sitework;
            mWindow.StartEdit(sitework, 1, mWindow.Curb);
            ContextMenuStrip menu = sitework.ActiveEditor.ContextMenuStrip;
            ToolStripItemCollection operators = WorkbookWindow.Item(menu.Items, "Operator").DropDownItems;
            ToolStripItemCollection functions = WorkbookWindow.Item(menu.Items, "Functions").DropDownItems;
            // Thirteen picks in all: seven operators, five functions, then "*" a second time.
            foreach (string text in new string[] { "+", "-", "*", "/", "^", "(", ")" })
            {
                WorkbookWindow.Item(operators, text).PerformClick();
            }
            foreach (string text in new string[] { "ABS", "SQRT", "ROUND", "MIN", "MAX" })
            {
                WorkbookWindow.Item(functions, text).PerformClick();
            }
            // Picking "*" again moves it to the front instead of adding a second entry.
            WorkbookWindow.Item(operators, "*").PerformClick();
            // Enter with a plain formula closes the editor, so the next StartEdit opens a fresh
            // one with a rebuilt menu.
            mWindow.EndEdit(sitework, "=Length");

            mWindow.StartEdit(sitework, 1, mWindow.Curb);
            ToolStripItemCollection recent = WorkbookWindow.Item(sitework.ActiveEditor.ContextMenuStrip.Items, "Recently Used").DropDownItems;
            List<string> texts = new List<string>();
            foreach (ToolStripItem item in recent)
            {
                texts.Add(item.Text);
            }
            // Of twelve distinct picks only the last ten remain, newest first. "+" and "-" were
            // picked first and have dropped off.
            Assert.Equal(new string[] { "*", "MAX", "MIN", "ROUND", "SQRT", "ABS", ")", "(", "^", "/" }, texts);
            mWindow.EndEdit(sitework, "=Length");
        }

        [Fact]
        public void AnOpenedProjectsViewsAreBuiltUnderItsSavedFilterAndShowItsSavedPage()
        {
            // Shown last: a sheet with nothing taken off on it, under the Sheet filter, so no group has a view.
            string roof = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Workbook Jobs", "Roof.dwf");
            // An empty file is enough for the import, and the folder already exists because the
            // fixture created it.
            System.IO.File.WriteAllText(roof, string.Empty);
            // Activates the new sheet, on which nothing has been taken off.
            mWindow.Project.DocumentManager.Activate(mWindow.Project.DocumentManager.Import(new string[] { roof }, null, Autodesk.Takeoff.Common.Interfaces.Documents.PasteStyle.Into)[0]);
            // Switching to the Sheet filter rebuilds the views, so no group has a tab and
            // Electrical's view is null.
            mWindow.Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(true));
            Assert.Null(mWindow.View(mWindow.Electrical));

            // Saved under the Project filter with the Electrical view shown.
            mWindow.Project.ProjectSettings.AddProjectSetting("WorkbookFilter", (int)Autodesk.Takeoff.Workbook.WorkbookFilter.Project, true);
            mWindow.Project.ProjectSettings.AddProjectSetting("WorkbookSelectedPageIndex", mWindow.Electrical.DatabaseID, true);
            // RaiseLoaded is non-public, so reflection raises the loaded event as opening a
            // project does, with the project and false. This makes the saved filter and page
            // settings take effect.
            typeof(Autodesk.Takeoff.Core.ProjectEventManager).GetMethod("RaiseLoaded", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(mWindow.Instance.Core.ProjectEventManager, new object[] { mWindow.Project, false });
            Assert.NotNull(mWindow.View(mWindow.Electrical));
            Assert.Same(mWindow.View(mWindow.Electrical), mWindow.Workbook.SelectedTreeList);
        }

        [Fact]
        public void AProjectOpenedWhileAnotherSheetIsShownShowsItsSavedPageUnderTheSheetFilter()
        {
            mWindow.Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(true));
            mWindow.Workbook.SelectedTreeList = mWindow.View(mWindow.Electrical);
            string saved = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Workbook Jobs Reopened.xml");
            // The save keeps the Sheet filter and the selected Electrical page.
            Assert.True(mWindow.Instance.SaveProject(saved, false));
            string roof = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Workbook Jobs", "Roof.dwf");
            System.IO.File.WriteAllText(roof, string.Empty);
            // Makes another sheet the active one before reopening, so the page that is shown must
            // come from the saved settings.
            mWindow.Project.DocumentManager.Activate(mWindow.Project.DocumentManager.Import(new string[] { roof }, null, Autodesk.Takeoff.Common.Interfaces.Documents.PasteStyle.Into)[0]);

            mWindow.Instance.OpenProject(saved);
            ITakeoffGroup shown = mWindow.Workbook.SelectedTreeList.Tag as ITakeoffGroup;
            // Compares by name, and yields null when the shown list is not tagged with a group, so
            // the assert reports a mismatch instead of throwing.
            Assert.Equal("Electrical", shown == null ? null : shown.Name);
        }
    }
}
