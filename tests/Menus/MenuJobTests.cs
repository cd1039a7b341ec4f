/*
 * Drives each job of the Edit, Sheet, Takeoff, Report, Help and Debug menus through the main
 * window's menu bar, shortcut keys and palettes, over the fresh project that each test's
 * MenuWindow builds. Commands that have no menu item (rename, move) go straight to the core's
 * command manager so that they land on the same undo stack as the menu's commands. Expected values
 * come from the project's fixed data: Curbs holds 88 + 12 = 100 ft and Walls holds 40 ft, all on
 * Ground floor. Every test runs on the one shared program instance, so tests that change rotation,
 * tools, settings or the report name set them back before they end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.ContentBrowser.UI;
using Autodesk.Takeoff.ContentBrowser.UI.PropertiesDialogs;
using Autodesk.Takeoff.Tests.FileMenu;
using Autodesk.Takeoff.Tests.TakeoffList;
using Autodesk.Takeoff.Tests.Workbook;
using Autodesk.Takeoff.UI.Forms;
using Autodesk.Takeoff.Workbook;
using Autodesk.Takeoff.Workbook.Processor;
using Xunit;
using Window = Autodesk.Takeoff.Tests.MainWindow.MainWindow;

namespace Autodesk.Takeoff.Tests.Menus
{
    /// <summary>The jobs of the Edit, Sheet, Takeoff, Report, Help and Debug menus, each as a new user does them in the main window.</summary>
    public class MenuJobTests
    {
        /// <summary>
        /// A new MenuWindow makes a new project on the shared instance, so each test starts from
        /// the same sheets and entities with an empty command stack.
        /// </summary>
        private readonly MenuWindow w = new MenuWindow();

        private TakeoffCore Core
        {
            get { return w.Instance.Core; }
        }

        private TakeoffSelectionSet Selection
        {
            get { return (TakeoffSelectionSet)Core.SelectionSet; }
        }

        private Autodesk.Takeoff.Workbook.TreeList.WorkbookTreeList Summary
        {
            get { return ((WorkbookControl)w.Form.WorkbookProcessor.Workbook).SummaryTreeList; }
        }

        /// <summary>
        /// Runs a command by identifier, the way the palettes run it, so that it can be undone from
        /// the Edit menu.
        /// </summary>
        private void Execute(string identifier, object context)
        {
            Core.TakeoffCommandsManager.ExcuteCommand(identifier, context);
        }

        [Fact]
        public void ARenameADeleteAndAMoveAreUndoneAndRedone()
        {
            // Three undoable changes in order: a rename, deleting Masonry and moving Curbs. The
            // final checks show that the move with a null context puts Curbs under the root.
            Execute(CommandIdentifiers.NameModifyCmd, new TakeoffEntityNameModifyContext(w.Curbs, "Kerbs"));
            Selection.Select(new[] { w.Masonry });
            Execute(CommandIdentifiers.DeleteCmd, null);
            Selection.Select(new[] { w.Curbs });
            Execute(CommandIdentifiers.DragDopEntityCmd, new DragDropEntityCmdContext(null));

            // Undo goes back in reverse order. The first two undos take back the move and then the
            // delete, so Curbs is under Concrete again and Masonry shows 40 ft from Wall 1.
            w.Menu("Edit", "Undo");
            w.Menu("Edit", "Undo");
            Assert.Same(w.Concrete, w.Curbs.Parent);
            Assert.Contains(w.Masonry, w.Processor.RootEntity.Children);
            Assert.Equal(40.0, WorkbookWindow.Cell(Summary, w.Masonry, (int)SummaryViewColumn.QuantityValue));
            w.Menu("Edit", "Undo");
            Assert.Equal("Curbs", w.Curbs.Name);
            // The three redos reapply the rename, the delete and the move in their first order.
            w.Menu("Edit", "Redo");
            w.Menu("Edit", "Redo");
            w.Menu("Edit", "Redo");
            Assert.Equal("Kerbs", w.Curbs.Name);
            Assert.DoesNotContain(w.Masonry, w.Processor.RootEntity.Children);
            Assert.Same(w.Processor.RootEntity, w.Curbs.Parent);
        }

        [Fact]
        public void ItemsArePastedWhereTheUserIsAndASheetThroughTheDocumentsPalette()
        {
            // Paste goes where the user works. With the takeoff list focused, it lands under the
            // selected Concrete group.
            w.WorkInTakeoffList();
            Selection.Select(new[] { w.Walls });
            w.Menu("Edit", "Copy");
            Selection.Select(new[] { w.Concrete });
            Assert.True(w.Item("Edit", "Paste").Enabled);
            w.Menu("Edit", "Paste");

            ITakeoffEntity copy = w.Concrete.Children.Last();
            Assert.Equal("Walls", copy.Name);
            Assert.Equal(40.0, copy.Quantity1.Value);
            // The pasted copy becomes the selection, and Concrete's total rises from 100 to 100 +
            // 40 = 140.
            Assert.Equal(new[] { copy }, Selection.SelectedEntity);
            Assert.Equal(140.0, WorkbookWindow.Cell(Summary, w.Concrete, (int)SummaryViewColumn.QuantityValue));
            w.Menu("Edit", "Undo");
            Assert.DoesNotContain(copy, w.Concrete.Children);

            // Copying a sheet in the documents palette does not enable the Edit menu's Paste. The
            // sheet is pasted through the palette itself, so the 3 sheets become 4.
            w.WorkInDocuments();
            w.Documents.Selection = new[] { (IDocumentElement)w.FirstFloor }.ToList();
            w.Menu("Edit", "Copy");
            Assert.False(w.Item("Edit", "Paste").Enabled);
            w.Form.HContentBrowser.Paste();
            Assert.Equal(4, w.Documents.Sections.Count);
        }

        [Fact]
        public void SelectAllAndDeleteActOnThePaletteWorkedIn()
        {
            w.WorkInTakeoffList();
            // Ctrl+A in the takeoff list selects all 8 entities: Concrete, Curbs, Curb 1, Curb 2,
            // Footings, Masonry, Walls and Wall 1.
            Window.PressKey(Keys.Control | Keys.A);
            Assert.Equal(8, Selection.SelectedEntity.Count);
            w.Menu("Edit", "Delete");
            Assert.Empty(w.Processor.RootEntity.Children);

            w.WorkInDocuments();
            // In the documents palette, Select All takes the 3 sheets. Delete asks for
            // confirmation, and it is answered Yes.
            w.Menu("Edit", "Select All");
            Assert.Equal(3, w.Documents.Selection.Count);
            FileWindow.Answering(() => w.Menu("Edit", "Delete"), FileWindow.Press("Yes"));
            Assert.Empty(w.Documents.Sections);
            // With the active sheet deleted, the viewer is left with no sheet title.
            Assert.Equal(string.Empty, Core.Viewer.SheetTitle);
        }

        [Fact]
        public void PreferencesAreChangedAndKeptForTheNextStart()
        {
            bool shown = w.Instance.Settings.ShowQuantityToolTips;
            // Flips the dialog's first check box and accepts. A fresh TakeoffSettings then loads
            // what was saved, as the next start of the program would.
            FileWindow.Answering(() => w.Menu("Edit", "Preferences..."), dialog =>
            {
                MenuWindow.Find<CheckBox>(dialog, c => true).Checked = !shown;
                dialog.AcceptButton.PerformClick();
            });
            TakeoffSettings next = new TakeoffSettings();
            next.LoadLocalSettings();
            // Puts the old value back and saves it, so later tests and runs are not affected. This
            // comes after the load, so the assert still sees the flipped value.
            w.Instance.Settings.ShowQuantityToolTips = shown;
            w.Instance.Settings.SaveLocalSettings();

            Assert.Equal(!shown, next.ShowQuantityToolTips);
        }

        [Fact]
        public void TheSheetMenuActsOnTheActiveSheet()
        {
            w.Menu("Sheet", "Rotate Right");
            Assert.Equal(90, Core.Viewer.Rotation);
            // The check of 180 after Rotate 180 holds only if Ctrl+L first takes the 90 back to 0.
            Window.PressKey(Keys.Control | Keys.L);
            w.Menu("Sheet", "Rotate 180");
            Assert.Equal(180, Core.Viewer.Rotation);
            // Set back to 0 because the viewer is shared by the tests that follow.
            Core.Viewer.Rotation = 0;
            // The legend of the active sheet starts shown, so the menu item hides it.
            w.Menu("Sheet", "Legend");
            Assert.False(Core.SheetLegendProcessor.GetLegendVisibility(w.GroundFloor.Href));

            // With First floor selected and Ground floor active, Compare gives a single result,
            // named from the two sheets.
            w.Documents.Selection = new[] { (IDocumentElement)w.FirstFloor }.ToList();
            w.Menu("Sheet", "Compare...");
            IComparisonResult result = ((Autodesk.Takeoff.Core.Projects.CompareProcessor)Core.CompareProcessor).Results.Single();
            Assert.Equal("First floor - Ground floor", result.ComparisonName);
            // Selects the result's row in the documents palette's private tree list, so that the
            // Display submenu acts on that result.
            ContentBrowserTreeList rows = PaletteFixture.Field<ContentBrowserTreeList>(w.Form.HContentBrowser, "mTreeList");
            rows.Selection.Set(rows.FindNode(result));
            w.Menu("Sheet", "Display", "Additions");
            Assert.False(result.Differences[DifferenceType.Added].Visible);
            // The Options dialog sets both kinds of difference at once: additions shown and
            // deletions hidden.
            FileWindow.Answering(() => w.Menu("Sheet", "Display", "Options..."), dialog =>
            {
                MenuWindow.Find<CheckBox>(dialog, c => c.Text.Contains("additions")).Checked = true;
                MenuWindow.Find<CheckBox>(dialog, c => c.Text.Contains("deletions")).Checked = false;
                dialog.AcceptButton.PerformClick();
            });
            Assert.True(result.Differences[DifferenceType.Added].Visible);
            Assert.False(result.Differences[DifferenceType.Deleted].Visible);

            string[] pages = new string[2];
            for (int i = 0; i < pages.Length; i++)
            {
                // The handler is set before the modal dialog opens. It runs inside the Menu call
                // of the same pass, so i still holds that pass's index.
                PaletteFixture.Answer<PropertiesDlg>(dialog =>
                {
                    pages[i] = MenuWindow.Find<TabControl>(dialog, c => true).SelectedTab.Text;
                    dialog.DialogResult = DialogResult.Cancel;
                });
                w.Menu("Sheet", i == 0 ? "Scale..." : "Properties...");
            }
            // Scale... opens the properties dialog on its Scale tab, and Properties... opens it on
            // General.
            Assert.Equal(new[] { "Scale", "General" }, pages);
        }

        [Fact]
        public void TheTakeoffMenuKeepsItsStatesAndPicksItsTools()
        {
            w.Menu("Takeoff", "Snap to Geometry");
            // Snap to Geometry is turned on from the menu and Auto Pan by its shortcut, and the
            // menu item shows that shortcut's state.
            Window.PressKey(Keys.Control | Keys.Shift | Keys.P);
            Assert.True(Core.Viewer.SnapToGeometry && Core.Viewer.AutoPan);
            Assert.True(((ToolStripMenuItem)w.Item("Takeoff", "Auto Pan")).Checked);

            string[] menu = { "Model Takeoff", "Search Takeoff", "Takeoff Selection" };
            string[] tools = { "MODELTAKEOFFTOOL", "SEARCHTAKEOFFTOOL", "SINGLECLICKAUTOTAKEOFFTOOL" };
            for (int i = 0; i < menu.Length; i++)
            {
                w.Menu("Takeoff", menu[i]);
                Assert.Equal(tools[i], Core.Tools.ActiveTool);
                // Only the tool just picked is checked. menu.Take(i + 1).Skip(i) is the one
                // caption at i; for example, i = 1 gives { "Search Takeoff" }.
                Assert.Equal(menu.Take(i + 1).Skip(i), menu.Where(caption => ((ToolStripMenuItem)w.Item("Takeoff", caption)).Checked));
            }
            // Both toggles are turned off again and the Select tool is put back for later tests.
            w.Menu("Takeoff", "Snap to Geometry");
            w.Menu("Takeoff", "Auto Pan");
            Window.Click("Tools", "Select");
        }

        [Fact]
        public void AReportIsCreatedAndRunAgainFromTheRecentList()
        {
            // Names the new report in the dialog's text box. Accepting it runs the report and puts
            // the report viewer in the working area.
            FileWindow.Answering(() => w.Menu("Report", "Custom Report..."), dialog =>
            {
                MenuWindow.Find<TextBox>(dialog, c => true).Text = "By item";
                dialog.AcceptButton.PerformClick();
            });
            Autodesk.Takeoff.Viewer.ReportViewer viewer = Core.ReportViewerControl;
            Assert.Same(viewer, w.Form.WorkingArea.CurrentControl);
            Assert.Equal("By item", viewer.ReportName);
            // The first line is Concrete with 88 + 12 = 100 ft. The 5 lines fit the two groups and
            // their three items.
            Assert.StartsWith("Concrete\t100.000 ft", viewer.Lines[0]);
            Assert.Equal(5, viewer.Lines.Count);

            // Going to another sheet and then renaming shows that the report runs again with the
            // new data. Row 3 is expected to be the renamed Masonry.
            w.Form.HContentBrowser.Activate(w.FirstFloor.Href);
            Execute(CommandIdentifiers.NameModifyCmd, new TakeoffEntityNameModifyContext(w.Masonry, "Brickwork"));
            w.Menu("Report", "Recent Reports", "By item");
            Assert.Same(viewer, w.Form.WorkingArea.CurrentControl);
            Assert.StartsWith("Brickwork", viewer.Lines[3]);
            // Activating a sheet gives the working area back to the sheet viewer.
            w.Form.HContentBrowser.Activate(w.GroundFloor.Href);
            Assert.Same(Core.Viewer, w.Form.WorkingArea.CurrentControl);
            // Cleared so that the report name does not carry over into later tests.
            viewer.ReportName = string.Empty;
        }

        [Fact]
        public void TheHelpMenuShowsTheTopicsTheProgramAndKeepsTheInvolvementSetting()
        {
            string title = w.Instance.TakeoffApplication.ApplicationProductName + " Help";
            // Calls the form's help handler the way F1 would. The help window, found by its title,
            // opens on Contents.
            Window.Call(w.Form, typeof(Control), "OnHelpRequested", new HelpEventArgs(System.Drawing.Point.Empty));
            Assert.Equal("Contents", MenuWindow.Find<Label>(MenuWindow.Shown(title), c => true).Text);
            // The Getting Started item shows its topic in the same help window, which is then
            // closed.
            w.Menu("Help", "Getting Started");
            Assert.Equal("Getting Started", MenuWindow.Find<Label>(MenuWindow.Shown(title), c => true).Text);
            MenuWindow.Shown(title).Close();

            Assert.Equal(w.Instance.TakeoffApplication.ApplicationProductName + "\nVersion " + Application.ProductVersion,
                FileWindow.Answering(() => w.Menu("Help", "About..."), FileWindow.Press("OK")).Single());
            bool involved = w.Instance.Settings.CustomerInvolvement;
            // Same pattern as the preferences: flip, accept, reload from the local store, then
            // restore and save the old value.
            FileWindow.Answering(() => w.Menu("Help", "Customer Involvement Program..."), dialog =>
            {
                MenuWindow.Find<CheckBox>(dialog, c => true).Checked = !involved;
                dialog.AcceptButton.PerformClick();
            });
            TakeoffSettings next = new TakeoffSettings();
            next.LoadLocalSettings();
            w.Instance.Settings.CustomerInvolvement = involved;
            w.Instance.Settings.SaveLocalSettings();
            Assert.Equal(!involved, next.CustomerInvolvement);
        }

        [Fact]
        public void TheDebugMenuShowsWithTheDiagnosticsFileCollectsAndCrashes()
        {
            string ini = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "diagnostics.ini");
            // The file is written next to the executable before the debug menu is set up again,
            // and deleted at once afterwards. Setting the menu up again without the file must hide
            // it.
            File.WriteAllText(ini, "[Debug]\nmenu=400\n");
            Window.Call(w.Form, typeof(TakeoffForm), "InitializeDebugMenu");
            File.Delete(ini);
            Assert.True(Window.Item(Window.Bar("Main Menu").Items, "Debug").Available);

            int collections = GC.CollectionCount(GC.MaxGeneration);
            // The menu's collect has to raise the count of collections of the oldest generation.
            w.Menu("Debug", ".NET", "Collect Garbage Now");
            Assert.True(GC.CollectionCount(GC.MaxGeneration) > collections);
            // The exception comes out of PerformClick to the test.
            Assert.Throws<InvalidOperationException>(() => w.Item("Debug", "Force Unhandled Exception").PerformClick());
            Window.Call(w.Form, typeof(TakeoffForm), "InitializeDebugMenu");
            Assert.False(Window.Item(Window.Bar("Main Menu").Items, "Debug").Available);
        }
    }
}
