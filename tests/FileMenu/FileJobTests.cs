/*
 * Runs the jobs of the File menu end to end on a FileWindow: a new project, importing sheets and
 * templates, saving, closing, opening from the menu and the recent list, project settings,
 * exporting, publishing, printing and exiting. Menu clicks an entry by its captions, and Choose,
 * called first, sets the file or files that command's dialog hands back. Answering runs an action
 * while replying to the dialogs it opens and returns their texts. Drawing writes a small file for
 * each sheet to import. Each test then checks the project, the palettes, the workbook or the files
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Printing;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Tests.TakeoffList;
using Autodesk.Takeoff.Tests.Workbook;
using Autodesk.Takeoff.Workbook;
using Autodesk.Takeoff.Workbook.Processor;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Autodesk.Takeoff.Tests.FileMenu
{
    /// <summary>The jobs of the File menu, each as a new user does it in the program's main window.</summary>
    public class FileJobTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new test object for each fact, so each test gets its own window, and
        /// Dispose closes it afterwards.
        /// </summary>
        private readonly FileWindow mWindow = new FileWindow();

        public void Dispose()
        {
            mWindow.Dispose();
        }

        private TakeoffEntityProcessor Processor
        {
            get { return mWindow.Processor; }
        }

        /// <summary>
        /// The command's result is dropped; the tests assert on what the command changed instead.
        /// </summary>
        private void Execute(string identifier, object context)
        {
            mWindow.Instance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(identifier, context);
        }

        /// <summary>A drawing file in the test's folder.</summary>
        private string Drawing(string title)
        {
            // The file lies in the window's folder and holds only its title; the tests expect the
            // document to be listed under that title.
            string file = mWindow.FilePath(title + ".pdf");
            System.IO.File.WriteAllText(file, title);
            return file;
        }

        [Fact]
        public void ANewProjectIsSavedClosedAndOpenedAgainFromTheMenuAndFromTheRecentList()
        {
            // Settings(false, "$", empty) answers the New Project dialog with not metric, dollars
            // and no password, as the metric, currency and password asserts of the settings test
            // show.
            FileWindow.Answering(() => mWindow.Menu("New Project..."), FileWindow.Settings(false, "$", string.Empty));
            // Choose must come before Menu, because the command reads the chosen files when the
            // menu runs it.
            mWindow.Choose(CommandIdentifiers.CMD_IMPORT, new string[] { Drawing("Ground floor"), Drawing("First floor") });
            mWindow.Menu("Import", "Sheets...");
            // The palette's own tree list and click handlers are reached by their private names,
            // so the group and item are added exactly as the New Group and New Item buttons add
            // them; CloseEditor is called after each click to end any edit in the tree list before
            // the next step.
            TreeList palette = PaletteFixture.Field<TreeList>(mWindow.Form.TakeoffListPalette, "mTakeoffTreeList");
            PaletteFixture.Call(mWindow.Form.TakeoffListPalette, "mNewGroupButton_Click", null, EventArgs.Empty);
            palette.CloseEditor();
            PaletteFixture.Call(mWindow.Form.TakeoffListPalette, "mNewItemButton_Click", null, EventArgs.Empty);
            palette.CloseEditor();
            // The new item was added inside the new group, which is the root's first child.
            ITakeoffGroup group = (ITakeoffGroup)Processor.RootEntity.Children[0];
            ITakeoffItem item = (ITakeoffItem)group.Children[0];
            string sheet = mWindow.Instance.Project.DocumentManager.Sections[0].Href;
            Processor.SetMeasuredValue(Processor.CreateObject(item, "Curb 1", sheet, null), TakeoffValueType.Length, 88);
            // The material cost is cloned, changed and sent back through CostModifyCmd with the
            // other three costs unchanged; 88 at 2.5 on quantity one gives the 220 that
            // AssertOpened expects.
            ICost material = (ICost)item.MaterialCost.Clone();
            material.UnitCost = 2.5;
            material.QuantityType = TakeoffQuantityType.One;
            Execute(CommandIdentifiers.CostModifyCmd, new TakeoffItemCostModifyContext(item, material, item.LaborCost, item.SubcontractorCost, item.EquipmentCost));
            // The filter set here is saved with the project and read back as
            // WorkbookFilter.Project after opening.
            Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(false));

            string file = mWindow.FilePath("Job one.xml");
            // Save on this project, which has no file yet, takes the path chosen for Save As.
            mWindow.Choose(CommandIdentifiers.CMD_SAVEAS, file);
            mWindow.Menu("Save");
            Assert.False(mWindow.Instance.Project.IsDirty);
            // Closing leaves no project: the palette and Save are disabled and no document is
            // listed.
            mWindow.Menu("Close");
            Assert.Null(mWindow.Instance.Project);
            Assert.False(mWindow.Form.TakeoffListPalette.Control.Enabled);
            Assert.False(mWindow.Instance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_SAVE).Enabled);
            Assert.Empty(mWindow.Documents());

            mWindow.Choose(CommandIdentifiers.CMD_OPEN, file);
            mWindow.Menu("Open...");
            AssertOpened(file);
            mWindow.Menu("Close");
            // Recent entries show a number and the file name, and this file is entry 1.
            mWindow.Menu("Open Recent", "1 Job one.xml");
            AssertOpened(file);
        }

        /// <summary>The project of job one, as the palettes and the workbook show it once it is opened.</summary>
        private void AssertOpened(string file)
        {
            Assert.Equal(file, mWindow.Instance.Project.FilePath);
            Assert.False(mWindow.Instance.Project.IsDirty);
            // The documents are expected with First floor before Ground floor, the reverse of the
            // import order.
            Assert.Equal(new[] { "First floor", "Ground floor" }, mWindow.Documents());
            ITakeoffGroup group = (ITakeoffGroup)Processor.RootEntity.Children[0];
            ITakeoffItem item = (ITakeoffItem)group.Children[0];
            Assert.True(mWindow.Form.TakeoffListPalette.Control.Enabled);
            Assert.Equal("New Group (1)", mWindow.TakeoffList(group, "Description"));
            // 88 is Curb 1's length summed into the group, and 220 is 88 × 2.5.
            Assert.Equal(88.0, WorkbookWindow.Cell(mWindow.Workbook.SummaryTreeList, group, (int)SummaryViewColumn.QuantityValue));
            Assert.Equal(220.0, item.TotalCost);
            Assert.Equal(WorkbookFilter.Project, mWindow.Workbook.Filter);
            Assert.True(mWindow.Instance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_SAVE).Enabled);
        }

        /// <summary>A file of the test data: a template that an earlier run exported.</summary>
        private static string Template(string extension)
        {
            // The path is relative, so it resolves against the test run's working directory.
            return Path.Combine("Data", "Templates", "Walls and floors" + extension);
        }

        /// <summary>A new project (imperial, in dollars) with the sheet imported and shown, as the user makes it.</summary>
        private ISection NewProjectWithSheet()
        {
            FileWindow.Answering(() => mWindow.Menu("New Project..."), FileWindow.Settings(false, "$", string.Empty));
            mWindow.Choose(CommandIdentifiers.CMD_IMPORT, new string[] { Drawing("Ground floor") });
            mWindow.Menu("Import", "Sheets...");
            ISection sheet = mWindow.Instance.Project.DocumentManager.Sections[0];
            // The sheet is activated so it is the one shown, as after the user opens it.
            mWindow.Instance.Project.DocumentManager.Activate(sheet);
            return sheet;
        }

        [Fact]
        public void ProjectSettingsChangeTheCurrencyThePasswordAndTheUnitsTheWorkbookShows()
        {
            ISection sheet = NewProjectWithSheet();
            ITakeoffGroup group = Processor.CreateGroup(null, "Sitework");
            ITakeoffItem curb = Processor.CreateItem(group, "Curb");
            Processor.SetMeasuredValue(Processor.CreateObject(curb, "Curb 1", sheet.Href, null), TakeoffValueType.Length, 10);
            // Here the costs are set on the item directly, without a command.
            curb.MaterialCost.UnitCost = 3;
            curb.MaterialCost.QuantityType = TakeoffQuantityType.One;

            // Settings(true, "EUR", "secret") answers the dialog with metric, euros and a
            // password; the returned list holds the one dialog's title.
            List<string> dialogs = FileWindow.Answering(() => mWindow.Menu("Project Settings..."), FileWindow.Settings(true, "EUR", "secret"));

            Assert.Equal(new[] { "Project Settings" }, dialogs);
            Assert.True(mWindow.Instance.Project.IsMetric);
            Assert.Equal("EUR", mWindow.Instance.Project.Currency);
            Assert.Equal("secret", mWindow.Instance.Project.Password);
            // Curb's 10 ft shows in metric as 10 × 0.3048 = 3.048 m, checked to six decimals; the
            // cost stays 10 × 3 = 30, because only the unit shown changes.
            Assert.Equal(3.048, (double)WorkbookWindow.Cell(mWindow.Workbook.SummaryTreeList, group, (int)SummaryViewColumn.QuantityValue), 6);
            Assert.Equal("m", WorkbookWindow.Cell(mWindow.Workbook.SummaryTreeList, group, (int)SummaryViewColumn.QuantityUOM));
            Assert.Equal(30.0, curb.TotalCost, 6);
        }

        [Fact]
        public void SheetsAndTemplatesOfEachTypeAreImportedAndTheItemsAppearInTheTakeoffList()
        {
            FileWindow.Answering(() => mWindow.Menu("New Project..."), FileWindow.Settings(false, "$", string.Empty));
            mWindow.Choose(CommandIdentifiers.CMD_IMPORT, new string[] { Drawing("Ground floor"), Drawing("First floor") });
            mWindow.Menu("Import", "Sheets...");
            // The csv and tsv templates are imported from the menu and the att one from the
            // palette's Import Objects option; each import adds its own Walls and Floors, which
            // gives six groups in import order.
            mWindow.Choose(CommandIdentifiers.CMD_ADDTEMPLATE, Template(".csv"));
            mWindow.Menu("Import", "Templates...");
            mWindow.Choose(CommandIdentifiers.CMD_ADDTEMPLATE, Template(".tsv"));
            mWindow.Menu("Import", "Templates...");
            mWindow.Choose(CommandIdentifiers.CMD_ADDTEMPLATE, Template(".att"));
            mWindow.PaletteOption("Import Objects").PerformClick();

            Assert.Equal(new[] { "First floor", "Ground floor" }, mWindow.Documents());
            IList<ITakeoffEntity> groups = Processor.RootEntity.Children;
            Assert.Equal(new[] { "Walls", "Floors", "Walls", "Floors", "Walls", "Floors" }, groups.Select(g => g.Name));
            // All three Walls groups are checked alike, so every file type has to carry the
            // component, the cost and the colour.
            foreach (ITakeoffEntity walls in groups.Where(g => g.Name == "Walls"))
            {
                ITakeoffItem brick = (ITakeoffItem)walls.Children[0];
                Assert.True(brick.FromTemplate);
                Assert.Equal("Mortar", brick.Assembly.Components[0].Name);
                Assert.Equal(2.5, brick.MaterialCost.UnitCost);
                Assert.Equal(Color.Red.ToArgb(), brick.Color.ToArgb());
                Assert.Equal("Walls", mWindow.TakeoffList(walls, "Description"));
            }
        }

        [Fact]
        public void AReportATemplateOfEachTypeAndTheWorkbookAreExportedAndReadBack()
        {
            ISection sheet = NewProjectWithSheet();
            mWindow.Choose(CommandIdentifiers.CMD_ADDTEMPLATE, Template(".att"));
            mWindow.Menu("Import", "Templates...");
            // The att template puts Walls first and Floors second, and Slab is the first item of
            // Floors.
            ITakeoffItem slab = (ITakeoffItem)Processor.RootEntity.Children[1].Children[0];
            Processor.SetMeasuredValue(Processor.CreateObject(slab, "Slab 1", sheet.Href, null), TakeoffValueType.Length, 20);
            // Walls mixes an area and a count item, so it has no quantity of its own.
            ITakeoffItem brick = (ITakeoffItem)Processor.RootEntity.Children[0].Children[0];
            Processor.SetMeasuredValue(Processor.CreateObject(brick, "Wall 1", sheet.Href, null), TakeoffValueType.Area, 12);

            // Each export takes the path chosen just before it; the tsv template goes through the
            // palette's Save as Template option instead of the menu.
            mWindow.Choose(CommandIdentifiers.CMD_SAVEREPORT, mWindow.FilePath("Report.csv"));
            mWindow.Menu("Export", "Report...");
            foreach (string extension in new[] { ".att", ".atq", ".csv" })
            {
                mWindow.Choose(CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE, mWindow.FilePath("Template" + extension));
                mWindow.Menu("Export", "Project as Template...");
            }
            mWindow.Choose(CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE, mWindow.FilePath("Template.tsv"));
            mWindow.PaletteOption("Save as Template").PerformClick();
            mWindow.Choose(CommandIdentifiers.CMD_EXPORT, mWindow.FilePath("Workbook.csv"));
            mWindow.Menu("Export", "Workbook...");

            // Slab's row shows its 20 ft and $80.00, which is 20 × 4.
            Assert.Contains("Slab,Linear,,,,\"20.000ft\",,\"0.000h\",,\"$80.00\",,,,,,,,\"$80.00\",,", System.IO.File.ReadAllLines(mWindow.FilePath("Report.csv")));
            // Both XML formats keep the Brick wall's unit cost, component formula and colour
            // field; only atq also keeps the quantity 12 and one sheet element with Wall 1 on
            // Ground floor, while att keeps neither.
            foreach (string extension in new[] { ".att", ".atq" })
            {
                XmlDocument template = new XmlDocument();
                template.Load(mWindow.FilePath("Template" + extension));
                XmlElement wall = (XmlElement)template.SelectSingleNode("template/entities/group[@name='Walls']/object[@name='Brick wall']");
                Assert.Equal("2.5", wall.GetAttribute("unit_cost"));
                Assert.Equal("Area*2", ((XmlElement)wall.SelectSingleNode("components/component")).GetAttribute("formula"));
                Assert.Equal("RED", wall.SelectSingleNode("field[name='Color code']/value").InnerText);
                Assert.Equal(extension == ".atq" ? "12" : string.Empty, wall.GetAttribute("qty1"));
                Assert.Equal(extension == ".atq" ? 1 : 0, wall.SelectNodes("sheet[sheet_name='Ground floor']/object[@name='Wall 1'][@qty1='12']").Count);
                Assert.Equal(extension == ".atq" ? 1 : 0, wall.SelectNodes("sheet").Count);
            }
            // The csv template is checked on the whole Slab row, and the tsv one only on that
            // row's first four fields.
            Assert.Contains("Floors,Item,Slab,Linear,0,Linear,LF,,,0,hr,4,0,0,0,0,0,0,0,0,-16744448,0,ft,0,ft,,,,,,,,,,,,,,1,2.1", System.IO.File.ReadAllLines(mWindow.FilePath("Template.csv")));
            Assert.Contains("Floors\tItem\tSlab\tLinear", System.IO.File.ReadAllText(mWindow.FilePath("Template.tsv")));
            // The workbook lists each object with its measured value and unit: Slab 1 in ft, and
            // Wall 1, an area, in ft2.
            string workbook = System.IO.File.ReadAllText(mWindow.FilePath("Workbook.csv"));
            Assert.Contains(",Slab 1,,,,\"20.000ft\",", workbook);
            Assert.Contains(",Wall 1,,,,\"12.000ft2\",", workbook);
        }

        [Fact]
        public void AnItemMovedOrMergedIntoAnotherGroupIsNumberedOnThereAndTheTemplateExportedAfterIsImportedBack()
        {
            NewProjectWithSheet();
            mWindow.Choose(CommandIdentifiers.CMD_ADDTEMPLATE, Template(".csv"));
            mWindow.Menu("Import", "Templates...");
            // Walls is the first group of the imported csv template, and Slab is the first item of
            // Floors, its second group.
            ITakeoffEntity walls = Processor.RootEntity.Children[0];
            ITakeoffItem slab = (ITakeoffItem)Processor.RootEntity.Children[1].Children[0];
            mWindow.Instance.TakeoffCore.SelectionSet.Select(new ITakeoffEntity[] { slab });
            // Moving the selected Slab into Walls numbers it on after Brick wall and Mortar.
            Execute(CommandIdentifiers.DragDopEntityCmd, new DragDropEntityCmdContext(walls));

            Assert.Equal(new[] { "1", "2", "3" }, walls.Children.Select(c => c.WBS));
            mWindow.Choose(CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE, mWindow.FilePath("Moved.csv"));
            mWindow.Menu("Export", "Project as Template...");
            mWindow.Choose(CommandIdentifiers.CMD_ADDTEMPLATE, mWindow.FilePath("Moved.csv"));
            // Importing the exported file raises no dialog and adds a third group with the moved
            // Slab last.
            Assert.Empty(FileWindow.Answering(() => mWindow.Menu("Import", "Templates...")));
            Assert.Equal(new[] { "Brick wall", "Mortar", "Slab" }, Processor.RootEntity.Children[2].Children.Select(c => c.Name));
            // After two undos Slab has its number 1 in Floors again.
            mWindow.Instance.Core.Commands.Undo();
            mWindow.Instance.Core.Commands.Undo();
            Assert.Equal("1", slab.WBS);

            // A merge numbers what it moves on in the first group, as a move does, and undo gives the numbers back.
            mWindow.Instance.TakeoffCore.SelectionSet.Select(new ITakeoffEntity[] { walls, slab.Parent });
            // The merge takes no context and works on the current selection.
            Execute(CommandIdentifiers.MergeEntityCmd, null);
            Assert.Equal(new[] { "1", "2", "3" }, walls.Children.Select(c => c.WBS));
            mWindow.Instance.Core.Commands.Undo();
            Assert.Equal("1", slab.WBS);
        }

        [Fact]
        public void TheProjectIsPublishedPrintedAndTheProgramExitsAfterTheSavePrompt()
        {
            ISection sheet = NewProjectWithSheet();
            ITakeoffItem curb = Processor.CreateItem(Processor.CreateGroup(null, "Sitework"), "Curb");
            Processor.SetMeasuredValue(Processor.CreateObject(curb, "Curb 1", sheet.Href, null), TakeoffValueType.Length, 10);
            mWindow.Choose(CommandIdentifiers.CMD_SAVEAS, mWindow.FilePath("Job five.xml"));
            // Publish takes its path from Choose, and the DWF written here is read as XML.
            mWindow.Choose(CommandIdentifiers.CMD_PUBLISHTODWF, mWindow.FilePath("Job five.dwf"));
            mWindow.Menu("Publish to DWF...");
            XmlDocument published = new XmlDocument();
            published.Load(mWindow.FilePath("Job five.dwf"));
            Assert.Equal("10ft", published.SelectSingleNode("Publish/Entity[@Name='Curb']/Dimension1").InnerText);

            // With the spool folder set to the test folder, each print job writes a text file
            // there: Sheets.txt, Workbook.txt and Report.txt.
            Printer.SpoolFolder = mWindow.Folder;
            mWindow.Menu("Print", "Sheets and Models...");
            mWindow.Menu("Print", "Workbook...");
            mWindow.Menu("Print", "Report...");
            // Drawing is called again only for its path; it rewrites the same file.
            Assert.Equal(new[] { "Sheets", "Ground floor (" + Drawing("Ground floor") + ")" }, System.IO.File.ReadAllLines(mWindow.FilePath("Sheets.txt")));
            Assert.Contains("    Curb\t10.000 ft\t0.000 ft2\t$0.00", System.IO.File.ReadAllLines(mWindow.FilePath("Report.txt")));
            Assert.Contains("        Curb 1\t10.000 ft\t0.000 ft2\t$0.00", System.IO.File.ReadAllLines(mWindow.FilePath("Workbook.txt")));

            // The project is marked as changed so that Exit shows the save prompt.
            mWindow.Instance.Project.IsDirty = true;
            bool closing = false;
            // The handler records whether the close was still going ahead when it ran, then
            // cancels it so the window lives on for the rest of the test.
            FormClosingEventHandler keepWindow = (sender, e) =>
            {
                closing = !e.Cancel;
                e.Cancel = true;
            };
            mWindow.Form.TakeoffFormClosing += keepWindow;
            // Cancel at the prompt stops the exit: the handler sees a cancelled close, and the
            // project stays changed.
            List<string> prompts = FileWindow.Answering(() => mWindow.Menu("Exit"), FileWindow.Press("Cancel"));
            Assert.False(closing);
            Assert.True(mWindow.Instance.Project.IsDirty);
            // Yes saves to the path chosen for Save As and lets the close go ahead; the prompt is
            // counted once for each Exit.
            prompts.AddRange(FileWindow.Answering(() => mWindow.Menu("Exit"), FileWindow.Press("Yes")));
            mWindow.Form.TakeoffFormClosing -= keepWindow;
            Assert.Equal(2, prompts.Count);
            Assert.True(closing);
            Assert.False(mWindow.Instance.Project.IsDirty);
            // A new settings object is loaded from the local settings to check that the saved file
            // now heads the recent list.
            TakeoffSettings settings = new TakeoffSettings();
            settings.LoadLocalSettings();
            Assert.Equal(mWindow.FilePath("Job five.xml"), settings.RecentFileList[0]);
        }
    }
}
