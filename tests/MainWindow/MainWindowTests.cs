/*
 * Drives the single main window through the MainWindow helpers and its own Choose, Editor and Type
 * helpers, which the rule tests reuse, and checks the window, the core and the settings files. The
 * window and its layout persist from test to test, so several tests click Reset Layout at their
 * start or end to work from the default layout. The helpers at the bottom call the non-public
 * Control handlers OnEnter, OnKeyDown and OnLeave to stand for focus and key events. Type reads
 * the global key block flag right after OnLeave.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.UI.Forms;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Viewer;
using DevExpress.XtraEditors;
using Xunit;

namespace Autodesk.Takeoff.Tests.MainWindow
{
    /// <summary>
    /// The jobs of the started main window, each done as the user does it (menus and bars clicked,
    /// keys pressed, values typed, the viewer right-clicked) and checked in the window and the core.
    /// </summary>
    public class MainWindowTests
    {
        public MainWindowTests()
        {
            MainWindow.Begin();
        }

        private static TakeoffCore Core
        {
            get { return MainWindow.Instance.Core; }
        }

        [Fact]
        public void WindowOpensWithItsMenusBarsAndPalettes()
        {
            // Reset first, so the bars and palettes checked are those of the default layout,
            // whatever earlier tests hid.
            MainWindow.Click("Main Menu", "Window", "Reset Layout");

            foreach (string menu in new[] { "File", "Edit", "View", "Takeoff", "Sheet", "Report", "Window", "Help" })
            {
                Assert.NotNull(MainWindow.Item(MainWindow.Bar("Main Menu").Items, menu));
            }
            Assert.NotNull(MainWindow.Bar("Tools"));
            Assert.NotNull(MainWindow.Item(MainWindow.Bar("Tools").Items, "Select"));
            Assert.NotNull(MainWindow.Bar("Contextual Toolbar"));
            Assert.True(MainWindow.Shown("Documents"));
            // The Documents palette hosts the form's DocumentsControl as its first control; the
            // Takeoff List and Workbook palettes are found by the command ids of VIEWTLP and
            // VIEWWORKBOOK.
            Assert.Same(MainWindow.Form.DocumentsControl, MainWindow.Palette("Documents").ControlContainer.Controls[0]);
            Assert.Same(MainWindow.Form.TakeoffListPalette.Control, MainWindow.Form.FindControlPalette(Core.GetCommandByIdentifier("VIEWTLP").CommandId).Content);
            Assert.True(MainWindow.Shown("Workbook"));
            Assert.Same(MainWindow.Form.WorkbookProcessor.Workbook, MainWindow.Form.FindControlPalette(Core.GetCommandByIdentifier("VIEWWORKBOOK").CommandId).Content);
        }

        [Fact]
        public void WindowMenuShowsAndHidesPalettesAndResetsTheLayout()
        {
            MainWindow.Click("Main Menu", "Window", "Reset Layout");

            // Documents and Tools are shown in the default layout, so these clicks hide them;
            // Bookmarks is not, so its click shows it.
            MainWindow.Click("Main Menu", "Window", "Documents");
            MainWindow.Click("Main Menu", "Window", "Bookmarks");
            MainWindow.Click("Main Menu", "Window", "Tools");

            Assert.False(MainWindow.Shown("Documents"));
            // The Window menu's check mark follows the hidden palette.
            Assert.False(((ToolStripMenuItem)MainWindow.Item(((ToolStripMenuItem)MainWindow.Item(MainWindow.Bar("Main Menu").Items, "Window")).DropDownItems, "Documents")).Checked);
            Assert.True(MainWindow.Shown("Bookmarks"));
            Assert.Null(MainWindow.Bar("Tools"));
            // The reset removes the Bookmarks palette from the window (Palette returns null) and
            // brings Documents and the Tools bar back.
            MainWindow.Click("Main Menu", "Window", "Reset Layout");
            Assert.True(MainWindow.Shown("Documents"));
            Assert.Null(MainWindow.Palette("Bookmarks"));
            Assert.NotNull(MainWindow.Bar("Tools"));
        }

        [Fact]
        public void ViewMenuActsOnTheViewer()
        {
            TakeoffViewer viewer = Core.Viewer;
            bool labels = viewer.ShowLabels;
            // Zoom is set away from 100 so that Ctrl+F, which goes through the global keys and
            // then the bar shortcuts, is seen setting it back to 100.
            viewer.Zoom = 250;

            MainWindow.Click("Main Menu", "View", "Labels");
            MainWindow.Click("Main Menu", "View", "Colors", "Gray Scale");
            MainWindow.Click("Main Menu", "View", "Standard Views", "Top");
            MainWindow.PressKey(Keys.Control | Keys.F);

            Assert.Equal(!labels, viewer.ShowLabels);
            Assert.Equal(ViewerColorMode.GrayScale, viewer.ColorMode);
            // Choosing Gray Scale unchecks VIEWCOLOR; Color is chosen at the end so that the
            // viewer is left in color, which the context menu test expects.
            Assert.False(Core.GetCommandByIdentifier("VIEWCOLOR").Checked);
            Assert.Equal("Top", viewer.StandardView);
            Assert.Equal(100, viewer.Zoom);
            MainWindow.Click("Main Menu", "View", "Colors", "Color");
            Assert.Equal(ViewerColorMode.Color, viewer.ColorMode);
        }

        [Fact]
        public void ToolPalettePicksToolsByButtonGroupAndHotkey()
        {
            ToolStrip tools = MainWindow.Bar("Tools");

            MainWindow.Item(tools.Items, "Count").PerformClick();
            Assert.Equal("COUNTTAKEOFFTOOL", Core.Tools.ActiveTool);
            MainWindow.Item(tools.Items, "Pan").PerformClick();
            Assert.Equal("PANTOOL", Core.Tools.ActiveTool);
            // The tool buttons act as one group: clicking Pan unchecks Count.
            Assert.False(((ToolStripButton)MainWindow.Item(tools.Items, "Count")).Checked);
            Assert.True(((ToolStripButton)MainWindow.Item(tools.Items, "Pan")).Checked);

            // Picking Rectangle Area in the Polyline Area group makes the area tool active and
            // puts Rectangle Area's caption on the group button, where Item then finds it.
            Choose(tools, "Polyline Area", "Rectangle Area");
            Assert.Equal("AREATAKEOFFTOOL", Core.Tools.ActiveTool);
            Assert.NotNull(MainWindow.Item(tools.Items, "Rectangle Area"));

            MainWindow.PressKey(Keys.S);
            Assert.Equal("SELECTTOOL", Core.Tools.ActiveTool);
            MainWindow.PressKey(Keys.X);
            Assert.Equal("ZOOMTOOL", Core.Tools.ActiveTool);
            // The S and X keys follow LocalHotkeys.ini in the run's data folder, which must map
            // Select=S and Zoom=X.
            string hotkeys = File.ReadAllText(Path.Combine(MainWindow.DataFolder, "LocalHotkeys.ini"));
            Assert.Contains("Zoom=X", hotkeys);
            Assert.Contains("Select=S", hotkeys);
        }

        [Fact]
        public void ContextualToolbarFollowsTheToolAndPassesValuesOn()
        {
            ToolStrip toolbar = MainWindow.Bar("Contextual Toolbar");

            MainWindow.Item(MainWindow.Bar("Tools").Items, "Text").PerformClick();
            TextEdit height = Editor(toolbar, "Height");
            // Entering the editor blocks the program's global keys; leaving it must clear the
            // block, which is read right after OnLeave.
            Call(height, "OnEnter", EventArgs.Empty);
            Assert.True(MainWindow.Instance.BlockGlobalKeyboardEvents);
            height.Text = "2.5";
            Call(height, "OnLeave", EventArgs.Empty);
            bool blocked = MainWindow.Instance.BlockGlobalKeyboardEvents;

            // With a null caption Editor returns the first editor on the bar, which shows the
            // active tool's name; for Count the bar shows Takeoff Height in place of Height.
            Assert.Equal("Text", Editor(toolbar, null).Text);
            Assert.False(blocked);
            Assert.Equal(2.5, Core.Tools.GetValue("TEXTTOOL", ContextualToolbarControlIdentify.Height));
            MainWindow.Item(MainWindow.Bar("Tools").Items, "Count").PerformClick();
            Assert.Equal("Count", Editor(toolbar, null).Text);
            Assert.NotNull(MainWindow.Item(toolbar.Items, "Takeoff Height"));
            Assert.Null(MainWindow.Item(toolbar.Items, "Height"));
        }

        [Fact]
        public void SearchBoxRunsTheSearchAndKeepsItsHistory()
        {
            // The search box is the first editor on the Main Menu bar; the new project's group
            // Walls and item Wall Framing give the search something to match.
            ComboBoxEdit box = (ComboBoxEdit)Editor(MainWindow.Bar("Main Menu"), null);
            TakeoffProject project = MainWindow.NewProject();
            project.EntityProcessor.CreateItem(project.EntityProcessor.CreateGroup(null, "Walls"), "Wall Framing");

            // Each search types the text and presses Return; beam matches nothing and wall matches
            // both entities.
            Search(box, "beam");
            Search(box, "wall");
            // After the blank search the results are still those of wall, the history holds only
            // wall and beam with the newest first, and the keys are unblocked.
            bool blocked = Search(box, " ");

            Assert.True(MainWindow.Shown("Search"));
            Assert.Equal(new[] { "Walls", "Wall Framing" }, Core.SearchResults.Items.Cast<object>().Select(result => result.ToString()));
            Assert.Equal(new object[] { "wall", "beam" }, box.Properties.Items.ToArray());
            Assert.False(blocked);
        }

        [Fact]
        public void ViewerContextMenuIsBuiltByTheCore()
        {
            bool labels = Core.Viewer.ShowLabels;

            // A right-button press at 20,20, sent through Control.OnMouseDown, shows the form's
            // context menu.
            MainWindow.Call(Core.Viewer, typeof(Control), "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 20, 20, 0));

            TakeoffContextMenuStrip menu = (TakeoffContextMenuStrip)typeof(TakeoffForm).GetField("mContextMenuStrip", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(MainWindow.Form);
            Assert.True(menu.Visible);
            Assert.IsType<ToolStripSeparator>(menu.Items[2]);
            ToolStripMenuItem colors = (ToolStripMenuItem)MainWindow.Item(menu.Items, "Colors");
            Assert.True(((ToolStripMenuItem)MainWindow.Item(colors.DropDownItems, "Color")).Checked);
            MainWindow.Item(menu.Items, "Labels").PerformClick();
            // The menu is closed before the check, so no menu is left shown for later tests.
            menu.Close();
            Assert.Equal(!labels, Core.Viewer.ShowLabels);
        }

        [Fact]
        public void BoundsAndLayoutAreSavedOnCloseAndRestoredAtTheNextStart()
        {
            TakeoffForm form = MainWindow.Form;
            MainWindow.Click("Main Menu", "Window", "Reset Layout");
            form.Bounds = new Rectangle(40, 30, 900, 650);
            MainWindow.Click("Main Menu", "Window", "Documents");

            FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, true);
            // The closing handler is called directly, with a user-closing reason and its args set
            // to cancel.
            MainWindow.Call(form, typeof(Form), "OnFormClosing", closing);

            // A new TakeoffSettings loaded from the local file shows what closing saved: not a
            // first launch, size 900 by 650, location 40,30, and no VIEWDOCUMENTS among the open
            // windows, since Documents was hidden.
            TakeoffSettings settings = new TakeoffSettings();
            settings.LoadLocalSettings();
            Assert.False(settings.FirstLaunch);
            Assert.Equal(new Size(900, 650), settings.MainFormSize);
            Assert.Equal(new Point(40, 30), settings.MainFormLocation);
            Assert.DoesNotContain("VIEWDOCUMENTS", settings.OpenWindows.Cast<string>());
            // Documents is shown again and the saved layout then restored, which hides it again
            // and keeps Takeoff List shown; the final reset leaves the default layout for later
            // tests.
            MainWindow.Click("Main Menu", "Window", "Documents");
            form.RestoreLayoutFromXml(false);
            Assert.False(MainWindow.Shown("Documents"));
            Assert.True(MainWindow.Shown("Takeoff List"));
            MainWindow.Click("Main Menu", "Window", "Reset Layout");
        }

        /// <summary>Opens the drop-down of a tool group and clicks one of its tools.</summary>
        internal static void Choose(ToolStrip tools, string group, string tool)
        {
            ToolStripSplitButton button = (ToolStripSplitButton)MainWindow.Item(tools.Items, group);
            button.ShowDropDown();
            // The group's drop-down hosts one control whose children are radio buttons; each child
            // with the tool's text is clicked.
            foreach (Control control in ((ToolStripControlHost)button.DropDown.Items[0]).Control.Controls)
            {
                if (control.Text == tool)
                {
                    ((RadioButton)control).PerformClick();
                }
            }
            // The drop-down is closed and the events pumped, so the tool change has taken effect
            // before the caller checks it.
            button.DropDown.Close();
            Application.DoEvents();
        }

        /// <summary>The editor on the bar after the caption; the first editor for null.</summary>
        internal static TextEdit Editor(ToolStrip bar, string caption)
        {
            // Null gives index -1, so the search starts at the first item; a caption not on the
            // bar also gives -1, since Item returns null. Otherwise the search starts after the
            // caption's item, as with the Angle editor that follows its caption.
            int index = caption == null ? -1 : bar.Items.IndexOf(MainWindow.Item(bar.Items, caption));
            for (int i = index + 1; i < bar.Items.Count; i++)
            {
                ToolStripControlHost host = bar.Items[i] as ToolStripControlHost;
                if (host != null)
                {
                    // The first control host found is taken as the editor, whatever kind of
                    // control it holds.
                    return (TextEdit)host.Control;
                }
            }
            return null;
        }

        /// <summary>
        /// Types the text in an editor of a bar and leaves it, as the user does; whether the program's keys are
        /// still held back once the editor is left.
        /// </summary>
        internal static bool Type(TextEdit editor, string text, bool pressReturn)
        {
            // OnEnter blocks the global keys as real focus does; with pressReturn, Return is sent
            // through OnKeyDown, which is how the search box runs its search.
            Call(editor, "OnEnter", EventArgs.Empty);
            editor.Text = text;
            if (pressReturn)
            {
                Call(editor, "OnKeyDown", new KeyEventArgs(Keys.Return));
            }
            Call(editor, "OnLeave", EventArgs.Empty);
            // The flag is read before DoEvents, so it shows the state just after OnLeave.
            bool blocked = MainWindow.Instance.BlockGlobalKeyboardEvents;
            Application.DoEvents();
            return blocked;
        }

        private static bool Search(ComboBoxEdit box, string text)
        {
            return Type(box, text, true);
        }

        private static void Call(Control control, string method, EventArgs e)
        {
            // The handler is looked up on Control, where it is declared, and invoking it still
            // runs the editor's own override.
            MainWindow.Call(control, typeof(Control), method, e);
        }
    }
}
