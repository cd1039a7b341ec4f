/*
 * Checks the rules the Edit and Sheet menus keep: undo runs last change first and a new change
 * drops the redo list; Paste is enabled only for entities copied from the open project; and the
 * Legend item follows the active sheet and its legend's state. The menu items are read through
 * MenuWindow.Item, which opens the menus so their state is worked out as it would be for the user.
 * Each test starts from a new project on the shared instance, with an empty command stack.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.CommandHandlers;
using Xunit;
using Window = Autodesk.Takeoff.Tests.MainWindow.MainWindow;

namespace Autodesk.Takeoff.Tests.Menus
{
    /// <summary>The rules that the Edit and Sheet menus rest on: the order of undo and redo, when Paste is enabled, and the legend's state.</summary>
    public class MenuRuleTests
    {
        private readonly MenuWindow w = new MenuWindow();

        /// <summary>
        /// Renames through the command manager so that the rename can be undone and redone from the
        /// menu.
        /// </summary>
        private void Rename(ITakeoffEntity entity, string name)
        {
            w.Instance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.NameModifyCmd, new TakeoffEntityNameModifyContext(entity, name));
        }

        [Fact]
        public void UndoTakesBackTheLastChangeFirstAndANewChangeDropsWhatCouldBeRedone()
        {
            // Nothing can be undone at first, since MenuWindow clears the commands after building
            // the project.
            Assert.False(w.Item("Edit", "Undo").Enabled);
            Rename(w.Curbs, "Kerbs");
            Rename(w.Walls, "Partitions");
            Rename(w.Curbs, "Edges");

            // The two undos take back Edges and then Partitions, leaving Curbs as Kerbs and Walls
            // as Walls.
            w.Menu("Edit", "Undo");
            w.Menu("Edit", "Undo");
            Assert.Equal(new[] { "Kerbs", "Walls" }, new[] { w.Curbs.Name, w.Walls.Name });
            w.Menu("Edit", "Redo");
            Assert.Equal("Partitions", w.Walls.Name);
            Assert.True(w.Item("Edit", "Redo").Enabled);
            // A new change drops the redo list: Redo is disabled, and clicking it leaves Curbs as
            // Kerbs.
            Rename(w.Masonry, "Brickwork");
            Assert.False(w.Item("Edit", "Redo").Enabled);
            w.Menu("Edit", "Redo");
            Assert.Equal("Kerbs", w.Curbs.Name);
            // Three undos take back Brickwork, Partitions and Kerbs, in that order, and leave
            // nothing to undo.
            for (int i = 0; i < 3; i++)
            {
                w.Menu("Edit", "Undo");
            }
            Assert.Equal(new[] { "Curbs", "Walls", "Masonry" }, new[] { w.Curbs.Name, w.Walls.Name, w.Masonry.Name });
            Assert.False(w.Item("Edit", "Undo").Enabled);
        }

        [Fact]
        public void PasteIsEnabledOnlyForEntitiesOfTheOpenProjectCopiedThroughTheEditMenu()
        {
            // Cleared so that nothing from an earlier test can enable Paste.
            Clipboard.Clear();
            Assert.False(w.Item("Edit", "Paste").Enabled);

            w.WorkInDocuments();
            w.Documents.Selection = new List<IDocumentElement> { w.FirstFloor };
            w.Menu("Edit", "Copy");
            Assert.False(w.Item("Edit", "Paste").Enabled);

            w.WorkInTakeoffList();
            ((TakeoffSelectionSet)w.Instance.TakeoffCore.SelectionSet).Select(new[] { w.Curbs });
            w.Menu("Edit", "Copy");
            Assert.True(w.Item("Edit", "Paste").Enabled);

            // A second MenuWindow opens a new project on the same instance. Its Concrete already
            // has 2 children, Curbs and Footings, so a count of 2 after Ctrl+V shows that nothing
            // from the earlier project was pasted.
            MenuWindow other = new MenuWindow();
            ((TakeoffSelectionSet)w.Instance.TakeoffCore.SelectionSet).Select(new[] { other.Concrete });
            Window.PressKey(Keys.Control | Keys.V);
            Assert.Equal(2, other.Concrete.Children.Count);
            Assert.False(w.Item("Edit", "Paste").Enabled);
        }

        [Fact]
        public void TheLegendItemIsEnabledWithAnActiveSheetAndCheckedWhileItsLegendIsShown()
        {
            ToolStripMenuItem legend = (ToolStripMenuItem)w.Item("Sheet", "Legend");
            Assert.True(legend.Enabled && legend.Checked);

            // Hiding the legend directly keeps the item enabled but unchecked. The item is read
            // again so that its state is worked out anew.
            w.Instance.TakeoffCore.SheetLegendProcessor.SetLegendVisibility(new List<string> { w.GroundFloor.Href }, false);
            legend = (ToolStripMenuItem)w.Item("Sheet", "Legend");
            Assert.True(legend.Enabled && !legend.Checked);

            // A new project has no active sheet, so the item is disabled.
            w.Instance.NewProject(Path.Combine(Path.GetTempPath(), "MenuTests.xml"), false, "USD");
            Assert.False(w.Item("Sheet", "Legend").Enabled);
        }
    }
}
