using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Tests.TakeoffList;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette;
using Autodesk.Takeoff.Workbook;
using Autodesk.Takeoff.Workbook.Processor;
using Xunit;

namespace Autodesk.Takeoff.Tests.FileMenu
{
    /// <summary>
    /// The program's window as the File menu acts on it: the instance's window, with the takeoff list palette
    /// and the workbook, made once for the run as the window is; each test starts with no
    /// project open and a folder of its own. The menu's commands run as the window runs them, and the dialogs
    /// they show are answered as the user answers them.
    /// </summary>
    internal sealed class FileWindow : IDisposable
    {
        public readonly TakeoffInstance Instance;
        public readonly PaletteHostForm Form;
        public readonly TakeoffListPaletteControl Palette;
        public readonly PaletteFixture TakeoffList;
        public readonly WorkbookControl Workbook;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public FileWindow()
        {
            // The workbook is made first, with its summary sheet, as the window makes it before any project is open.
            Workbook = (WorkbookControl)WorkbookProcessor.CreateWorkbookProcessor(TestProgram.Instance, null).Workbook;
            Assert.NotNull(Workbook.SummaryTreeList);
            PaletteFixture palette = new PaletteFixture();
            TakeoffList = palette;
            Instance = palette.Instance;
            Form = (PaletteHostForm)palette.Form;
            Palette = palette.Palette;
            Form.WorkbookProcessor = WorkbookProcessor.Instance;
            Workbook.Dock = DockStyle.Bottom;
            Form.Controls.Add(Workbook);
            Instance.Project.IsDirty = false;
            Run(CommandIdentifiers.CMD_CLOSE);
            Directory.CreateDirectory(Folder);
        }

        public void Dispose()
        {
            Instance.CloseProject();
            Directory.Delete(Folder, true);
        }

        /// <summary>A file of the test's folder.</summary>
        public string FilePath(string name)
        {
            return Path.Combine(Folder, name);
        }

        /// <summary>Runs the File command as its menu item does: through the commands manager or the command itself.</summary>
        public void Run(string identifier)
        {
            if (identifier == CommandIdentifiers.CMD_OPEN || identifier == CommandIdentifiers.CMD_IMPORT
                || identifier == CommandIdentifiers.CMD_ADDTEMPLATE || identifier == CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE)
            {
                Instance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(identifier, null);
            }
            else
            {
                Instance.TakeoffCore.GetCommandByIdentifier(identifier).Execute();
            }
        }

        /// <summary>Runs the File command with the file (or files) that the user chooses in its file dialog.</summary>
        public void Run(string identifier, object files)
        {
            Choose(identifier, files);
            Run(identifier);
        }

        /// <summary>Gives the file (or files) that the user will choose in the file dialog of the command.</summary>
        public void Choose(string identifier, object files)
        {
            Instance.TakeoffCore.GetCommandByIdentifier(identifier).Tag = files;
        }

        /// <summary>
        /// Runs the act while the dialogs it shows are answered in turn: each answer is given the dialog shown (and
        /// fills it in or presses a button); a dialog left open is then closed. Returns the texts of the dialogs.
        /// </summary>
        public static List<string> Answering(Action act, params Action<Form>[] answers)
        {
            List<string> shown = new List<string>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                    {
                        if (form.Modal && form.Visible)
                        {
                            shown.Add(form.Text + ": " + Text(form));
                            if (shown.Count <= answers.Length)
                            {
                                answers[shown.Count - 1](form);
                            }
                            if (form.Visible)
                            {
                                form.Close();
                            }
                        }
                    }
                };
                timer.Start();
                act();
                timer.Stop();
            }
            return shown;
        }

        /// <summary>An answer that presses the dialog's button with the text ("Yes", "No", "OK", ...).</summary>
        public static Action<Form> Press(string button)
        {
            return form => Find<Button>(form, b => b.Text.Replace("&", string.Empty) == button).PerformClick();
        }

        /// <summary>An answer that fills in the project settings dialog and presses OK.</summary>
        public static Action<Form> Settings(bool metric, string currency, string password)
        {
            return form =>
            {
                Find<ComboBox>(form, c => c.Name == "Units").SelectedIndex = metric ? 1 : 0;
                Find<TextBox>(form, t => t.Name == "Currency").Text = currency;
                Find<TextBox>(form, t => t.Name == "Password").Text = password;
                form.AcceptButton.PerformClick();
            };
        }

        private static T Find<T>(Control parent, Predicate<T> match) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                T found = control is T && match((T)control) ? (T)control : Find(control, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>The texts of the labels of the dialog: a message box's message.</summary>
        private static string Text(Control parent)
        {
            string text = string.Empty;
            foreach (Control control in parent.Controls)
            {
                text += (control is Label ? control.Text : string.Empty) + Text(control);
            }
            return text;
        }
    }
}
