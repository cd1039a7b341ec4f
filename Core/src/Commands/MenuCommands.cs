using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Enums;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Help;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// The commands of the Edit, Sheet, Takeoff, Report, Help and Debug menus. The Edit commands act on the
    /// selection of the palette worked in last: the documents of the documents palette, or else the entities that
    /// the takeoff list, the workbook and the viewer share. The Sheet commands act on the active sheet.
    /// </summary>
    internal class MenuCommands
    {
        private readonly TakeoffCore mCore;
        private readonly TakeoffInstance mInstance;
        private readonly List<TakeoffCrystalReportTemplate> mRecentReports = new List<TakeoffCrystalReportTemplate>();
        private bool mDocumentsActive;

        private MenuCommands(TakeoffCore core, TakeoffInstance instance)
        {
            mCore = core;
            mInstance = instance;
        }

        internal static void Register(TakeoffCore core, TakeoffInstance instance)
        {
            new MenuCommands(core, instance).Register();
        }

        private void Register()
        {
            WindowCommand undo = Add(CommandIdentifiers.CMD_UNDO, c => mCore.Commands.Undo());
            WindowCommand redo = Add(CommandIdentifiers.CMD_REDO, c => mCore.Commands.Redo());
            EventHandler stacks = (sender, e) =>
            {
                undo.Enabled = mCore.Commands.CanUndo;
                redo.Enabled = mCore.Commands.CanRedo;
            };
            mCore.Commands.Changed += stacks;
            stacks(null, EventArgs.Empty);
            Add(CommandIdentifiers.CMD_CUT, c => Copy(true));
            Add("COPYSELECTED", c => Copy(false));
            Add(CommandIdentifiers.CMD_PASTE, c => Paste());
            Add(CommandIdentifiers.CMD_DELETE, c => Delete());
            Add(CommandIdentifiers.CMD_SELECTALL, c => SelectAll());
            Add(CommandIdentifiers.CMD_PREFERECES, c => Preferences());

            foreach (int angle in new int[] { 90, 180, 270 })
            {
                // ROTATE_n turns the sheet by n degrees counterclockwise (ROTATE_270 is the right turn); the viewer counts clockwise.
                Add("ROTATE_" + angle, c =>
                {
                    if (ActiveSheet != null)
                    {
                        mCore.Viewer.Rotation -= angle;
                    }
                });
            }
            Add("COMPARE_OPTIONS", c => CompareOptions()).Enabled = false;
            // The Properties of a comparison row show the comparison's options.
            Add("COMPARE_PROPERTIES", c => CompareOptions());
            Add("SHEET_LEGEND", c =>
            {
                if (ActiveSheet != null)
                {
                    c.Checked = !mCore.Legends.GetLegendVisibility(ActiveSheet.Href);
                    mCore.Legends.SetLegendVisibility(new List<string> { ActiveSheet.Href }, c.Checked);
                }
            });
            Add("SCALE", c =>
            {
                if (ActiveSheet != null && Browser != null)
                {
                    Browser.ShowProperties(ActiveSheet, 1);
                }
            });

            Add(ECommand.SNAPTOGEOMETRY.ToString(), c => mCore.Viewer.SnapToGeometry = c.Checked = !c.Checked);
            Add("AUTOPAN", c => mCore.Viewer.AutoPan = c.Checked = !c.Checked);
            AddTool("TAKEOFFMODEL", "MODELTAKEOFF");
            AddTool("TAKEOFFSEARCH", "SEARCHTAKEOFF");
            AddTool("TAKEOFFSELECTION", "SINGLECLICKAUTOTAKEOFF");

            WindowCommand recentReports = Add("RECENTREPORTS", c => RunRecentReport());
            recentReports.Enabled = false;
            Add("CREATEREPORTS", c => CreateReport(recentReports));

            Add("HELPPRODUCT", c => HelpViewer.ShowTopic(Owner, HelpTitle, "Contents"));
            Add("GETTINGSTARTED", c => HelpViewer.ShowTopic(Owner, HelpTitle, "Getting Started"));
            Add("CIP", c => CustomerInvolvement());
            Add("ABOUT", c => MessageBox.Show(Owner, string.Format("{0}\nVersion {1}", mInstance.TakeoffApplication.ApplicationProductName, Application.ProductVersion),
                "About " + mInstance.TakeoffApplication.ApplicationProductName, MessageBoxButtons.OK, MessageBoxIcon.Information));

            Add("DBGGARBAGECOLLECT", c =>
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            });
            Add("DBGFORCECRASH", c => { throw new InvalidOperationException("The Debug menu forced this unhandled exception."); });

            mCore.TakeoffCoreInitialized += Core_TakeoffCoreInitialized;
            mCore.Documents.SectionActivated += (sender, e) => ShowInWorkingArea(mCore.Viewer);
            mCore.Tools.ToolChanged += (sender, e) => ShowInWorkingArea(mCore.Viewer);
            mCore.Projects.Closed += (sender, e) => ShowInWorkingArea(mCore.Viewer);
        }

        private WindowCommand Add(string identifier, Action<WindowCommand> action)
        {
            WindowCommand command = new WindowCommand(identifier, action);
            mCore.RegisterCommand(command);
            return command;
        }

        /// <summary>A Takeoff menu command that picks the tool of the tool palette's command, as its button does, and follows its state.</summary>
        private void AddTool(string identifier, string toolCommand)
        {
            ACommand tool = mCore.GetCommandByIdentifier(toolCommand);
            WindowCommand command = Add(identifier, c =>
            {
                MainWindowCommands.CheckTool(mCore, toolCommand);
                tool.Execute();
            });
            command.Enabled = tool.Enabled;
            tool.EnabledChanged += (sender, e) => command.Enabled = tool.Enabled;
            tool.CheckedChanged += (sender, e) => command.Checked = tool.Checked;
        }

        /// <summary>Notes which palette the user works in: the documents palette, or the others and the viewer.</summary>
        private void Core_TakeoffCoreInitialized(object sender, EventArgs e)
        {
            ITakeoffForm form = mInstance.TakeoffForm;
            form.DocumentsControl.Enter += (control, args) => mDocumentsActive = true;
            foreach (Control other in new Control[] { form.TakeoffListPalette.Control, form.WorkbookProcessor.Workbook, mCore.Viewer })
            {
                other.Enter += (control, args) => mDocumentsActive = false;
            }
        }

        /// <summary>The window that dialogs belong to; null without one.</summary>
        private IWin32Window Owner
        {
            get { return FileCommands.Owner(mInstance); }
        }

        /// <summary>The documents palette; null without a window.</summary>
        private IHContentBrowser Browser
        {
            get { return mInstance.TakeoffForm != null ? mInstance.TakeoffForm.HContentBrowser : null; }
        }

        /// <summary>The sheet shown in the viewer; null when none is.</summary>
        private ISection ActiveSheet
        {
            get { return mInstance.Project != null ? mInstance.Project.DocumentManager.ActivatedSection : null; }
        }

        private string HelpTitle
        {
            get { return mInstance.TakeoffApplication.ApplicationProductName + " Help"; }
        }

        private void ShowInWorkingArea(Control control)
        {
            if (mInstance.TakeoffForm != null && mInstance.TakeoffForm.WorkingArea != null)
            {
                mInstance.TakeoffForm.WorkingArea.CurrentControl = control;
            }
        }

        #region Edit

        /// <summary>
        /// Copies (or cuts) the selected documents, or the selected entities: entities go to the clipboard as the Edit
        /// menu pastes them, and a cut deletes them then. EntitiesCopied is raised for either.
        /// </summary>
        private void Copy(bool cut)
        {
            if (mInstance.Project == null)
            {
                return;
            }
            if (mDocumentsActive)
            {
                if (Browser != null)
                {
                    if (cut)
                    {
                        Browser.Cut();
                    }
                    else
                    {
                        Browser.Copy();
                    }
                    mCore.Events.RaiseEntitiesCopied(new EntitiesCopiedEventArgs(new List<ITakeoffEntity>()));
                }
                return;
            }
            List<ITakeoffEntity> entities = TakeoffListCommands.TopSelected();
            if (entities.Count > 0)
            {
                mCore.CCPProcessor.Copy(mInstance, entities);
                if (cut)
                {
                    mCore.Commands.ExcuteCommand(CommandIdentifiers.DeleteCmd, null);
                }
            }
        }

        /// <summary>
        /// Pastes copies of the entities on the clipboard, when they come from the open project: each into the
        /// focused entity, or else into the nearest entity above it that can hold it, after the one it holds. The
        /// copies are selected; the paste is undone by deleting them.
        /// </summary>
        private void Paste()
        {
            IDataObject data = Clipboard.GetDataObject();
            TakeoffEntityProcessor processor = mInstance.Project != null ? mInstance.Project.EntityProcessor : null;
            if (processor == null || data == null || !data.GetDataPresent("ENTITIESCONTAINS") || !mInstance.Project.Equals(data.GetData("TAKEOFFINSTANCEIDENTIFIER")))
            {
                return;
            }
            List<ITakeoffEntity> copies = new List<ITakeoffEntity>();
            List<ITakeoffEntity> parents = new List<ITakeoffEntity>();
            List<int> places = new List<int>();
            foreach (ITakeoffEntity entity in mCore.CCPProcessor.CopiedEntities)
            {
                ITakeoffEntity parent = mCore.Selection.FocusedEntity ?? processor.RootEntity;
                ITakeoffEntity after = null;
                while (parent != null && (parent.Locked || !parent.CanAddChild(entity)))
                {
                    after = parent;
                    parent = parent.Parent;
                }
                if (parent == null)
                {
                    continue;
                }
                copies.Add(TakeoffListCommands.CopyInto(processor, entity, parent));
                parents.Add(parent);
                places.Add(after == null ? parent.Children.Count : parent.Children.IndexOf(after) + 1);
            }
            if (copies.Count > 0)
            {
                mCore.Commands.Execute(new UndoableCommand(() =>
                {
                    // The places were taken on the tree without the copies: from the last, each comes in before those after it.
                    for (int i = copies.Count - 1; i >= 0; i--)
                    {
                        processor.Restore(copies[i], parents[i], places[i]);
                    }
                    mCore.Selection.Select(copies);
                }, () => processor.Delete(copies)));
            }
        }

        /// <summary>Deletes the selected documents, when the user agrees, or the selected entities.</summary>
        private void Delete()
        {
            if (mInstance.Project == null)
            {
                return;
            }
            List<IDocumentElement> elements = new List<IDocumentElement>(mInstance.Project.DocumentManager.Selection);
            if (!mDocumentsActive)
            {
                mCore.Commands.ExcuteCommand(CommandIdentifiers.DeleteCmd, null);
            }
            else if (elements.Count > 0 && MessageBox.Show(Owner, "Delete the selected documents?", mInstance.TakeoffApplication.ApplicationProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                mCore.Commands.ExcuteCommand(CommandIdentifiers.DeleteSectionCmd, new CopyPasteCmdContext(elements));
            }
        }

        /// <summary>Selects every document, or every entity of the takeoff tree.</summary>
        private void SelectAll()
        {
            if (mInstance.Project == null)
            {
                return;
            }
            if (mDocumentsActive)
            {
                if (Browser != null)
                {
                    Browser.SelectAll();
                }
                return;
            }
            ITakeoffEntity root = mInstance.Project.EntityProcessor.RootEntity;
            List<ITakeoffEntity> entities = TakeoffListCommands.WithDescendants(root, new List<ITakeoffEntity>());
            entities.Remove(root);
            mCore.Selection.Select(entities);
        }

        /// <summary>
        /// The settings of the user that the parts read: whether the takeoff list shows quantity tooltips, and the fonts
        /// of the window and of the menus, which the window takes at its start. They are kept when changed.
        /// </summary>
        private void Preferences()
        {
            TakeoffSettings settings = mInstance.Settings;
            Font[] fonts = { settings.DefaultFont, settings.MenuFont };
            using (MenuDialog dialog = new MenuDialog("Preferences"))
            {
                CheckBox tooltips = dialog.AddCheck("Show quantity tooltips in the takeoff list", settings.ShowQuantityToolTips);
                string[] labels = { "Window font:", "Menu font:" };
                for (int i = 0; i < fonts.Length; i++)
                {
                    int index = i;
                    Button button = dialog.AddButton(labels[i], FontName(fonts[i]), null);
                    button.Name = labels[i];
                    button.Click += delegate
                    {
                        using (FontDialog fontDialog = new FontDialog())
                        {
                            fontDialog.Font = fonts[index];
                            if (fontDialog.ShowDialog(dialog) == DialogResult.OK)
                            {
                                fonts[index] = fontDialog.Font;
                                button.Text = FontName(fonts[index]);
                            }
                        }
                    };
                }
                if (!dialog.Ask(Owner))
                {
                    return;
                }
                settings.ShowQuantityToolTips = tooltips.Checked;
                settings.DefaultFont = fonts[0];
                settings.MenuFont = fonts[1];
                settings.SaveLocalSettings();
            }
        }

        private static string FontName(Font font)
        {
            return string.Format("{0}, {1}pt", font.Name, font.SizeInPoints);
        }

        #endregion

        #region Sheet

        /// <summary>Shows or hides the additions and the deletions of the comparison shown, as the user ticks them.</summary>
        private void CompareOptions()
        {
            IComparisonResult result = mCore.Comparisons.CurrentResult;
            if (result == null)
            {
                return;
            }
            string[] commands = { "ADDITIONS", "DELETIONS" };
            DifferenceType[] types = { DifferenceType.Added, DifferenceType.Deleted };
            List<CheckBox> checks = new List<CheckBox>();
            using (MenuDialog dialog = new MenuDialog("Compare Options - " + result.ComparisonName))
            {
                for (int i = 0; i < types.Length; i++)
                {
                    DifferenceItem differences = result.Differences[types[i]];
                    checks.Add(dialog.AddCheck(string.Format("Show the {0} {1}", differences.DifferenceNumber, types[i] == DifferenceType.Added ? "additions" : "deletions"), differences.Visible));
                }
                if (!dialog.Ask(Owner))
                {
                    return;
                }
                for (int i = 0; i < types.Length; i++)
                {
                    if (checks[i].Checked != result.Differences[types[i]].Visible)
                    {
                        mCore.GetCommandByIdentifier(commands[i]).Execute();
                    }
                }
            }
        }

        #endregion

        #region Reports

        /// <summary>
        /// Makes a report template of the name and content the user gives, shows its report and puts it first in the
        /// recent-reports list.
        /// </summary>
        private void CreateReport(WindowCommand recentReports)
        {
            if (mInstance.Project == null)
            {
                return;
            }
            TakeoffCrystalReportTemplate template;
            using (MenuDialog dialog = new MenuDialog("Custom Report"))
            {
                TextBox name = dialog.AddText("Report name:", "Takeoff Report " + (mRecentReports.Count + 1));
                CheckBox objects = dialog.AddCheck("List the objects under their items", false);
                if (!dialog.Ask(Owner) || name.Text.Trim().Length == 0)
                {
                    return;
                }
                template = new TakeoffCrystalReportTemplate(name.Text.Trim());
                template.IncludesObjects = objects.Checked;
            }
            mRecentReports.RemoveAll(t => string.Equals(t.ReportName, template.ReportName, StringComparison.CurrentCultureIgnoreCase));
            mRecentReports.Insert(0, template);
            if (mInstance.TakeoffForm != null)
            {
                mInstance.TakeoffForm.SetRecentReportsList(new ArrayList(mRecentReports));
            }
            recentReports.Enabled = true;
            ShowReport(template);
        }

        /// <summary>Shows the report of the template the user clicked in the recent-reports list.</summary>
        private void RunRecentReport()
        {
            int index = mInstance.TakeoffForm != null ? mInstance.TakeoffForm.ActiveRecentReportIndex : -1;
            if (mInstance.Project != null && index >= 0 && index < mRecentReports.Count)
            {
                ShowReport(mRecentReports[index]);
            }
        }

        /// <summary>Shows the report of the template, computed from the project's takeoff tree, in the report viewer.</summary>
        private void ShowReport(TakeoffCrystalReportTemplate template)
        {
            mCore.ReportViewerControl.ReportName = template.ReportName;
            mCore.ReportViewerControl.Lines = FileCommands.ReportLines(mInstance.Project, template.IncludesObjects);
            ShowInWorkingArea(mCore.ReportViewerControl);
        }

        #endregion

        /// <summary>Asks whether the user takes part in the customer involvement program, and keeps the answer.</summary>
        private void CustomerInvolvement()
        {
            using (MenuDialog dialog = new MenuDialog("Customer Involvement Program"))
            {
                CheckBox join = dialog.AddCheck("Take part in the Customer Involvement Program", mInstance.Settings.CustomerInvolvement);
                if (dialog.Ask(Owner))
                {
                    mInstance.Settings.CustomerInvolvement = join.Checked;
                    mInstance.Settings.SaveLocalSettings();
                }
            }
        }
    }
}
