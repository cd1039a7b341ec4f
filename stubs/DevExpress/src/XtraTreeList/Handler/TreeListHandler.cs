// Stand-in for the third-party UI library (DevExpress.XtraTreeList.Handler): written from its
// callers in this repository, built on System.Windows.Forms.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList.Handler
{
    /// <summary>Shows the image of a dragged object at the mouse position.</summary>
    public class DragMaster
    {
        private TreeList mTreeList;
        private Bitmap mImage;
        private Point mLocation;
        private DragDropEffects mEffect = DragDropEffects.None;

        internal DragMaster(TreeList treeList)
        {
            mTreeList = treeList;
        }

        /// <summary>Starts showing the image at the screen location.</summary>
        public void StartDrag(Bitmap image, Point location, DragDropEffects effect)
        {
            mImage = image;
            mEffect = effect;
            DoDrag(location);
        }

        internal bool IsDragging { get { return mImage != null; } }

        internal Bitmap Image { get { return mImage; } }

        /// <summary>Top left of the image in client coordinates: centred on the mouse.</summary>
        internal Point ClientLocation
        {
            get
            {
                Point p = mTreeList.PointToClient(mLocation);
                return new Point(p.X - mImage.Width / 2, p.Y - mImage.Height / 2);
            }
        }

        internal void DoDrag(Point location)
        {
            mLocation = location;
            mTreeList.Cursor = mEffect == DragDropEffects.None ? Cursors.No : Cursors.Default;
            mTreeList.Invalidate();
        }

        internal void EndDrag()
        {
            if (mImage != null)
            {
                mImage.Dispose();
                mImage = null;
            }
            mTreeList.Cursor = Cursors.Default;
            mTreeList.Invalidate();
        }
    }

    /// <summary>What the mouse states share: the tree list, the hit test of the last press and the drag master.</summary>
    public class StateData
    {
        private TreeListHitTest mDownHitTest = new TreeListHitTest(HitInfoType.Empty, null, null, null, Rectangle.Empty);

        /// <summary>Creates the data of the tree list.</summary>
        public StateData(TreeList treeList)
        {
            TreeList = treeList;
            DragMaster = new DragMaster(treeList);
        }

        /// <summary>Gets the tree list.</summary>
        public TreeList TreeList { get; private set; }

        /// <summary>Gets the hit test of the last mouse press.</summary>
        public TreeListHitTest DownHitTest { get { return mDownHitTest; } internal set { mDownHitTest = value; } }

        /// <summary>Gets the drag master.</summary>
        public DragMaster DragMaster { get; private set; }

        /// <summary>Paints the header of the layout, moved to the origin, into a new bitmap.</summary>
        public Bitmap GetColumnDragBitmap(ColumnInfo ci)
        {
            Bitmap image = new Bitmap(Math.Max(1, ci.Bounds.Width), Math.Max(1, ci.Bounds.Height));
            ColumnInfo info = TreeList.ViewInfo.CloneDragInfo(ci);
            info.Bounds = new Rectangle(Point.Empty, image.Size);
            using (Graphics g = Graphics.FromImage(image))
            using (GraphicsCache cache = new GraphicsCache(g))
            {
                DevExpress.XtraTreeList.Drawing.TreeListPainter.DrawHeader(TreeList, cache, info, HitInfoType.DragColumn);
            }
            return image;
        }
    }

    /// <summary>A mouse state of a tree list: what presses, moves and releases do.</summary>
    public class TreeListControlState
    {
        /// <summary>Creates the state of the handler.</summary>
        public TreeListControlState(TreeListHandler handler)
        {
            Handler = handler;
        }

        internal TreeListHandler Handler { get; private set; }

        /// <summary>Gets the tree list.</summary>
        public TreeList TreeList { get { return Handler.TreeList; } }

        /// <summary>Gets the shared state data.</summary>
        public StateData Data { get { return Handler.Data; } }

        /// <summary>Gets the layout of the tree list.</summary>
        public TreeListViewInfo ViewInfo { get { return TreeList.ViewInfo; } }

        /// <summary>Called when the state begins.</summary>
        public virtual void Init()
        {
        }

        /// <summary>Handles a mouse press.</summary>
        public virtual void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
        }

        /// <summary>Handles a mouse move.</summary>
        public virtual void MouseMove(MouseEventArgs e, TreeListHitTest ht)
        {
        }

        /// <summary>Handles a mouse release.</summary>
        public virtual void MouseUp(MouseEventArgs e, TreeListHitTest ht)
        {
        }

        /// <summary>Handles a click, which Windows Forms raises before the release.</summary>
        public virtual void MouseClick(MouseEventArgs e, TreeListHitTest ht)
        {
        }
    }

    /// <summary>
    /// No button held: a press focuses a cell, toggles an expand button, presses a header or
    /// starts sizing at a header edge; dragging a pressed header starts moving the column; a
    /// click on the pressed header sorts by it.
    /// </summary>
    internal class RegularState : TreeListControlState
    {
        public RegularState(TreeListHandler handler) : base(handler)
        {
        }

        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            if (e.Button != MouseButtons.Left) return;
            TreeList tl = TreeList;
            switch (ht.HitInfoType)
            {
                case HitInfoType.Button:
                    ht.Node.Expanded = !ht.Node.Expanded;
                    break;
                case HitInfoType.Cell:
                    bool wasFocused = tl.FocusedNode == ht.Node && tl.FocusedColumn == ht.Column;
                    if (!FocusAndSelect(ht.Node)) break;
                    tl.FocusedColumn = ht.Column;
                    if (tl.OptionsBehavior.Editable && (wasFocused || tl.OptionsBehavior.ImmediateEditor)) tl.ShowEditor();
                    break;
                case HitInfoType.Row:
                case HitInfoType.EmptyRow:
                case HitInfoType.RowIndicator:
                    FocusAndSelect(ht.Node);
                    break;
                case HitInfoType.ColumnEdge:
                    if (ht.Column.OptionsColumn.AllowSize) Handler.SetState(TreeListState.ColumnSizing);
                    break;
                case HitInfoType.Column:
                    tl.SetHeaderState(ht.Column, true);
                    break;
            }
        }

        public override void MouseMove(MouseEventArgs e, TreeListHitTest ht)
        {
            TreeListHitTest down = Data.DownHitTest;
            if (e.Button == MouseButtons.Left && down.HitInfoType == HitInfoType.Column && down.Column.OptionsColumn.AllowMove)
            {
                Size drag = SystemInformation.DragSize;
                if (Math.Abs(e.X - DownPoint.X) > drag.Width || Math.Abs(e.Y - DownPoint.Y) > drag.Height)
                {
                    Handler.SetState(TreeListState.ColumnDragging);
                    return;
                }
            }
            TreeList.Cursor = ht.HitInfoType == HitInfoType.ColumnEdge && ht.Column.OptionsColumn.AllowSize ? Cursors.VSplit : Cursors.Default;
            TreeList.SetHeaderState(ht.HitInfoType == HitInfoType.Column ? ht.Column : null, false);
        }

        public override void MouseUp(MouseEventArgs e, TreeListHitTest ht)
        {
            TreeList.SetHeaderState(null, true);
        }

        /// <summary>Sorts by the clicked header, so that the tree list's MouseClick handlers find it sorted.</summary>
        public override void MouseClick(MouseEventArgs e, TreeListHitTest ht)
        {
            TreeListHitTest down = Data.DownHitTest;
            if (e.Button == MouseButtons.Left && down.HitInfoType == HitInfoType.Column && ht.Column == down.Column && down.Column.OptionsColumn.AllowSort)
            {
                TreeListColumn column = down.Column;
                SortOrder order = column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                if ((Control.ModifierKeys & Keys.Shift) == 0) TreeList.ClearSorting();
                column.SortOrder = order;
            }
        }

        private Point DownPoint { get { return Handler.DownPoint; } }

        /// <summary>Focuses the pressed node and selects as the modifier keys say; false when the focus was refused.</summary>
        private bool FocusAndSelect(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            TreeList tl = TreeList;
            DevExpress.XtraTreeList.Nodes.TreeListNode anchor = tl.FocusedNode;
            tl.FocusedNode = node;
            if (tl.FocusedNode != node) return false;
            tl.SelectOnClick(node, anchor, (Control.ModifierKeys & Keys.Control) != 0, (Control.ModifierKeys & Keys.Shift) != 0);
            return true;
        }
    }

    /// <summary>A header edge is dragged: the pressed column's width follows the mouse.</summary>
    internal class ColumnSizingState : TreeListControlState
    {
        private TreeListColumn mColumn;
        private int mStartWidth;

        public ColumnSizingState(TreeListHandler handler) : base(handler)
        {
        }

        public override void Init()
        {
            mColumn = Data.DownHitTest.Column;
            mStartWidth = mColumn.Width;
            TreeList.Cursor = Cursors.VSplit;
        }

        public override void MouseMove(MouseEventArgs e, TreeListHitTest ht)
        {
            mColumn.Width = mStartWidth + e.X - Handler.DownPoint.X;
        }

        public override void MouseUp(MouseEventArgs e, TreeListHitTest ht)
        {
            TreeList.Cursor = Cursors.Default;
            Handler.SetState(TreeListState.Regular);
        }
    }

    /// <summary>
    /// A header is dragged: its image follows the mouse, DragObjectOver asks whether the
    /// position under the mouse takes it, and a release there moves the column.
    /// </summary>
    public class ColumnDraggingState : TreeListControlState
    {
        private DragObjectDropInfo mDropInfo;

        /// <summary>Creates the state of the handler.</summary>
        public ColumnDraggingState(TreeListHandler handler) : base(handler)
        {
        }

        /// <summary>Starts dragging the image of the pressed header.</summary>
        public override void Init()
        {
            TreeListHitTest down = Data.DownHitTest;
            Data.DragMaster.StartDrag(Data.GetColumnDragBitmap(down.ColumnInfo), Cursor.Position, GetDragEffect(down.HitInfoType, down.Column.VisibleIndex, false));
        }

        /// <summary>Moves the image and asks whether the position under the mouse takes the column.</summary>
        public override void MouseMove(MouseEventArgs e, TreeListHitTest ht)
        {
            Data.DragMaster.DoDrag(TreeList.PointToScreen(e.Location));
            int index = -1;
            if (ht.HitInfoType == HitInfoType.Column || ht.HitInfoType == HitInfoType.ColumnEdge)
            {
                index = ht.Column.VisibleIndex;
            }
            else if (ht.HitInfoType == HitInfoType.BehindColumn) index = TreeList.VisibleColumns.Count - 1;
            mDropInfo = new DragObjectDropInfo(index >= 0, index);
            TreeList.RaiseDragObjectOver(new DragObjectOverEventArgs(Data.DownHitTest.Column, mDropInfo));
        }

        /// <summary>Ends the drag; a valid drop moves the column to the position.</summary>
        public override void MouseUp(MouseEventArgs e, TreeListHitTest ht)
        {
            Data.DragMaster.EndDrag();
            TreeList.SetHeaderState(null, true);
            if (mDropInfo != null && mDropInfo.Valid) Data.DownHitTest.Column.VisibleIndex = mDropInfo.Index;
            Handler.SetState(TreeListState.Regular);
        }

        /// <summary>Returns the effect of dropping there: a move over the headers, nothing elsewhere or outside.</summary>
        protected DragDropEffects GetDragEffect(HitInfoType hitInfoType, int visibleIndex, bool outside)
        {
            bool overHeaders = hitInfoType == HitInfoType.Column || hitInfoType == HitInfoType.ColumnEdge || hitInfoType == HitInfoType.BehindColumn;
            return overHeaders && visibleIndex >= 0 && !outside ? DragDropEffects.Move : DragDropEffects.None;
        }
    }

    /// <summary>Passes the tree list's mouse input to its current state.</summary>
    public class TreeListHandler
    {
        private TreeListControlState mState;
        private Point mDownPoint;

        /// <summary>The data the states share.</summary>
        protected StateData fStateData;

        /// <summary>Creates the handler of the tree list.</summary>
        public TreeListHandler(TreeList treeList)
        {
            TreeList = treeList;
            fStateData = CreateStateData(treeList);
            mState = CreateState(TreeListState.Regular);
        }

        /// <summary>Gets the tree list.</summary>
        public TreeList TreeList { get; private set; }

        internal StateData Data { get { return fStateData; } }

        internal Point DownPoint { get { return mDownPoint; } }

        /// <summary>Handles a mouse press.</summary>
        public virtual void OnMouseDown(MouseEventArgs e)
        {
            mDownPoint = e.Location;
            TreeListHitTest ht = GetHitTest(e.Location);
            fStateData.DownHitTest = ht;
            mState.MouseDown(e, ht);
        }

        /// <summary>Handles a mouse move.</summary>
        public virtual void OnMouseMove(MouseEventArgs e)
        {
            mState.MouseMove(e, GetHitTest(e.Location));
        }

        /// <summary>Handles a mouse release.</summary>
        public virtual void OnMouseUp(MouseEventArgs e)
        {
            mState.MouseUp(e, GetHitTest(e.Location));
        }

        /// <summary>Handles a click.</summary>
        public virtual void OnMouseClick(MouseEventArgs e)
        {
            mState.MouseClick(e, GetHitTest(e.Location));
        }

        /// <summary>Clears the hot header when the mouse leaves.</summary>
        public virtual void OnMouseLeave()
        {
            TreeList.SetHeaderState(null, false);
        }

        /// <summary>Handles the mouse entering at the point.</summary>
        public virtual void OnMouseEnter(Point pt)
        {
        }

        /// <summary>Creates the shared state data.</summary>
        protected virtual StateData CreateStateData(TreeList treeList)
        {
            return new StateData(treeList);
        }

        /// <summary>Creates the mouse state object of the state.</summary>
        protected virtual TreeListControlState CreateState(TreeListState state)
        {
            switch (state)
            {
                case TreeListState.ColumnDragging:
                    return new ColumnDraggingState(this);
                case TreeListState.ColumnSizing:
                    return new ColumnSizingState(this);
                default:
                    return new RegularState(this);
            }
        }

        /// <summary>Returns what is at the client point.</summary>
        protected TreeListHitTest GetHitTest(Point pt)
        {
            return TreeList.ViewInfo.CalcHitTest(pt);
        }

        internal void SetState(TreeListState state)
        {
            mState = CreateState(state);
            mState.Init();
        }
    }
}
