/*
 * xUnit tests that drive the documents palette through ContentBrowserWindow and check its rules
 * for titles, multi-selection, typed sorting and dropping. Clicks, drags and drops go through the
 * tree's own handlers, and each test then checks the selected tags, the row titles or the
 * project's folders. Answering wraps acts that open modal forms: it closes each form unanswered
 * and returns their titles.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Parsers;
using Xunit;

namespace Autodesk.Takeoff.Tests.ContentBrowser
{
    /// <summary>The rules the palette's jobs rest on: titles, multi-selection, typed sorting and dropping.</summary>
    public class ContentBrowserRuleTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test starts on a new project:
        /// Plans (Ground floor, First floor), Details (Roof detail) and Site plan, sorted by name.
        /// </summary>
        private readonly ContentBrowserWindow w = ContentBrowserWindow.Open();

        public void Dispose()
        {
            // Returns the borrowed palette to the main window so that the next Open can take it
            // again.
            w.GiveBack();
        }

        [Fact]
        public void ATitleIsRefusedWhenBlankOrTakenBesideItInAnyCase()
        {
            string error;
            Assert.False(w.Tree.ValidateTitle(w.Row(w.SitePlan), string.Empty, out error));
            Assert.Equal("The name cannot be empty.", error);
            Assert.False(w.Tree.ValidateTitle(w.Row(w.SitePlan), "   ", out error));
            // Refused because the trimmed title matches the sibling folder Details, ignoring case.
            Assert.False(w.Tree.ValidateTitle(w.Row(w.SitePlan), " DETAILS ", out error));
            Assert.Equal("The name is already taken.\nGive another name.", error);
            // Clashes with Ground floor, which sits beside First floor inside Plans.
            Assert.False(w.Tree.ValidateTitle(w.Row(w.FirstFloor), "ground floor", out error));

            // Roof detail lives under Details, not beside Site plan, so there is no clash; a row's
            // own title is also accepted and leaves the error empty.
            Assert.True(w.Tree.ValidateTitle(w.Row(w.SitePlan), "Roof detail", out error));
            Assert.True(w.Tree.ValidateTitle(w.Row(w.SitePlan), "Site plan", out error));
            Assert.Equal(string.Empty, error);
        }

        [Fact]
        public void AControlClickOnAChildDropsItsFolderAndOnAFolderDropsItsChildren()
        {
            // Plain click selects Plans; control-clicking its child then deselects the folder,
            // leaving only First floor.
            w.Click(w.Plans);
            w.Click(w.FirstFloor, MouseButtons.Left, Keys.Control);
            Assert.Equal(new List<object> { w.FirstFloor }, Tags());

            w.Click(w.GroundFloor, MouseButtons.Left, Keys.Control);
            Assert.Equal(2, w.Tree.Selection.Count);

            // Control-clicking the folder drops both of its selected children.
            w.Click(w.Plans, MouseButtons.Left, Keys.Control);
            Assert.Equal(new List<object> { w.Plans }, Tags());
        }

        [Fact]
        public void AShiftClickSelectsTheRowsBetweenWithoutTheirFoldersAndAClickBelowTheRowsClearsTheSelection()
        {
            w.Click(w.RoofDetail);
            // Sorted rows run Details, Roof detail, Plans, First floor, Ground floor, so the range
            // holds four rows; the folder Plans is left out, giving 3.
            w.Click(w.GroundFloor, MouseButtons.Left, Keys.Shift);
            List<object> selected = Tags();
            Assert.Equal(3, selected.Count);
            Assert.Contains(w.RoofDetail, selected);
            Assert.Contains(w.FirstFloor, selected);
            Assert.Contains(w.GroundFloor, selected);

            w.ClickBelowTheRows();
            Assert.Empty(Tags());
            // Clearing the selection keeps Roof detail as the activated section.
            Assert.Same(w.RoofDetail, w.Documents.ActivatedSection);
        }

        [Fact]
        public void NamesSortNaturallyAndTakeoffCountsAndScalesByTheirValues()
        {
            ISection second = (ISection)w.Documents.Import(new string[] { ContentBrowserWindow.DrawingFile("Sheet 2") }, null, PasteStyle.Into)[0];
            ISection tenth = (ISection)w.Documents.Import(new string[] { ContentBrowserWindow.DrawingFile("Sheet 10") }, null, PasteStyle.Into)[0];
            // Natural order puts "Sheet 2" before "Sheet 10", where plain character order would
            // not.
            Assert.Equal(new List<string> { "Details", "Plans", "Sheet 2", "Sheet 10", "Site plan" }, w.Titles(null));

            ITakeoffItem item = w.Project.EntityProcessor.CreateItem(null, "Curb");
            // i from 0 to 9 gives Sheet 10 ten objects; 10 and 11 give Sheet 2 two.
            for (int i = 0; i < 12; i++)
            {
                w.Project.EntityProcessor.CreateObject(item, "Curb", i < 10 ? tenth.Href : second.Href, null);
            }
            w.ClickHeader("Takeoff");
            List<string> titles = w.Titles(null);
            Assert.True(titles.IndexOf("Sheet 2") < titles.IndexOf("Sheet 10"), "2 objects before 10");

            ((ISheetSection)second).Scale = new SectionScaleProperties(1, 48, ScaleStyle.ProportionalScaleStyle);
            ((ISheetSection)tenth).Scale = new SectionScaleProperties(1, 96, ScaleStyle.Architecture);
            // 1/8" = 1'-0" is 1 : 96, a smaller scale than 1 : 48, so Sheet 10 sorts first.
            w.ClickHeader("Scale");
            titles = w.Titles(null);
            Assert.True(titles.IndexOf("Sheet 10") < titles.IndexOf("Sheet 2"), "1/8\" = 1'-0\" is smaller than 1 : 48");
        }

        [Fact]
        public void AFolderDroppedOnItselfOrIntoItsOwnSubfolderStaysWhereItIs()
        {
            IFolder inner = w.Documents.CreateFolder(w.Plans, "Inner");
            // Closes any open title editor before dragging, as OpenProject does once its folders
            // exist.
            w.Tree.CloseEditor();

            // The null answer closes the "Move folder" form unanswered, and the tree stays as it
            // was.
            List<string> shown = w.Answering(() => w.Drag(new object[] { w.Plans }, inner, false), null);
            Assert.Equal(new List<string> { "Move folder" }, shown);
            Assert.Null(w.Plans.Parent);
            Assert.Same(w.Plans, inner.Parent);

            shown = w.Answering(() => w.Drag(new object[] { w.Plans }, w.Plans, false), null);
            Assert.Empty(shown);
            Assert.Null(w.Plans.Parent);
        }

        [Fact]
        public void RowsDroppedBelowTheRowsGoLastAndDroppedFilesThatAreMissingAreNamed()
        {
            // A null target drops the row below the last row, at the top level and last in
            // Elements.
            w.Drag(new object[] { w.GroundFloor }, null, false);
            Assert.Null(w.GroundFloor.Parent);
            Assert.Same(w.GroundFloor, w.Documents.Elements[w.Documents.Elements.Count - 1]);

            // DrawingFile never writes this path, so the file does not exist.
            string missing = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "No such drawing.pdf");
            List<string> shown = w.Answering(() => w.DropFiles(new string[] { ContentBrowserWindow.DrawingFile("Section C"), missing }, w.SitePlan), null);
            Assert.Equal(new List<string> { "Import" }, shown);
            Assert.Contains("Section C", w.Titles(null));
            Assert.DoesNotContain("No such drawing", w.Titles(null));
        }

        /// <summary>
        /// The Tag of each selected node: its document or folder, in selection order.
        /// </summary>
        private List<object> Tags()
        {
            List<object> tags = new List<object>();
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in w.Tree.Selection)
            {
                tags.Add(node.Tag);
            }
            return tags;
        }
    }
}
