using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    /// <summary>
    /// The cell selection of a workbook tree list: the selected cells row by row, the focused
    /// cell and the anchor that ranges start from. The user selects with the mouse (click, Ctrl+
    /// click, Shift+click, drag, a click on the row's hierarchy cell for the whole row, a click on
    /// empty space to clear) and the keyboard (arrows, Tab, Home/End, with Shift to extend,
    /// Shift+Space for whole rows). The processors select through Add, AddRange, RemoveRange and
    /// Clear, batched between BeginUpdate and EndUpdate. Each change marks the node's cells for
    /// painting and raises the tree list's CellSelectionChanged and FocusedCellChanged.
    /// </summary>
    public class TreeListCellMultiSelection
    {
        #region Fields

        private WorkbookTreeList mTreeList;
        private List<WorkbookTreeListNode> mNodes = new List<WorkbookTreeListNode>();
        private Dictionary<WorkbookTreeListNode, List<WorkbookTreeListColumn>> mCells = new Dictionary<WorkbookTreeListNode, List<WorkbookTreeListColumn>>();

        /// <summary>
        /// Rows selected whole; they take in every visible column again on Update.
        /// </summary>
        private List<WorkbookTreeListNode> mRows = new List<WorkbookTreeListNode>();

        private WorkbookTreeListNode mFocusedNode;
        private WorkbookTreeListColumn mFocusedColumn;
        private WorkbookTreeListNode mAnchorNode;
        private WorkbookTreeListColumn mAnchorColumn;
        private WorkbookTreeListNode mExtentNode;
        private WorkbookTreeListColumn mExtentColumn;

        private int mUpdateCount;
        private bool mSelectionChanged;
        private bool mFocusChanged;
        private bool mDragging;
        private bool mSettingFocus;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the selection of the given tree list and listens to its mouse, keyboard and
        /// focus events.
        /// </summary>
        public TreeListCellMultiSelection(WorkbookTreeList treeList)
        {
            mTreeList = treeList;
            mTreeList.MouseDown += new MouseEventHandler(mTreeList_MouseDown);
            mTreeList.MouseMove += new MouseEventHandler(mTreeList_MouseMove);
            mTreeList.MouseUp += new MouseEventHandler(mTreeList_MouseUp);
            mTreeList.KeyDown += new KeyEventHandler(mTreeList_KeyDown);
            mTreeList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(mTreeList_FocusedNodeChanged);
            mTreeList.FocusedColumnChanged += new FocusedColumnChangedEventHandler(mTreeList_FocusedColumnChanged);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the node of the focused cell.
        /// </summary>
        public WorkbookTreeListNode FocusedNode
        {
            get { return mFocusedNode; }
        }

        /// <summary>
        /// Gets the column of the focused cell.
        /// </summary>
        public WorkbookTreeListColumn FocusedColumn
        {
            get { return mFocusedColumn; }
        }

        /// <summary>
        /// Gets the nodes that have selected cells, in the order they were selected.
        /// </summary>
        public ReadOnlyCollection<WorkbookTreeListNode> Nodes
        {
            get { return mNodes.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the selected columns of a node; empty when the node has none.
        /// </summary>
        public IList<WorkbookTreeListColumn> this[WorkbookTreeListNode node]
        {
            get
            {
                List<WorkbookTreeListColumn> columns;
                if (node != null && mCells.TryGetValue(node, out columns))
                {
                    return columns.AsReadOnly();
                }
                return new WorkbookTreeListColumn[0];
            }
        }

        /// <summary>
        /// Gets whether no cell is selected.
        /// </summary>
        public bool IsEmtpy
        {
            get { return mNodes.Count == 0; }
        }

        /// <summary>
        /// Gets whether exactly one cell is selected.
        /// </summary>
        public bool SingleCellSelected
        {
            get { return CellCount == 1; }
        }

        /// <summary>
        /// Gets whether more than one cell is selected.
        /// </summary>
        public bool MutiSelected
        {
            get { return CellCount > 1; }
        }

        private int CellCount
        {
            get
            {
                int count = 0;
                foreach (List<WorkbookTreeListColumn> columns in mCells.Values)
                {
                    count += columns.Count;
                }
                return count;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets whether the cell is selected.
        /// </summary>
        public bool Contains(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            List<WorkbookTreeListColumn> columns;
            return column != null && node != null && mCells.TryGetValue(node, out columns) && columns.Contains(column);
        }

        /// <summary>
        /// Adds one cell to the selection.
        /// </summary>
        public void Add(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            SelectCell(column, node, true);
            Changed();
        }

        /// <summary>
        /// Selects the whole row of the node.
        /// </summary>
        public void AddRange(WorkbookTreeListNode node)
        {
            SelectRow(node);
            Changed();
        }

        /// <summary>
        /// Removes every selected cell of the node.
        /// </summary>
        public void RemoveRange(WorkbookTreeListNode node)
        {
            RemoveRow(node);
            Changed();
        }

        /// <summary>
        /// Clears the selection; the focused cell stays.
        /// </summary>
        public void Clear()
        {
            ClearCells();
            Changed();
        }

        /// <summary>
        /// Forgets the selection, the focused cell and the anchor without raising events; used
        /// before the tree list drops its nodes.
        /// </summary>
        internal void InternalClear()
        {
            ClearCells();
            mFocusedNode = null;
            mFocusedColumn = null;
            SetAnchor(null, null);
            mSelectionChanged = false;
            mFocusChanged = false;
            mDragging = false;
        }

        /// <summary>
        /// Starts a batch: events and painting wait for the matching EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            mUpdateCount++;
        }

        /// <summary>
        /// Ends a batch. When the last batch ends the tree list repaints, and the selection
        /// events are raised for what changed if raiseEvents is true. Extra calls are ignored.
        /// </summary>
        public void EndUpdate(bool raiseEvents)
        {
            if (mUpdateCount > 0)
            {
                mUpdateCount--;
            }
            if (mUpdateCount == 0)
            {
                Flush(raiseEvents);
            }
        }

        /// <summary>
        /// Brings the selection in line with the tree list: drops cells of removed or hidden
        /// nodes and columns, gives whole rows the columns that became visible, and drops a
        /// focused cell that is gone.
        /// </summary>
        public void Update()
        {
            Dictionary<WorkbookTreeListNode, bool> nodes = new Dictionary<WorkbookTreeListNode, bool>();
            foreach (WorkbookTreeListNode node in GetNodes(false))
            {
                nodes[node] = true;
            }
            IList<WorkbookTreeListColumn> visibleColumns = GetColumns();
            foreach (WorkbookTreeListNode node in new List<WorkbookTreeListNode>(mNodes))
            {
                if (!nodes.ContainsKey(node))
                {
                    RemoveRow(node);
                    continue;
                }
                bool wholeRow = mRows.Contains(node);
                foreach (WorkbookTreeListColumn column in new List<WorkbookTreeListColumn>(mCells[node]))
                {
                    if (!visibleColumns.Contains(column))
                    {
                        SelectCell(column, node, false);
                    }
                }
                if (wholeRow)
                {
                    SelectRow(node);
                }
            }
            if (mFocusedNode != null && (!nodes.ContainsKey(mFocusedNode) || !visibleColumns.Contains(mFocusedColumn)))
            {
                SetFocus(null, null);
            }
            if (mAnchorNode != null && (!nodes.ContainsKey(mAnchorNode) || !visibleColumns.Contains(mAnchorColumn)))
            {
                SetAnchor(null, null);
            }
            Changed();
        }

        #endregion

        #region Selection

        private void SelectCell(WorkbookTreeListColumn column, WorkbookTreeListNode node, bool selected)
        {
            if (column == null || node == null || Contains(column, node) == selected)
            {
                return;
            }
            List<WorkbookTreeListColumn> columns;
            if (!mCells.TryGetValue(node, out columns))
            {
                columns = new List<WorkbookTreeListColumn>();
                mCells.Add(node, columns);
                mNodes.Add(node);
            }
            if (selected)
            {
                columns.Add(column);
            }
            else
            {
                columns.Remove(column);
                mRows.Remove(node);
                if (columns.Count == 0)
                {
                    mCells.Remove(node);
                    mNodes.Remove(node);
                }
            }
            node.SetCellSelected(column.AbsoluteIndex, selected);
            mSelectionChanged = true;
        }

        private void SelectRow(WorkbookTreeListNode node)
        {
            if (node == null)
            {
                return;
            }
            foreach (WorkbookTreeListColumn column in GetColumns())
            {
                SelectCell(column, node, true);
            }
            if (mCells.ContainsKey(node) && !mRows.Contains(node))
            {
                mRows.Add(node);
            }
        }

        private void RemoveRow(WorkbookTreeListNode node)
        {
            List<WorkbookTreeListColumn> columns;
            if (node != null && mCells.TryGetValue(node, out columns))
            {
                foreach (WorkbookTreeListColumn column in columns.ToArray())
                {
                    SelectCell(column, node, false);
                }
            }
        }

        private void ClearCells()
        {
            foreach (WorkbookTreeListNode node in mNodes.ToArray())
            {
                RemoveRow(node);
            }
            mRows.Clear();
        }

        /// <summary>
        /// Selects the rectangle between the anchor and the extent, or the whole rows between
        /// them.
        /// </summary>
        private void SelectBlock(bool wholeRows)
        {
            List<WorkbookTreeListNode> nodes = GetNodes(true);
            List<WorkbookTreeListColumn> columns = GetColumns();
            int firstRow = nodes.IndexOf(mAnchorNode);
            int lastRow = nodes.IndexOf(mExtentNode);
            int firstColumn = columns.IndexOf(mAnchorColumn);
            int lastColumn = columns.IndexOf(mExtentColumn);
            if (firstRow < 0 || lastRow < 0 || firstColumn < 0 || lastColumn < 0)
            {
                return;
            }
            ClearCells();
            for (int row = Math.Min(firstRow, lastRow); row <= Math.Max(firstRow, lastRow); row++)
            {
                if (wholeRows)
                {
                    SelectRow(nodes[row]);
                    continue;
                }
                for (int col = Math.Min(firstColumn, lastColumn); col <= Math.Max(firstColumn, lastColumn); col++)
                {
                    SelectCell(columns[col], nodes[row], true);
                }
            }
        }

        private void SelectSingle(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            ClearCells();
            SelectCell(column, node, true);
            SetAnchor(column, node);
            SetFocus(column, node);
        }

        #endregion

        #region Focus And Events

        /// <summary>
        /// Moves the focused cell and the tree list's own focus with it.
        /// </summary>
        private void SetFocus(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            if (column == mFocusedColumn && node == mFocusedNode)
            {
                return;
            }
            mFocusedColumn = column;
            mFocusedNode = node;
            mFocusChanged = true;
            mSettingFocus = true;
            try
            {
                mTreeList.FocusedNode = node;
                mTreeList.FocusedColumn = column;
            }
            finally
            {
                mSettingFocus = false;
            }
        }

        private void SetAnchor(WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            mAnchorColumn = mExtentColumn = column;
            mAnchorNode = mExtentNode = node;
        }

        private void Changed()
        {
            if (mUpdateCount == 0)
            {
                Flush(true);
            }
        }

        /// <summary>
        /// Repaints and raises CellSelectionChanged for a changed selection, then
        /// FocusedCellChanged for a changed focus or selection, so the formula bar follows both.
        /// </summary>
        private void Flush(bool raiseEvents)
        {
            bool selectionChanged = mSelectionChanged;
            bool focusChanged = mFocusChanged || mSelectionChanged;
            mSelectionChanged = false;
            mFocusChanged = false;
            mTreeList.Invalidate();
            if (!raiseEvents)
            {
                return;
            }
            if (selectionChanged)
            {
                mTreeList.RaiseCellSelectionChanged(EventArgs.Empty);
            }
            if (focusChanged)
            {
                mTreeList.RaiseFocusedCellChanged(new WorkbookCellEventArgs(mFocusedColumn, mFocusedNode));
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// The nodes in display order: visible nodes only, and only the children of expanded
        /// nodes when expandedOnly is set.
        /// </summary>
        private List<WorkbookTreeListNode> GetNodes(bool expandedOnly)
        {
            List<WorkbookTreeListNode> list = new List<WorkbookTreeListNode>();
            AddNodes(mTreeList.Nodes, list, expandedOnly);
            return list;
        }

        private static void AddNodes(TreeListNodes nodes, List<WorkbookTreeListNode> list, bool expandedOnly)
        {
            foreach (TreeListNode node in nodes)
            {
                WorkbookTreeListNode workbookNode = node as WorkbookTreeListNode;
                if (workbookNode == null || !node.Visible)
                {
                    continue;
                }
                list.Add(workbookNode);
                if (node.Expanded || !expandedOnly)
                {
                    AddNodes(node.Nodes, list, expandedOnly);
                }
            }
        }

        /// <summary>
        /// The visible columns that can take focus, left to right.
        /// </summary>
        private List<WorkbookTreeListColumn> GetColumns()
        {
            List<WorkbookTreeListColumn> columns = new List<WorkbookTreeListColumn>();
            foreach (WorkbookTreeListColumn column in mTreeList.GetVisibleColumns())
            {
                if (column.OptionsColumn.AllowFocus)
                {
                    columns.Add(column);
                }
            }
            return columns;
        }

        /// <summary>
        /// The hierarchy column (no caption, not in a group) acts as the row header.
        /// </summary>
        private static bool IsRowHeader(WorkbookTreeListColumn column)
        {
            return column.Parent == null && string.IsNullOrEmpty(column.Caption);
        }

        #endregion

        #region Mouse

        private void mTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            mDragging = false;
            TreeListHitInfo hitInfo = mTreeList.CalcHitInfo(e.Location);
            if (hitInfo == null || (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right))
            {
                return;
            }
            if (hitInfo.HitInfoType == HitInfoType.Empty && e.Button == MouseButtons.Left)
            {
                ClearCells();
                SetFocus(null, null);
                SetAnchor(null, null);
                Changed();
                return;
            }
            WorkbookTreeListNode node = hitInfo.Node as WorkbookTreeListNode;
            WorkbookTreeListColumn column = hitInfo.Column as WorkbookTreeListColumn;
            if (hitInfo.HitInfoType != HitInfoType.Cell || node == null || column == null)
            {
                return;
            }
            Keys modifiers = Control.ModifierKeys;
            bool shift = (modifiers & Keys.Shift) == Keys.Shift && mAnchorNode != null;
            bool control = (modifiers & Keys.Control) == Keys.Control;

            if (e.Button == MouseButtons.Right)
            {
                // A right click inside the selection keeps it for the context menu.
                if (Contains(column, node))
                {
                    SetFocus(column, node);
                }
                else
                {
                    SelectSingle(column, node);
                }
            }
            else if (IsRowHeader(column))
            {
                if (shift)
                {
                    mExtentNode = node;
                    SelectBlock(true);
                }
                else
                {
                    if (!control)
                    {
                        ClearCells();
                    }
                    if (control && mRows.Contains(node))
                    {
                        RemoveRow(node);
                    }
                    else
                    {
                        SelectRow(node);
                    }
                    SetAnchor(column, node);
                }
                SetFocus(column, node);
            }
            else if (shift)
            {
                mExtentColumn = column;
                mExtentNode = node;
                SelectBlock(false);
                SetFocus(column, node);
            }
            else if (control)
            {
                SelectCell(column, node, !Contains(column, node));
                SetAnchor(column, node);
                SetFocus(column, node);
            }
            else
            {
                SelectSingle(column, node);
                mDragging = true;
            }
            Changed();
        }

        /// <summary>
        /// Dragging with the left button selects the block from the anchor to the cell under the
        /// mouse; the focused cell stays where the drag began.
        /// </summary>
        private void mTreeList_MouseMove(object sender, MouseEventArgs e)
        {
            if (!mDragging || e.Button != MouseButtons.Left)
            {
                return;
            }
            TreeListHitInfo hitInfo = mTreeList.CalcHitInfo(e.Location);
            if (hitInfo == null || hitInfo.HitInfoType != HitInfoType.Cell)
            {
                return;
            }
            WorkbookTreeListNode node = hitInfo.Node as WorkbookTreeListNode;
            WorkbookTreeListColumn column = hitInfo.Column as WorkbookTreeListColumn;
            if (node == null || column == null || IsRowHeader(column) || (node == mExtentNode && column == mExtentColumn))
            {
                return;
            }
            mExtentNode = node;
            mExtentColumn = column;
            SelectBlock(false);
            Changed();
        }

        private void mTreeList_MouseUp(object sender, MouseEventArgs e)
        {
            mDragging = false;
        }

        #endregion

        #region Keyboard

        /// <summary>
        /// Arrows, Tab and Home/End move the focused cell (Ctrl+Home/End to the first or last
        /// cell); with Shift the arrows and Home/End extend the block from the anchor instead.
        /// Shift+Space selects the whole rows of the block.
        /// </summary>
        private void mTreeList_KeyDown(object sender, KeyEventArgs e)
        {
            if (mTreeList.ActiveEditor != null)
            {
                return;
            }
            int rowStep = 0;
            int columnStep = 0;
            bool extend = e.Shift;
            switch (e.KeyCode)
            {
                case Keys.Up: rowStep = -1; break;
                case Keys.Down: rowStep = 1; break;
                case Keys.Left: columnStep = -1; break;
                case Keys.Right: columnStep = 1; break;
                case Keys.Tab:
                    columnStep = e.Shift ? -1 : 1;
                    extend = false;
                    break;
                case Keys.Home:
                    columnStep = int.MinValue;
                    rowStep = e.Control ? int.MinValue : 0;
                    break;
                case Keys.End:
                    columnStep = int.MaxValue;
                    rowStep = e.Control ? int.MaxValue : 0;
                    break;
                case Keys.Space:
                    if (!e.Shift || mAnchorNode == null)
                    {
                        return;
                    }
                    SelectBlock(true);
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    Changed();
                    return;
                default:
                    return;
            }
            e.Handled = true;

            List<WorkbookTreeListNode> nodes = GetNodes(true);
            List<WorkbookTreeListColumn> columns = GetColumns();
            if (nodes.Count == 0 || columns.Count == 0)
            {
                return;
            }
            extend = extend && mAnchorNode != null;
            WorkbookTreeListNode fromNode = extend ? mExtentNode : mFocusedNode;
            WorkbookTreeListColumn fromColumn = extend ? mExtentColumn : mFocusedColumn;
            int row = Step(nodes.IndexOf(fromNode), rowStep, nodes.Count);
            int col = Step(columns.IndexOf(fromColumn), columnStep, columns.Count);
            if (extend)
            {
                mExtentNode = nodes[row];
                mExtentColumn = columns[col];
                SelectBlock(false);
                SetFocus(mExtentColumn, mExtentNode);
            }
            else
            {
                SelectSingle(columns[col], nodes[row]);
            }
            Changed();
        }

        /// <summary>
        /// Moves an index by step and keeps it inside 0..count-1; a missing start (-1) lands on 0.
        /// </summary>
        private static int Step(int index, int step, int count)
        {
            if (index < 0)
            {
                return 0;
            }
            long target = (long)index + step;
            return (int)Math.Max(0, Math.Min(count - 1, target));
        }

        #endregion

        #region Tree List Focus

        private void mTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            FollowTreeListFocus();
        }

        private void mTreeList_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            FollowTreeListFocus();
        }

        /// <summary>
        /// Focus moved by the tree list itself (its own click handling, or code setting its focus)
        /// becomes the focused cell; the selection is left as it is. The event waits for the next
        /// change, so a click raises it once, after the selection has followed.
        /// </summary>
        private void FollowTreeListFocus()
        {
            if (mSettingFocus)
            {
                return;
            }
            WorkbookTreeListNode node = mTreeList.FocusedNode as WorkbookTreeListNode;
            WorkbookTreeListColumn column = mTreeList.FocusedColumn as WorkbookTreeListColumn;
            if (node == mFocusedNode && column == mFocusedColumn)
            {
                return;
            }
            mFocusedNode = node;
            mFocusedColumn = column;
            mFocusChanged = true;
        }

        #endregion
    }
}
