/*
 * Draws a strip of tab headers for the pages of a WorkbookTabControl and turns mouse and keyboard
 * input on it into page selection, reordering and renaming. TabChanged is the refresh path: it
 * rebuilds mPageHeaderList from the owner's pages, lays out each header's Region starting from
 * mRegionStartIndex, the first header shown, and repaints. Hit testing, painting and navigation
 * all read those Regions, so the rebuild must come before the layout. A drag records a source and
 * a drop header across mouse down, move and up, and ends by calling the owner's MovePage.
 * Double-clicking opens an inline TextBox; ConfirmRename or CancelRename ends that edit, and
 * renaming raises the owner's naming events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Takeoff.ApplicationCore;
using Autodesk.Takeoff.Workbook.Properties;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Workbook.TabControl
{
    /// <summary>
    /// View for workbook tab
    /// </summary>
    public class WorkbookTabHeaderPanel : BasePanel
    {
        #region Fields
        private IList<WorkbookTabHeaderItem> mPageHeaderList = new List<WorkbookTabHeaderItem>();
        private TextBox mRenameBox;
        /// <summary>
        /// Index of the first header laid out at x = 0. Headers before it get an empty region, so
        /// GetTabHeader never finds them.
        /// </summary>
        private int mRegionStartIndex = 0;
        /// <summary>
        /// Created once in the constructor and used only to measure header text, for the layout and
        /// for the rename box.
        /// </summary>
        private Graphics mGraphics = null;
        /// <summary>
        /// Header being dragged, set on mouse down only when that header allows dragging; null
        /// means no drag is in progress.
        /// </summary>
        private WorkbookTabHeaderItem mDragPageHeaderItem = null;
        /// <summary>
        /// Current drop target. It starts as the dragged header, and when mEndRegion is set it
        /// stands for the position after the last header.
        /// </summary>
        private WorkbookTabHeaderItem mDropPageHeaderItem = null;
        private bool mMouseDown = false;
        private bool mMouseDownMove = false;
        private bool mEndRegion = false;
        private Point mMouseDownPoint = new Point(0, 0);
        private Cursor mCursor = null;
        /// <summary>
        /// Set once an edit has been committed or cancelled, so a second ConfirmRename for the same
        /// edit does nothing; double-click clears it when it opens the box.
        /// </summary>
        private bool mConfirmRenamed = false;
        private WorkbookTabHeaderItem mRenamingHeaderItem = null;
        private WorkbookTabControl mOwner = null;
       
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor
        /// </summary>
        public WorkbookTabHeaderPanel()
            :this(null)
        {
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="owner">owner</param>
        public WorkbookTabHeaderPanel(WorkbookTabControl owner)
        {
            // owner may be null, as with the parameterless constructor; TabChanged and
            // SelectedPageChanged then skip the layout until Owner is set and one of them runs
            // again.
            mOwner = owner;
            mGraphics = this.CreateGraphics();
            this.EnabledChanged += new EventHandler(WorkbookTabHeaderPanel_EnabledChanged);
            //Create a textbox for renaming
            mRenameBox = new TextBox();
            mRenameBox.BorderStyle = BorderStyle.None;
            mRenameBox.KeyDown += new KeyEventHandler(mRenameBox_KeyDown);
            mRenameBox.LostFocus += new EventHandler(mRenameBox_LostFocus);
            this.Controls.Add(mRenameBox);
        }
        #endregion

        #region Properties
        public WorkbookTabControl Owner
        {
            get
            {
                return mOwner;
            }
            set
            {
                mOwner = value;
            }
        }

        public System.Windows.Forms.TextBox RenameBox
        {
            get { return mRenameBox; }
        }
        #endregion

        #region Member Functions
        /// <summary>
        /// Notify view that tab changed
        /// </summary>
        public void TabChanged()
        {
            //Cancel the rename operation
            CancelRename();
            // A tab change drops an open rename instead of committing it; the layout needs an
            // owner to list the pages from.
            if (mOwner != null)
            {
                UpdateHeaderItems();
                UpdateItemRegions();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Notify view that page changed
        /// </summary>
        public void SelectedPageChanged()
        {
            //Confirm renaming
            ConfirmRename();
            // Unlike TabChanged, a page change commits the pending rename first.
            if (mOwner != null)
            {
                UpdateHeaderItems();
                UpdateItemRegions();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Notify view that home state changed
        /// </summary>
        public void NavigationStateChanged(NavigationState state)
        {
            //Confirm renaming
            ConfirmRename();
            // Each case only moves mRegionStartIndex; TabChanged at the end lays the headers out
            // again from the new start.
            switch (state)
            {
                case NavigationState.Home:
                    mRegionStartIndex = 0;
                    break;
                // Prev stops at 0.
                case NavigationState.Prev:
                    if (mRegionStartIndex > 0)
                        mRegionStartIndex--;
                    break;
                case NavigationState.Next:
                    // Next advances one header only while the last header's right edge, from the
                    // previous layout, lies past the panel's width, that is, while some header is
                    // still cut off on the right. With no headers the first check fails and
                    // nothing moves.
                    if (mRegionStartIndex < mPageHeaderList.Count)
                    {
                        Rectangle last = mPageHeaderList[mPageHeaderList.Count - 1].Region;
                        if (last.Right > this.Width)
                            mRegionStartIndex++;
                    }
                    break;
                case NavigationState.End:
                    // in case mRegionStartIndex was negative.
                    if (mRegionStartIndex < 0)
                    {
                        mRegionStartIndex = 0;
                    }
                    Rectangle lastRegion = mPageHeaderList[mPageHeaderList.Count - 1].Region;
                    // Scrolls right one header at a time, taking each hidden header's width off
                    // the last header's right edge, until that edge fits or only the last header
                    // is left at the start. For a panel 200 wide, start 0 and three headers 80
                    // wide, the edge is 240; one step brings it to 160 and sets the start to 1.
                    int Boundary = lastRegion.Right;

                    //try to move the last page at least one tab
                    //just to make sure the last tab showing
                    while (Boundary > this.Width && mRegionStartIndex < (mPageHeaderList.Count - 1))
                    {
                        Boundary -= mPageHeaderList[mRegionStartIndex].Region.Width;
                        mRegionStartIndex++;
                    }
                    break;
            }
            // TabChanged also cancels any rename, but ConfirmRename above has already closed the
            // box, so that call does nothing here.
            TabChanged();
        }

        private WorkbookTabHeaderItem GetWorkbookTabHeader(int pageIndex)
        {
            // Returns null when the owner gives back no page for the index.
            WorkbookTabPage pageView = mOwner.GetPage(pageIndex);
            if (pageView == null) { return null; }
            return pageView.HeaderItem;
        }

        private WorkbookTabHeaderItem GetTabHeader(Point location)
        {
            // The first header whose region contains the point wins. Scrolled-off headers have
            // Rectangle.Empty, which contains no point.
            foreach (WorkbookTabHeaderItem pageHeader in mPageHeaderList)
            {
                if (pageHeader.Region.Contains(location))
                    return pageHeader;
            }
            return null;
        }

        private void UpdateHeaderItems()
        {
            mPageHeaderList.Clear();

            foreach (WorkbookTabPage pageView in this.mOwner.GetPages())
            {
                // Pages without a header item are left out, so this list can be shorter than the
                // owner's page list. Each kept header's Enable mirrors the panel's Enabled state.
                WorkbookTabHeaderItem pageHeader = pageView.HeaderItem;
                //Set enable state
                if (pageHeader != null)
                {
                    pageHeader.Enable = this.Enabled;
                    mPageHeaderList.Add(pageHeader);
                }
            }
        }

        private void UpdateItemRegions()
        {
            // When the start index is at or past the end of the list, every header is cleared and
            // none is laid out.
            if (mPageHeaderList.Count <= mRegionStartIndex)
            {
                foreach (WorkbookTabHeaderItem pageHeader in mPageHeaderList)
                {
                    pageHeader.Region = Rectangle.Empty;
                    pageHeader.IsDrawn = false;
                }
                return;
            }

            int nextPos = 0;

            //Set items before start index
            for (int i = 0; i < mRegionStartIndex; i++)
            {
                mPageHeaderList[i].Region = Rectangle.Empty;
                mPageHeaderList[i].IsDrawn = false;
            }

            //Set items after start index
            for (int i = mRegionStartIndex; i < mPageHeaderList.Count; i++)
            {
                SizeF size = mGraphics.MeasureString(mPageHeaderList[i].Name, this.Font);
                // The space between text and the border of tab item is 3
                Rectangle region = new Rectangle(nextPos, 0, (int)size.Width + 6, (int)size.Height + 6);
                mPageHeaderList[i].Region = region;
                // IsDrawn is set for regions that overlap the visible client area. Headers past
                // the right edge still get regions, which the Next and End navigation reads.
                if (mPageHeaderList[i].Region.IntersectsWith(this.ClientRectangle))
                    mPageHeaderList[i].IsDrawn = true;

                nextPos += region.Width;
            }
        }
        #endregion

        #region Event
        private void ResetFlags()
        {
            mMouseDown = false;
            mMouseDownMove = false;
            mMouseDownPoint = new Point(0, 0);
            // Restores the cursor that was saved on mouse down, before the drag switched it to a
            // hand.
            this.Cursor = mCursor;
            mDragPageHeaderItem = null;
            mDropPageHeaderItem = null;
            mEndRegion = false;
        }

        /// <summary>
        /// Confirm renaming operation
        /// </summary>
        public bool ConfirmRename()
        {
            // Acts only while the box is shown and the edit has not yet been ended; otherwise
            // returns false.
            if (mRenameBox.Visible == true && mConfirmRenamed == false)
            {
                // The flag is set before the box is hidden, so any further call for this edit,
                // including one from the box's LostFocus handler, finds the edit already ended.
                mConfirmRenamed = true;
                mRenameBox.Visible = false;


                PageNameChangedEventArgs eventArgs = null;
                WorkbookTabPage view = mRenamingHeaderItem.WorkbookTabPage;
                if (view == null) { return true; }//it is the "+" button

                eventArgs = new PageNameChangedEventArgs(view, view.Caption, mRenameBox.Text);
                // A handler can reject the new name by setting Cancel; the old caption then stays
                // and the method still returns true.
                this.mOwner.RaisePageNameChanged(eventArgs);

                if (eventArgs.Cancel)
                {
                    return true;
                }
                else
                {
                    // The new name changes the measured width, so TabChanged lays out all headers
                    // again.
                    mRenamingHeaderItem.Name = mRenameBox.Text;

                    //Notify view that tab changed
                    TabChanged();
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancel renaming operation
        /// </summary>
        public void CancelRename()
        {
            if (mRenameBox.Visible == true)
            {
                // Marking the edit as ended keeps a later LostFocus from committing the typed
                // text.
                mConfirmRenamed = true;
                mRenameBox.Visible = false;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            //Draw tabs
            foreach (WorkbookTabHeaderItem pageHeader in mPageHeaderList)
            {
                pageHeader.Draw(e.Graphics, this.Font);
            }

            //Draw dragging region flag
            if (mMouseDownMove == true)
            {
                if (mDropPageHeaderItem == null)
                {
                    e.Graphics.FillPolygon(Brushes.Black,
                        new Point[] {
                            new Point(mDropPageHeaderItem.Region.X,mDropPageHeaderItem.Region.Y),
                            new Point(mDropPageHeaderItem.Region.X+2,mDropPageHeaderItem.Region.Y),
                            new Point(mDropPageHeaderItem.Region.X,mDropPageHeaderItem.Region.Y+4)});
                }
                else
                {
                    // The marker is a small triangle at the top of the drop header. It sits at the
                    // header's right edge when dropping after the last header, and at its left
                    // edge otherwise, showing insertion before it.
                    if (mEndRegion)
                    {
                        e.Graphics.FillPolygon(Brushes.Black,
                            new Point[] {
                            new Point(mDropPageHeaderItem.Region.Right,mDropPageHeaderItem.Region.Top),
                            new Point(mDropPageHeaderItem.Region.Right-2,mDropPageHeaderItem.Region.Top),
                            new Point(mDropPageHeaderItem.Region.Right,mDropPageHeaderItem.Region.Top+4)});
                    }
                    else
                    {
                        e.Graphics.FillPolygon(Brushes.Black,
                            new Point[] {
                            new Point(mDropPageHeaderItem.Region.X-2,mDropPageHeaderItem.Region.Y),
                            new Point(mDropPageHeaderItem.Region.X+2,mDropPageHeaderItem.Region.Y),
                            new Point(mDropPageHeaderItem.Region.X,mDropPageHeaderItem.Region.Y+4)});
                    }
                }
            }
        }

        void WorkbookTabHeaderPanel_EnabledChanged(object sender, EventArgs e)
        {
            // Re-reading the pages copies the new Enabled value into each header's Enable.
            TabChanged();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            //Left button down
            if (e.Button != MouseButtons.Left) { return; }

            //Get the page header control of current mouse position
            WorkbookTabHeaderItem mousePageHeader = GetTabHeader(e.Location);
            if (mousePageHeader == null) { return; }

            // A dimmed header ignores the click apart from a repaint, so it can be neither
            // selected nor dragged.
            if (mousePageHeader.Dimmed)
            {
                this.Invalidate();
                return;
            }
            //Record flags for drag page
            mMouseDown = true;
            mMouseDownPoint = e.Location;

            // A rename on a different header is committed before the selection moves; clicking the
            // header being renamed leaves the edit open.
            if(mRenamingHeaderItem != mousePageHeader)
            {
                ConfirmRename();
            }

            // Selection happens on every left click on a header that is not dimmed, whether or not
            // a drag follows.
            this.mOwner.SelectedTabPage = mousePageHeader.WorkbookTabPage;
            // A draggable header becomes both drag source and initial drop target, so a click
            // without movement ends with source equal to target and no move. The cursor is saved
            // here for ResetFlags.
            if (mousePageHeader.CanDrag == true)
            {
                mDragPageHeaderItem = mousePageHeader;
                mDropPageHeaderItem = mousePageHeader;

                mCursor = this.Cursor;
            }
            this.Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // With no drag source, moving the mouse only updates the hover state of every header.
            if (mDragPageHeaderItem == null)
            {
                //Set mouse enter state
                foreach (WorkbookTabHeaderItem pageHeader in mPageHeaderList)
                {
                    if (pageHeader.Region.Contains(e.Location))
                        pageHeader.MouseEnter = true;
                    else
                        pageHeader.MouseEnter = false;
                }
                this.Invalidate();

                return;
            }

            //Drag started
            if (mMouseDown == true)
            {
                Size dragSize = SystemInformation.DragSize;

                // The threshold rectangle is SystemInformation.DragSize centred on the press
                // point. For a 4 by 4 size around (100, 10) it covers x 98 to 101 and y 8 to 11,
                // and moves inside it are ignored.
                Rectangle dragRect = new Rectangle(
                    mMouseDownPoint.X - dragSize.Width / 2,
                    mMouseDownPoint.Y - dragSize.Height / 2,
                    dragSize.Width,
                    dragSize.Height);

                if (dragRect.Contains(e.Location))
                    return;

                // Once the pointer is past the threshold the drag is shown, and a pointer beyond
                // the left or right edge scrolls one header per move event.
                this.Cursor = Cursors.Hand;
                mMouseDownMove = true;

                //Set navigation state
                if (e.X < this.ClientRectangle.Left)
                    NavigationStateChanged(NavigationState.Prev);
                else if (e.X > this.ClientRectangle.Right)
                    NavigationStateChanged(NavigationState.Next);

                WorkbookTabHeaderItem dropPageHeaderItem = GetTabHeader(e.Location);
                // A non-draggable header never becomes the drop target; while the pointer is over
                // one, the previous target is kept.
                if (dropPageHeaderItem != null && dropPageHeaderItem.CanDrag == true)
                    mDropPageHeaderItem = dropPageHeaderItem;

                mEndRegion = false;
                //Drop to end
                if (dropPageHeaderItem == null)
                {
                    // Over empty space right of the last header, the drop goes after that header.
                    // Empty space anywhere else keeps the previous target.
                    WorkbookTabHeaderItem lastPageHeader = mPageHeaderList[mPageHeaderList.Count - 1];
                    if (lastPageHeader != null)
                        if (e.X > lastPageHeader.Region.Right)
                        {
                            mDropPageHeaderItem = lastPageHeader;
                            mEndRegion = true;
                        }
                }

                this.Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Releasing the right button abandons any drag without moving a page.
            if (e.Button == MouseButtons.Right)
            {
                ResetFlags();
                this.Invalidate();
                return;
            }

            //Drag completed
            if (mDragPageHeaderItem !=null && mDropPageHeaderItem != null && mDragPageHeaderItem != mDropPageHeaderItem)
            {
                // Dropping after the last header passes PagesCount as the target position;
                // otherwise the drop header's page is passed as the target. Nothing moves when the
                // drop target is still the dragged header.
                if (mEndRegion)
                    this.mOwner.MovePage(this.mOwner.PagesCount, mDragPageHeaderItem.WorkbookTabPage);
                else
                    this.mOwner.MovePage(mDropPageHeaderItem.WorkbookTabPage, mDragPageHeaderItem.WorkbookTabPage);
            }

            ResetFlags();
            this.Invalidate();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            //Left button down
            if (e.Button != MouseButtons.Left) { return; }

            WorkbookTabHeaderItem mousePageHeader = GetTabHeader(e.Location);
            if (mousePageHeader == null) { return; }

            // A header that cannot be renamed shows the locked alert and opens no editor; a dimmed
            // header opens none either, without an alert.
            if (mousePageHeader.CanRename == false)
            {
                ErrMsgReporter.ShowExcliamMsgBox(Autodesk.Takeoff.Workbook.Properties.Resources.STR_LOCKED_ALERT);
            }

            if (mousePageHeader.CanRename == true && mousePageHeader.Dimmed==false)
            {
                mRenameBox.Clear();
                mRenameBox.Text = mousePageHeader.Name;

                //Set rename box state
                mRenameBox.Size = mGraphics.MeasureString(mousePageHeader.Name, this.Font).ToSize();
                // The box is sized to the current name's text and placed 3 pixels in and 1 pixel
                // down inside the header, over the padding that UpdateItemRegions adds.
                mRenameBox.Location = new Point(mousePageHeader.Region.X + 3, mousePageHeader.Region.Y + 1);
                mRenameBox.Visible = true;
                mRenameBox.ShortcutsEnabled = true;
                mRenameBox.Focus();
                mRenameBox.SelectAll();
                mRenameBox.BringToFront();

                // Clearing the flag arms ConfirmRename for this edit, and mRenamingHeaderItem
                // records which header the edit applies to.
                mConfirmRenamed = false;
                mRenamingHeaderItem = mousePageHeader;

                PageNameChangedEventArgs eventArgs = new PageNameChangedEventArgs(mousePageHeader.WorkbookTabPage, mousePageHeader.Name, mousePageHeader.Name);
                // PageNameChanging is raised before any typing, with the current name as both the
                // old and the new value.
                this.mOwner.RaisePageNameChanging(eventArgs);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            //Clear mouseEnter state
            foreach (WorkbookTabHeaderItem pageHeader in mPageHeaderList)
                pageHeader.MouseEnter = false;

            // Clears hover on every header, since the pointer is no longer over the panel.
            this.Invalidate();
        }

        private void mRenameBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                ConfirmRename();
                // Marking the key handled keeps Return and Escape from further processing by the
                // text box.
                e.Handled = true;
            }

            if (e.KeyData == Keys.Escape)
            {
                CancelRename();
                e.Handled = true;
            }
        }

        private void mRenameBox_LostFocus(object sender, EventArgs e)
        {
            // Moving focus away commits the edit rather than discarding it.
            ConfirmRename();
        }

        #endregion
    }
}
