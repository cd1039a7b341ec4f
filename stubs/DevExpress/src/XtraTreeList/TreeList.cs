// Stand-in for the third-party UI library (DevExpress.XtraTreeList.TreeList): written from its
// callers in this repository, built on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.Utils.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Drawing;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// A tree list: columns and a tree of nodes holding a value per column, shown as rows of
    /// cells under column headers. It keeps the focused node and column, expands and collapses
    /// nodes, sorts them by the sorted columns, edits the focused cell in an editor made from the
    /// column's repository item, and raises its events as these change. A click selects the node
    /// (with Ctrl and Shift, several when MultiSelect is on); setting the focus does not.
    /// </summary>
    public partial class TreeList : Control, IAccessibleGrid, ISupportInitialize
    {
        #region Fields

        private VisibleColumnsList mVisibleColumns = new VisibleColumnsList();
        private TreeListViewInfo mViewInfo;
        private bool mViewInfoReady;
        private TreeListHandler mHandler;
        private TreeListOptionsBehavior mOptionsBehavior = new TreeListOptionsBehavior();
        private TreeListOptionsSelection mOptionsSelection = new TreeListOptionsSelection();
        private TreeListOptionsView mOptionsView = new TreeListOptionsView();
        private TreeListOptionsMenu mOptionsMenu = new TreeListOptionsMenu();
        private ScrollVisibility mHorzScrollVisibility = ScrollVisibility.Auto;
        private LineStyle mTreeLineStyle = LineStyle.None;
        private ShowButtonModeEnum mShowButtonMode = ShowButtonModeEnum.Default;
        private VScrollBar mVScrollBar = new VScrollBar();
        private RepositoryItemTextEdit mDefaultEdit = new RepositoryItemTextEdit();
        private int mRowHeight = -1;
        private int mColumnPanelRowHeight = -1;
        private int mLeftCoord;
        private int mTopVisibleIndex;
        private int mNextNodeId;
        private int mLockUpdate;
        private int mLockSort;
        private bool mSortNeeded;
        private TreeListNode mFocusedNode;
        private TreeListColumn mFocusedColumn;
        private TreeListColumn mHotColumn;
        private TreeListColumn mPressedColumn;
        private TreeListNode mEditNode;
        private TreeListColumn mEditColumn;
        private bool mHidingEditor;
        private TreeListMultiSelection mSelection;
        private TreeListNodesIterator mNodesIterator;
        private BorderStyles mBorderStyle = BorderStyles.Default;
        private object mSelectImageList;

        #endregion

        #region Events

        /// <summary>Raised to paint a node's expand button.</summary>
        public event CustomDrawNodeButtonEventHandler CustomDrawNodeButton;
        /// <summary>Raised to paint a cell.</summary>
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        /// <summary>Raised to paint a column header.</summary>
        public event CustomDrawColumnHeaderEventHandler CustomDrawColumnHeader;
        /// <summary>Raised while a column is dragged over a drop position.</summary>
        public event DragObjectOverEventHandler DragObjectOver;
        /// <summary>Raised to choose the editor settings of a cell.</summary>
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        /// <summary>Raised to compare two nodes by a column while sorting.</summary>
        public event CompareNodeValuesEventHandler CompareNodeValues;
        /// <summary>Raised before an editor opens; it can be cancelled.</summary>
        public event CancelEventHandler ShowingEditor;
        /// <summary>Raised after an editor opened.</summary>
        public event EventHandler ShownEditor;
        /// <summary>Raised after an editor closed.</summary>
        public event EventHandler HiddenEditor;
        /// <summary>Raised on a key press in the editor.</summary>
        public event KeyEventHandler EditorKeyDown;
        /// <summary>Raised when another column is focused.</summary>
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        /// <summary>Raised when another node is focused.</summary>
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        /// <summary>Raised before a node expands; it can be refused.</summary>
        public event BeforeExpandEventHandler BeforeExpand;
        /// <summary>Raised after a node expanded.</summary>
        public event NodeEventHandler AfterExpand;
        /// <summary>Raised before a node collapses; it can be refused.</summary>
        public event BeforeCollapseEventHandler BeforeCollapse;
        /// <summary>Raised when the horizontal scroll position changes.</summary>
        public event EventHandler LeftCoordChanged;
        /// <summary>Raised when nodes are selected or unselected.</summary>
        public event EventHandler SelectionChanged;
        /// <summary>Raised when a node's values change.</summary>
        public event NodeChangedEventHandler NodeChanged;
        /// <summary>Raised when a column's width, place or sort changes.</summary>
        public event ColumnChangedEventHandler ColumnChanged;
        /// <summary>Raised when the column button of the indicator is clicked; the stand-in has none.</summary>
        public event EventHandler ColumnButtonClick;
        /// <summary>Raised to check an editor's value before it is written to the cell.</summary>
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        /// <summary>Raised when an editor's value failed its check.</summary>
        public event InvalidValueExceptionEventHandler InvalidValueException;
        /// <summary>Raised to paint a node's images.</summary>
        public event CustomDrawNodeImagesEventHandler CustomDrawNodeImages;
        /// <summary>Raised to find the height of a node's row.</summary>
        public event CalcNodeHeightEventHandler CalcNodeHeight;
        /// <summary>Raised to choose the appearance of a cell.</summary>
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        /// <summary>Raised to choose the image of dragged nodes; the stand-in drags no nodes itself.</summary>
        public event CalcNodeDragImageIndexEventHandler CalcNodeDragImageIndex;
        /// <summary>Raised before the tree list drags a node; the stand-in drags no nodes itself.</summary>
        public event BeforeDragNodeEventHandler BeforeDragNode;
        /// <summary>Raised after the nodes were sorted.</summary>
        public event EventHandler EndSorting;

        #endregion

        #region Constructor

        /// <summary>Creates an empty tree list.</summary>
        public TreeList()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                ControlStyles.UserPaint | ControlStyles.Selectable, true);
            Appearance = new TreeListAppearanceCollection(delegate { LayoutChanged(); });
            Columns = CreateColumns();
            Nodes = new TreeListNodes(this, null);
            mSelection = new TreeListMultiSelection(this);
            mNodesIterator = new TreeListNodesIterator(this);
            mViewInfo = new TreeListViewInfo(this);
            mVScrollBar.Dock = DockStyle.Right;
            mVScrollBar.Visible = false;
            mVScrollBar.ValueChanged += delegate { TopVisibleIndex = mVScrollBar.Value; };
            Controls.Add(mVScrollBar);
        }

        #endregion

        #region Properties

        /// <summary>Gets the appearances of rows, headers and the focused row.</summary>
        public TreeListAppearanceCollection Appearance { get; private set; }

        /// <summary>Gets how the tree list behaves.</summary>
        public TreeListOptionsBehavior OptionsBehavior { get { return mOptionsBehavior; } }

        /// <summary>Gets how nodes and cells are selected.</summary>
        public TreeListOptionsSelection OptionsSelection { get { return mOptionsSelection; } }

        /// <summary>Gets what the tree list shows.</summary>
        public TreeListOptionsView OptionsView { get { return mOptionsView; } }

        /// <summary>Gets which menus the tree list shows.</summary>
        public TreeListOptionsMenu OptionsMenu { get { return mOptionsMenu; } }

        /// <summary>Gets or sets the row height; by default it fits the row font.</summary>
        public int RowHeight { get { return mRowHeight > 0 ? mRowHeight : Appearance.Row.Font.Height + 4; } set { mRowHeight = value; LayoutChanged(); } }

        /// <summary>Gets or sets the header panel height; 0 or less fits it to the header font.</summary>
        public int ColumnPanelRowHeight { get { return mColumnPanelRowHeight; } set { mColumnPanelRowHeight = value; LayoutChanged(); } }

        /// <summary>Gets the current layout.</summary>
        public TreeListViewInfo ViewInfo
        {
            get
            {
                if (!mViewInfoReady)
                {
                    mViewInfoReady = true;
                    if (mSortNeeded && mLockSort == 0) Sort();
                    mViewInfo.Calc();
                }
                return mViewInfo;
            }
        }

        /// <summary>Gets the root nodes.</summary>
        public TreeListNodes Nodes { get; private set; }

        /// <summary>Gets all columns.</summary>
        public TreeListColumnCollection Columns { get; private set; }

        /// <summary>Gets the visible columns in their visible order.</summary>
        public VisibleColumnsList VisibleColumns { get { return mVisibleColumns; } }

        /// <summary>Gets or sets the horizontal scroll position in pixels, kept within the columns' width.</summary>
        public int LeftCoord
        {
            get { return mLeftCoord; }
            set
            {
                int total = 0;
                foreach (TreeListColumn column in mVisibleColumns) total += column.Width;
                int coord = Math.Max(0, Math.Min(value, total - ClientWidth));
                if (coord != mLeftCoord)
                {
                    CloseEditor();
                    mLeftCoord = coord;
                    LayoutChanged();
                    if (LeftCoordChanged != null) LeftCoordChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets the width of the client area left of the vertical scroll bar.</summary>
        public int ClientWidth { get { return ClientSize.Width - (mVScrollBar.Visible ? mVScrollBar.Width : 0); } }

        /// <summary>Gets or sets when the horizontal scroll bar is shown.</summary>
        public ScrollVisibility HorzScrollVisibility { get { return mHorzScrollVisibility; } set { mHorzScrollVisibility = value; } }

        /// <summary>Gets or sets how tree lines are drawn.</summary>
        public LineStyle TreeLineStyle { get { return mTreeLineStyle; } set { mTreeLineStyle = value; Invalidate(); } }

        /// <summary>Gets or sets which cells show editor buttons.</summary>
        public ShowButtonModeEnum ShowButtonMode { get { return mShowButtonMode; } set { mShowButtonMode = value; } }

        /// <summary>Gets or sets the focused node; the open editor closes first.</summary>
        public TreeListNode FocusedNode
        {
            get { return mFocusedNode; }
            set
            {
                if (value == mFocusedNode || (value != null && value.TreeList != this) || !CanFocusNode(value)) return;
                CloseEditor();
                mFocusedNode = value;
                MakeNodeVisible(value);
                Invalidate();
                if (FocusedNodeChanged != null) FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(value));
            }
        }

        /// <summary>Gets or sets the focused column (the first visible one until another is focused); only a visible column that allows focus can be focused.</summary>
        public TreeListColumn FocusedColumn
        {
            get { return mFocusedColumn ?? (mVisibleColumns.Count > 0 ? mVisibleColumns[0] : null); }
            set
            {
                if (value == mFocusedColumn || (value != null && (!value.Visible || value.TreeList != this || !value.OptionsColumn.AllowFocus)))
                {
                    return;
                }
                CloseEditor();
                mFocusedColumn = value;
                Invalidate();
                if (FocusedColumnChanged != null) FocusedColumnChanged(this, new FocusedColumnChangedEventArgs(value));
            }
        }

        /// <summary>Gets the open editor, or null.</summary>
        public BaseEdit ActiveEditor { get; private set; }

        /// <summary>Gets the selected nodes.</summary>
        public TreeListMultiSelection Selection { get { return mSelection; } }

        /// <summary>Gets the runner of operations on the nodes.</summary>
        public TreeListNodesIterator NodesIterator { get { return mNodesIterator; } }

        /// <summary>Gets or sets the tooltip controller that shows the tooltips of the rows.</summary>
        public ToolTipController ToolTipController { get; set; }

        /// <summary>Gets or sets the image list (an ImageList) whose image size makes room for an image before each node's text.</summary>
        public object SelectImageList { get { return mSelectImageList; } set { mSelectImageList = value; LayoutChanged(); } }

        /// <summary>Gets or sets the border style; any but NoBorder draws a line around the tree list.</summary>
        public BorderStyles BorderStyle { get { return mBorderStyle; } set { mBorderStyle = value; Invalidate(); } }

        /// <summary>Gets the number of nodes shown (under expanded parents).</summary>
        public int VisibleNodesCount { get { return ViewInfo.VisibleNodes.Count; } }

        /// <summary>Gets the number of all nodes.</summary>
        public int AllNodesCount { get { return CountNodes(Nodes); } }

        /// <summary>Gets the number of columns sorted by.</summary>
        public int SortedColumnCount
        {
            get
            {
                int count = 0;
                foreach (TreeListColumn column in Columns) if (column.SortOrder != SortOrder.None) count++;
                return count;
            }
        }

        /// <summary>Gets the mouse handler.</summary>
        public TreeListHandler Handler
        {
            get
            {
                if (mHandler == null) mHandler = CreateHandler();
                return mHandler;
            }
        }

        internal int TopVisibleIndex
        {
            get { return mTopVisibleIndex; }
            set
            {
                int index = Math.Max(0, Math.Min(value, mViewInfo.VisibleNodes.Count - mViewInfo.RowsFit));
                if (index != mTopVisibleIndex)
                {
                    CloseEditor();
                    mTopVisibleIndex = index;
                    LayoutChanged();
                }
            }
        }

        #endregion

        #region Nodes

        /// <summary>Creates a node under the parent (or at the root), fills it from an object[] in column order, and returns it.</summary>
        public virtual TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            if (parentNode != null && parentNode.TreeList != this)
            {
                throw new InvalidOperationException("The parent node does not belong to this tree list.");
            }
            TreeListNodes owner = parentNode == null ? Nodes : parentNode.Nodes;
            TreeListNode node = CreateNode(mNextNodeId++, owner);
            owner.Add(node);
            object[] values = nodeData as object[];
            int i = 0;
            foreach (TreeListColumn column in Columns)
            {
                if (values == null || i >= values.Length) break;
                node[column] = values[i++];
            }
            NodesChanged();
            return node;
        }

        /// <summary>Removes a node with its children.</summary>
        public void DeleteNode(TreeListNode node)
        {
            if (node != null && node.TreeList == this)
            {
                node.Owner.Remove(node);
                NodesChanged();
            }
        }

        /// <summary>Removes all nodes.</summary>
        public void ClearNodes()
        {
            Nodes.Clear();
        }

        /// <summary>Adds a copy of a node with its values and children under another node, or at the root; returns it.</summary>
        public TreeListNode CopyNode(TreeListNode sourceNode, TreeListNode destinationNode)
        {
            TreeListNode copy = AppendNode(null, destinationNode);
            sourceNode.CopyValuesTo(copy);
            foreach (TreeListNode child in new List<TreeListNode>(sourceNode.Nodes)) CopyNode(child, copy);
            return copy;
        }

        /// <summary>Moves a node to the index among its siblings.</summary>
        public void SetNodeIndex(TreeListNode node, int index)
        {
            if (node == null || node.TreeList != this) return;
            TreeListNodes owner = node.Owner;
            owner.Remove(node);
            owner.Insert(index, node);
            NodesChanged();
        }

        /// <summary>Returns the node shown at the index, or null.</summary>
        public TreeListNode GetNodeByVisibleIndex(int visibleIndex)
        {
            List<TreeListNode> nodes = ViewInfo.VisibleNodes;
            return visibleIndex >= 0 && visibleIndex < nodes.Count ? nodes[visibleIndex] : null;
        }

        /// <summary>Returns the index at which the node is shown, or -1.</summary>
        public int GetVisibleIndexByNode(TreeListNode node)
        {
            return ViewInfo.VisibleNodes.IndexOf(node);
        }

        /// <summary>Focuses the next node shown.</summary>
        public void MoveNextVisible()
        {
            TreeListNode next = GetNodeByVisibleIndex(GetVisibleIndexByNode(mFocusedNode) + 1);
            if (next != null) FocusedNode = next;
        }

        /// <summary>Focuses the previous node shown.</summary>
        public void MovePrevVisible()
        {
            TreeListNode previous = GetNodeByVisibleIndex(GetVisibleIndexByNode(mFocusedNode) - 1);
            if (previous != null) FocusedNode = previous;
        }

        /// <summary>Selects every node shown: the nodes of collapsed parents are not.</summary>
        public void SelectAll()
        {
            mSelection.Set(ViewInfo.VisibleNodes);
        }

        /// <summary>Sets the width of every visible column to fit its caption and texts.</summary>
        public void BestFitColumns(bool applyAutoWidth)
        {
            foreach (TreeListColumn column in new List<TreeListColumn>(mVisibleColumns)) column.Width = CalcColumnBestWidth(column);
        }

        /// <summary>Starts initializing; the tree list does not repaint until EndInit.</summary>
        public void BeginInit()
        {
            BeginUpdate();
        }

        /// <summary>Ends initializing.</summary>
        public void EndInit()
        {
            EndUpdate();
        }

        private static int CountNodes(TreeListNodes nodes)
        {
            int count = nodes.Count;
            foreach (TreeListNode node in nodes) count += CountNodes(node.Nodes);
            return count;
        }

        /// <summary>Moves a node with its children under another node, or to the root when it is null.</summary>
        public void MoveNode(TreeListNode sourceNode, TreeListNode destinationNode)
        {
            if (sourceNode == null || sourceNode.TreeList != this || (destinationNode != null && destinationNode.TreeList != this)) return;
            for (TreeListNode parent = destinationNode; parent != null; parent = parent.ParentNode) if (parent == sourceNode) return;
            sourceNode.Owner.Remove(sourceNode);
            (destinationNode == null ? Nodes : destinationNode.Nodes).Add(sourceNode);
            NodesChanged();
        }

        /// <summary>Clears the sort order of all columns.</summary>
        public void ClearSorting()
        {
            foreach (TreeListColumn column in Columns) column.SortOrder = SortOrder.None;
        }

        /// <summary>Holds repaints until EndUpdate.</summary>
        public void BeginUpdate()
        {
            mLockUpdate++;
        }

        /// <summary>Ends a BeginUpdate; the last one repaints.</summary>
        public void EndUpdate()
        {
            if (mLockUpdate > 0 && --mLockUpdate == 0) LayoutChanged();
        }

        /// <summary>Holds sorting until EndSort.</summary>
        public void BeginSort()
        {
            mLockSort++;
        }

        /// <summary>Ends a BeginSort; the last one sorts.</summary>
        public void EndSort()
        {
            if (mLockSort > 0 && --mLockSort == 0) SortChanged();
        }

        #endregion

        #region Layout and hit testing

        /// <summary>Returns what is at the client point.</summary>
        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            return ViewInfo.CalcHitTest(pt);
        }

        /// <summary>Returns the visible column at the visible index, or null.</summary>
        public TreeListColumn GetColumnByVisibleIndex(int visibleIndex)
        {
            return visibleIndex >= 0 && visibleIndex < mVisibleColumns.Count ? mVisibleColumns[visibleIndex] : null;
        }

        /// <summary>Repaints a cell.</summary>
        public void InvalidateCell(TreeListNode node, TreeListColumn column)
        {
            RowInfo row = node == null || column == null ? null : ViewInfo.RowsInfo[node];
            CellInfo cell = row == null ? null : row[column];
            if (cell != null) Invalidate(cell.Bounds);
        }

        /// <summary>Repaints a node's row.</summary>
        public void InvalidateNode(TreeListNode node)
        {
            RowInfo row = node == null ? null : ViewInfo.RowsInfo[node];
            if (row != null) Invalidate(row.Bounds);
        }

        /// <summary>Repaints all rows.</summary>
        public void InvalidateNodes()
        {
            Invalidate(ViewInfo.ViewRects.Rows);
        }

        /// <summary>Repaints the column headers.</summary>
        public void InvalidateColumnPanel()
        {
            mViewInfoReady = false;
            Invalidate(ViewInfo.ViewRects.ColumnPanel);
        }

        internal void LayoutChanged()
        {
            mViewInfoReady = false;
            if (mLockUpdate == 0) Invalidate();
        }

        internal void NodesChanged()
        {
            if (mSelection.Forget()) SelectionChangedCore();
            mSortNeeded = true;
            if (mFocusedNode != null && mFocusedNode.TreeList != this) FocusedNode = null;
            if (mEditNode != null && mEditNode.TreeList != this) HideEditor(false);
            Selection.RemoveDetached();
            LayoutChanged();
        }

        internal void NodeValueChanged(TreeListNode node)
        {
            if (NodeChanged != null) NodeChanged(this, new NodeChangedEventArgs(node));
            // A value of a sorted column moves the node at the next layout; any other value
            // repaints its row as last laid out.
            mSortNeeded = true;
            foreach (TreeListColumn column in Columns)
            {
                if (column.SortOrder != SortOrder.None)
                {
                    LayoutChanged();
                    return;
                }
            }
            RowInfo row = mViewInfo.RowsInfo[node];
            if (row != null && mLockUpdate == 0) Invalidate(row.Bounds);
        }

        internal void SortChanged()
        {
            mSortNeeded = true;
            if (mLockSort == 0)
            {
                Sort();
                if (EndSorting != null) EndSorting(this, EventArgs.Empty);
            }
            LayoutChanged();
        }

        internal void ChangeExpanded(TreeListNode node, bool expand)
        {
            if (node.ExpandedCore == expand || !OnBeforeChangeExpanded(node, expand)) return;
            if (expand)
            {
                BeforeExpandEventArgs e = new BeforeExpandEventArgs(node);
                if (BeforeExpand != null) BeforeExpand(this, e);
                if (!e.CanExpand) return;
                node.ExpandedCore = true;
                LayoutChanged();
                if (AfterExpand != null) AfterExpand(this, new NodeEventArgs(node));
                return;
            }
            BeforeCollapseEventArgs c = new BeforeCollapseEventArgs(node);
            if (BeforeCollapse != null) BeforeCollapse(this, c);
            if (c.CanCollapse)
            {
                node.ExpandedCore = false;
                for (TreeListNode parent = mFocusedNode == null ? null : mFocusedNode.ParentNode; parent != null; parent = parent.ParentNode)
                {
                    if (parent == node)
                    {
                        FocusedNode = node;
                        break;
                    }
                }
                LayoutChanged();
                if (AfterCollapse != null) AfterCollapse(this, new NodeEventArgs(node));
            }
        }

        internal void SetColumnVisibleIndex(TreeListColumn column, int index)
        {
            int oldIndex = mVisibleColumns.IndexOf(column);
            if (index == oldIndex || (index < 0 && oldIndex < 0)) return;
            if (column == mEditColumn) CloseEditor();
            mVisibleColumns.Remove(column);
            if (index >= 0)
            {
                mVisibleColumns.Insert(index, column);
            }
            else if (column == mFocusedColumn) FocusedColumn = null;
            LayoutChanged();
            ColumnChangedCore(column);
        }

        internal void ColumnChangedCore(TreeListColumn column)
        {
            if (ColumnChanged != null) ColumnChanged(this, new ColumnChangedEventArgs(column));
        }

        internal void ColumnWidthChangedCore(TreeListColumn column)
        {
            LayoutChanged();
            if (ColumnWidthChanged != null) ColumnWidthChanged(this, new ColumnChangedEventArgs(column));
            ColumnChangedCore(column);
        }

        internal int RaiseCalcNodeHeight(TreeListNode node, int nodeHeight)
        {
            CalcNodeHeightEventArgs e = new CalcNodeHeightEventArgs(node, nodeHeight);
            if (CalcNodeHeight != null) CalcNodeHeight(this, e);
            return e.NodeHeight;
        }

        internal void RaiseCustomDrawNodeImages(CustomDrawNodeImagesEventArgs e)
        {
            if (CustomDrawNodeImages != null) CustomDrawNodeImages(this, e);
        }

        internal void RaiseNodeCellStyle(GetCustomNodeCellStyleEventArgs e)
        {
            if (NodeCellStyle != null) NodeCellStyle(this, e);
        }

        /// <summary>The width that fits the node's text in the column, with the indent and image in the first column.</summary>
        internal int CalcCellBestWidth(TreeListNode node, TreeListColumn column)
        {
            int width = TextRenderer.MeasureText(GetCellDisplayText(node, column), Appearance.Row.Font).Width + 8;
            if (mVisibleColumns.Count > 0 && mVisibleColumns[0] == column) width += (node.Level + 1) * TreeLevelWidth + ViewInfo.SelectImageWidth;
            return width;
        }

        internal void OnColumnRemoving(TreeListColumn column)
        {
            column.SortOrder = SortOrder.None;
            SetColumnVisibleIndex(column, -1);
            if (column == mHotColumn || column == mPressedColumn) mHotColumn = mPressedColumn = null;
        }

        internal ObjectState GetHeaderState(TreeListColumn column)
        {
            return column == mPressedColumn ? ObjectState.Pressed : (column == mHotColumn ? ObjectState.Hot : ObjectState.Normal);
        }

        internal void SetHeaderState(TreeListColumn column, bool pressed)
        {
            if (pressed ? column != mPressedColumn : column != mHotColumn)
            {
                if (pressed)
                {
                    mPressedColumn = column;
                }
                else mHotColumn = column;
                InvalidateColumnPanel();
            }
        }

        internal void UpdateVScrollBar(int rowCount, int rowsFit)
        {
            mTopVisibleIndex = Math.Max(0, Math.Min(mTopVisibleIndex, rowCount - rowsFit));
            bool visible = mVertScrollVisibility == ScrollVisibility.Always || (rowCount > rowsFit && mVertScrollVisibility != ScrollVisibility.Never);
            mVScrollBar.Visible = visible;
            mVScrollBar.Enabled = rowCount > rowsFit;
            if (visible)
            {
                mVScrollBar.Maximum = Math.Max(0, rowCount - 1);
                mVScrollBar.LargeChange = rowsFit;
                mVScrollBar.Value = mTopVisibleIndex;
            }
        }

        /// <summary>Scrolls the rows so that the node is shown; it does not expand its parents.</summary>
        public void MakeNodeVisible(TreeListNode node)
        {
            int index = node == null ? -1 : ViewInfo.VisibleNodes.IndexOf(node);
            if (index >= 0 && index < mTopVisibleIndex)
            {
                TopVisibleIndex = index;
            }
            else if (index >= mTopVisibleIndex + mViewInfo.RowsFit) TopVisibleIndex = index - mViewInfo.RowsFit + 1;
        }

        private void Sort()
        {
            mSortNeeded = false;
            List<TreeListColumn> sortColumns = new List<TreeListColumn>();
            foreach (TreeListColumn column in Columns)
            {
                if (column.SortOrder != SortOrder.None) sortColumns.Add(column);
            }
            if (sortColumns.Count == 0) return;
            sortColumns.Sort(delegate(TreeListColumn x, TreeListColumn y) { return x.SortIndex.CompareTo(y.SortIndex); });
            Nodes.Sort(delegate(TreeListNode node1, TreeListNode node2)
            {
                foreach (TreeListColumn column in sortColumns)
                {
                    CompareNodeValuesEventArgs e = new CompareNodeValuesEventArgs(column, node1, node2);
                    e.Result = DevExpress.Data.ValueComparer.Compare(node1[column], node2[column]);
                    if (CompareNodeValues != null) CompareNodeValues(this, e);
                    if (e.Result != 0) return column.SortOrder == SortOrder.Descending ? -e.Result : e.Result;
                }
                return 0;
            });
            if (EndSorting != null) EndSorting(this, EventArgs.Empty);
        }

        #endregion

        #region Editing

        /// <summary>Opens an editor on the focused cell when the tree list is editable and the column allows editing.</summary>
        public void ShowEditor()
        {
            TreeListNode node = mFocusedNode;
            TreeListColumn column = mFocusedColumn;
            if (ActiveEditor != null || node == null || column == null || !mOptionsBehavior.Editable || !column.OptionsColumn.AllowEdit) return;
            MakeNodeVisible(node);
            RowInfo row = ViewInfo.RowsInfo[node];
            if (row == null || row[column] == null) return;
            CancelEventArgs showing = new CancelEventArgs();
            if (ShowingEditor != null) ShowingEditor(this, showing);
            if (showing.Cancel) return;
            RepositoryItem item = GetCellEdit(node, column);
            BaseEdit editor = item.CreateEditor();
            editor.Properties.Assign(item);
            editor.EditValue = node[column];
            editor.ReadOnly = column.OptionsColumn.ReadOnly;
            ((TextBox)editor).BorderStyle = System.Windows.Forms.BorderStyle.None;
            editor.Font = Appearance.Row.Font;
            editor.Bounds = ViewInfo.RowsInfo[node][column].EditViewInfo.Bounds;
            editor.KeyDown += new KeyEventHandler(Editor_KeyDown);
            editor.KeyPress += new KeyPressEventHandler(Editor_KeyPress);
            editor.EditValueChanged += new EventHandler(Editor_EditValueChanged);
            editor.Leave += new EventHandler(Editor_Leave);
            // With UseTabKey, Tab in the editor is the tree list's key, not a move to the next control.
            editor.PreviewKeyDown += delegate(object sender, PreviewKeyDownEventArgs e) { e.IsInputKey |= e.KeyCode == Keys.Tab && mOptionsBehavior.UseTabKey; };
            // Its key up is the tree list's too when it still comes to the editor that the key down closed.
            editor.KeyUp += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Tab && sender != ActiveEditor) OnKeyUp(e); };
            ActiveEditor = editor;
            mEditNode = node;
            mEditColumn = column;
            Controls.Add(editor);
            editor.Focus();
            if (mOptionsBehavior.AutoSelectAllInEditor)
            {
                editor.SelectAll();
            }
            else editor.Select(editor.TextLength, 0);
            if (ShownEditor != null) ShownEditor(this, EventArgs.Empty);
        }

        /// <summary>Writes the editor's value to the cell and closes the editor.</summary>
        public void CloseEditor()
        {
            HideEditor(true);
        }

        internal string GetCellDisplayText(TreeListNode node, TreeListColumn column)
        {
            return EditorViewInfo.GetDisplayText(GetCellEdit(node, column), node[column]);
        }

        private RepositoryItem GetCellEdit(TreeListNode node, TreeListColumn column)
        {
            RepositoryItem item = column.ColumnEdit ?? mDefaultEdit;
            GetCustomNodeCellEditEventArgs e = new GetCustomNodeCellEditEventArgs(node, column, item);
            if (CustomNodeCellEdit != null) CustomNodeCellEdit(this, e);
            return e.RepositoryItem ?? item;
        }

        /// <summary>
        /// Closes the editor; a posted value is checked by ValidatingEditor first, and one that fails raises
        /// InvalidValueException, which either drops it (Ignore) or shows the error and keeps the editor open.
        /// </summary>
        private void HideEditor(bool post)
        {
            BaseEdit editor = ActiveEditor;
            if (editor == null || mHidingEditor) return;
            mHidingEditor = true;
            bool posted = true;
            try
            {
                // The editor stays the active one while its value is validated and written.
                if (post && !editor.ReadOnly && mEditNode.TreeList == this) posted = PostEditValue(mEditNode, mEditColumn, editor.EditValue);
            }
            finally
            {
                mHidingEditor = false;
            }
            if (!posted) return;
            ActiveEditor = null;
            editor.Visible = false;
            mEditNode = null;
            mEditColumn = null;
            editor.KeyDown -= new KeyEventHandler(Editor_KeyDown);
            editor.KeyPress -= new KeyPressEventHandler(Editor_KeyPress);
            editor.EditValueChanged -= new EventHandler(Editor_EditValueChanged);
            editor.Leave -= new EventHandler(Editor_Leave);
            bool hadFocus = editor.ContainsFocus;
            Controls.Remove(editor);
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(editor.Dispose));
            }
            else editor.Dispose();
            if (hadFocus) Focus();
            if (HiddenEditor != null) HiddenEditor(this, EventArgs.Empty);
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (EditorKeyDown != null) EditorKeyDown(this, e);
            if (!e.Handled && e.KeyCode == Keys.Escape)
            {
                HideEditor(false);
                e.Handled = true;
            }
            else if (!e.Handled && e.KeyCode == Keys.Enter)
            {
                CloseEditor();
                e.Handled = true;
            }
            else if (!e.Handled && e.KeyCode == Keys.Tab && mOptionsBehavior.UseTabKey)
            {
                // Tab posts the value and moves on as in the tree list.
                CloseEditor();
                if (ActiveEditor == null) OnKeyDown(e);
            }
        }

        private void Editor_Leave(object sender, EventArgs e)
        {
            if (mOptionsBehavior.CloseEditorOnLostFocus) CloseEditor();
        }

        #endregion

        #region Internal raisers

        internal void RaiseCustomDrawNodeButton(CustomDrawNodeButtonEventArgs e)
        {
            if (CustomDrawNodeButton != null) CustomDrawNodeButton(this, e);
        }

        internal void RaiseCustomDrawNodeCell(CustomDrawNodeCellEventArgs e)
        {
            if (CustomDrawNodeCell != null) CustomDrawNodeCell(this, e);
        }

        internal void RaiseCustomDrawColumnHeader(CustomDrawColumnHeaderEventArgs e)
        {
            if (CustomDrawColumnHeader != null) CustomDrawColumnHeader(this, e);
        }

        internal void RaiseDragObjectOver(DragObjectOverEventArgs e)
        {
            if (DragObjectOver != null) DragObjectOver(this, e);
        }

        #endregion

        #region Overrides

        /// <summary>Creates the column collection.</summary>
        protected virtual TreeListColumnCollection CreateColumns()
        {
            return new TreeListColumnCollection(this);
        }

        /// <summary>Creates a node for the owner collection.</summary>
        protected virtual TreeListNode CreateNode(int nodeID, TreeListNodes owner)
        {
            return new TreeListNode(nodeID, owner);
        }

        /// <summary>Creates the mouse handler.</summary>
        protected virtual TreeListHandler CreateHandler()
        {
            return new TreeListHandler(this);
        }

        /// <summary>Returns the width that fits the column's caption and the texts of its shown nodes.</summary>
        protected virtual int CalcColumnBestWidth(TreeListColumn column)
        {
            int width = TextRenderer.MeasureText(column.Caption, Appearance.HeaderPanel.Font).Width + 12;
            foreach (TreeListNode node in ViewInfo.VisibleNodes) width = Math.Max(width, CalcCellBestWidth(node, column));
            return Math.Max(width, column.MinWidth);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            TreeListPainter.Paint(this, e.Graphics);
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A press hides the hint, and none shows until the pointer moves again.
            if (mHoverTimer != null) mHoverTimer.Stop();
            if (ToolTipController != null) ToolTipController.HideHint();
            if (!ContainsFocus) Focus();
            base.OnMouseDown(e);
            Handler.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            RestartHover(e.Location);
            base.OnMouseMove(e);
            Handler.OnMouseMove(e);
            if (ToolTipController != null && ToolTipController.ActiveObject != null && ToolTipController.ActiveObject != CalcHitInfo(e.Location).Node)
            {
                ToolTipController.HideHint();
                ResetMouseEventArgs();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Handler.OnMouseUp(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            Handler.OnMouseClick(e);
            base.OnMouseClick(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            if (ToolTipController != null) ToolTipController.ProcessMouseHover(this, PointToClient(Control.MousePosition));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            TreeListHitInfo hit = CalcHitInfo(e.Location);
            if (mOptionsBehavior.AllowExpandOnDblClick && hit.Node != null && hit.Node.HasChildren &&
                (hit.HitInfoType == HitInfoType.Cell || hit.HitInfoType == HitInfoType.Row))
            {
                hit.Node.Expanded = !hit.Node.Expanded;
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            Handler.OnMouseEnter(PointToClient(Control.MousePosition));
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (ToolTipController != null) ToolTipController.HideHint();
            Handler.OnMouseLeave();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            TopVisibleIndex -= e.Delta / 120 * 3;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutChanged();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            if (key == Keys.Up || key == Keys.Down || key == Keys.Left || key == Keys.Right || (key == Keys.Tab && mOptionsBehavior.UseTabKey))
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>A character typed into the list is its own (a cell takes it as text), not a mnemonic of the window's menus.</summary>
        protected override bool IsInputChar(char charCode)
        {
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            List<TreeListNode> nodes = ViewInfo.VisibleNodes;
            int row = mFocusedNode == null ? -1 : nodes.IndexOf(mFocusedNode);
            int column = mFocusedColumn == null ? -1 : mVisibleColumns.IndexOf(mFocusedColumn);
            switch (e.KeyCode)
            {
                case Keys.Up:
                    row = Math.Max(0, row - 1);
                    break;
                case Keys.Down:
                    row = Math.Min(nodes.Count - 1, row + 1);
                    break;
                case Keys.Left:
                    column = Math.Max(0, column - 1);
                    break;
                case Keys.Right:
                    column = Math.Min(mVisibleColumns.Count - 1, column + 1);
                    break;
                case Keys.A:
                    if (!e.Control || !mOptionsSelection.MultiSelect) return;
                    SelectAll();
                    e.Handled = true;
                    return;
                case Keys.Tab:
                    if (!mOptionsBehavior.UseTabKey) return;
                    column = e.Shift ? Math.Max(0, column - 1) : Math.Min(mVisibleColumns.Count - 1, column + 1);
                    break;
                default:
                    return;
            }
            if (row >= 0 && row < nodes.Count && nodes[row] != mFocusedNode)
            {
                FocusedNode = nodes[row];
                if (mFocusedNode == nodes[row]) SelectOnFocus(nodes[row], e.Control, e.Shift);
            }
            if (column >= 0 && column < mVisibleColumns.Count) FocusedColumn = mVisibleColumns[column];
            e.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) HideEditor(false);
            base.Dispose(disposing);
        }

        #endregion
    }
}
