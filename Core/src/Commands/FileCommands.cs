using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Printing;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// The commands of the File menu: the project's lifecycle and file, its settings, import and export through
    /// the plugins, publishing, printing, and the exit, which closes the window after the save prompt. A command that asks for a file takes the
    /// answer from its Tag when the caller gives one there (once), and shows its file dialog otherwise.
    /// </summary>
    internal static partial class FileCommands
    {
        /// <summary>The file type of projects.</summary>
        private const string ProjectFilter = "Takeoff projects (*.xml)|*.xml|All files (*.*)|*.*";

        /// <summary>The commands that need an open project: enabled while one is open.</summary>
        private static readonly string[] mProjectCommands =
        {
            CommandIdentifiers.CMD_CLOSE, CommandIdentifiers.CMD_SAVE, CommandIdentifiers.CMD_SAVEAS, CommandIdentifiers.CMD_PROJECTSETTING,
            CommandIdentifiers.CMD_PUBLISHTODWF, CommandIdentifiers.CMD_IMPORT, CommandIdentifiers.CMD_ADDTEMPLATE, CommandIdentifiers.CMD_SAVEREPORT,
            CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE, CommandIdentifiers.CMD_EXPORT, CommandIdentifiers.CMD_PRINT,
            CommandIdentifiers.CMD_PRINTWORKBOOK, CommandIdentifiers.CMD_PRINTREPORT
        };

        internal static void Register(TakeoffCore core, TakeoffInstance instance)
        {
            TakeoffCommandsManager manager = core.Commands;
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_NEWPROJECT, c => NewProject(instance)));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_OPEN, c => Open(instance, ChooseFile(instance, c.Identifier, new OpenFileDialog(), ProjectFilter))));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_RECENTFILE, c => OpenRecent(instance)));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_CLOSE, c =>
            {
                if (SaveChanges(instance))
                {
                    instance.CloseProject();
                }
            }));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_SAVE, c => Save(instance)));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_SAVEAS, c => SaveAs(instance)));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_PROJECTSETTING, c => ChangeSettings(instance)));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_PUBLISHTODWF, c => Publish(instance)));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_PRINT, c => PrintSheets(instance)));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_PRINTWORKBOOK, c => Printer.Print("Workbook", ReportLines(instance.Project, true))));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_PRINTREPORT, c =>
            {
                string report = core.ReportViewerControl.ReportName;
                Printer.Print(report.Length > 0 ? report : "Report", ReportLines(instance.Project, false));
            }));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_EXIT, c =>
            {
                if (instance.TakeoffForm != null)
                {
                    instance.TakeoffForm.Form.Close();
                }
            }));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_SAVEREPORT, c => Export(instance, c.Identifier, false)));
            core.RegisterCommand(new WindowCommand(CommandIdentifiers.CMD_EXPORT, c => Export(instance, c.Identifier, true)));
            // The window runs these through the commands manager; the commands keep the state of their menu items.
            foreach (string identifier in new string[] { CommandIdentifiers.CMD_IMPORT, CommandIdentifiers.CMD_ADDTEMPLATE, CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE })
            {
                core.RegisterCommand(new WindowCommand(identifier, c => manager.ExcuteCommand(c.Identifier, null)));
            }
            manager.RegisterHandler(CommandIdentifiers.CMD_OPEN, context => Enabled(core, CommandIdentifiers.CMD_OPEN)
                ? new UndoableCommand(() => core.GetCommandByIdentifier(CommandIdentifiers.CMD_OPEN).DoExecute(), null) : null);
            manager.RegisterHandler(CommandIdentifiers.CMD_ADDTEMPLATE, context => Enabled(core, CommandIdentifiers.CMD_ADDTEMPLATE) ? ImportTemplate(instance) : null);
            manager.RegisterHandler(CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE, context => Enabled(core, CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE)
                ? new UndoableCommand(() => ExportTemplate(instance), null) : null);
            EnableProjectCommands(core, false);
            core.Projects.Loaded += (sender, e) => EnableProjectCommands(core, !e.Failed);
            core.Projects.Closed += (sender, e) => EnableProjectCommands(core, false);
            core.TakeoffCoreInitialized += (sender, e) => instance.TakeoffForm.TakeoffFormClosing += (form, closing) =>
            {
                if (!closing.Cancel && !SaveChanges(instance))
                {
                    closing.Cancel = true;
                }
            };
        }

        private static bool Enabled(TakeoffCore core, string identifier)
        {
            return core.GetCommandByIdentifier(identifier).Enabled;
        }

        private static void EnableProjectCommands(TakeoffCore core, bool enabled)
        {
            foreach (string identifier in mProjectCommands)
            {
                core.GetCommandByIdentifier(identifier).Enabled = enabled;
            }
        }

        #region Answers of the user

        /// <summary>The window that dialogs belong to; null without one.</summary>
        internal static IWin32Window Owner(TakeoffInstance instance)
        {
            return instance.TakeoffForm != null ? instance.TakeoffForm.Form : null;
        }

        /// <summary>
        /// The files that the command's Tag names (the Tag is then cleared), else the files the user chooses in the
        /// dialog; none when the user cancels.
        /// </summary>
        internal static string[] ChooseFiles(TakeoffInstance instance, string identifier, FileDialog dialog)
        {
            ACommand command = instance.Core.GetCommandByIdentifier(identifier);
            object answer = command.Tag;
            command.Tag = null;
            if (answer != null)
            {
                dialog.Dispose();
                return answer as string[] ?? new string[] { (string)answer };
            }
            using (dialog)
            {
                return dialog.ShowDialog(Owner(instance)) == DialogResult.OK ? dialog.FileNames : new string[0];
            }
        }

        /// <summary>The file named in the command's Tag, or chosen in the dialog with the filter; null when the user cancels.</summary>
        private static string ChooseFile(TakeoffInstance instance, string identifier, FileDialog dialog, string filter)
        {
            dialog.Filter = filter;
            string[] files = ChooseFiles(instance, identifier, dialog);
            return files.Length > 0 ? files[0] : null;
        }

        /// <summary>
        /// Asks whether the changes of the open project are to be saved before it is closed: Yes saves it (through
        /// Save As when it has no file yet), No leaves them. False when the user cancels, or the save does not happen.
        /// </summary>
        private static bool SaveChanges(TakeoffInstance instance)
        {
            TakeoffProject project = instance.Project;
            if (project == null || !project.IsDirty)
            {
                return true;
            }
            string name = project.ProjectName.Length > 0 ? project.ProjectName : "Untitled";
            DialogResult answer = MessageBox.Show(Owner(instance), string.Format("Do you want to save the changes to {0}?", name),
                instance.TakeoffApplication.ApplicationProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            return answer == DialogResult.No || (answer == DialogResult.Yes && Save(instance));
        }

        #endregion

        #region The project's lifecycle and file

        private static void NewProject(TakeoffInstance instance)
        {
            if (!SaveChanges(instance))
            {
                return;
            }
            bool isMetric = false;
            string currency = "$";
            string password = string.Empty;
            if (AskSettings(instance, "New Project", ref isMetric, ref currency, ref password))
            {
                instance.NewProject(string.Empty, isMetric, currency).Password = password;
            }
        }

        /// <summary>Opens the project in the file, after the changes of the open one are saved or left; none for no file.</summary>
        private static void Open(TakeoffInstance instance, string file)
        {
            if (file == null || !SaveChanges(instance))
            {
                return;
            }
            if (instance.OpenProject(file) == null)
            {
                ErrMsgReporter.ShowExcliamMsgBox(string.Format("{0} is not a takeoff project that can be opened.", file));
            }
        }

        /// <summary>Opens the file the user clicked in the recent-files list; a file that is gone leaves the list.</summary>
        private static void OpenRecent(TakeoffInstance instance)
        {
            ArrayList files = instance.Settings.RecentFileList;
            int index = instance.TakeoffForm != null ? instance.TakeoffForm.ActiveRecentFileIndex : -1;
            if (index < 0 || index >= files.Count)
            {
                return;
            }
            string file = (string)files[index];
            if (File.Exists(file))
            {
                Open(instance, file);
                return;
            }
            ErrMsgReporter.ShowExcliamMsgBox(string.Format("{0} cannot be found.", file));
            files.RemoveAt(index);
            instance.TakeoffForm.SetRecentFileList(files);
        }

        /// <summary>Saves the project to its file, or through Save As when it has none yet; false when it was not saved.</summary>
        private static bool Save(TakeoffInstance instance)
        {
            return instance.Project.FilePath.Length == 0 ? SaveAs(instance) : Saved(instance, instance.Project.FilePath);
        }

        /// <summary>Saves the project to the file the user chooses, which becomes its file; false when it was not saved.</summary>
        private static bool SaveAs(TakeoffInstance instance)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = instance.Project.ProjectName;
            string file = ChooseFile(instance, CommandIdentifiers.CMD_SAVEAS, dialog, ProjectFilter);
            return file != null && Saved(instance, file);
        }

        /// <summary>Saves the project to the file; a file that cannot be written is named to the user. False when it was not saved.</summary>
        private static bool Saved(TakeoffInstance instance, string file)
        {
            if (instance.SaveProject(file, false))
            {
                return true;
            }
            ErrMsgReporter.ShowExcliamMsgBox(string.Format("The project could not be saved to {0}.", file));
            return false;
        }

        #endregion

        #region Settings

        /// <summary>
        /// Changes the units, the currency and the password of the project in the settings dialog; a change of
        /// units converts the values of the takeoff tree into the other system.
        /// </summary>
        private static void ChangeSettings(TakeoffInstance instance)
        {
            TakeoffProject project = instance.Project;
            bool isMetric = project.IsMetric;
            string currency = project.Currency;
            string password = project.Password;
            if (!AskSettings(instance, "Project Settings", ref isMetric, ref currency, ref password))
            {
                return;
            }
            project.Currency = currency;
            project.Password = password;
            List<ITakeoffEntity> entities = new List<ITakeoffEntity>();
            AddEntities(project.EntityProcessor.RootEntity, entities);
            if (isMetric != project.IsMetric)
            {
                entities.ForEach(entity => ConvertUnits((TakeoffEntity)entity, isMetric));
                project.IsMetric = isMetric;
            }
            project.IsDirty = true;
            project.EntityProcessor.Updated(entities);
        }

        /// <summary>
        /// Asks for the settings of a project that the program reads (its units, its currency and its password) in
        /// the plain dialog of the menus, showing the ones given; false when the user cancels.
        /// </summary>
        private static bool AskSettings(TakeoffInstance instance, string title, ref bool isMetric, ref string currency, ref string password)
        {
            using (MenuDialog dialog = new MenuDialog(title))
            {
                ComboBox units = dialog.AddChoice("Units:", new object[] { "Imperial", "Metric" }, isMetric ? 1 : 0);
                TextBox currencyBox = dialog.AddText("Currency:", currency);
                TextBox passwordBox = dialog.AddText("Password:", password);
                units.Name = "Units";
                currencyBox.Name = "Currency";
                passwordBox.Name = "Password";
                passwordBox.UseSystemPasswordChar = true;
                if (!dialog.Ask(Owner(instance)))
                {
                    return false;
                }
                isMetric = units.SelectedIndex == 1;
                currency = currencyBox.Text;
                password = passwordBox.Text;
                return true;
            }
        }

        /// <summary>The entities under the given one, with the components of items.</summary>
        private static void AddEntities(ITakeoffEntity entity, List<ITakeoffEntity> entities)
        {
            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null)
            {
                entities.AddRange(item.Assembly.Components);
            }
            foreach (ITakeoffEntity child in entity.Children)
            {
                entities.Add(child);
                AddEntities(child, entities);
            }
        }

        /// <summary>
        /// Gives the quantities and measured values of the entity the units of the other system, converting the
        /// values; the unit costs and time of an item follow the unit of the quantity they apply to.
        /// </summary>
        private static void ConvertUnits(TakeoffEntity entity, bool metric)
        {
            Quantity[] quantities = { (Quantity)entity.Quantity1, (Quantity)entity.Quantity2 };
            TakeoffItem item = entity as TakeoffItem;
            for (int i = 0; i < quantities.Length; i++)
            {
                double factor;
                quantities[i].UOM = Converted(quantities[i].UOM, metric, out factor);
                if (item != null)
                {
                    foreach (ICost cost in new ICost[] { item.MaterialCost, item.LaborCost, item.SubcontractorCost, item.EquipmentCost, (Cost)item.Time })
                    {
                        if (cost.QuantityType == (i == 0 ? TakeoffQuantityType.One : TakeoffQuantityType.Two))
                        {
                            cost.UnitCost /= factor;
                        }
                    }
                }
            }
            foreach (TakeoffValueType type in Enum.GetValues(typeof(TakeoffValueType)))
            {
                DimensionValue value = (DimensionValue)entity.GetValue(type);
                if (value != null)
                {
                    double factor;
                    value.UOM = Converted(value.UOM, metric, out factor);
                    value.Measured *= factor;
                    value.Override = value.Override * factor;
                }
            }
        }

        /// <summary>
        /// The default unit of the other system for a length, area or volume unit, with the factor that turns a
        /// value into it; any other unit stays, with the factor 1.
        /// </summary>
        private static UnitOfMeasurement Converted(UnitOfMeasurement unit, bool metric, out double factor)
        {
            UnitType type;
            UOMStringConverter.ConvertStringToUOM(UOMStringConverter.ConvertUOMToString(unit, UnitType.Unknown, Quantifier.None), out type);
            int power = type == UnitType.Length ? 1 : (type == UnitType.Area ? 2 : (type == UnitType.Volume ? 3 : 0));
            factor = 1;
            if (power == 0)
            {
                return unit;
            }
            UnitOfMeasurement target = ProjectUOMManager.GetDefaultUOM(metric, type);
            factor = Math.Pow(InchesPerLength(unit) / InchesPerLength(target), power);
            return target;
        }

        /// <summary>How many inches the length is that the unit (a length, or the square or cube of one) is made of.</summary>
        private static double InchesPerLength(UnitOfMeasurement unit)
        {
            switch (unit)
            {
                case UnitOfMeasurement.SquareMeterM2:
                case UnitOfMeasurement.CubicMeterM3:
                    return UOMTranslator.ConversionRateToBaseUnit(UnitOfMeasurement.MeterM);
                case UnitOfMeasurement.SquareFootFT2:
                case UnitOfMeasurement.CubicFootFT3:
                    return UOMTranslator.ConversionRateToBaseUnit(UnitOfMeasurement.FootFT);
                case UnitOfMeasurement.SquareYardYD2:
                case UnitOfMeasurement.CubicYardYD3:
                    return UOMTranslator.ConversionRateToBaseUnit(UnitOfMeasurement.YardYD);
                default:
                    return UOMTranslator.ConversionRateToBaseUnit(unit);
            }
        }

        #endregion

        #region Publishing and printing

        /// <summary>Publishes the project, saved first, to the DWF file the user chooses, through the documents palette.</summary>
        private static void Publish(TakeoffInstance instance)
        {
            ITakeoffForm form = instance.TakeoffForm;
            if (form == null || form.HContentBrowser == null || (instance.Project.FilePath.Length == 0 && !SaveAs(instance)))
            {
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = instance.Settings.PublishToDWFPath;
            dialog.FileName = instance.Project.ProjectName;
            string file = ChooseFile(instance, CommandIdentifiers.CMD_PUBLISHTODWF, dialog, "DWF files (*.dwf)|*.dwf");
            if (file != null)
            {
                form.HContentBrowser.PublishToDWF(instance, file);
            }
        }

        /// <summary>
        /// Prints the sheets selected in the documents palette, or the active sheet: the viewer's print mediator
        /// tells the parts, and the printer gets a page per sheet.
        /// </summary>
        private static void PrintSheets(TakeoffInstance instance)
        {
            DocumentManager documents = instance.Project.DocumentManager;
            List<ISection> sheets = new List<ISection>();
            foreach (IDocumentElement element in documents.Selection)
            {
                if (element is ISection)
                {
                    sheets.Add((ISection)element);
                }
            }
            if (sheets.Count == 0 && documents.ActivatedSection != null)
            {
                sheets.Add(documents.ActivatedSection);
            }
            if (sheets.Count == 0)
            {
                return;
            }
            instance.Core.Viewer.TakeoffPrintMediator.BeginPrint(sheets.ConvertAll(sheet => sheet.Href));
            Printer.Print("Sheets", sheets.ConvertAll(sheet => sheet.Title + " (" + ((Section)sheet).FilePath + ")"));
        }

        /// <summary>
        /// The lines of a report of the takeoff tree: each group and item, indented under its parent, with its
        /// quantities and total cost; with objects, each object too, as the workbook shows them.
        /// </summary>
        internal static List<string> ReportLines(TakeoffProject project, bool objects)
        {
            List<string> lines = new List<string>();
            AddReportLines(project.EntityProcessor.RootEntity, string.Empty, objects, project.Currency, lines);
            return lines;
        }

        private static void AddReportLines(ITakeoffEntity entity, string indent, bool objects, string currency, List<string> lines)
        {
            foreach (ITakeoffEntity child in entity.Children)
            {
                if (child is ITakeoffObject && !objects)
                {
                    continue;
                }
                lines.Add(string.Format("{0}{1}\t{2:N3} {3}\t{4:N3} {5}\t{6}{7:N2}", indent, child.Name, child.Quantity1.Value, child.Quantity1.UomAbbreviation,
                    child.Quantity2.Value, child.Quantity2.UomAbbreviation, currency, child.TotalCost));
                AddReportLines(child, indent + "    ", objects, currency, lines);
            }
        }

        #endregion
    }
}
