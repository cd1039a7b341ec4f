/*
 * Drives the documents palette of a shown main window the way a user does, checking its tree, the
 * project's documents, the core's processors and the saved settings. xUnit builds a new instance
 * of the class for each test, so the field initializer opens a fresh window for each one and
 * Dispose gives it back afterwards. Every test starts from the same project: the folders Plans
 * (First floor, Ground floor) and Details (Roof detail), and the loose sheet Site plan. Dialogs
 * are answered by callbacks passed to Answering, which returns one string per dialog that came up;
 * tests compare these by count or by title.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.ContentBrowser.UI;
using Autodesk.Takeoff.ContentBrowser.UI.ViewFactory;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.UOM;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Autodesk.Takeoff.Tests.ContentBrowser
{
    /// <summary>The jobs of the documents palette, each done as the user does it on the palette of a shown form.</summary>
    public class ContentBrowserJobTests : IDisposable
    {
        /// <summary>
        /// Opened anew for each test, so the starting counts, such as "Documents (4)", hold in
        /// every test.
        /// </summary>
        private readonly ContentBrowserWindow w = ContentBrowserWindow.Open();

        /// <summary>
        /// Runs after each test, so no window or project is carried into the next one.
        /// </summary>
        public void Dispose()
        {
            w.GiveBack();
        }

        [Fact]
        public void TheTreeShowsTheFoldersAndSheetsWithTheirColumnsAndTheTitleCountsTheSheets()
        {
            // Titles of null lists the top level, folders and the loose sheet together in name
            // order; Titles of a row lists that row's children.
            Assert.Equal(new List<string> { "Details", "Plans", "Site plan" }, w.Titles(null));
            Assert.Equal(new List<string> { "First floor", "Ground floor" }, w.Titles(w.Row(w.Plans)));
            Assert.Equal(new List<string> { "Roof detail" }, w.Titles(w.Row(w.Details)));
            Assert.True(w.Column("Name").Visible);
            // A sheet with no takeoff objects shows 0 in the Takeoff column; the last test checks
            // that this count rises as objects are added.
            Assert.Equal("0", w.Row(w.GroundFloor).GetDisplayText(w.Column("Takeoff").AbsoluteIndex));
            // The title counts sheets, not folders: First floor, Ground floor, Roof detail and
            // Site plan make 4, and the imported drawing makes 5.
            Assert.Equal("Documents (4)", w.PaletteTitle);

            w.Documents.Import(new string[] { ContentBrowserWindow.DrawingFile("Elevation") }, null, PasteStyle.Into);

            Assert.Equal("Documents (5)", w.PaletteTitle);
            Assert.Contains("Elevation", w.Titles(null));
        }

        [Fact]
        public void TheViewsMenuSwitchesBetweenThumbnailsAndTheListAndKeepsTheView()
        {
            // The list's row height and Name width are taken first, as the baseline the thumbnail
            // views are measured against and the list view must return to.
            int listHeight = w.Tree.ViewInfo.RowsInfo[w.Row(w.GroundFloor)].Bounds.Height;
            int listWidth = w.Column("Name").Width;

            w.ClickOption("mLargeThumbnailTool");
            Assert.Equal(DocumentViewType.LargeThumbnail, w.Tree.View);
            // The chosen view is kept in the settings under its enum name.
            Assert.Equal("LargeThumbnail", w.Instance.Settings.HContentBrowserViewName);
            int largeHeight = w.Tree.ViewInfo.RowsInfo[w.Row(w.GroundFloor)].Bounds.Height;
            Assert.True(largeHeight > listHeight && w.Column("Name").Width > listWidth, "thumbnails take room");

            w.ClickOption("mSmallThumbnailTool");
            Assert.Equal(DocumentViewType.SmallThumbnail, w.Tree.View);
            int smallHeight = w.Tree.ViewInfo.RowsInfo[w.Row(w.GroundFloor)].Bounds.Height;
            // Small thumbnails fall between the list and large thumbnails in row height, and the
            // menu item of the chosen view is checked.
            Assert.True(smallHeight > listHeight && smallHeight < largeHeight);
            Assert.True(((ToolStripMenuItem)ContentBrowserWindow.Field(w.Browser, "mSmallThumbnailTool")).Checked);

            w.ClickOption("mListTool");
            Assert.Equal(DocumentViewType.List, w.Tree.View);
            Assert.Equal("List", w.Instance.Settings.HContentBrowserViewName);
            // Back in the list view, rows return to exactly their first height.
            Assert.Equal(listHeight, w.Tree.ViewInfo.RowsInfo[w.Row(w.GroundFloor)].Bounds.Height);
        }

        [Fact]
        public void ColumnsAreShownHiddenResizedAndSortedAndTheSettingsKeepThem()
        {
            // The column menu comes from a right click on any header, here Takeoff, and also lists
            // hidden columns; clicking Author shows that column and adds it to the visible columns
            // kept in the settings.
            ToolStripMenuItem author = ContentBrowserWindow.Item(w.RightClickHeader("Takeoff").Items, "Author");
            author.PerformClick();
            Assert.True(w.Column("Author").Visible);
            Assert.Contains("Author", w.Instance.Settings.HCBVisibleColumns);

            // The same item toggles, so a second click hides the column and drops it from the
            // settings.
            ContentBrowserWindow.Item(w.RightClickHeader("Takeoff").Items, "Author").PerformClick();
            Assert.False(w.Column("Author").Visible);
            Assert.DoesNotContain("Author", w.Instance.Settings.HCBVisibleColumns);

            int width = w.Column("Takeoff").Width;
            // Dragging the header's edge by 40 pixels widens the column by exactly 40.
            w.DragHeaderEdge("Takeoff", 40);
            Assert.Equal(width + 40, w.Column("Takeoff").Width);

            // A first header click sorts ascending and a second sorts descending; the settings
            // keep the column's name and false for descending.
            w.ClickHeader("DateModified");
            Assert.Equal(SortOrder.Ascending, w.Column("DateModified").SortOrder);
            w.ClickHeader("DateModified");
            Assert.Equal(SortOrder.Descending, w.Column("DateModified").SortOrder);
            Assert.Equal("DateModified", w.Instance.Settings.HCBSortedColumnName);
            Assert.False(w.Instance.Settings.HCBAssending);
            // At the next start the palette is sorted by name, then by these settings: by that column alone.
            w.Column("Name").SortOrder = SortOrder.Ascending;
            // LoadSettings is not public on the tree control, so it is called by reflection;
            // afterwards only DateModified is sorted and Name's order is cleared.
            MainWindow.MainWindow.Call(w.Browser, typeof(ContentBrowserTreeControl), "LoadSettings");
            Assert.Equal(SortOrder.None, w.Column("Name").SortOrder);
            Assert.Equal(SortOrder.Descending, w.Column("DateModified").SortOrder);

            // Clicking another header moves the sort to that column and writes it back to the
            // settings as ascending.
            w.ClickHeader("Name");
            Assert.Equal(SortOrder.Ascending, w.Column("Name").SortOrder);
            Assert.Equal("Name", w.Instance.Settings.HCBSortedColumnName);
            Assert.True(w.Instance.Settings.HCBAssending);
        }

        [Fact]
        public void AClickActivatesAControlClickAddsToTheSelectionAndTheKeysMoveAndActivate()
        {
            // A plain click both selects the sheet and activates it.
            w.Click(w.GroundFloor);
            Assert.Same(w.GroundFloor, w.Documents.ActivatedSection);

            // Control-click adds Roof detail to the selection without changing the active sheet.
            w.Click(w.RoofDetail, MouseButtons.Left, Keys.Control);
            Assert.Same(w.GroundFloor, w.Documents.ActivatedSection);
            Assert.Equal(2, w.Tree.Selection.Count);
            Assert.Contains(w.RoofDetail, w.Documents.Selection);

            w.Click(w.FirstFloor);
            // In name order Ground floor follows First floor, so Down moves the focus there and
            // leaves one row selected; the sheet is activated only when Return is released.
            w.Press(Keys.Down);
            Assert.Same(w.Row(w.GroundFloor), w.Tree.FocusedNode);
            Assert.Equal(1, w.Tree.Selection.Count);
            w.Release(Keys.Return);
            Assert.Same(w.GroundFloor, w.Documents.ActivatedSection);

            // Escape clears the whole selection.
            w.Press(Keys.Escape);
            Assert.Equal(0, w.Tree.Selection.Count);
        }

        [Fact]
        public void NewFolderRenameDeleteCutCopyAndPasteChangeTheDocuments()
        {
            // With no sheet open, a new folder's name is typed in its editor, whose letters are no tool keys.
            string tool = w.Instance.Core.Tools.ActiveTool;
            // The new folder is added last to the documents, and an editor opens on its name.
            w.ClickControl("mButtonNewFolder");
            IFolder folder = (IFolder)w.Documents.Elements[w.Documents.Elements.Count - 1];
            Assert.Equal("New folder", folder.Title);
            MainWindow.MainWindow.PressKey(Keys.B, w.Tree.ActiveEditor);
            Assert.Equal(tool, w.Instance.Core.Tools.ActiveTool);
            w.Type("Sections");
            Assert.Equal("Sections", folder.Title);
            // Once the name has been entered, global keys are no longer blocked.
            Assert.False(w.Instance.BlockGlobalKeyboardEvents);

            // Each refused name brings up one message and leaves the title as it was: "plans"
            // differs from the folder Plans only in case, and "  " is blank.
            List<string> refused = w.Answering(() => w.Rename(w.SitePlan, "plans"), null);
            Assert.Equal(1, refused.Count);
            Assert.Equal("Site plan", w.SitePlan.Title);
            refused = w.Answering(() => w.Rename(w.SitePlan, "  "), null);
            Assert.Equal(1, refused.Count);
            Assert.Equal("Site plan", w.SitePlan.Title);
            // An accepted rename also reaches the viewer, whose sheet title follows it.
            w.Rename(w.SitePlan, "Site layout");
            Assert.Equal("Site layout", w.SitePlan.Title);
            Assert.Equal("Site layout", w.Instance.Core.Viewer.SheetTitle);

            // Copy leaves Roof detail in Details and pastes a second sheet with the same title
            // into Plans.
            w.ClickMenu(w.RoofDetail, "Copy");
            w.ClickMenu(w.Plans, "Paste");
            Assert.Equal(new List<string> { "First floor", "Ground floor", "Roof detail" }, w.Titles(w.Row(w.Plans)));
            Assert.Equal(new List<string> { "Roof detail" }, w.Titles(w.Row(w.Details)));

            // Cut and paste moves the sheet itself, so its parent becomes the new folder.
            w.ClickMenu(w.SitePlan, "Cut");
            w.ClickMenu(folder, "Paste");
            Assert.Same(folder, w.SitePlan.Parent);
            Assert.Equal(new List<string> { "Site layout" }, w.Titles(w.Row(folder)));

            w.Click(w.Details);
            // Delete asks for confirmation first; answering Yes removes Details together with Roof
            // detail, whose Href then finds no section, and leaves Plans and Sections at the top
            // level.
            w.Answering(() => w.ClickControl("mButtonDelete"), form => ContentBrowserWindow.PressButton(form, "Yes"));
            Assert.DoesNotContain(w.Details, w.Documents.Elements);
            Assert.Null(w.Documents.FindSection(w.RoofDetail.Href));
            Assert.Equal(new List<string> { "Plans", "Sections" }, w.Titles(null));
        }

        [Fact]
        public void DraggedRowsMoveAndDroppedOrImportedFilesBecomeSheets()
        {
            // Dragging Site plan onto the folder Details makes it a child of Details.
            w.Drag(new object[] { w.SitePlan }, w.Details, false);
            Assert.Same(w.Details, w.SitePlan.Parent);

            // Dropped on the sheet Roof detail, both Plans sheets go into its folder Details,
            // which then lists four sheets in name order and leaves Plans empty.
            w.Drag(new object[] { w.FirstFloor, w.GroundFloor }, w.RoofDetail, true);
            Assert.Equal(new List<string> { "First floor", "Ground floor", "Roof detail", "Site plan" }, w.Titles(w.Row(w.Details)));
            Assert.Empty(w.Titles(w.Row(w.Plans)));

            // A file dropped on a folder becomes a sheet inside that folder, named after the
            // drawing.
            w.DropFiles(new string[] { ContentBrowserWindow.DrawingFile("Section A") }, w.Plans);
            Assert.Equal(new List<string> { "Section A" }, w.Titles(w.Row(w.Plans)));

            string chosen = ContentBrowserWindow.DrawingFile("Section B");
            // The import button opens a file dialog answered with the chosen drawing; with no
            // target folder, the new sheet lands at the top level.
            w.Answering(() => w.ClickControl("mButtonImport"), form => ContentBrowserWindow.ChooseFileLater(form, chosen));
            Assert.Contains("Section B", w.Titles(null));
        }

        [Fact]
        public void AComparisonRowComesUnderItsSheetAndItsDifferencesAreToggled()
        {
            // Compare works on the two selected sheets and puts the result row under the first
            // one, titled with both names.
            w.Click(w.FirstFloor);
            w.Click(w.GroundFloor, MouseButtons.Left, Keys.Control);
            w.ClickControl("mButtonCompare");

            TreeListNode row = w.Row(w.FirstFloor).FirstNode;
            IComparisonResult result = (IComparisonResult)row.Tag;
            Assert.Equal("First floor - Ground floor", w.Titles(w.Row(w.FirstFloor))[0]);
            // The two floors differ by exactly one addition and one deletion.
            Assert.Equal(1, result.Differences[DifferenceType.Added].DifferenceNumber);
            Assert.Equal(1, result.Differences[DifferenceType.Deleted].DifferenceNumber);

            // Edit > Select All selects the rows shown, the collapsed comparison not.
            w.ActiveControl = w.Tree;
            MainWindow.MainWindow.Click("Main Menu", "Edit", "Select All");
            // Six rows are shown: three at the top level, two in Plans and one in Details; the
            // comparison row under the collapsed First floor is not counted.
            Assert.Equal(6, w.Documents.Selection.Count);

            // Expanding First floor makes the comparison row clickable, and clicking it makes it
            // the current result.
            w.Row(w.FirstFloor).Expanded = true;
            w.Click(result);
            Assert.Same(result, w.Instance.Core.CompareProcessor.CurrentResult);
            // Each tool toggles only its own kind of difference, so a second click on the addition
            // tool shows additions again.
            w.ClickOption("mAdditionTool");
            Assert.False(result.Differences[DifferenceType.Added].Visible);
            Assert.True(result.Differences[DifferenceType.Deleted].Visible);
            w.ClickOption("mDeletionTool");
            Assert.False(result.Differences[DifferenceType.Deleted].Visible);
            w.ClickOption("mAdditionTool");
            Assert.True(result.Differences[DifferenceType.Added].Visible);

            // The properties dialog toggles the same flag: unchecking the additions box and
            // accepting hides the additions.
            w.Answering(() => w.ClickMenu(result, "Properties"), form =>
            {
                Menus.MenuWindow.Find<CheckBox>(form, check => check.Text.EndsWith("additions")).Checked = false;
                form.AcceptButton.PerformClick();
            });
            Assert.False(result.Differences[DifferenceType.Added].Visible);
        }

        [Fact]
        public void TheLegendCellTogglesTheLegendOfTheSheet()
        {
            // Legends start out visible.
            Assert.True(w.Instance.Core.SheetLegendProcessor.GetLegendVisibility(w.GroundFloor.Href));

            // Clicking the Legend cell toggles the legend of that sheet alone.
            w.ClickCell(w.GroundFloor, "Legend");
            Assert.False(w.Instance.Core.SheetLegendProcessor.GetLegendVisibility(w.GroundFloor.Href));
            Assert.True(w.Instance.Core.SheetLegendProcessor.GetLegendVisibility(w.FirstFloor.Href));
            // The project is saved while Ground floor's legend is hidden; the toggle that follows
            // is not saved.
            Assert.True(w.Instance.SaveProject(null, false));

            w.ClickCell(w.GroundFloor, "Legend");
            Assert.True(w.Instance.Core.SheetLegendProcessor.GetLegendVisibility(w.GroundFloor.Href));

            // The project file keeps the legend that was hidden when it was saved.
            w.Instance.OpenProject(w.Project.FilePath);
            Assert.False(w.Instance.Core.SheetLegendProcessor.GetLegendVisibility(w.GroundFloor.Href));
            Assert.True(w.Instance.Core.SheetLegendProcessor.GetLegendVisibility(w.FirstFloor.Href));
        }

        [Fact]
        public void ThePropertiesDialogRenamesAndTheScaleDialogMeasuresTheScale()
        {
            // Kept as a sheet section so its units and scale can be read after the dialogs close.
            ISheetSection sheet = (ISheetSection)w.RoofDetail;
            // Page 0 of the properties dialog holds the name and a property panel that includes
            // the drawing units; OK is pressed through PressLater.
            w.Answering(() => w.Browser.ShowProperties(w.RoofDetail, 0), form =>
            {
                ((TextBox)ContentBrowserWindow.Field(form, "mNameTextBox")).Text = "Roof plan";
                Func<Control, IEnumerable<string>> texts = null;
                // Gathers the text of a control and all its descendants; texts is declared before
                // it is assigned so the lambda can call itself at any depth.
                texts = c => new[] { c.Text }.Concat(c.Controls.Cast<Control>().SelectMany(texts));
                Assert.Contains("Drawing units:", texts((Control)ContentBrowserWindow.Field(form, "mPropertyPanel")));
                ContentBrowserWindow.PressLater(form, "mOKButton");
            });
            Assert.Equal("Roof plan", w.RoofDetail.Title);
            Assert.Equal("Roof plan", w.Titles(w.Row(w.Details))[0]);

            // On page 1 Feet and a Custom scale are chosen, then the plotting button opens the
            // Sheet scale dialog.
            w.Answering(() => w.Browser.ShowProperties(w.RoofDetail, 1), form =>
            {
                ((ComboBox)ContentBrowserWindow.Field(form, "mDrawingUnitsComboBox")).SelectedItem = "Feet";
                ((ComboBox)ContentBrowserWindow.Field(form, "mSheetScaleEngineeringComboBox")).SelectedItem = "Custom";
                ContentBrowserWindow.PressLater(form, "mPlottingButton");
            });
            Form scaleDialog = ContentBrowserWindow.OpenForm("Sheet scale");
            // The length measured on the viewer is shown in inches, rounded to five places.
            double inches = w.MeasureOnTheViewer(192);
            ((TextBox)ContentBrowserWindow.Field(scaleDialog, "mBaselineLabelText")).Text = "16";
            Assert.Equal(Math.Round(inches, 5) + " in", ((Label)ContentBrowserWindow.Field(scaleDialog, "mMeasuredLengthLabelText")).Text);

            // OK on the scale dialog brings up two more forms: Document properties again, which is
            // accepted, and a question answered Yes.
            List<string> asked = w.Answering(() => ((Button)ContentBrowserWindow.Field(scaleDialog, "mButtonOK")).PerformClick(), form =>
            {
                if (form.Text == "Document properties")
                {
                    ContentBrowserWindow.PressLater(form, "mOKButton");
                }
                else
                {
                    ContentBrowserWindow.PressButton(form, "Yes");
                }
            });

            Assert.Equal(2, asked.Count);
            Assert.Equal(UnitOfMeasurement.FootFT, sheet.DrawingUnit);
            // The baseline is 16 feet, and 16 × 12 = 192 inches, so the proportion scale is the
            // measured inches over 192; a 2 inch measure gives about 0.0104167.
            Assert.Equal(inches / (16 * 12), sheet.Scale.ProportionScale, 6);
            // The row's Units and Scale cells show the new unit and the scale at five places.
            Assert.Equal("Feet", w.Row(w.RoofDetail)["Units"]);
            Assert.Equal(sheet.Scale.ToString(5), w.Row(w.RoofDetail)["Scale"]);
        }

        [Fact]
        public void UseAsDefaultThenOKGivesEverySheetTheUnitsAndKeepsTheDefault()
        {
            // Use as default followed by OK gives Feet to every sheet at once and asks nothing
            // more, so only the properties dialog is shown.
            List<string> shown = w.Answering(() => w.Browser.ShowProperties(w.RoofDetail, 1), form =>
            {
                ((ComboBox)ContentBrowserWindow.Field(form, "mDrawingUnitsComboBox")).SelectedItem = "Feet";
                ((CheckBox)ContentBrowserWindow.Field(form, "mDrawingUnitsDefaultCheckBox")).Checked = true;
                ContentBrowserWindow.PressLater(form, "mOKButton");
            });

            Assert.Equal(new List<string> { "Document properties" }, shown);
            // The project settings keep the default box checked.
            Assert.True(w.Project.ProjectSettings.DrawingUnitsDefaultCheckBoxChecked);
            foreach (ISection section in new ISection[] { w.GroundFloor, w.FirstFloor, w.RoofDetail, w.SitePlan })
            {
                Assert.Equal(UnitOfMeasurement.FootFT, ((ISheetSection)section).DrawingUnit);
                Assert.Equal("Feet", w.Row(section)["Units"]);
            }
        }

        [Fact]
        public void VisitingAllSheetsShowsEachSheetOnceAndGoesBackToTheActiveOne()
        {
            // Activating a sheet leaves a visit pending, which visiting all sheets clears.
            w.Click(w.SitePlan);
            Assert.True(w.Instance.Core.HasPendingVisiting());
            List<string> shown = new List<string>();
            // Records the title of each sheet activated during the visit.
            w.Instance.Core.DocumentEventManager.SectionActivated += (sender, e) => shown.Add(e.Section.Title);

            w.Browser.VisitingAllSheets("Visiting", string.Empty, true, true, null, true);

            Assert.False(w.Instance.Core.HasPendingVisiting());
            // The first four activations cover each sheet once, starting with Roof detail; after
            // the visit, Site plan, which was active before it, is active again.
            Assert.Equal(new List<string> { "Roof detail", "First floor", "Ground floor", "Site plan" }, shown.GetRange(0, 4));
            Assert.Same(w.SitePlan, w.Documents.ActivatedSection);
        }

        [Fact]
        public void PublishingWritesTheDwfFileThatItNames()
        {
            string file = Path.Combine(Path.GetTempPath(), "Content Browser Jobs.dwf");
            // Deleted first, so its existence afterwards shows this publish wrote it; "<Publish"
            // is the root element that PublishToDWF.Publish writes.
            File.Delete(file);

            w.Browser.PublishToDWF(w.Instance, file);

            Assert.True(File.Exists(file));
            Assert.Contains("<Publish", File.ReadAllText(file));
        }

        [Fact]
        public void TheTakeoffColumnCountsTheSheetsObjectsAndTheTooltipsNameRowsAndButtons()
        {
            // Two objects of one item are placed on Ground floor's Href; that row's count and
            // Takeoff cell show 2, while First floor stays at 0.
            ITakeoffItem item = w.Project.EntityProcessor.CreateItem(w.Project.EntityProcessor.CreateGroup(null, "Sitework"), "Curb");
            w.Project.EntityProcessor.CreateObject(item, "Curb 1", w.GroundFloor.Href, null);
            w.Project.EntityProcessor.CreateObject(item, "Curb 2", w.GroundFloor.Href, null);

            Assert.Equal(2, w.Row(w.GroundFloor).TakeoffCount);
            Assert.Equal("2", w.Row(w.GroundFloor).GetDisplayText(w.Column("Takeoff").AbsoluteIndex));
            Assert.Equal(0, w.Row(w.FirstFloor).TakeoffCount);

            // The row tooltip is the title, a newline, then the description.
            w.GroundFloor.Description = "Level 0";
            Assert.Equal("Ground floor\nLevel 0", w.HoverTooltip(w.GroundFloor));
            // The buttons' tooltips come from the palette's own ToolTip and name each button.
            ToolTip buttons = (ToolTip)ContentBrowserWindow.Field(w.Browser, "mMainTooltip");
            Assert.Equal("New folder", buttons.GetToolTip((Control)ContentBrowserWindow.Field(w.Browser, "mButtonNewFolder")));
            Assert.Equal("Import", buttons.GetToolTip((Control)ContentBrowserWindow.Field(w.Browser, "mButtonImport")));
        }
    }
}
