/*
 * Checks rules of the single main window through the MainWindow helpers and the Editor and Type
 * helpers of MainWindowTests. Each test drives bars, editors and keys as the user does, then
 * asserts on the core's active tool, command check marks, menu texts and the bar and dock
 * managers, which are read by reflection. The window and core are shared by every test in the
 * process, so the tool tests click Select first to start from a known tool.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.UI.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using Xunit;

namespace Autodesk.Takeoff.Tests.MainWindow
{
    /// <summary>
    /// The rules the main window's jobs rest on: a tool key cycles through its group, the recent
    /// files get their access keys, the angle of the contextual toolbar wraps, and a reset brings
    /// the bars and palettes back in the default order.
    /// </summary>
    public class MainWindowRuleTests
    {
        public MainWindowRuleTests()
        {
            // Begin reads MainWindow.Form, which activates the window and opens a project when
            // none is open, then clears BlockGlobalKeyboardEvents so that PressKey reaches the
            // program's keys.
            MainWindow.Begin();
        }

        private static TakeoffCore Core
        {
            get { return MainWindow.Instance.Core; }
        }

        [Fact]
        public void ToolKeyCyclesThroughItsGroupAndWraps()
        {
            MainWindow.Item(MainWindow.Bar("Tools").Items, "Select").PerformClick();
            // The four backout commands in their order, with the first repeated at the end, so the
            // presses at indexes 1 to 4 walk rectangle, circle and count and then wrap back to
            // polyline.
            string[] cycle = { "TAKEOFFPOLYLINEBACKOUT", "TAKEOFFRECTANGLEBACKOUT", "TAKEOFFCIRCLEBACKOUT", "TAKEOFFCOUNTBACKOUT", "TAKEOFFPOLYLINEBACKOUT" };

            MainWindow.PressKey(Keys.B);
            Assert.Equal("POLYLINEBACKOUTTOOL", Core.Tools.ActiveTool);
            for (int i = 1; i < cycle.Length; i++)
            {
                MainWindow.PressKey(Keys.B);
                Assert.True(Core.GetCommandByIdentifier(cycle[i]).Checked, cycle[i]);
            }
            Assert.Equal("POLYLINEBACKOUTTOOL", Core.Tools.ActiveTool);

            // While the global keys are blocked, B and S must leave the tool unchanged; the flag
            // is cleared before the assertion so that a failure does not leave the keys blocked
            // for later tests.
            MainWindow.Instance.BlockGlobalKeyboardEvents = true;
            MainWindow.PressKey(Keys.B);
            MainWindow.PressKey(Keys.S);
            MainWindow.Instance.BlockGlobalKeyboardEvents = false;
            Assert.Equal("POLYLINEBACKOUTTOOL", Core.Tools.ActiveTool);
        }

        [Fact]
        public void RecentFilesGetAccessKeysOneToNineThenZero()
        {
            // Twelve files, a to l, give entries past nine; the first name holds an ampersand,
            // which the menu must double so that it shows as text and not as an access-key marker.
            ArrayList files = new ArrayList();
            for (char name = 'a'; name <= 'l'; name++)
            {
                files.Add("/projects/" + name + ".xml");
            }
            files[0] = "/projects/R&D.xml";

            MainWindow.Form.SetRecentFileList(files);

            ToolStripMenuItem recent = (ToolStripMenuItem)MainWindow.Item(((ToolStripMenuItem)MainWindow.Item(MainWindow.Bar("Main Menu").Items, "File")).DropDownItems, "Open Recent");
            string[] texts = recent.DropDownItems.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
            Assert.Equal(12, texts.Length);
            // Only the file name is shown: items one to nine get &1 to &9, the tenth gets 1&0 so
            // its key is 0, and the twelfth is shown as &12.
            Assert.Equal("&1 R&&D.xml", texts[0]);
            Assert.Equal("&9 i.xml", texts[8]);
            Assert.Equal("1&0 j.xml", texts[9]);
            Assert.Equal("&12 l.xml", texts[11]);
        }

        [Fact]
        public void AngleWrapsIntoOneTurnRoundedToThreeDecimals()
        {
            MainWindow.Item(MainWindow.Bar("Tools").Items, "Select").PerformClick();
            TextEdit angle = MainWindowTests.Editor(MainWindow.Bar("Contextual Toolbar"), "Angle");

            // 725.12345 less two turns of 360 is 5.12345, rounded to 5.123 and shown with a degree
            // sign; the value is taken when the editor is left, with no Return pressed.
            MainWindowTests.Type(angle, "725.12345", false);
            Assert.Equal("5.123\u00b0", angle.Text);
            Assert.Equal(5.123, Core.Tools.GetValue("SELECTTOOL", Common.ContextualToolbarControlIdentify.Angle));

            // -30 plus one turn is 330.
            MainWindowTests.Type(angle, "-30", false);
            Assert.Equal(330.0, Core.Tools.GetValue("SELECTTOOL", Common.ContextualToolbarControlIdentify.Angle));
        }

        [Fact]
        public void ResetBringsBackTheBarsAndTheDefaultPalettesInOrder()
        {
            TakeoffForm form = MainWindow.Form;
            // BarManager is a non-public property of the form, read as PressKey reads it.
            BarManager bars = (BarManager)typeof(TakeoffForm).GetProperty("BarManager", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form, null);
            Bar tools = bars.Bars.First(bar => bar.BarName == "Toolbar");
            Bar toolbar = bars.Bars.First(bar => bar.BarName == "Contextual Toolbar");
            // Each change gives the reset something to undo: the toolbar is moved to row 4, the
            // contextual toolbar is hidden and the Bookmarks palette is shown.
            tools.DockRow = 4;
            toolbar.Visible = false;
            MainWindow.Click("Main Menu", "Window", "Bookmarks");

            MainWindow.Click("Main Menu", "Window", "Reset Layout");

            Assert.Equal(1, tools.DockRow);
            Assert.Equal(2, toolbar.DockRow);
            Assert.True(tools.Visible && toolbar.Visible);
            DockManager docking = (DockManager)typeof(TakeoffForm).GetField("mDockManager", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
            // After the reset the dock manager holds just the six default panels, in this order,
            // and Documents is the active one.
            Assert.Equal(new[] { "Workbook", "Documents", "Takeoff List", "Properties", "Navigator", "Models" }, docking.Panels.Select(panel => panel.Text));
            Assert.Same(MainWindow.Palette("Documents"), docking.ActivePanel);
        }
    }
}
