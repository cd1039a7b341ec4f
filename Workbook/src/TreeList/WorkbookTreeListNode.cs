/*
 * Extends a tree-list node with per-cell display state: a map from column ID to
 * WorkbookTreeListCell records each cell's flag, image colour, selection and data-error marks
 * alongside the value the base node stores. Values enter through UpdateCellData, which parses them
 * to the column's type, and then through SetCellData, which stores the value and records the error
 * state. The query methods return neutral defaults for columns that have no entry yet.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Workbook;
using Autodesk.Takeoff.Workbook.Utilities;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    /// <summary>
    /// Represents a node in an WorkbookTreeList.
    /// </summary>
    public class WorkbookTreeListNode : TreeListNode
    {
        #region Fields

        private string mName;
		/// <summary>
		/// Keyed by the same column ID used with the base indexer, which is the column's
		/// AbsoluteIndex when values arrive through UpdateCellData. Entries are created on first
		/// use by any setter and are never removed.
		/// </summary>
		private Dictionary<object, WorkbookTreeListCell> mCellsInfo;

        #endregion

        #region Constructors & Destructor

        /// <summary>
	    /// Initializes a new instance of the WorkbookTreeListNode class with the specified node ID and owner.
	    /// </summary>
        public WorkbookTreeListNode(int id, TreeListNodes owner) : base(id, owner) 
		{ 
			mName = "";
			mCellsInfo = new Dictionary<object, WorkbookTreeListCell>();
		}

        #endregion

        #region Methods

        #region Cell Info

        /// <summary>
        /// Update Cell Data.
        /// </summary>
		public void UpdateCellData(WorkbookTreeListColumn column, object value)
		{	
			if (column == null)
				return;

			// Parses the value to the column's DisplayType before storing it.
			UpdateCellData(column.AbsoluteIndex, value, column.DisplayType);
		}

        public void UpdateEditCellData(WorkbookTreeListColumn column, object value)
        {
            if (column == null)
                return;

            // Edit text is stored as a string, whatever the column's display type.
            UpdateCellData(column.AbsoluteIndex, value, System.TypeCode.String);
        }

        /// <summary>
        /// A null column ID is ignored, and an empty string skips parsing and is stored as an empty
        /// string.
        /// </summary>
        public void UpdateCellData(object columnID, object value, System.TypeCode type)
        {
			if (columnID == null)
				return;

            //Invalid Value always returns as String
            if (value != null && !value.Equals(""))
                Validator.ParseToTypeCode(value, type, out value);

            // A null value, whether passed in or left null by parsing, is stored as an empty
            // string.
            if (value == null)
                value = "";

            SetCellData(columnID, value);
        }

        /// <summary>
        /// Set Cell Value.
        /// </summary>
        public void SetCellData(object columnID, object value)
        {
            // Keeps the cell's current flag, and uses false when the cell has no entry yet.
            bool showFlag = ShowFlag(columnID);

            SetCellData(columnID, value, showFlag);
        }

        /// <summary>
        /// Set cell Value.
        /// </summary>
        public void SetCellData(object columnID, object value, bool flag)
        {
            // Double.Equals treats NaN as equal to NaN, so a boxed NaN or infinity is caught here.
            // It is replaced by the data-error text and the cell is marked as a data error.
            bool dataError = false;
            if ((Double.NaN.Equals(value) || Double.PositiveInfinity.Equals(value) || Double.NegativeInfinity.Equals(value)))
            {
                dataError = true;
                base[columnID] = Properties.Resources.STR_DATAERROR;
            }
            else if (object.Equals(value, Properties.Resources.STR_DATAERROR))
            {
                // A value that already holds the data-error text is stored as it is but is still
                // marked as an error, so CellDataError stays true for it.
                dataError = true;
                base[columnID] = value;
            }
            else
            {
                base[columnID] = value;
            }

            //Cell Info
            if (mCellsInfo.ContainsKey(columnID))
            {
                // Updating an existing entry keeps its colour, image and selection settings, and
                // changes only the flag and the error state.
                WorkbookTreeListCell cellInfo = mCellsInfo[columnID];
                cellInfo.ShowFlag = flag;
                cellInfo.DataError = dataError;
            }
            else
            {
                WorkbookTreeListCell info = new WorkbookTreeListCell(flag);
                info.DataError = dataError;
                mCellsInfo.Add(columnID, info);
            }
        }

        /// <summary>
        /// Set Warning Image Info to the cell.
        /// </summary>
        public void SetCellImageInfo(object columnID, Color clr)
        {
            // An existing cell gets the new colour and ShowImage set to true; a new cell is built
            // from the colour alone.
            if (mCellsInfo.ContainsKey(columnID))
            {
                WorkbookTreeListCell info = mCellsInfo[columnID];
                info.Color = clr;
                info.ShowImage = true;
                return;
            }
            WorkbookTreeListCell newInfo = new WorkbookTreeListCell(clr);
            mCellsInfo.Add(columnID, newInfo);
        }
        
		/// <summary>
		/// Set Cell Flag.
		/// </summary>
		public void SetCellFlag(object columnID, bool flag)
        {
            // Changes only the flag and leaves the value untouched.
            if (mCellsInfo.ContainsKey(columnID))
            {
                WorkbookTreeListCell info = mCellsInfo[columnID];
                info.ShowFlag = flag;
                return;
            }
            WorkbookTreeListCell newInfo = new WorkbookTreeListCell(flag);
            mCellsInfo.Add(columnID, newInfo);
        }

        /// <summary>
        /// Cells with no entry report black.
        /// </summary>
        public Color GetImageColor(object columnID)
        {
            WorkbookTreeListCell info = null;
            if (mCellsInfo.TryGetValue(columnID, out info))
            {
                return info.Color;
            }
            return Color.Black;
        }

        /// <summary>
        /// Cells with no entry report false, as do ShowFlag, CellSelected and CellDataError.
        /// </summary>
        public bool ShowImage(object columnID)
        {
            WorkbookTreeListCell info = null;
            if (mCellsInfo.TryGetValue(columnID, out info))
            {
                return info.ShowImage;
            }

            return false;
        }
		
        public bool ShowFlag(object columnID)
        {
            WorkbookTreeListCell info;
            if (mCellsInfo.TryGetValue(columnID, out info))
            {
                return info.ShowFlag;
            }
            
            return false;
        }
        
		/// <summary>
		/// Set cell select.
		/// </summary>
		public void SetCellSelected(object columnID, bool selected)
        {
            if (mCellsInfo.ContainsKey(columnID))
            {
                WorkbookTreeListCell info = mCellsInfo[columnID];
                info.Selected = selected;
                return;
            }
            // A cell first created here starts with its flag set to false.
            WorkbookTreeListCell newInfo = new WorkbookTreeListCell(false);
            newInfo.Selected = selected;
            mCellsInfo.Add(columnID, newInfo);
        }

        /// <summary>
        /// Update cell information.
        /// </summary>
        public void Update()
        {
            //Update if cell is visible.
            //All cell status will be updated as node status.
            bool status = this.Visible;

            //Update all cell info
            foreach (WorkbookTreeListCell cell in mCellsInfo.Values)
            {
                // Every cell's selection is set to the node's Visible state, so a hidden node
                // deselects all of its cells and a visible node selects them all.
                if (cell != null)
                {
                    cell.Selected = status;
                }
            }
        }

        /// <summary>
        /// retrun cell select status.
        /// </summary>
        public bool CellSelected(object columnID)
        {
            WorkbookTreeListCell info = null;
            if (mCellsInfo.TryGetValue(columnID, out info))
            {
                return info.Selected;
            }
            return false;
        }

		/// <summary>
		/// True only after SetCellData stored NaN, an infinity or the data-error text in this
		/// column.
		/// </summary>
		public bool CellDataError(object columnID)
		{
			WorkbookTreeListCell info = null;
			if (mCellsInfo.TryGetValue(columnID, out info))
			{
				return info.DataError;
			}
			return false;
		}

        #endregion Cell Info

        #endregion 

        #region Properties

        /// <summary>
        /// Gets/ sets Node name.
        /// </summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Gets parent TreeList which included this Node.
        /// </summary>
        public WorkbookTreeList TreeList
        {
            get
            {
                // Null when the owning tree list is not a WorkbookTreeList.
                return base.TreeList as WorkbookTreeList;
            }
        }
      
        #endregion Properties

        #region Override Methods
        public override string ToString()
        {
            // The name starts out empty, but the setter accepts null, which is why null is turned
            // into an empty string here.
            if (this.mName != null)
                return this.mName;
			
            return "";
        }

        #endregion
    }
}
