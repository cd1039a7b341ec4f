/*
 * Checks the rules beneath the File menu's jobs through the same FileWindow. A project that is
 * saved and opened again keeps its documents, takeoff tree, values and settings, and raises its
 * loading events in a fixed order. A template file's extension decides how it is read, and a file
 * that does not fit is refused with a message. Closing a changed project prompts and follows
 * Cancel, No and Yes, templates carry unit names such as SF and LF, and the Export menu's entries
 * follow the project's content.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.Helpers;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

namespace Autodesk.Takeoff.Tests.FileMenu
{
    /// <summary>
    /// The rules the File menu's jobs rest on: what the project file keeps and the order of the events its opening
    /// raises, which plugin reads or writes a file,
    /// the save prompt, the names of units in templates, and when the Export menu's items are enabled (the plugins
    /// being searched for once).
    /// </summary>
    public class FileRuleTests : IDisposable
    {
        /// <summary>
        /// A new window is made for each fact and closed by Dispose.
        /// </summary>
        private readonly FileWindow mWindow = new FileWindow();

        public void Dispose()
        {
            mWindow.Dispose();
        }

        private TakeoffProject Project
        {
            get { return mWindow.Instance.Project; }
        }

        private void Execute(string identifier, object context)
        {
            mWindow.Instance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(identifier, context);
        }

        /// <summary>
        /// Writes a file holding only its title, to be imported as a sheet.
        /// </summary>
        private string Drawing(string title)
        {
            string file = mWindow.FilePath(title + ".pdf");
            System.IO.File.WriteAllText(file, title);
            return file;
        }

        private void NewProject()
        {
            // Answers the New Project dialog with not metric, dollars and no password.
            FileWindow.Answering(() => mWindow.Menu("New Project..."), FileWindow.Settings(false, "$", string.Empty));
        }

        private void ImportTemplate(string file)
        {
            // The file is chosen before the menu step, which reads it.
            mWindow.Choose(CommandIdentifiers.CMD_ADDTEMPLATE, file);
            mWindow.Menu("Import", "Templates...");
        }

        private static string Template(string extension)
        {
            return Path.Combine("Data", "Templates", "Walls and floors" + extension);
        }

        [Fact]
        public void TheProjectFileKeepsTheDocumentsTheTakeoffTreeAndThePartsSettings()
        {
            // The project is made metric, in euros and with a password, so all three can be
            // checked after opening.
            FileWindow.Answering(() => mWindow.Menu("New Project..."), FileWindow.Settings(true, "EUR", "pw"));
            DocumentManager documents = Project.DocumentManager;
            IFolder plans = documents.CreateFolder(null, "Plans");
            // Import returns the new sections; the sheet goes into the Plans folder and is given a
            // centimetre drawing unit and a description.
            SheetSection sheet = (SheetSection)documents.Import(new[] { Drawing("Ground floor") }, plans, PasteStyle.Into)[0];
            sheet.DrawingUnit = UnitOfMeasurement.CentimeterCM;
            sheet.Description = "Level 0";
            documents.Activate(sheet);
            TakeoffEntityProcessor model = Project.EntityProcessor;
            ITakeoffGroup group = model.CreateGroup(null, "Sitework");
            model.SetRemarks(new ITakeoffEntity[] { group }, "east side");
            ITakeoffItem curb = model.CreateItem(group, "Curb");
            ITakeoffItem paving = model.CreateItem(group, "Paving", TakeoffEntityType.AreaItem, true, false);
            // Curb 1 starts with a Diameter property of 2.5 in, which a command later changes to
            // 3.
            ITakeoffObject run = model.CreateObject(curb, "Curb 1", sheet.Href, new[] { new InstanceDwfProperty("Diameter", "2.5", "in") });
            model.SetMeasuredValue(run, TakeoffValueType.Length, 12);
            ITakeoffObject moved = model.CreateObject(curb, "Curb 2", sheet.Href, null);
            // Curb 2 is assigned to Paving, so after opening, Paving's object must list Curb in
            // its assignment history.
            model.Assign(new[] { moved }, paving);
            // Curb's quantity 1 becomes the length times two in cm, and the asserts below expect
            // its value to be 24 = 12 × 2.
            Execute(CommandIdentifiers.QuantityModifyCmd, new TakeoffEntityQuantityModifyContext(curb, TakeoffQuantityType.One, "Length*2", "cm", true));
            // Curb 1's height gets an override of 1.5 m, sent by command like the quantity and
            // property changes.
            OverridableValueInfo height = new OverridableValueInfo { Type = TakeoffValueType.Height, OverrideValue = 1.5, UOM = UnitOfMeasurement.MeterM, IsOverride = true };
            Execute(CommandIdentifiers.TakeoffValueModifyCmd, new TakeoffValueModifyContext(run, new[] { height }));
            Execute(CommandIdentifiers.ObjectPropertyModfiyCmd, new ObjectPropertyModifyContext(run, new InstanceDwfProperty("Diameter", "", ""), 3));
            Execute(CommandIdentifiers.AddComponentCmd, new AddComponentContext(curb));
            // Costs, time, colour, lock and settings are set directly, not by command, and must
            // still reach the file.
            curb.MaterialCost.UnitCost = 2.5;
            curb.MaterialCost.QuantityType = TakeoffQuantityType.One;
            curb.LaborCost.OverrideValue = 40;
            curb.Time.UnitTime = 0.5;
            curb.Time.UOM = UnitOfMeasurement.MinuteMIN;
            model.SetColor(paving, Color.Green);
            model.SetLocked(new ITakeoffEntity[] { paving }, true);
            Project.ProjectSettings.AddProjectSetting("Custom", 7, true);
            Project.ProjectSettings.DrawingUnitsDefaultCheckBoxChecked = true;
            Project.ProjectSettings.DefaultUnitOfDrawingUnit = UnitOfMeasurement.MeterM;

            string file = mWindow.FilePath("Round trip.xml");
            mWindow.Choose(CommandIdentifiers.CMD_SAVEAS, file);
            mWindow.Menu("Save As...");
            // The values are read before Close so that the ones after opening can be compared with
            // them; the asserts below also pin three of them: 24, 1.5 and 40.
            double[] values = { curb.Quantity1.Value, run.GetValue(TakeoffValueType.Height).Value, curb.MaterialCost.OriginalValue, curb.LaborCost.OverrideValue, curb.Time.Value };
            // Each column is turned into one string of its name, width and visible index, so a
            // change in any of them shows.
            List<string> columns = Project.ProjectSettings.TLPColumnInfoList.Select(c => c.Name + c.Width + c.VisibleIndex).ToList();
            List<string> summary = Project.ProjectSettings.WbSummaryColumnList.Select(c => c.Name + c.Width + c.VisibleIndex).ToList();
            mWindow.Menu("Close");
            // The handlers are attached after Close and removed right after Open, so the list
            // holds only the events of opening, in the order they were raised.
            List<string> events = new List<string>();
            ITakeoffCore core = mWindow.Instance.TakeoffCore;
            EventHandler<ProjectCancelEventArgs> loading = (sender, e) => events.Add("Loading");
            EventHandler<ProjectEventArgs> loaded = (sender, e) => events.Add("Loaded");
            EventHandler<DataReplaceEventArgs> replace = (sender, e) => events.Add("OnDataReplace");
            EventHandler<SectionsEventArgs> sections = (sender, e) => events.Add("SectionsReplace");
            EventHandler<SectionEventArgs> activated = (sender, e) => events.Add("SectionActivated");
            core.ProjectEventManager.Loading += loading;
            core.ProjectEventManager.Loaded += loaded;
            core.TakeoffEventManager.OnDataReplace += replace;
            core.DocumentEventManager.SectionsReplace += sections;
            core.DocumentEventManager.SectionActivated += activated;
            mWindow.Choose(CommandIdentifiers.CMD_OPEN, file);
            mWindow.Menu("Open...");
            core.ProjectEventManager.Loading -= loading;
            core.ProjectEventManager.Loaded -= loaded;
            core.TakeoffEventManager.OnDataReplace -= replace;
            core.DocumentEventManager.SectionsReplace -= sections;
            core.DocumentEventManager.SectionActivated -= activated;

            // Loading and Loaded come first, then the takeoff data and the sections are replaced,
            // and last the saved active sheet is activated.
            Assert.Equal(new[] { "Loading", "Loaded", "OnDataReplace", "SectionsReplace", "SectionActivated" }, events);
            Assert.True(Project.IsMetric);
            Assert.Equal("EUR", Project.Currency);
            Assert.Equal("pw", Project.Password);
            // The Plans folder comes back as the first element, with the sheet inside it under the
            // same href.
            IFolder folder = (IFolder)Project.DocumentManager.Elements[0];
            SheetSection opened = (SheetSection)folder.Children[0];
            Assert.Equal(new[] { "Plans", "Ground floor", "Level 0" }, new[] { folder.Title, opened.Title, opened.Description });
            Assert.Equal(sheet.Href, opened.Href);
            Assert.Same(opened, Project.DocumentManager.ActivatedSection);
            Assert.Equal(UnitOfMeasurement.CentimeterCM, opened.DrawingUnit);
            ITakeoffGroup group2 = (ITakeoffGroup)Project.EntityProcessor.RootEntity.Children[0];
            ITakeoffItem curb2 = (ITakeoffItem)group2.Children[0];
            ITakeoffItem paving2 = (ITakeoffItem)group2.Children[1];
            ITakeoffObject run2 = (ITakeoffObject)curb2.Children[0];
            // Database IDs survive the round trip for the group, the item and the object.
            Assert.Equal(new[] { group.DatabaseID, curb.DatabaseID, run.DatabaseID }, new[] { group2.DatabaseID, curb2.DatabaseID, run2.DatabaseID });
            Assert.Equal("east side", group2.Remarks);
            Assert.Equal(new[] { "Length*2", "cm", "Area" }, new[] { curb2.Quantity1.Formula, curb2.Quantity1.UomAbbreviation, paving2.Quantity1.Formula });
            Assert.Equal(values, new[] { curb2.Quantity1.Value, run2.GetValue(TakeoffValueType.Height).Value, curb2.MaterialCost.OriginalValue, curb2.LaborCost.OverrideValue, curb2.Time.Value });
            Assert.Equal(new[] { 24.0, 1.5, 40.0 }, new[] { values[0], values[1], values[3] });
            // The Diameter property keeps the 3 set by command.
            Assert.Equal("3", ((TakeoffObject)run2).AllProperties[0].NativeValue);
            Assert.Equal("min", curb2.Time.UomAbbreviation);
            Assert.Equal(curb.Assembly.Components[0].Name, curb2.Assembly.Components[0].Name);
            Assert.Equal(new[] { curb2 }, ((ITakeoffObject)paving2.Children[0]).AssignmentHistory);
            Assert.Equal(Color.Green.ToArgb(), paving2.Color.ToArgb());
            // Paving keeps both its lock and its from-template flag.
            Assert.True(paving2.Locked && paving2.FromTemplate);
            int custom = 0;
            // GetProjectSetting returns whether the setting was found and writes its value into
            // custom.
            Assert.True(Project.ProjectSettings.GetProjectSetting("Custom", ref custom) && custom == 7);
            Assert.Equal(UnitOfMeasurement.MeterM, Project.ProjectSettings.DefaultUnitOfDrawingUnit);
            Assert.Equal(columns, Project.ProjectSettings.TLPColumnInfoList.Select(c => c.Name + c.Width + c.VisibleIndex));
            Assert.Equal(summary, Project.ProjectSettings.WbSummaryColumnList.Select(c => c.Name + c.Width + c.VisibleIndex));

            // The saved project is overwritten with a template file; opening it shows one message
            // and leaves the open project in place, down to the same root group object.
            System.IO.File.WriteAllText(file, "<template/>");
            List<string> messages = FileWindow.Answering(() =>
            {
                mWindow.Choose(CommandIdentifiers.CMD_OPEN, file);
                mWindow.Menu("Open...");
            });
            Assert.Equal(new[] { file + " is not a takeoff project that can be opened." }, messages);
            Assert.Same(group2, Project.EntityProcessor.RootEntity.Children[0]);
        }

        [Fact]
        public void TheTemplatePluginIsChosenByTheFileExtensionAndAFileItRefusesIsNotImported()
        {
            NewProject();
            // Both files hold the csv template's text; one is misnamed .att, and the other ends in
            // .txt.
            string misnamed = mWindow.FilePath("Walls.att");
            System.IO.File.Copy(Template(".csv"), misnamed);
            string unknown = mWindow.FilePath("Walls.txt");
            System.IO.File.Copy(Template(".csv"), unknown);

            // Both files are refused with a message and nothing is imported; the tsv file, with
            // its right extension, is the only one that adds groups.
            List<string> messages = FileWindow.Answering(() =>
            {
                ImportTemplate(misnamed);
                ImportTemplate(unknown);
            });
            ImportTemplate(Template(".tsv"));
            mWindow.Choose(CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE, mWindow.FilePath("Again.tsv"));
            mWindow.PaletteOption("Save as Template").PerformClick();

            // Carriage returns are removed so the messages compare the same whatever the line
            // endings; the misnamed .att file gets the longer unknown-error message.
            Assert.Equal(new[] { "An unknown error occurred attempting to import\nInvalid Data", "Invalid Data" }, messages.Select(m => m.Replace("\r", "")));
            Assert.Equal(new[] { "Walls", "Floors" }, Project.EntityProcessor.RootEntity.Children.Select(g => g.Name));
            // The exported tsv matches the imported one from its third line on; the first two
            // lines are left out of the comparison.
            Assert.Equal(System.IO.File.ReadAllLines(Template(".tsv")).Skip(2), System.IO.File.ReadAllLines(mWindow.FilePath("Again.tsv")).Skip(2));
        }

        [Fact]
        public void ClosingAChangedProjectAsksToSaveItAndCancelNoAndYesAreHeeded()
        {
            NewProject();
            string file = mWindow.FilePath("Prompt.xml");
            mWindow.Choose(CommandIdentifiers.CMD_SAVEAS, file);
            mWindow.Menu("Save");
            // A saved, unchanged project closes without any prompt.
            Assert.Empty(FileWindow.Answering(() => mWindow.Menu("Close")));
            Assert.Null(Project);

            mWindow.Choose(CommandIdentifiers.CMD_OPEN, file);
            mWindow.Menu("Open...");
            Project.EntityProcessor.CreateGroup(null, "Kept");
            // The prompt names the project by its file name without the extension; Cancel keeps
            // the project open and changed.
            Assert.Equal(new[] { "Do you want to save the changes to Prompt?" }, FileWindow.Answering(() => mWindow.Menu("Close"), FileWindow.Press("Cancel")));
            Assert.True(Project.IsDirty);
            // Yes saves the change into the file before closing.
            FileWindow.Answering(() => mWindow.Menu("Close"), FileWindow.Press("Yes"));
            Assert.Null(Project);
            Assert.Contains("Kept", System.IO.File.ReadAllText(file));

            mWindow.Choose(CommandIdentifiers.CMD_OPEN, file);
            mWindow.Menu("Open...");
            Project.EntityProcessor.CreateGroup(null, "Dropped");
            // No closes without saving, so the file lacks the new group.
            FileWindow.Answering(() => mWindow.Menu("Close"), FileWindow.Press("No"));
            Assert.Null(Project);
            Assert.DoesNotContain("Dropped", System.IO.File.ReadAllText(file));
        }

        [Fact]
        public void AnImportedTemplateIsExportedAgainWithTheUnitNamesOfTemplates()
        {
            NewProject();
            ImportTemplate(Template(".att"));
            ITakeoffItem brick = (ITakeoffItem)Project.EntityProcessor.RootEntity.Children[0].Children[0];
            ITakeoffItem mortar = (ITakeoffItem)Project.EntityProcessor.RootEntity.Children[0].Children[1];
            // The att template's units are read as square foot, foot and each.
            Assert.Equal(new[] { UnitOfMeasurement.SquareFootFT2, UnitOfMeasurement.FootFT, UnitOfMeasurement.EachEA, UnitOfMeasurement.EachEA },
                new[] { brick.Quantity1.UOM, brick.Quantity2.UOM, mortar.Quantity1.UOM, brick.Assembly.Components[0].Quantity1.UOM });
            // The project is exported again as att and csv through the palette's Save as Template
            // option.
            foreach (string extension in new[] { ".att", ".csv" })
            {
                mWindow.Choose(CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE, mWindow.FilePath("Again" + extension));
                mWindow.PaletteOption("Save as Template").PerformClick();
            }

            XmlDocument again = new XmlDocument();
            again.Load(mWindow.FilePath("Again.att"));
            XmlElement wall = (XmlElement)again.SelectSingleNode("//object[@name='Brick wall']");
            // On export the units are written back with template names: SF and LF for the
            // quantities, hr for the time and EA for the component.
            Assert.Equal(new[] { "SF", "LF", "hr", "EA" }, new[] { wall.GetAttribute("qty1_uom"), wall.GetAttribute("qty2_uom"), wall.GetAttribute("time_uom"),
                ((XmlElement)wall.SelectSingleNode("components/component")).GetAttribute("units") });
            Assert.Equal("EA", ((XmlElement)again.SelectSingleNode("//object[@name='Mortar']")).GetAttribute("qty1_uom"));
            // The csv row for Brick wall uses the same names, with 0.5 in hr for its time.
            Assert.Contains("Walls,Item,Brick wall,Area,0,Area,SF,Linear,LF,0.5,hr,", System.IO.File.ReadAllText(mWindow.FilePath("Again.csv")));
        }

        [Fact]
        public void TheExportMenuIsEnabledByTheProjectAndThePluginsFound()
        {
            NewProject();
            // A new, empty project can export neither a template nor the workbook.
            Assert.False(mWindow.Enabled("Export", "Project as Template..."));
            Assert.False(mWindow.Enabled("Export", "Workbook..."));
            ITakeoffItem curb = Project.EntityProcessor.CreateItem(null, "Curb");
            mWindow.Choose(CommandIdentifiers.CMD_IMPORT, new[] { Drawing("Ground floor") });
            mWindow.Menu("Import", "Sheets...");
            // An item and an imported sheet still leave Project as Template disabled.
            Assert.False(mWindow.Enabled("Export", "Project as Template..."));
            // Once an object exists on the sheet and the sheet is active, both export entries are
            // enabled.
            Project.EntityProcessor.CreateObject(curb, "Curb 1", Project.DocumentManager.Sections[0].Href, null);
            Project.DocumentManager.Activate(Project.DocumentManager.Sections[0]);

            Assert.True(mWindow.Enabled("Export", "Project as Template..."));
            Assert.True(mWindow.Enabled("Export", "Workbook..."));
            // Plugins are looked up by name: EXPORT and TemplateImporter are found, Debug is not,
            // and GetPluginComponents returns exactly one file exporter.
            Assert.True(mWindow.Instance.TakeoffCore.IsEnablePlugins("EXPORT"));
            Assert.True(mWindow.Instance.TakeoffCore.IsEnablePlugins("TemplateImporter"));
            Assert.False(mWindow.Instance.TakeoffCore.IsEnablePlugins("Debug"));
            Assert.Single(TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.FileExporter));
            // After Close without saving, Report and Templates are disabled while Open stays
            // enabled.
            FileWindow.Answering(() => mWindow.Menu("Close"), FileWindow.Press("No"));
            Assert.False(mWindow.Enabled("Export", "Report..."));
            Assert.False(mWindow.Enabled("Import", "Templates..."));
            Assert.True(mWindow.Enabled("Open..."));
        }
    }
}
