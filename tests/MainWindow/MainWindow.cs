using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.UI.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;

namespace Autodesk.Takeoff.Tests.MainWindow
{
    /// <summary>
    /// The main window of the run (the program has one window: its contextual toolbar's controls and its
    /// workbook are made once per process). It is active and has a project open, so that its tools are
    /// enabled. The tests reach its bars, menus and palettes as the user does, by their captions.
    /// </summary>
    internal static class MainWindow
    {
        /// <summary>The folder of the settings, hotkeys and layout files of the run.</summary>
        public static string DataFolder
        {
            get { return Application.LocalUserAppDataPath; }
        }

        /// <summary>
        /// The run's main window, started as the program starts it (with the untitled project it opens), active.
        /// A test that closed the project finds a new one open.
        /// </summary>
        public static TakeoffForm Form
        {
            get
            {
                TakeoffForm form = TestProgram.Form;
                if (!form.IsActivated)
                {
                    Call(form, typeof(Form), "OnActivated", EventArgs.Empty);
                }
                if (Instance.Project == null)
                {
                    NewProject();
                }
                Application.DoEvents();
                return form;
            }
        }

        /// <summary>
        /// Starts a test on the window: it is started and active, and no editor that an earlier test left open
        /// (on another window's palette) holds the program's keys.
        /// </summary>
        public static void Begin()
        {
            if (Form != null)
            {
                Instance.BlockGlobalKeyboardEvents = false;
            }
        }

        /// <summary>A new empty project opened in the window.</summary>
        public static TakeoffProject NewProject()
        {
            TakeoffProject project = Instance.NewProject(Path.Combine(Path.GetTempPath(), "MainWindowTests.xml"), false, "USD");
            Application.DoEvents();
            return project;
        }

        /// <summary>The core instance of the run.</summary>
        public static TakeoffInstance Instance
        {
            get { return TestProgram.Instance; }
        }

        /// <summary>The bar with the caption (Main Menu, Tools, Contextual Toolbar) as it is shown; null while it is hidden.</summary>
        public static ToolStrip Bar(string caption)
        {
            return (ToolStrip)Find(Form, control => control is ToolStrip && control.Text == caption);
        }

        /// <summary>The item of the bar or menu with the caption (access keys left out); null when there is none.</summary>
        public static ToolStripItem Item(ToolStripItemCollection items, string caption)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Text != null && item.Text.Replace("&", string.Empty) == caption)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>Opens the menus of the path from the bar and clicks the last item, as the user does.</summary>
        public static void Click(string bar, params string[] path)
        {
            ToolStripItemCollection items = Bar(bar).Items;
            for (int i = 0; i < path.Length; i++)
            {
                ToolStripItem item = Item(items, path[i]);
                ToolStripDropDownItem menu = item as ToolStripDropDownItem;
                if (i == path.Length - 1)
                {
                    item.PerformClick();
                }
                else
                {
                    menu.ShowDropDown();
                    items = menu.DropDownItems;
                }
            }
            Application.DoEvents();
        }

        /// <summary>The dock panel with the caption; null when the window has none.</summary>
        public static DockPanel Palette(string caption)
        {
            return (DockPanel)Find(Form, control => control is DockPanel && control.Text.StartsWith(caption, StringComparison.Ordinal));
        }

        /// <summary>Whether the palette with the caption is on the window and shown.</summary>
        public static bool Shown(string caption)
        {
            DockPanel palette = Palette(caption);
            return palette != null && palette.Visibility == DockVisibility.Visible;
        }

        /// <summary>
        /// A key pressed in the viewer (which takes the focus, as a click on it does), as the program's message
        /// filters take it: first the program's global keys, then the shortcuts of the bars.
        /// </summary>
        public static void PressKey(Keys keyData)
        {
            PressKey(keyData, Instance.Core.Viewer);
        }

        /// <summary>A key pressed in the given control of the window, which has the focus.</summary>
        public static void PressKey(Keys keyData, Control focused)
        {
            focused.Focus();
            bool handled = (bool)Call(Instance, typeof(TakeoffInstance), "RaiseGlobalKey", keyData, true);
            if (!handled)
            {
                BarManager manager = (BarManager)typeof(TakeoffForm).GetProperty("BarManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form, null);
                Call(manager, typeof(BarManager), "ProcessShortcut", keyData);
            }
            Call(Instance, typeof(TakeoffInstance), "RaiseGlobalKey", keyData, false);
            Application.DoEvents();
        }

        /// <summary>Calls a method of the program that is not public, such as a control's handler of its own events.</summary>
        public static object Call(object target, Type type, string method, params object[] args)
        {
            return type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        private static Control Find(Control parent, Predicate<Control> match)
        {
            foreach (Control control in parent.Controls)
            {
                if (match(control))
                {
                    return control;
                }
                Control found = Find(control, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
