/*
 * Groups up to three tree-list columns in left, middle and right slots and presents them as one
 * header column. Assigning a slot links that column back to this group and records its position.
 * Width, visibility, visible-index range, bounds, paint state and sorting are either computed from
 * the present children or pushed down to them, always in left, middle, right order. Bounds and
 * state are read from the owning tree list's view info, so they reflect its latest layout. Name,
 * caption, level and display style are only stored.
 */
using System;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    public class GroupTreeListColumn
    {
        #region Private Variables
        private string mName;
        private string mCaption;
        private bool mVisible;
        private int mLevel;
        /// <summary>
        /// Any slot may be null, and the children always form a left-to-right run.
        /// </summary>
        private WorkbookTreeListColumn mLeftChild;
        private WorkbookTreeListColumn mMiddleChild;
        private WorkbookTreeListColumn mRightChild;
        /// <summary>
        /// Owning tree list, read only by GetBounds and State to look up each child's layout info.
        /// </summary>
        private WorkbookTreeList mTreeList;
        /// <summary>
        /// Not set in the constructor, so it holds the enum's default until DisplayStyle is
        /// assigned.
        /// </summary>
        private ColumnStyle mDisplayStyle;
        #endregion

        #region Constructor
        /// <summary>
        /// Starts with no children and hidden; children are attached afterwards through the slot
        /// setters.
        /// </summary>
        public GroupTreeListColumn(WorkbookTreeList treeList) 
            : base()
        {
            mName = String.Empty;
            mCaption = String.Empty;
            mVisible = false;
            mLevel = 0;
            mLeftChild = null;
            mMiddleChild = null;
            mRightChild = null;
            mTreeList = treeList;
        }
        #endregion

        #region Properties
        public String Name
        {
            set { mName = value; }
            get { return mName; }
        }

        public String Caption
        {
            set { mCaption = value; }
            get { return mCaption; }
        }

        /// <summary>
        /// Sum of the present children's widths, for example 80 + 0 + 120 = 200 with no middle
        /// child, and 0 when no slot is filled.
        /// </summary>
        public Int32 Width
        {
            get {
                Int32 width = 0;
                if (null != mLeftChild)  width += mLeftChild.Width;
                if (null != mMiddleChild) width += mMiddleChild.Width;
                if (null != mRightChild) width += mRightChild.Width;
                return width;
            }
        }


        public Boolean Visible
        {
            // A child is assigned only when its flag differs, so children that already match are
            // not set again.
            set {
                mVisible = value;
                if (null != mLeftChild)
                    if (mLeftChild.Visible != mVisible) mLeftChild.Visible = value;
                if (null != mMiddleChild)
                    if (mMiddleChild.Visible != mVisible) mMiddleChild.Visible = value;
                if (null != mRightChild) 
                    if (mRightChild.Visible != mVisible) mRightChild.Visible = value;
            }
            get { return mVisible; }
        }

        public Int32 StartVisibleIndex
        {
            get
            {
                // Returns the leftmost present child's index, or 0 when the group is empty.
                if (null != mLeftChild) return mLeftChild.VisibleIndex;
                if (null != mMiddleChild) return mMiddleChild.VisibleIndex;
                if (null != mRightChild) return mRightChild.VisibleIndex;
                return 0;

            }
            set {

                Int32 index = value;
                // For a negative value, each present child whose index is not already -1 gets a
                // negative index: the left and middle get -1, and the right gets the value passed
                // in.
                if (index < 0)
                {
                    if (null != mLeftChild && mLeftChild.VisibleIndex != -1) mLeftChild.VisibleIndex = -1;
                    if (null != mMiddleChild && mMiddleChild.VisibleIndex != -1) mMiddleChild.VisibleIndex = -1;

                    if (null != mRightChild && mRightChild.VisibleIndex != -1) mRightChild.VisibleIndex = index;
                }
                else
                {                    
                    if (null != mLeftChild)
                    {
                        if (mLeftChild.VisibleIndex != index) mLeftChild.VisibleIndex = index;
                        // The next index comes from what the child reports after the assignment,
                        // not from value + 1. For value 5 with all slots filled, the children get
                        // 5, 6 and 7; without a middle child, the right one gets 6.
                        index = mLeftChild.VisibleIndex + 1;
                    }

                    if (null != mMiddleChild)
                    {
                        if (mMiddleChild.VisibleIndex != index) mMiddleChild.VisibleIndex = index;
                        index = mMiddleChild.VisibleIndex + 1;
                    }

                    if (null != mRightChild)
                        if (mRightChild.VisibleIndex != index) mRightChild.VisibleIndex = index;
                }

            }
        }

        public Int32 EndVisibleIndex
        {
            get
            {
                // Rightmost present child's index; 0 for an empty group, which looks the same as a
                // real index of 0.
                if (null != mRightChild) return mRightChild.VisibleIndex;
                if (null != mMiddleChild) return mMiddleChild.VisibleIndex;
                if (null != mLeftChild) return mLeftChild.VisibleIndex;
                return 0;
            }
        }

        /// <summary>
        /// Unions the header rectangles of the present children that have layout info in the tree
        /// list's view info. Children without info are skipped, and Rectangle.Empty is returned
        /// when none has any.
        /// </summary>
        public System.Drawing.Rectangle GetBounds()
        {
            System.Drawing.Rectangle rect = System.Drawing.Rectangle.Empty;
            if (null != mLeftChild)
            {
                ColumnInfo info = mTreeList.ViewInfo.ColumnsInfo[mLeftChild];
                if (null != info)
                {
                    // The first rectangle found is taken as is, so the union never starts from the
                    // empty rectangle at the origin.
                    if (rect.IsEmpty)
                        rect = info.Bounds;
                    else
                        rect = System.Drawing.Rectangle.Union(rect, info.Bounds);
                }
            }

            if (null != mMiddleChild)
            {
                ColumnInfo info = mTreeList.ViewInfo.ColumnsInfo[mMiddleChild];
                if (null != info)
                {
                    if (rect.IsEmpty)
                        rect = info.Bounds;
                    else
                        rect = System.Drawing.Rectangle.Union(rect, info.Bounds);
                }

            }

            if (null != mRightChild)
            {
                ColumnInfo info = mTreeList.ViewInfo.ColumnsInfo[mRightChild];
                if (null != info)
                {
                    if (rect.IsEmpty)
                        rect = info.Bounds;
                    else
                        rect = System.Drawing.Rectangle.Union(rect, info.Bounds);
                }
            }
            return rect;
        }

        public DevExpress.Utils.Drawing.ObjectState State
        {
            get {
                // Starts from Normal and ORs in each laid-out child's state flags, so the group
                // shows hot or pressed whenever any one child is.
                DevExpress.Utils.Drawing.ObjectState state = DevExpress.Utils.Drawing.ObjectState.Normal;
                if (null != mLeftChild)
                {
                    ColumnInfo info = mTreeList.ViewInfo.ColumnsInfo[mLeftChild];
                    if (null!=info)
                    {
                      state |= info.State;
                    }
                }
                if (null != mMiddleChild)
                {
                    ColumnInfo info = mTreeList.ViewInfo.ColumnsInfo[mMiddleChild];
                    if (null!=info)
                    {
                      state |= info.State;
                    }
                }
                if (null != mRightChild)
                {
                    ColumnInfo info = mTreeList.ViewInfo.ColumnsInfo[mRightChild];
                    if (null != info)
                    {
                        state |= info.State;
                    }
                }
                return state;
            }
       
        }

        public Boolean Contains(WorkbookTreeListColumn column)
        {
            // Membership is tested by comparing the column against each filled slot.
            if (null == column) 
                return false;

            if (null != mLeftChild && mLeftChild == column) return true;
            if (null != mMiddleChild && mMiddleChild == column) return true;
            if (null != mRightChild && mRightChild == column) return true;
            
            return false;
        }


        public Int32 Level
        {
            set { mLevel = value; }
            get { return mLevel; }
        }

        public WorkbookTreeListColumn LeftChild
        {
            set
            {
                // The column being replaced is detached from this group before the new one is
                // linked, so it no longer points at this group.
                if (null != mLeftChild)
                {
                    mLeftChild.Parent = null;                   
                }
                mLeftChild = value;
                if (null != mLeftChild)
                {
                    mLeftChild.Parent = this;
                    // Position tells the column which slot it fills; the middle and right setters
                    // do the same with their own slot.
                    mLeftChild.Position = ColumnPosition.Left;
                }
            }
            get { return mLeftChild; }
        }

        public WorkbookTreeListColumn MiddleChild
        {
            set
            {
                if (null != mMiddleChild)
                {
                    mMiddleChild.Parent = null;
                }
                mMiddleChild = value;
                if (null != mMiddleChild)
                {
                    mMiddleChild.Parent = this;
                    mMiddleChild.Position = ColumnPosition.Middle;
                }
                    
            }
            get { return mMiddleChild; }
        }

        public WorkbookTreeListColumn RightChild
        {
            set
            {
                if (null != mRightChild)
                {
                    mRightChild.Parent = null;
                }
                mRightChild = value;
                if (null != mRightChild)
                {
                    mRightChild.Parent = this;
                    mRightChild.Position = ColumnPosition.Right;
                }
            }
            get { return mRightChild; }
        }

        /// <summary>
        /// Number of filled slots, from 0 to 3.
        /// </summary>
        public Int32 Count
        {
            get
            {
                Int32 count = 0;
                if (null != mLeftChild) count++;
                if (null != mMiddleChild) count++;
                if (null != mRightChild) count++;
                return count;
            }
        }

        public ColumnStyle DisplayStyle
        {
            set { mDisplayStyle = value; }
            get { return mDisplayStyle; }
        }


        public Boolean AllowSort
        {
            get
            {
                // The group can be sorted when at least one present child allows sorting; it is
                // false for an empty group.
                if (null != mLeftChild && mLeftChild.OptionsColumn.AllowSort) return true;
                if (null != mMiddleChild && mMiddleChild.OptionsColumn.AllowSort) return true;
                if (null != mRightChild && mRightChild.OptionsColumn.AllowSort) return true;
                return false;
            }
        }
        #endregion
    }
}
