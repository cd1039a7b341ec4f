/*
 * Drives the workbook grid's cell selection the way a user would, and checks the selection and the
 * events that result. The constructor hosts a WorkbookControl in a shown form and adds three
 * summary rows with text, number and unit cells. Only after that does it subscribe to
 * SelectionChanged and FocusedCellChanged. The input helpers call the list's protected mouse and
 * key handlers by reflection, at points taken from the list's ViewInfo. Each test compares the
 * sheet's own selection object with the workbook's queries, the nodes' CellSelected flags, the
 * event count and the last event arguments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Workbook;
using Autodesk.Takeoff.Workbook.TreeList;
using Xunit;

namespace Takeoff.Tests.Workbook
{
    /// <summary>
    /// The cell selection of the workbook grid as the user drives it: the workbook control builds
    /// its summary sheet, rows are added through AddNode and filled through SetCellData as the
    /// update providers do, and the sheet is clicked, dragged and typed at through its own mouse
    /// and key handlers. The workbook's selection queries and SelectionChanged, which the
    /// processors read, are checked with the sheet's own selection.
    /// </summary>
    public class CellSelectionTests : IDisposable
    {
        /// <summary>
        /// Hosts the workbook at a 900×360 client size. The simulated clicks and the empty-space
        /// press are computed inside this area.
        /// </summary>
        private readonly Form mForm;
        private readonly WorkbookControl mWorkbook;
        private readonly WorkbookTreeList mTreeList;
        /// <summary>
        /// The three rows in the order they were added. The arrow-key test shows Down moving from
        /// index 0 to 1 to 2, so the index matches the row order on screen.
        /// </summary>
        private readonly List<WorkbookTreeListNode> mNodes = new List<WorkbookTreeListNode>();
        /// <summary>
        /// Every FocusedCellChanged argument in the order raised; the tests read only the last one.
        /// </summary>
        private readonly List<WorkbookCellEventArgs> mFocusEvents = new List<WorkbookCellEventArgs>();
        private SelectionChangedEventArgs mLastSelection;
        /// <summary>
        /// Counts SelectionChanged events from the moment of subscription, so the rows built before
        /// that add nothing.
        /// </summary>
        private int mSelectionEvents;

        public CellSelectionTests()
        {
            mForm = new Form();
            mForm.ClientSize = new Size(900, 360);
            mWorkbook = new WorkbookControl();
            mWorkbook.Dock = DockStyle.Fill;
            mForm.Controls.Add(mWorkbook);
            mForm.Show();
            mTreeList = mWorkbook.SummaryTreeList;
            for (int i = 0; i < 3; i++)
            {
                WorkbookTreeListNode node = mTreeList.AddNode(null, null);
                node.Name = "Item " + i;
                node.SetCellData(0, "Item " + i);
                node.SetCellData(1, 10.0 * (i + 1));
                node.SetCellData(2, "m");
                mNodes.Add(node);
            }
            // Subscribed after the loop, so filling the rows is not counted and the first click
            // leaves the count at exactly 1.
            mWorkbook.SelectionChanged += delegate(object sender, SelectionChangedEventArgs e) { mSelectionEvents++; mLastSelection = e; };
            mWorkbook.FocusedCellChanged += delegate(object sender, WorkbookCellEventArgs e) { mFocusEvents.Add(e); };
        }

        public void Dispose()
        {
            mForm.Dispose();
        }

        private TreeListCellMultiSelection Selection
        {
            get { return mTreeList.CellSelection; }
        }

        private WorkbookTreeListColumn Description
        {
            get { return mTreeList.DescriptionColumn; }
        }

        /// <summary>
        /// Scans every column GetColumns returns for the absolute index. Returns null when none has
        /// it, and callers pass that null straight on.
        /// </summary>
        private WorkbookTreeListColumn Column(int absoluteIndex)
        {
            foreach (WorkbookTreeListColumn column in mTreeList.GetColumns())
            {
                if (column.AbsoluteIndex == absoluteIndex)
                {
                    return column;
                }
            }
            return null;
        }

        #region User input

        /// <summary>
        /// Finds the protected Control handler by name and by the runtime type of e, then invokes
        /// it synchronously on the control. For example, a MouseEventArgs reaches
        /// OnMouseDown(MouseEventArgs). If no handler matches, GetMethod yields null and the Invoke
        /// call throws.
        /// </summary>
        private static void Call(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Integer midpoint of the cell's bounds: bounds of (100, 20, 75, 18) give the point (137,
        /// 29).
        /// </summary>
        private Point CellCenter(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            Rectangle bounds = mTreeList.ViewInfo.RowsInfo[node][column].Bounds;
            return new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
        }

        /// <summary>
        /// Sends only the button-down event. The empty-space test uses it on its own to press where
        /// no cell is.
        /// </summary>
        private void Press(Point point, MouseButtons button)
        {
            Call(mTreeList, "OnMouseDown", new MouseEventArgs(button, 1, point.X, point.Y, 0));
        }

        /// <summary>
        /// Presses and releases at the same point with a click count of 1, which is a plain click.
        /// </summary>
        private void Click(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            Point point = CellCenter(column, node);
            Press(point, MouseButtons.Left);
            Call(mTreeList, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
        }

        /// <summary>
        /// Presses at the start cell, moves once with the left button held and a click count of 0,
        /// then releases at the end cell. The release cell becomes the far corner of the range.
        /// </summary>
        private void Drag(WorkbookTreeListColumn fromColumn, WorkbookTreeListNode fromNode, WorkbookTreeListColumn toColumn, WorkbookTreeListNode toNode)
        {
            Press(CellCenter(fromColumn, fromNode), MouseButtons.Left);
            Point to = CellCenter(toColumn, toNode);
            Call(mTreeList, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            Call(mTreeList, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        }

        /// <summary>
        /// keyData may carry modifiers, such as Keys.Shift | Keys.Tab. KeyEventArgs splits these
        /// into its Shift, Control and KeyCode values.
        /// </summary>
        private void Key(Keys keyData)
        {
            Call(mTreeList, "OnKeyDown", new KeyEventArgs(keyData));
        }

        /// <summary>
        /// The selection's focused cell and the tree list's own focused cell must both point at the
        /// same column and node.
        /// </summary>
        private void AssertFocus(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            Assert.Same(node, Selection.FocusedNode);
            Assert.Same(column, Selection.FocusedColumn);
            Assert.Same(node, mTreeList.FocusedNode);
            Assert.Same(column, mTreeList.FocusedColumn);
        }

        /// <summary>
        /// Compares count and order by reference, so the selection must list exactly these rows in
        /// this order.
        /// </summary>
        private void AssertNodes(params WorkbookTreeListNode[] nodes)
        {
            Assert.Equal(nodes.Length, Selection.Nodes.Count);
            for (int i = 0; i < nodes.Length; i++)
            {
                Assert.Same(nodes[i], Selection.Nodes[i]);
            }
        }

        #endregion

        [Fact]
        public void ClickSelectsAndFocusesOneCell()
        {
            Click(Description, mNodes[0]);

            Assert.True(Selection.SingleCellSelected);
            Assert.True(mWorkbook.IsSingleCellSelected && mWorkbook.IsSingleNodeSelected);
            Assert.True(Selection.Contains(Description, mNodes[0]));
            Assert.True(mNodes[0].CellSelected(Description.AbsoluteIndex));
            AssertFocus(Description, mNodes[0]);
            Assert.Same(mNodes[0], mWorkbook.FocusedNode);
            // One SelectionChanged for the whole click: the mouse-up after the press adds no
            // second event.
            Assert.Equal(1, mSelectionEvents);
            Assert.Same(mTreeList, mLastSelection.TreeList);
            Assert.Same(mNodes[0], mLastSelection.Nodes[0]);
            Assert.Same(mNodes[0], mFocusEvents[mFocusEvents.Count - 1].Node);

            // A click elsewhere replaces the selection.
            Click(Column(1), mNodes[1]);

            Assert.True(Selection.SingleCellSelected);
            Assert.False(Selection.Contains(Description, mNodes[0]));
            Assert.False(mNodes[0].CellSelected(Description.AbsoluteIndex));
            AssertNodes(mNodes[1]);
            AssertFocus(Column(1), mNodes[1]);
            Assert.Same(Column(1), mFocusEvents[mFocusEvents.Count - 1].Column);
        }

        [Fact]
        public void ArrowsAndTabMoveTheFocusedCell()
        {
            Click(Description, mNodes[0]);

            // Down moves the focus one row, and the single-cell selection moves with it instead of
            // growing.
            Key(Keys.Down);
            AssertFocus(Description, mNodes[1]);
            Assert.True(Selection.SingleCellSelected);
            Assert.True(Selection.Contains(Description, mNodes[1]));

            Key(Keys.Right);
            AssertFocus(Column(1), mNodes[1]);
            // Tab moves right like the Right key, and Shift+Tab moves back one column.
            Key(Keys.Tab);
            AssertFocus(Column(2), mNodes[1]);
            Key(Keys.Shift | Keys.Tab);
            AssertFocus(Column(1), mNodes[1]);

            // The last row stops the focus.
            Key(Keys.Down);
            Key(Keys.Down);
            AssertFocus(Column(1), mNodes[2]);
            // The selection follows the focus, so only the last row is selected.
            AssertNodes(mNodes[2]);
        }

        [Fact]
        public void DragAndShiftArrowsSelectARange()
        {
            // From (Description, row 0) to (Column 1, row 2): three rows by two columns, six
            // cells.
            Drag(Description, mNodes[0], Column(1), mNodes[2]);

            Assert.True(Selection.MutiSelected);
            Assert.True(mWorkbook.IsMutiCellSelected);
            Assert.Equal(3, Selection.Nodes.Count);
            Assert.Equal(3, mLastSelection.Nodes.Count);
            foreach (WorkbookTreeListNode node in mNodes)
            {
                // The indexer lists the columns selected in that row, two for every row here.
                Assert.Equal(2, Selection[node].Count);
                Assert.True(Selection.Contains(Description, node) && Selection.Contains(Column(1), node));
                Assert.True(node.CellSelected(1));
            }
            // The focused cell stays where the drag began.
            AssertFocus(Description, mNodes[0]);

            // The click replaces the drag range and sets the anchor. Shift+Down then Shift+Right
            // grow the range to (Column 1, row 2) and move the focus there, unlike the drag, which
            // kept the focus at its start.
            Click(Description, mNodes[1]);
            Key(Keys.Shift | Keys.Down);
            Key(Keys.Shift | Keys.Right);

            AssertNodes(mNodes[1], mNodes[2]);
            Assert.Equal(2, Selection[mNodes[2]].Count);
            // A row with no selected cells gives an empty collection rather than null.
            Assert.Empty(Selection[mNodes[0]]);
            Assert.False(mNodes[0].CellSelected(1));
            AssertFocus(Column(1), mNodes[2]);
        }

        [Fact]
        public void HierarchyCellAndShiftSpaceSelectWholeRows()
        {
            WorkbookTreeListColumn hierarchy = Column(19);
            // Counted before Quantity2 is shown, so it matches the row as it is when clicked.
            int visibleColumns = mTreeList.GetVisibleColumns().Count;

            // A click on the hierarchy cell selects the whole row, one entry for each visible
            // column, absolute index 17 among them.
            Click(hierarchy, mNodes[1]);

            AssertNodes(mNodes[1]);
            Assert.Equal(visibleColumns, Selection[mNodes[1]].Count);
            Assert.True(mNodes[1].CellSelected(17));

            // A column shown later joins the whole row.
            WorkbookTreeListColumn quantity2 = Column(3);
            // The visibility is set and its event raised here. The whole-row selection is then
            // expected to take in the new column.
            quantity2.Visible = true;
            mTreeList.RaiseColumnVisibleChanged(new WorkbookColumnEventArgs(quantity2));
            Assert.True(Selection.Contains(quantity2, mNodes[1]));

            Click(Description, mNodes[0]);
            // Shift+Down extends the range to rows 0 and 1. Shift+Space then widens each selected
            // row to every visible column and leaves row 2 untouched.
            Key(Keys.Shift | Keys.Down);
            Key(Keys.Shift | Keys.Space);

            Assert.Equal(mTreeList.GetVisibleColumns().Count, Selection[mNodes[0]].Count);
            Assert.Equal(mTreeList.GetVisibleColumns().Count, Selection[mNodes[1]].Count);
            Assert.Empty(Selection[mNodes[2]]);
        }

        [Fact]
        public void EmptySpaceClickAndClearEmptyTheSelection()
        {
            Drag(Description, mNodes[0], Column(1), mNodes[1]);

            // Three pixels above the list's bottom edge at x = 5, below the three short rows, so
            // no cell is hit. The press alone empties the selection and clears the focus.
            Press(new Point(5, mTreeList.ClientSize.Height - 3), MouseButtons.Left);

            Assert.True(Selection.IsEmtpy);
            Assert.True(mWorkbook.IsNothingSelected);
            // mLastSelection now holds the event raised by this clearing, whose Nodes list is
            // empty.
            Assert.Empty(mLastSelection.Nodes);
            Assert.Null(Selection.FocusedNode);
            Assert.Null(mTreeList.FocusedNode);
            Assert.False(mNodes[0].CellSelected(Description.AbsoluteIndex));

            // The processors mirror the model selection in a silent batch.
            int events = mSelectionEvents;
            // A batch: one cell in row 0 and the whole of row 2.
            Selection.BeginUpdate();
            Selection.Add(Description, mNodes[0]);
            Selection.AddRange(mNodes[2]);
            // Passing false ends the batch without raising SelectionChanged, as the unchanged
            // count below shows.
            Selection.EndUpdate(false);

            Assert.Equal(events, mSelectionEvents);
            // The rows come back in row order, 0 then 2, and two rows make a multiple selection.
            AssertNodes(mNodes[0], mNodes[2]);
            Assert.True(Selection.MutiSelected);

            // Outside a batch, each change raises one event. Removing row 2 leaves the single cell
            // in row 0.
            Selection.RemoveRange(mNodes[2]);
            Assert.True(Selection.SingleCellSelected);
            Selection.Clear();

            Assert.True(Selection.IsEmtpy);
            Assert.False(mNodes[0].CellSelected(Description.AbsoluteIndex));
            // One event for RemoveRange and one for Clear, so two more than before the batch.
            Assert.Equal(events + 2, mSelectionEvents);
        }
    }
}
