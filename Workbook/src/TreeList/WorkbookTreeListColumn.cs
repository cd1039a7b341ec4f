/*
 * Extends the DevExpress tree-list column with display, edit and layout settings for the workbook
 * grid, and keeps columns that belong to a GroupTreeListColumn positioned as one block. A grouped
 * column's Position turns its own visible index into the group's StartVisibleIndex, and hiding or
 * showing a column remembers its former index and syncs the parent group. The collection class
 * makes the tree list create this column type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.StyleFormatConditions;

namespace Autodesk.Takeoff.Workbook.TreeList
{
	public class WorkbookTreeListColumn : TreeListColumn
	{
		private TypeCode mDisplayType = TypeCode.String;
		private TypeCode mEditType = TypeCode.String;
		private int mLevel;
		private Keys[] mNeededTextKeys = new Keys[0];
		private FontStyle mFontStyle;
		private TextFormatFlags mTextFormatFlags;
		private StringAlignment mHeaderAlignment;
		private GroupTreeListColumn mParent;
		private bool mAllowHide;
		private bool mMultiSelect;
		private ColumnPosition mPosition;
		private int mOldVisibleIndex;
		private bool mIsUnitColumn;
		private bool mLocked;

		public WorkbookTreeListColumn()
		{
			mLevel = 0;
			// -1 means no index has been remembered by the Visible setter.
			mOldVisibleIndex = -1;
			this.mParent = null;
			
			this.OptionsColumn.AllowMove = true;
			this.OptionsColumn.AllowSort = false;
			this.OptionsColumn.AllowFocus = true;
			mAllowHide = true;
			mMultiSelect = false;
			mPosition = ColumnPosition.None;
			this.mHeaderAlignment = StringAlignment.Center;
            mFontStyle = FontStyle.Regular;
			mTextFormatFlags = TextFormatFlags.NoPrefix | TextFormatFlags.WordEllipsis;
		}

		public bool AllowHide
		{
			get { return mAllowHide; }
			set { mAllowHide = value; }
		}

		/// <summary>
		/// Locking sets ReadOnly on and AllowEdit off together, and unlocking reverses both.
		/// </summary>
		public bool Locked
		{
			get { return mLocked; }
			set
			{
				mLocked = value;
				OptionsColumn.ReadOnly = value;
				OptionsColumn.AllowEdit = !value;
			}
		}

		public bool MultiSelect
		{
			get { return mMultiSelect; }
			set { mMultiSelect = value; }
		}
		
		public TypeCode DisplayType
		{
            get { return mDisplayType; }
			set { mDisplayType = value; }
		}

		public TypeCode EditType
		{
			get { return mEditType; }
			set { mEditType = value; }
		}

		public Keys[] NeededTextKeys
		{
			get { return mNeededTextKeys; }
			set { mNeededTextKeys = value; }
		}

		public ColumnPosition Position
		{
			get { return mPosition; }
			set { mPosition = value; }
		}

		/// <summary>
		/// Taken from the parent group; a column with no parent is Regular.
		/// </summary>
		public ColumnStyle DisplayStyle
		{
			get
			{
				if (Parent != null) return Parent.DisplayStyle;
				return ColumnStyle.Regular;
			}
		}

		public int Level
		{
			get { return mLevel; }
			set { mLevel = value; }
		}

        public GroupTreeListColumn Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}
		
		public FontStyle FontStyle
		{
			get { return mFontStyle; }
			set { mFontStyle = value; }
		}

		public TextFormatFlags TextFormatFlags
		{
			get { return mTextFormatFlags; }
			set { mTextFormatFlags = value; }
		}

		public StringAlignment HeaderAlignment
		{
			get { return mHeaderAlignment; }
			set { mHeaderAlignment = value; }
		}

		public bool IsUnitColumn
		{
			get { return mIsUnitColumn; }
			set { mIsUnitColumn = value; }
		}

		/// <summary>
		/// Linear scan; a null or empty key array matches nothing.
		/// </summary>
		public bool IsNeededTextKey(Keys keyData)
		{
			if (mNeededTextKeys != null)
			{
				foreach (Keys key in mNeededTextKeys)
				{
					if (key == keyData) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Regular columns take the index as given. A grouped column subtracts the siblings placed
		/// left of it: a Right column at index 7 with left and middle siblings gives the group
		/// start 5. A non-negative index that drops below 0 is clamped to 0, while a negative one
		/// passes through unchanged.
		/// </summary>
		public void SetVisibleIndex(int visibleIndex)
		{
			if (DisplayStyle == ColumnStyle.Regular)
			{
				VisibleIndex = visibleIndex;
				return;
			}
			int logicRootIndex = visibleIndex;
			switch (mPosition)
			{
				case ColumnPosition.Middle:
					if (Parent.LeftChild != null) logicRootIndex--;
					break;
				case ColumnPosition.Right:
					if (Parent.LeftChild != null) logicRootIndex--;
					if (Parent.MiddleChild != null) logicRootIndex--;
					break;
				default:
					break;
			}
			if (visibleIndex >= 0 && logicRootIndex < 0) logicRootIndex = 0;
			Parent.StartVisibleIndex = logicRootIndex;
		}

		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				// The index is saved before the base hides the column, and restored on show only
				// if one was saved.
				if (this.Visible != value)
				{
					if (!value)
					{
						mOldVisibleIndex = VisibleIndex;
					}
					base.Visible = value;
					if (value && mOldVisibleIndex != -1)
					{
						VisibleIndex = GetVisibleIndex();
					}
					SetSiblingColumnVisible();
				}
			}
		}

		public override string ToString()
		{
			if (Caption != null)
			{
				return Caption;
			}
			return base.ToString();
		}

		/// <summary>
		/// A shown grouped column moves its whole group to its own index; a hidden one hides its
		/// parent group.
		/// </summary>
		private void SetSiblingColumnVisible()
		{
			if (this.DisplayStyle == ColumnStyle.Regular) return;
			if (this.Visible)
			{
				SetVisibleIndex(this.VisibleIndex);
			}
			else
			{
				// set mParent visible
				if (this.Parent != null)
				{
					this.Parent.Visible = this.Visible;
				}
			}
		}

		/// <summary>
		/// If the column now at the remembered index belongs to a group, that group's start is
		/// returned so the restored column is not placed inside the group; otherwise, or outside a
		/// WorkbookTreeList, the remembered index is used.
		/// </summary>
		private int GetVisibleIndex()
		{
			WorkbookTreeList treeList = TreeList as WorkbookTreeList;
			if (treeList == null) return mOldVisibleIndex;

			WorkbookTreeListColumn oldColumn = treeList.GetColumnByVisibleIndex(mOldVisibleIndex) as WorkbookTreeListColumn;
			if (oldColumn != null && oldColumn.Parent != null)
			{
				return oldColumn.Parent.StartVisibleIndex;
			}
			return mOldVisibleIndex;
		}
	}
    public class WorkbookTreeListColumnColleciton : TreeListColumnCollection
	{
		public WorkbookTreeListColumnColleciton(DevExpress.XtraTreeList.TreeList owner)
			: base(owner) { }

		/// <summary>
		/// Makes columns created through the collection WorkbookTreeListColumn instances.
		/// </summary>
		protected override TreeListColumn CreateColumn()
		{
			return new WorkbookTreeListColumn();
		}
	}
}
