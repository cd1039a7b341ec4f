using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
   /// <summary>
   /// Replaces header resizing with a drawn guide line: a boundary drag can resize, hide or restore
   /// a column, and the Title column is kept in the first position.
   /// </summary>
   class DynamicColumnWidthVisitor : IFunctor<TreeList>
   {
      private Point mDraggingLineStart = Point.Empty;
      /// <summary>
      /// Pixel distance from a column edge that counts as grabbing the boundary; it is also the
      /// width below which a column is hidden.
      /// </summary>
      private const int HoverColumnArea = 10;

      private ContentBrowserTreeList mTreeList; 

      private bool mIsDrawing;

      private int mOriginalRight;

      private DevExpress.XtraTreeList.Columns.TreeListColumn mDraggingColumn;
      /// <summary>
      /// Holding the distance between mousedown.x and column left or right bound
      /// </summary>
      private int mOffset;

      /// <summary>
      /// Determine which column to drag, some column has two draggable boundary:
      /// _______________ <- right boundary
      /// |       |     | <- left boundary
      /// </summary>
      /// <param name="info">mouse position hit info</param>
      /// <returns>dragable column object</returns>
      private DevExpress.XtraTreeList.Columns.TreeListColumn GetDraggingColumn(DevExpress.XtraTreeList.TreeListHitInfo info)
      {
         // Near a column's left edge, the boundary belongs to the previous column; near its right
         // edge, it belongs to the hovered column.
         if (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Column)
         {
            // A negative absolute index means there is no real column under the mouse, so there is
            // nothing to drag.
            if (info.Column.AbsoluteIndex < 0)
            {
               return null;
            }

			      if (info.Bounds.Left > info.MousePoint.X - HoverColumnArea && info.Column.AbsoluteIndex > 0)
			      {
				      TreeListColumn column = mTreeList.Columns[info.Column.AbsoluteIndex - 1];
				      if (column != null)
				      {
					      return column;
				      }
			      }
			      if (info.Bounds.Right < info.MousePoint.X + HoverColumnArea)
			      {
				      return info.Column; 
			      }
         }
         else if (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ColumnButton)
         {
            return info.Column;
         }
         return null;
      }

      /// <summary>
      /// Drag the line while dragging
      /// </summary>
      private void DragLine()
      {
         mIsDrawing = true;
         if (mDraggingColumn != null)
         {
            // The area is invalidated so that Painted draws the line at the new position; the line
            // itself is drawn only in treeList_Painted.
            Rectangle invalidate = GetInvalidateRec(new Point(mDraggingLineStart.X, mDraggingLineStart.Y));
            mTreeList.Invalidate(invalidate);
         }
      }

      /// <summary>
      /// Unset drawing flag and clear last drawing
      /// </summary>
      private void UnDrawLine()
      {
         mIsDrawing = false;
         if (mDraggingLineStart != Point.Empty)
         {
            Rectangle invalidate = GetInvalidateRec(mDraggingLineStart);
            mTreeList.Invalidate(invalidate);
         }
      }

      /// <summary>
      /// A one-pixel-wide strip from the point to the full control height, matching the line drawn
      /// in treeList_Painted.
      /// </summary>
      private Rectangle GetInvalidateRec(Point invalidatePoint)
      {
         return new Rectangle(invalidatePoint.X, invalidatePoint.Y, 1, mTreeList.Height);
      }

      /// <summary>
      /// Reformat the visible index after moving some column
      /// </summary>
      private void ReFormatColumns()
      {
         foreach (TreeListColumn column in mTreeList.Columns)
         {
            if (column.VisibleIndex >= 0)
            {
               column.VisibleIndex = column.AbsoluteIndex;
            }
         }
      }

      /// <summary>
      /// Lock the sort release the sort
      /// </summary>
      /// <param name="allowSort">flag to allow or prevent column sorting</param>
      private void AllowColumnsSort(bool allowSort)
      {
			foreach (TreeListColumn column in mTreeList.Columns)
			{
				column.OptionsColumn.AllowSort = allowSort;
			}
		}

		private void AllowColumnsMove(bool allowMove)
		{
			foreach (TreeListColumn column in mTreeList.Columns)
			{
				column.OptionsColumn.AllowMove = allowMove;
			}
		}

      /// <summary>
      /// Hide a column
      /// </summary>
      /// <param name="treeListColumn">column to hide</param>
      private void MakeInvisible(TreeListColumn treeListColumn)
      {
			// The first column is never hidden; it is shrunk to its minimum width instead, so the
			// tree always keeps a column.
			if (treeListColumn.AbsoluteIndex != 0)
			{
				treeListColumn.VisibleIndex = -1;
			}
			else
			{
            treeListColumn.Width = treeListColumn.MinWidth;
         }
      }

      /// <summary>
      /// Prevent drag Title column to other place
      /// </summary>
      /// <param name="sender">treelist object</param>
      /// <param name="e">drag arg</param>
      private void treeList_DragObjectOver(object sender, DragObjectOverEventArgs e)
      {
         if (e.DragObject is DevExpress.XtraTreeList.Columns.TreeListColumn)
         {

            DevExpress.XtraTreeList.Columns.TreeListColumn column = e.DragObject as DevExpress.XtraTreeList.Columns.TreeListColumn;
            // The Title column cannot be moved, and no other column can be dropped into position
            // 0.
            if (column.FieldName == ContentBrowserColumns.TitleFieldName)
            {
               e.DropInfo.Valid = false;
            }
				else if (e.DropInfo.Index == 0)
				{
					e.DropInfo.Valid = false;
				}
         }
      }

      /// <summary>
      /// Detect mouse move, and Update the dragging line
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void treeList_MouseMove(object sender, MouseEventArgs e)
      {
         TreeListHitInfo info = mTreeList.CalcHitInfo(e.Location);
         if (info != null)
         {
            // Remove last drawn line
            UnDrawLine();

            // Dragging mouse on the header row
            if (mDraggingColumn != null && Control.MouseButtons == MouseButtons.Left)
            {
               // The offset keeps the line at the same distance from the mouse as the grabbed
               // boundary was when the drag began.
               mDraggingLineStart.X = info.MousePoint.X + mOffset;
               DragLine();
            }
            else
            {
               DevExpress.XtraTreeList.Columns.TreeListColumn col = GetDraggingColumn(info);

               if (col != null)
               {
                  // The column is hidden, difinitly else branch was executed before
                  if (col.VisibleIndex >= 0)
                  {
                     mTreeList.Cursor = Cursors.VSplit;
                  }
                  else
                  {
                     mTreeList.Cursor = Cursors.NoMoveHoriz;
                  }
               }
               else
               {
                  // Only the cursors this class set are reset, so a cursor set by other code is
                  // left alone.
                  if (mTreeList.Cursor == Cursors.VSplit || mTreeList.Cursor == Cursors.NoMoveHoriz)
                  {
                     mTreeList.Cursor = Cursors.Default;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Handle column dragging operations 
      /// Handle three dragging operations: 
      /// 1. resize the last column
      /// 2. resize the last column, drag the last column to the inner
      /// 3. drag the middle column to left or right
      /// </summary>
      /// <param name="sender">treelist object</param>
      /// <param name="e">mouse up arg</param>
      private void treeList_MouseUp(object sender, MouseEventArgs e)
      {
         if (mDraggingColumn != null && e.Button == MouseButtons.Left)
         {
            TreeListHitInfo info = mTreeList.CalcHitInfo(e.Location);
            // Releasing past the last column restores a hidden column at the dragged width, or
            // widens a visible one by the distance dragged. For example, a right edge of 300
            // released at 360 adds 60.
            if (info != null && info.HitInfoType == HitInfoType.Empty)
            {
               // From 1 to 3, resize last column and drag it to last column's right
               if (mDraggingColumn.VisibleIndex < 0)
               {
                  mDraggingColumn.Width = mDraggingLineStart.X - mOriginalRight;
               }
               else
               {
                  mDraggingColumn.Width += mDraggingLineStart.X - mOriginalRight;
               }
               mDraggingColumn.VisibleIndex = mDraggingColumn.AbsoluteIndex;
               ReFormatColumns();
            }
            else if (info != null && info.Column != null)
            {
               // 2 resize the last column, drag the last column to the inner
               if (mDraggingColumn.VisibleIndex < 0)
               {
                  if (info.Column.AbsoluteIndex > mDraggingColumn.AbsoluteIndex)
                  {
                     mDraggingColumn.Width = mDraggingLineStart.X - mOriginalRight;
                  }
                  mDraggingColumn.VisibleIndex = mDraggingColumn.AbsoluteIndex;
                  ReFormatColumns();
               }
               else if (info.Column.AbsoluteIndex < mDraggingColumn.AbsoluteIndex)
               {
                  // 3 hide the middle column
                  MakeInvisible(mDraggingColumn);
               }
               else
               {
                  // 3 move the middle column to its right
                  if (info.Column.AbsoluteIndex == mDraggingColumn.AbsoluteIndex)
                  {
                     Point mousePoint = info.MousePoint;
                     // Releasing within HoverColumnArea of the left edge hides the column;
                     // otherwise its width runs from its left bound to the line.
                     if (mousePoint.X < HoverColumnArea)
                     {
                        MakeInvisible(mDraggingColumn);
                     }
                     else
                     {
                        mDraggingColumn.Width = mDraggingLineStart.X - info.Bounds.X;
                     }
                  }
                  else if (info.Column.AbsoluteIndex > mDraggingColumn.AbsoluteIndex)
                  {
                     mDraggingColumn.Width += mDraggingLineStart.X - mOriginalRight;
                  }
               }
            }
         }

			// Column moving was turned off at MouseDown while a boundary drag ran; it is turned
			// back on here whatever the outcome.
			if (mDraggingColumn != null)
			{
				AllowColumnsMove(true);
			}

         UnDrawLine();
      }

      /// <summary>
      /// Start dragging a boundary
      /// </summary>
      /// <param name="sender">treelist object</param>
      /// <param name="e">mouse down arg</param>
      private void treeList_MouseDown(object sender, MouseEventArgs e)
      {
         TreeListHitInfo info = mTreeList.CalcHitInfo(e.Location);
         if (info != null 
            && info.HitInfoType != HitInfoType.ColumnButton 
            && e.Button == MouseButtons.Left)
         {
            DevExpress.XtraTreeList.Columns.TreeListColumn column = GetDraggingColumn(info);
            if (column != null)
            {
               mDraggingColumn = column;
               // The line starts at the bottom of the header, so it is drawn only over the rows
               // below.
               mDraggingLineStart = new Point(info.Bounds.Right, info.Bounds.Bottom);
               // Grabbing the hovered column's right edge measures from its right bound; grabbing
               // its left edge, which drags the previous column, measures from its left bound.
               if (info.Column == column)
               {
                  mOffset = info.Bounds.Right - info.MousePoint.X;
						mOriginalRight = info.Bounds.Right;
               }
               else
               {
                  mOffset = info.Bounds.Left - info.MousePoint.X;
						mOriginalRight = info.Bounds.Left;
					}

					// Prevent sorting when clicking on a column
					this.AllowColumnsSort(false);

               if (mDraggingColumn != null)
               {
                  UnDrawLine();
                  mDraggingLineStart.X = info.MousePoint.X + mOffset;
                  DragLine();
               }
            }
            else
            {
               // A click that grabs no boundary while a split cursor is still shown clears any
               // drag left from before.
               if (mTreeList.Cursor == Cursors.VSplit || mTreeList.Cursor == Cursors.NoMoveHoriz)
               {
                  mDraggingColumn = null;
               }
            }
         }
			// Turning off column moving keeps the tree list from starting its own header drag
			// while the boundary is dragged.
			if (mDraggingColumn != null)
			{
				this.AllowColumnsMove(false);
			}
		}

      /// <summary>
      /// Handle painted event, draw dragging line with Whiteborad style
      /// </summary>
      /// <param name="sender">treelist object</param>
      /// <param name="e">paint arg</param>
      private void treeList_Painted(object sender, PaintEventArgs e)
      {
         if (mIsDrawing)
         {
            e.Graphics.DrawLine(Pens.Black, mDraggingLineStart, new Point(mDraggingLineStart.X, mTreeList.Height));
         }
      }

      /// <summary>
      /// Handle mouseupfired event, release column sort lock
      /// </summary>
      /// <param name="sender">mouseOverOp object</param>
      /// <param name="e">mouse event arg</param>
      private void mTreeList_MouseUpFired(object sender, MouseEventArgs e)
      {
			AllowColumnsSort(true);
         mDraggingColumn = null;
      }

      /// <summary>
      /// Automatically hide column which has been resized less then 10 pixels
      /// </summary>
      /// <param name="sender">treelist object</param>
      /// <param name="e">column changed arg</param>
      private void treeList_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
      {
			// Only visible columns are checked, so hiding does not run again for a column that is
			// already hidden.
			if (e.Column.VisibleIndex >= 0 && e.Column.Width < HoverColumnArea)
			{
            MakeInvisible(e.Column);
         }
      }

      #region IFunctor<TreeList> Members

      /// <summary>
      /// Visitor of treelist, subscribe treelist's events
      /// </summary>
      /// <param name="treeList">object to subscribe</param>
      public void ApplyTo(TreeList treeList)
      {
         treeList.MouseDown += new MouseEventHandler(treeList_MouseDown);
         treeList.MouseUp += new MouseEventHandler(treeList_MouseUp);
         treeList.MouseMove += new MouseEventHandler(treeList_MouseMove);
         treeList.ColumnWidthChanged += new DevExpress.XtraTreeList.ColumnChangedEventHandler(treeList_ColumnWidthChanged);
         treeList.DragObjectOver += new DragObjectOverEventHandler(treeList_DragObjectOver);
         // Painting and MouseUpFired need ContentBrowserTreeList; with any other tree list, the
         // line is never drawn and the sort lock is never released.
         mTreeList = treeList as ContentBrowserTreeList;
         if (mTreeList != null)
         {
            mTreeList.Painted += new PaintEventHandler(treeList_Painted);
            mTreeList.MouseUpFired += new MouseEventHandler(mTreeList_MouseUpFired);
         }
      }

      /// <summary>
      /// Release treelist's events
      /// </summary>
      /// <param name="treeList">object to release</param>
      public void ReleaseFrom(TreeList treeList)
      {
         treeList.MouseDown -= new MouseEventHandler(treeList_MouseDown);
         treeList.MouseUp -= new MouseEventHandler(treeList_MouseUp);
         treeList.MouseMove -= new MouseEventHandler(treeList_MouseMove);
         treeList.ColumnWidthChanged -= new DevExpress.XtraTreeList.ColumnChangedEventHandler(treeList_ColumnWidthChanged);
         treeList.DragObjectOver -= new DragObjectOverEventHandler(treeList_DragObjectOver);
         mTreeList = treeList as ContentBrowserTreeList;
         if (mTreeList != null)
         {
            mTreeList.Painted -= new PaintEventHandler(treeList_Painted);
            mTreeList.MouseUpFired -= new MouseEventHandler(mTreeList_MouseUpFired);
         }
      }
      #endregion
   }
}
