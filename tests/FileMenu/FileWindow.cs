using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Tests.TakeoffList;
using Autodesk.Takeoff.UI.Forms;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl;
using Autodesk.Takeoff.Workbook;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Window = Autodesk.Takeoff.Tests.MainWindow.MainWindow;

namespace Autodesk.Takeoff.Tests.FileMenu
{
    /// <summary>
    /// The main window of the run as the File menu acts on it, with its documents palette, takeoff list palette
    /// and workbook; each test starts with no project open (the one open is closed unchanged) and a folder of its
    /// own. The menu is clicked as the user clicks it, and the dialogs it shows are answered as the user answers
    /// them: a file dialog by the file given to its command beforehand, any other dialog while it is shown.
    /// </summary>
    internal sealed class FileWindow : IDisposable
    {
        public readonly TakeoffForm Form = Window.Form;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public FileWindow()
        {
            Instance.Project.IsDirty = false;
            Menu("Close");
            Directory.CreateDirectory(Folder);
        }

        public void Dispose()
        {
            if (Instance.Project != null)
            {
                Instance.Project.IsDirty = false;
            }
            Directory.Delete(Folder, true);
        }

        public TakeoffInstance Instance
        {
            get { return TestProgram.Instance; }
        }

        public TakeoffEntityProcessor Processor
        {
            get { return Instance.Project.EntityProcessor; }
        }

        public WorkbookControl Workbook
        {
            get { return (WorkbookControl)Form.WorkbookProcessor.Workbook; }
        }

        /// <summary>A file of the test's folder.</summary>
        public string FilePath(string name)
        {
            return Path.Combine(Folder, name);
        }

        /// <summary>Opens the File menu and clicks the item of the path in it, as the user does (the window stays without a project when it has none).</summary>
        public void Menu(params string[] path)
        {
            List<ToolStripDropDownItem> menus = Open(path);
            Window.Item(menus[menus.Count - 1].DropDownItems, path[path.Length - 1]).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Opens the File menu and the menus of the path in it, up to the last item's menu.</summary>
        private List<ToolStripDropDownItem> Open(string[] path)
        {
            ToolStrip bar = (ToolStrip)Find<Control>(Form, control => control is ToolStrip && control.Text == "Main Menu");
            List<ToolStripDropDownItem> menus = new List<ToolStripDropDownItem>();
            ToolStripItemCollection items = bar.Items;
            foreach (string caption in new string[] { "File" }.Concat(path.Take(path.Length - 1)))
            {
                menus.Add((ToolStripDropDownItem)Window.Item(items, caption));
                menus[menus.Count - 1].ShowDropDown();
                items = menus[menus.Count - 1].DropDownItems;
            }
            return menus;
        }

        /// <summary>Whether the item of the File menu at the path is enabled when the user opens its menus.</summary>
        public bool Enabled(params string[] path)
        {
            List<ToolStripDropDownItem> menus = Open(path);
            bool enabled = Window.Item(menus[menus.Count - 1].DropDownItems, path[path.Length - 1]).Enabled;
            menus.ForEach(menu => menu.HideDropDown());
            return enabled;
        }

        /// <summary>Gives the file (or files) that the user chooses in the file dialog of the command.</summary>
        public void Choose(string identifier, object files)
        {
            Instance.TakeoffCore.GetCommandByIdentifier(identifier).Tag = files;
        }

        /// <summary>The titles of the documents palette's top nodes.</summary>
        public List<string> Documents()
        {
            TreeList tree = PaletteFixture.Field<TreeList>(Form.HContentBrowser, "mTreeList");
            return tree.Nodes.Cast<TreeListNode>().Select(node => Convert.ToString(node["Name"])).ToList();
        }

        /// <summary>The text of the entity's cell in the column of the takeoff list palette; null when it shows no row of it.</summary>
        public string TakeoffList(ITakeoffEntity entity, string column)
        {
            CommonTreeListNode node;
            PaletteFixture.Field<Dictionary<ITakeoffEntity, CommonTreeListNode>>(Form.TakeoffListPalette, "mTakeoffEntityToTreeNodeMap").TryGetValue(entity, out node);
            return node == null ? null : Convert.ToString(node.GetValue(column));
        }

        /// <summary>The item of the takeoff list palette's options menu with the text, as the menu shows it.</summary>
        public ToolStripItem PaletteOption(string text)
        {
            PaletteFixture.Call(Form.TakeoffListPalette, "mToolStrip_OptionsClicked", null, EventArgs.Empty);
            return PaletteFixture.Field<TakeoffToolStrip>(Form.TakeoffListPalette, "mToolStrip").Options[text];
        }

        /// <summary>
        /// Runs the act while the dialogs it shows are answered in turn: each answer is given the dialog shown (and
        /// fills it in or presses a button); a dialog left open is then closed. Returns the titles of the dialogs
        /// (the messages of message boxes).
        /// </summary>
        public static List<string> Answering(Action act, params Action<Form>[] answers)
        {
            List<string> shown = new List<string>();
            List<Form> answered = new List<Form>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // A dialog still closing at the next tick is counted once.
                        if (form.Modal && form.Visible && !answered.Contains(form))
                        {
                            answered.Add(form);
                            FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                            shown.Add(message != null ? (string)message.GetValue(form) : form.Text);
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

        /// <summary>An answer that presses the dialog's button with the text ("Yes", "No", "Cancel", "OK").</summary>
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
    }
}
