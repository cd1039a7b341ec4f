/*
 * Customizes mouse handling for the workbook tree list. Hover changes over column headers force
 * the header panel to repaint, and header dragging is replaced so grouped columns move as one
 * block. The handler supplies WorkbookStateData for drag images and WorkbookColumnDraggingState
 * for the ColumnDragging state. That drag state writes the handler's mDragColumnRect while the
 * mouse moves, as the drop-target outline, and empties it on drop; DragColumnRect exposes that
 * rectangle. On release, the dragged column or its group takes the target's visible index, and the
 * tree list's ColumnVisibleChanged event is raised.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Win;


namespace Autodesk.Takeoff.Workbook.TreeList
{
    public class WorkbookTreeListHandler : TreeListHandler
    {
        #region Member Variables

        /// <summary>
        /// Drop-target outline during a column drag, Rectangle.Empty when there is no target; the
        /// nested drag state writes it directly.
        /// </summary>
        protected Rectangle mDragColumnRect;
        /// <summary>
        /// Hit test from the previous mouse move, used to detect when the pointer crosses onto or
        /// off a column header.
        /// </summary>
        protected TreeListHitTest mLastHitTest;

        #endregion //Member Variables

        #region Constructors

        public WorkbookTreeListHandler(DevExpress.XtraTreeList.TreeList treeList)
            : base(treeList)
        {
            mDragColumnRect = Rectangle.Empty;
        }

        #endregion //Constructors

        #region Protected Functions

        /// <summary>
        /// Returning the workbook state data lets the drag state cast Data and build grouped drag
        /// images.
        /// </summary>
        protected override StateData CreateStateData(DevExpress.XtraTreeList.TreeList treeList)
        {
            return new WorkbookStateData(treeList);
        }

        #endregion //Protected Functions

        #region Public Functions

        protected override TreeListControlState CreateState(TreeListState state)
        {
            // Only column dragging is replaced; every other state comes from the base handler.
            if (state == TreeListState.ColumnDragging)
            {
                return new WorkbookColumnDraggingState(this);
            }

            return base.CreateState(state);
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            TreeListHitTest hitTest = GetHitTest(e.Location);

            // The first move, or a move with no hit test, only records the hit test, so no repaint
            // happens on that move.
            if (mLastHitTest == null ||
                hitTest == null)
            {
                mLastHitTest = hitTest;
                return;
            }

            // A repaint is needed only when the pointer changes target and the old or new target
            // is a header or header edge; moves between cells cause none.
            if (!hitTest.IsEqual(mLastHitTest))
            {
                if (mLastHitTest.HitInfoType == HitInfoType.Column ||
                    mLastHitTest.HitInfoType == HitInfoType.ColumnEdge ||
                    hitTest.HitInfoType == HitInfoType.Column ||
                    hitTest.HitInfoType == HitInfoType.ColumnEdge)
                {
                    TreeList.InvalidateColumnPanel();
                }

                mLastHitTest = hitTest;
            }

            //Paint blue column line and get rid of it
            //while still hovering over the surpressed column
            WorkbookTreeListColumn column = hitTest.Column as WorkbookTreeListColumn;

            if (column == null ||
                hitTest.ColumnInfo == null)
            {
                return;
            }

            // For level-1 columns, repaints when the pointer is exactly one pixel above or below
            // the header's vertical middle. For bounds Y = 10 and height 40 the middle is 30, so y
            // = 29 or 31 triggers it, but y = 30 does not.
            if (column.Level == 1)
            {
                ColumnInfo colInfo = hitTest.ColumnInfo;
                Rectangle test = colInfo.Bounds;
                var column_middle = test.Y + colInfo.Bounds.Height / 2;

                if (Math.Abs(column_middle - e.Y) == 1)
                {
                    TreeList.InvalidateColumnPanel();
                }
            }
        }

        public override void OnMouseLeave()
        {
            // Leaving or entering the control repaints the header panel, so hover drawing from the
            // last pointer position is cleared.
            base.OnMouseLeave();
            TreeList.InvalidateColumnPanel();
        }

        public override void OnMouseEnter(Point pt)
        {
            base.OnMouseEnter(pt);
            TreeList.InvalidateColumnPanel();
        }
        #endregion //Public Functions

        #region Properties

        /// <summary>
        /// Exposes the base handler's state data field to code outside the handler's class
        /// hierarchy.
        /// </summary>
        public StateData StateData
        {
            get
            {
                return fStateData;
            }
        }

        public Rectangle DragColumnRect
        {
            get
            {
                return mDragColumnRect;
            }
            set
            {
                mDragColumnRect = value;
            }
        }

        #endregion //Properties

        #region Private Classes

        /// <summary>
        /// Takes over header dragging. Init starts the drag with the grouped bitmap, MouseMove
        /// updates the drop outline, and MouseUp reorders the columns and raises the change event.
        /// </summary>
        public class WorkbookColumnDraggingState : ColumnDraggingState
        {
            #region Member Variables

            private WorkbookTreeListHandler mWorkbookHandler;
            /// <summary>
            /// Column being dragged; for a grouped column this is its parent's left child, which
            /// matches how MouseUp reduces the drop target.
            /// </summary>
            private WorkbookTreeListColumn mDragedColumn;

            #endregion //Member Variables

            #region Constructors
            public WorkbookColumnDraggingState(WorkbookTreeListHandler handler)
                : base(handler)
            {
                mWorkbookHandler = handler;
            }
            #endregion //Constructors

            #region Public Functions

            public override void Init()
            {
                // Without workbook state data, the stock drag behavior is used.
                WorkbookStateData wsData = Data as WorkbookStateData;

                if (wsData == null)
                {
                    base.Init();
                    return;
                }

                Bitmap bmp = wsData.GetColumnDragBitmap(Data.DownHitTest.ColumnInfo);
                // Starts the drag at the current screen cursor position, with the effect computed
                // from the header that was pressed.
                Data.DragMaster.StartDrag(bmp, Cursor.Position, GetDragEffect(Data.DownHitTest.HitInfoType, Data.DownHitTest.Column.VisibleIndex, false));
                mDragedColumn = Data.DownHitTest.Column as WorkbookTreeListColumn;

                // Grouped columns are replaced by their parent's left child, so every child of one
                // group counts as the same dragged item.
                if (mDragedColumn.DisplayStyle != ColumnStyle.Regular)
                {
                    mDragedColumn = mDragedColumn.Parent.LeftChild;
                }
            }

            public override void MouseMove(MouseEventArgs e, TreeListHitTest ht)
            {
                // The outline is cleared first on every move, so it stays empty whenever one of
                // the returns below is taken, including while hovering over the dragged column
                // itself.
                ClearDropArea();
                base.MouseMove(e, ht);
                TreeListHitInfo hitTest = TreeList.CalcHitInfo(e.Location);

                if (hitTest == null ||
                    hitTest.Column == null)
                {
                    return;
                }

                WorkbookTreeListColumn column = hitTest.Column as WorkbookTreeListColumn;

                if (column == null)
                {
                    return;
                }

                if (mDragedColumn == column)
                {
                    return;
                }

                ColumnInfo colInfo = TreeList.ViewInfo.ColumnsInfo[column];

                if (colInfo == null)
                {
                    return;
                }

                // While the left button is held over a grouped column, the outline covers the
                // whole group, unless that group holds the dragged column, so a group never
                // targets itself.
                if ((e.Button == MouseButtons.Left) &&
                    (ht.Column != null) &&
                    (ht.ColumnInfo != null) &&
                    (column.DisplayStyle != ColumnStyle.Regular))
                {
                    if (column.Parent == null)
                    {
                        return;
                    }

                    if (column.Parent.Contains(mDragedColumn))
                    {
                        return;
                    }

                    mWorkbookHandler.mDragColumnRect = column.Parent.GetBounds();
                    // Inflate(-1, -1) shrinks the outline by one pixel on each side: a group at
                    // (0, 0, 100, 20) becomes (1, 1, 98, 18).
                    mWorkbookHandler.mDragColumnRect.Inflate(-1, -1);
                    // Only the column panel area is repainted, so the rows are left alone.
                    TreeList.Invalidate(ViewInfo.ViewRects.ColumnPanel);
                }
                else
                {
                    // Any other hover outlines the hit element's own bounds, shrunk the same way.
                    mWorkbookHandler.mDragColumnRect = hitTest.Bounds;
                    mWorkbookHandler.mDragColumnRect.Inflate(-1, -1);
                    TreeList.Invalidate(ViewInfo.ViewRects.ColumnPanel);
                }
            }

            public override void MouseUp(MouseEventArgs e, TreeListHitTest ht)
            {
                // Subtracting one from the visible count gives the index of the last visible
                // column.
                const int AMOUNT_COLUMNS = 1;

                // The base handling runs before the reordering below.
                base.MouseUp(e, ht);
                TreeListHitInfo hitTest = TreeList.CalcHitInfo(e.Location);

                if (hitTest == null ||
                    mDragedColumn == null)
                {
                    return;
                }

                bool switchEnd = false;
                WorkbookTreeListColumn targetColumn = hitTest.Column as WorkbookTreeListColumn;

                // A drop past the last header targets the last visible column and sets switchEnd,
                // so that column is moved again afterwards.
                if (hitTest.HitInfoType == HitInfoType.BehindColumn)
                {
                    switchEnd = true;
                    targetColumn = TreeList.VisibleColumns[TreeList.VisibleColumns.Count - AMOUNT_COLUMNS] as WorkbookTreeListColumn;
                }

                if (targetColumn == null)
                {
                    return;
                }

                // A grouped target is reduced to its parent's left child, so a drop anywhere on a
                // group aims at the group's start and can match mDragedColumn.
                if (targetColumn.DisplayStyle != ColumnStyle.Regular &&
                    targetColumn.Parent != null)
                {
                    targetColumn = targetColumn.Parent.LeftChild;
                }

                if (targetColumn == null)
                {
                    return;
                }

                // Drops on the holder columns named by these NodeProperty values are refused, and
                // the column order stays unchanged.
                if (targetColumn.FieldName == NodeProperty.ParentRowIDHolder.ToString() ||
                    targetColumn.FieldName == NodeProperty.NodeTypeHolder.ToString() ||
                    targetColumn.FieldName == NodeProperty.TileHeightHolder.ToString() ||
                    targetColumn.FieldName == NodeProperty.TileWidthHolder.ToString())
                {
                        ClearDropArea();
                        return;
                }

                //If we're dropping on to the column we're already on
                //Don't bother reordering
                if (mDragedColumn == targetColumn)
                {
                    return;
                }

                // A single column takes the target's visible index; a group moves as a block
                // through its parent's StartVisibleIndex.
                if (mDragedColumn.DisplayStyle == ColumnStyle.Regular)
                {
                    mDragedColumn.VisibleIndex = targetColumn.VisibleIndex;
                }
                else if (mDragedColumn.Parent != null)
                {
                    mDragedColumn.Parent.StartVisibleIndex = targetColumn.VisibleIndex;
                }

                // For a drop past the end, the target, or its group, is then moved to the index
                // the dragged column now holds.
                if (switchEnd)
                {
                    if (targetColumn.DisplayStyle == ColumnStyle.Regular)
                    {
                        targetColumn.VisibleIndex = mDragedColumn.VisibleIndex;
                    }
                    else if (targetColumn.Parent != null)
                    {
                        targetColumn.Parent.StartVisibleIndex = mDragedColumn.VisibleIndex;
                    }
                }

                // Listeners are told of the change only when the control is a WorkbookTreeList;
                // the event carries the dragged column, which for a group is its left child.
                WorkbookTreeList treeList = TreeList as WorkbookTreeList;

                if (treeList != null)
                {
                    WorkbookColumnEventArgs eventArgs = new WorkbookColumnEventArgs(mDragedColumn);
                    treeList.RaiseColumnVisibleChanged(eventArgs);
                }

                ClearDropArea();
            }

            #endregion //Public Functions

            #region Private Functions
            /// <summary>
            /// Only empties the outline; it triggers no repaint itself.
            /// </summary>
            private void ClearDropArea()
            {
                mWorkbookHandler.mDragColumnRect = Rectangle.Empty;
            }
            #endregion //Private Functions
        }

        #endregion //Private Classes
    }
}
