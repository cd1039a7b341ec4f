// Stand-in for the third-party UI library (DevExpress.XtraTreeList.ViewInfo): written from its
// callers in this repository, built on System.Windows.Forms.
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>The visible columns of a tree list, in their visible order.</summary>
    public class VisibleColumnsList : ReadOnlyCollection<TreeListColumn>
    {
        internal VisibleColumnsList() : base(new List<TreeListColumn>())
        {
        }

        internal void Insert(int index, TreeListColumn column)
        {
            Items.Insert(Math.Max(0, Math.Min(index, Items.Count)), column);
        }

        internal void Remove(TreeListColumn column)
        {
            Items.Remove(column);
        }
    }

    /// <summary>The layout of a column header.</summary>
    public class ColumnInfo
    {
        internal ColumnInfo(TreeListColumn column, Rectangle bounds, ObjectState state, AppearanceObject appearance)
        {
            Column = column;
            Bounds = bounds;
            State = state;
            Appearance = appearance;
        }

        /// <summary>Gets the column.</summary>
        public TreeListColumn Column { get; private set; }

        /// <summary>Gets or sets the bounds of the header.</summary>
        public Rectangle Bounds { get; set; }

        /// <summary>Gets the state of the header.</summary>
        public ObjectState State { get; private set; }

        /// <summary>Gets or sets whether the header is pressed.</summary>
        public bool Pressed { get { return (State & ObjectState.Pressed) != 0; } set { State = value ? State | ObjectState.Pressed : State & ~ObjectState.Pressed; } }

        /// <summary>Gets the appearance of the header.</summary>
        public AppearanceObject Appearance { get; private set; }
    }

    /// <summary>The header layouts of the visible columns.</summary>
    public class ColumnsInfo : ReadOnlyCollection<ColumnInfo>
    {
        internal ColumnsInfo() : base(new List<ColumnInfo>())
        {
        }

        /// <summary>Gets the header layout of the column, or null when it is hidden.</summary>
        public ColumnInfo this[TreeListColumn column] { get { return ((List<ColumnInfo>)Items).Find(delegate(ColumnInfo ci) { return ci.Column == column; }); } }

        /// <summary>Gets the number of shown column headers.</summary>
        public int ColumnsCount { get { return Count; } }

        internal void Add(ColumnInfo info)
        {
            Items.Add(info);
        }
    }

    /// <summary>The layout of a cell, and of the editor that shows its value.</summary>
    public class CellInfo
    {
        internal CellInfo(TreeListColumn column, Rectangle bounds)
        {
            Column = column;
            Bounds = bounds;
            EditViewInfo = new BaseEditViewInfo(bounds);
        }

        internal TreeListColumn Column { get; private set; }

        /// <summary>Gets the bounds of the cell.</summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>Gets the layout of the cell's editor; an in-place editor opens over its bounds.</summary>
        public BaseEditViewInfo EditViewInfo { get; private set; }

        /// <summary>Lays the cell's editor out in the bounds given (as a custom paint drew it).</summary>
        public void CalcViewInfo(Graphics g, Point mousePosition, Rectangle bounds)
        {
            EditViewInfo.Bounds = bounds;
            EditViewInfo.ContentRect = bounds;
        }
    }

    /// <summary>The graphics the layout measures with, made from the tree list while added.</summary>
    public class GraphicsInfo
    {
        private readonly TreeList mTreeList;
        private Graphics mGraphics;
        private bool mOwnGraphics;
        private int mCount;

        internal GraphicsInfo(TreeList treeList)
        {
            mTreeList = treeList;
        }

        /// <summary>Gets the graphics while added, else null.</summary>
        public Graphics Graphics { get { return mGraphics; } }

        /// <summary>Adds a user of the graphics given, or of one made from the tree list when null.</summary>
        public void AddGraphics(Graphics g)
        {
            if (mCount++ == 0)
            {
                mOwnGraphics = g == null;
                mGraphics = g ?? mTreeList.CreateGraphics();
            }
        }

        /// <summary>Removes a user; the last one releases the graphics.</summary>
        public void ReleaseGraphics()
        {
            if (mCount > 0 && --mCount == 0)
            {
                if (mOwnGraphics) mGraphics.Dispose();
                mGraphics = null;
            }
        }
    }

    /// <summary>The layout of a shown row: its bounds, expand button and cells.</summary>
    public class RowInfo : ReadOnlyCollection<CellInfo>
    {
        internal RowInfo(TreeListNode node, Rectangle bounds, Rectangle buttonBounds) : base(new List<CellInfo>())
        {
            Node = node;
            Bounds = bounds;
            ButtonBounds = buttonBounds;
            SelectImageIndex = -1;
            StateImageIndex = -1;
        }

        /// <summary>Gets the node.</summary>
        public TreeListNode Node { get; private set; }

        /// <summary>Gets the bounds of the row.</summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>Gets the height of the row.</summary>
        public int NodeHeight { get { return Bounds.Height; } }

        /// <summary>Gets the cells.</summary>
        public IList<CellInfo> Cells { get { return this; } }

        /// <summary>Gets or sets the bounds of the node's select image; empty without a select image list.</summary>
        public Rectangle SelectImageBounds { get; set; }

        /// <summary>Gets the index of the select image; -1 for none.</summary>
        public int SelectImageIndex { get; private set; }

        /// <summary>Gets the index of the state image; -1 for none.</summary>
        public int StateImageIndex { get; private set; }

        /// <summary>Gets the bounds of the state image: the stand-in shows none.</summary>
        public Rectangle StateImageBounds { get { return Rectangle.Empty; } }

        /// <summary>Gets where the select image is drawn.</summary>
        public Point SelectImageLocation { get { return SelectImageBounds.Location; } }

        /// <summary>Gets where the state image is drawn.</summary>
        public Point StateImageLocation { get { return StateImageBounds.Location; } }

        /// <summary>Gets the cell layout of the column, or null when it is hidden.</summary>
        public CellInfo this[TreeListColumn column] { get { return ((List<CellInfo>)Items).Find(delegate(CellInfo ci) { return ci.Column == column; }); } }

        internal Rectangle ButtonBounds { get; private set; }

        internal Rectangle IndicatorBounds { get; set; }

        internal void Add(CellInfo cell)
        {
            Items.Add(cell);
        }
    }

    /// <summary>The layouts of the shown rows.</summary>
    public class RowsInfo : ReadOnlyCollection<RowInfo>
    {
        internal RowsInfo() : base(new List<RowInfo>())
        {
        }

        /// <summary>Gets the layout of the node's row, or null when it is not shown.</summary>
        public RowInfo this[TreeListNode node] { get { return ((List<RowInfo>)Items).Find(delegate(RowInfo ri) { return ri.Node == node; }); } }

        internal void Add(RowInfo row)
        {
            Items.Add(row);
        }
    }

    /// <summary>The main areas of a tree list.</summary>
    public class ViewRects
    {
        internal ViewRects(Rectangle columnPanel, Rectangle rows)
        {
            ColumnPanel = columnPanel;
            Rows = rows;
        }

        /// <summary>Gets the area of the column headers.</summary>
        public Rectangle ColumnPanel { get; private set; }

        internal Rectangle Rows { get; private set; }
    }

    /// <summary>What is at a point of a tree list, with the header layout found there.</summary>
    public class TreeListHitTest : TreeListHitInfo
    {
        internal TreeListHitTest(HitInfoType hitInfoType, TreeListColumn column, ColumnInfo columnInfo, TreeListNode node, Rectangle bounds)
            : base(hitInfoType, column, node, bounds)
        {
            ColumnInfo = columnInfo;
        }

        /// <summary>Gets the header layout of the column, or null.</summary>
        public ColumnInfo ColumnInfo { get; private set; }

        /// <summary>Gets whether the other hit test found the same part, column and node.</summary>
        public bool IsEqual(TreeListHitTest hitTest)
        {
            return hitTest != null && hitTest.HitInfoType == HitInfoType && hitTest.Column == Column && hitTest.Node == Node;
        }
    }

    /// <summary>
    /// The layout of a tree list: the header panel with one header per visible column (moved
    /// left by LeftCoord), then rows of fixed height from the top visible node down. The first
    /// visible column holds the tree indent and the expand button.
    /// </summary>
    public class TreeListViewInfo
    {
        internal const int IndentWidth = 18;
        internal const int ButtonSize = 11;
        private TreeList mTreeList;
        private List<TreeListNode> mVisibleNodes = new List<TreeListNode>();
        private ColumnsInfo mColumnsInfo = new ColumnsInfo();
        private RowsInfo mRowsInfo = new RowsInfo();
        private ViewRects mViewRects = new ViewRects(Rectangle.Empty, Rectangle.Empty);
        private List<int> mHeights = new List<int>();
        private int mColumnsWidth;

        internal TreeListViewInfo(TreeList treeList)
        {
            mTreeList = treeList;
            GInfo = new GraphicsInfo(treeList);
        }

        /// <summary>Gets the graphics the layout measures with.</summary>
        public GraphicsInfo GInfo { get; private set; }

        /// <summary>Gets the height of the header panel: ColumnPanelRowHeight, or one fitting the header font.</summary>
        public int ColumnPanelHeight
        {
            get
            {
                int height = mTreeList.ColumnPanelRowHeight;
                return height > 0 ? height : mTreeList.Appearance.HeaderPanel.Font.Height + 8;
            }
        }

        /// <summary>Gets the header layouts.</summary>
        public ColumnsInfo ColumnsInfo { get { return mColumnsInfo; } }

        /// <summary>Gets the row layouts.</summary>
        public RowsInfo RowsInfo { get { return mRowsInfo; } }

        /// <summary>Gets the area below the last row.</summary>
        public Rectangle EmptyArea { get; private set; }

        /// <summary>Gets the main areas.</summary>
        public ViewRects ViewRects { get { return mViewRects; } }

        /// <summary>Returns a copy of a header layout that can be changed without touching the live one.</summary>
        public ColumnInfo CloneDragInfo(ColumnInfo ci)
        {
            return new ColumnInfo(ci.Column, ci.Bounds, ci.State, ci.Appearance);
        }

        internal List<TreeListNode> VisibleNodes { get { return mVisibleNodes; } }

        internal int ColumnsWidth { get { return mColumnsWidth; } }

        /// <summary>The width of the select image and its margin; 0 without a select image list.</summary>
        internal int SelectImageWidth
        {
            get
            {
                System.Windows.Forms.ImageList images = mTreeList.SelectImageList as System.Windows.Forms.ImageList;
                return images == null ? 0 : images.ImageSize.Width + 2;
            }
        }

        /// <summary>The number of the last rows that fit in the rows area, at least one.</summary>
        internal int RowsFit
        {
            get
            {
                int space = mTreeList.ClientSize.Height - ColumnPanelHeight;
                int fit = 0;
                for (int i = mHeights.Count - 1; i >= 0 && space >= mHeights[i]; i--)
                {
                    space -= mHeights[i];
                    fit++;
                }
                return Math.Max(1, fit);
            }
        }

        /// <summary>Gets how many rows fit in the view.</summary>
        public int VisibleRowCount { get { return RowsFit; } }

        internal int IndicatorWidth { get { return mTreeList.OptionsView.ShowIndicator ? mTreeList.IndicatorWidth : 0; } }

        internal void Calc()
        {
            TreeList tl = mTreeList;
            mVisibleNodes = new List<TreeListNode>();
            AddVisibleNodes(tl.Nodes);
            mHeights = mVisibleNodes.ConvertAll(node => tl.RaiseCalcNodeHeight(node, tl.RowHeight));
            tl.UpdateVScrollBar(mVisibleNodes.Count, RowsFit);

            int width = tl.ClientWidth;
            int height = tl.ClientSize.Height;
            int panelHeight = ColumnPanelHeight;
            int imageWidth = SelectImageWidth;
            mColumnsInfo = new ColumnsInfo();
            mRowsInfo = new RowsInfo();

            int indicator = IndicatorWidth;
            int x = indicator - tl.LeftCoord;
            for (int i = 0; i < tl.VisibleColumns.Count; i++)
            {
                TreeListColumn column = tl.VisibleColumns[i];
                int columnWidth = column.Width;
                if (tl.OptionsView.AutoWidth && i == tl.VisibleColumns.Count - 1 && x + columnWidth < width) columnWidth = width - x;
                mColumnsInfo.Add(new ColumnInfo(column, new Rectangle(x, 0, columnWidth, panelHeight), tl.GetHeaderState(column), tl.Appearance.HeaderPanel));
                x += columnWidth;
            }
            mColumnsWidth = x + tl.LeftCoord;
            mViewRects = new ViewRects(new Rectangle(0, 0, width, panelHeight), new Rectangle(0, panelHeight, width, Math.Max(0, height - panelHeight)));

            int y = panelHeight;
            int right = Math.Min(x, width);
            for (int i = tl.TopVisibleIndex; i < mVisibleNodes.Count && y < height; i++)
            {
                TreeListNode node = mVisibleNodes[i];
                int level = node.Level;
                int rowHeight = mHeights[i];
                RowInfo row = new RowInfo(node, new Rectangle(0, y, right, rowHeight), Rectangle.Empty);
                bool first = true;
                foreach (ColumnInfo ci in mColumnsInfo)
                {
                    Rectangle cell = new Rectangle(ci.Bounds.X, y, ci.Bounds.Width, rowHeight);
                    if (first)
                    {
                        int levelWidth = tl.TreeLevelWidth;
                        int indent = (tl.OptionsView.ShowButtons ? level + 1 : level) * levelWidth;
                        Rectangle buttonBounds = new Rectangle(cell.X + level * levelWidth + (levelWidth - ButtonSize) / 2, y + (rowHeight - ButtonSize) / 2, ButtonSize, ButtonSize);
                        row = new RowInfo(node, row.Bounds, buttonBounds);
                        cell.X += indent;
                        if (imageWidth > 0) row.SelectImageBounds = new Rectangle(cell.X, y, imageWidth, rowHeight);
                        cell.X += imageWidth;
                        cell.Width = Math.Max(0, ci.Bounds.Right - cell.X);
                        first = false;
                    }
                    row.Add(new CellInfo(ci.Column, cell));
                }
                row.IndicatorBounds = new Rectangle(0, y, indicator, rowHeight);
                mRowsInfo.Add(row);
                y += rowHeight;
            }
            EmptyArea = new Rectangle(0, y, width, Math.Max(0, height - y));
        }

        internal TreeListHitTest CalcHitTest(Point p)
        {
            TreeListHitTest hit = CalcHitTestCore(p);
            hit.MousePoint = p;
            return hit;
        }

        private TreeListHitTest CalcHitTestCore(Point p)
        {
            if (mViewRects.ColumnPanel.Contains(p))
            {
                if (p.X < IndicatorWidth) return new TreeListHitTest(HitInfoType.ColumnButton, null, null, null, new Rectangle(0, 0, IndicatorWidth, ColumnPanelHeight));
                foreach (ColumnInfo ci in mColumnsInfo)
                {
                    if (Math.Abs(p.X - ci.Bounds.Right) <= 3) return new TreeListHitTest(HitInfoType.ColumnEdge, ci.Column, ci, null, ci.Bounds);
                }
                foreach (ColumnInfo ci in mColumnsInfo)
                {
                    if (ci.Bounds.Contains(p)) return new TreeListHitTest(HitInfoType.Column, ci.Column, ci, null, ci.Bounds);
                }
                return new TreeListHitTest(HitInfoType.BehindColumn, null, null, null, Rectangle.Empty);
            }
            foreach (RowInfo row in mRowsInfo)
            {
                if (!row.Bounds.Contains(p)) continue;
                if (row.IndicatorBounds.Contains(p)) return new TreeListHitTest(HitInfoType.RowIndicator, null, null, row.Node, row.IndicatorBounds);
                if (row.Node.HasChildren && mTreeList.OptionsView.ShowButtons && row.ButtonBounds.Contains(p))
                {
                    return new TreeListHitTest(HitInfoType.Button, null, null, row.Node, row.ButtonBounds);
                }
                foreach (CellInfo cell in row)
                {
                    if (cell.Bounds.Contains(p))
                    {
                        return new TreeListHitTest(HitInfoType.Cell, cell.Column, mColumnsInfo[cell.Column], row.Node, cell.Bounds);
                    }
                }
                bool pastCells = row.Count > 0 && p.X >= row[row.Count - 1].Bounds.Right;
                return new TreeListHitTest(pastCells ? HitInfoType.EmptyRow : HitInfoType.Row, null, null, row.Node, row.Bounds);
            }
            return new TreeListHitTest(HitInfoType.Empty, null, null, null, Rectangle.Empty);
        }

        private void AddVisibleNodes(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                if (node.Visible)
                {
                    mVisibleNodes.Add(node);
                    if (node.Expanded && node.HasChildren) AddVisibleNodes(node.Nodes);
                }
            }
        }
    }
}
