/*
 * Builds and holds the single workbook processor that owns the workbook control, the detail and
 * summary view processors, the event helpers and a short list of recently used formulas.
 * CreateWorkbookProcessor must run before Instance is read, because Instance only returns the
 * stored object and is null until then. The properties read from or write to the control: selected
 * sheet, column layouts, row font and the order of sheet tabs. Sheet order is a map from each
 * sheet's DatabaseID to its position among the tree lists whose Tag is an ITakeoffGroup. Applying
 * such a map moves those tree lists within the control's sorted list and hands the list back to
 * the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Drawing;

using Autodesk.Takeoff.Workbook.Utilities;
using Autodesk.Takeoff.Workbook.TreeList;
using Autodesk.Takeoff.Utilities.Logger;
using Autodesk.Takeoff.Utilities.Controls;

using Autodesk.Takeoff.ApplicationCore;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using System.Text.RegularExpressions;


namespace Autodesk.Takeoff.Workbook.Processor
{
    /// <summary>
    /// Provider for client
    /// </summary>
    public class WorkbookProcessor : IWorkbookProcessor
    {
        /// <summary>
        /// Create Workbook Processor
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="form"></param>
        /// <returns></returns>
        public static WorkbookProcessor CreateWorkbookProcessor(ITakeoffInstance instance, ITakeoffForm form)
        {
            // Creates the shared instance lazily; once it exists, later calls ignore their
            // arguments and return the first one.
            if (mProcessor == null)
            {
                mProcessor = new WorkbookProcessor(instance, form);
            }

            return mProcessor;
        }

        /// <summary>
        /// Cap on how many entries UpdateRecentlyUsedItem keeps in the recently used list.
        /// </summary>
        private const int mMaxRecentlyUsedCount = 10;
        private static WorkbookProcessor mProcessor = null;

        //Current row size
        private RowSize mRowSize = RowSize.Medium;
        private WorkbookControl mWorkbook = null;      

        private ProjectEventReceiver mProjectEventReceiver;
        private WorkbookEventProcessor mWorkbookEventProcessor;        

        private BaseProcessor mDetailViewProcessor;

        private BaseProcessor mSummaryViewProcessor;

        private StringCollection mRecentlyUsedItems = new StringCollection();
        private bool mIsUpdating = false;

        /// <summary>
        /// The constructor
        /// </summary>
        private WorkbookProcessor(ITakeoffInstance instance, ITakeoffForm form)
        {
            // The control must exist before CreateCommonInterfaces, which is handed it. Members
            // below such as RowSize and GetWorkbookTreeList then reach shared state through
            // CommonInterfacesProvider.Instance.
            mWorkbook = new WorkbookControl();
            CommonInterfacesProvider.CreateCommonInterfaces(instance, mWorkbook);

            mProjectEventReceiver = new ProjectEventReceiver(form);
            
            mSummaryViewProcessor = new SummaryViewProcessor();
            mDetailViewProcessor = new DetailViewProcessor();

            // This object is passed on while still under construction; mProcessor is not assigned
            // until the constructor returns, so anything reached from here that reads Instance
            // gets null.
            mWorkbookEventProcessor = new WorkbookEventProcessor(this);           
            WorkbookContextMenuProcessor.CreateWorkbookContextMenuProcessor();
        }

        public Font RowFont
        {
            get
            {
                return mWorkbook.RowFont;
            }
        }

        public Control Workbook
        {
            get
            {
                return mWorkbook;
            }
        }

        public bool SheetOnly
        {
            get
            {
                // True only when the control's filter is exactly WorkbookFilter.Sheet.
                return mWorkbook.Filter == WorkbookFilter.Sheet;
            }
        }

        public ITakeoffEntity SelectedSheet
        {
            get
            {
                // Null when no tree list is selected, and also when the selected one's Tag is not
                // an ITakeoffEntity.
                WorkbookTreeList treeList = mWorkbook.SelectedTreeList;
                if (treeList != null)
                {
                    return treeList.Tag as ITakeoffEntity;
                }
                return null;
            }
        }

        public IList<ColumnInfo> DetailViewColumnsInfo
        {
            get
            {
                return ColumnInfoManager.GetColumnsInfo(mWorkbook.DetailViewTreeList);
            }
        }

        public IList<ColumnInfo> SummaryViewColumnsInfo
        {
            get
            {
                return ColumnInfoManager.GetColumnsInfo(mWorkbook.SummaryTreeList);
            }
        }

		public IList<ITakeoffGroup> GetSortedSheets()
        {
            IList<ITakeoffGroup> result = new List<ITakeoffGroup>();

            // Keeps tab order and drops tree lists whose Tag is not an ITakeoffGroup, so the
            // result can be shorter than the tab list.
            foreach (WorkbookTreeList treeList in mWorkbook.SortedTreeList)
            {
                ITakeoffGroup group = treeList.Tag as ITakeoffGroup;
                if (group != null)
                {
                    result.Add(group);
                }
            }

            return result;
        }

		/// <summary>
        /// Checks whether the ColumnInfo passed is a property value column
        /// </summary>
        /// <param name="info">ColumnInfo</param>
        /// <returns>True if it is a property value column</returns>
        public bool IsPropertyValueColumn(ColumnInfo info)
        {
            if (info == null) { return false; }
            // The character class is passed in place of a property name, so the generated column
            // name becomes a pattern that matches any property name made of word characters and
            // whitespace. IsMatch is unanchored and case-insensitive, so the pattern may match
            // anywhere in the column name.
            string pattern = ObjectPropertyManager.GetObjectPropertyValueColumnName("[\\s\\w]+");
            return Regex.IsMatch(info.Name, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Checks whether the ColumnInfo passed is a property unit column
        /// </summary>
        /// <param name="info">ColumnInfo</param>
        /// <returns>True if it is a property unit column</returns>
        public bool IsPropertyUnitColumn(ColumnInfo info)
        {
            if (info == null) { return false; }
            // Built the same way as in IsPropertyValueColumn, but from the unit column name.
            string pattern = ObjectPropertyManager.GetObjectPropertyUnitColumnName("[\\s\\w]+");
            return Regex.IsMatch(info.Name, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Gets WorkbookProcessor instance
        /// </summary>
        public static WorkbookProcessor Instance
        {
            get
            {
                return mProcessor;
            }
        }

        internal bool IsUpdating
        {
            get { return mIsUpdating; }
            set { mIsUpdating = value; }
        }

        internal StringCollection RecentlyUsedFormulas
        {
            get
            {
                // Recreates the collection if it was set to null, so callers such as
                // UpdateRecentlyUsedItem never get null.
                if (mRecentlyUsedItems == null)
                {
                    mRecentlyUsedItems = new StringCollection();
                }
                return mRecentlyUsedItems;
            }
            set
            {
                mRecentlyUsedItems = value;
            }
        }

        internal BaseProcessor DetailViewProcessor
        {
            get
            {
                return mDetailViewProcessor;
            }
        }

        internal BaseProcessor SummaryViewProcessor
        {
            get
            {
                return mSummaryViewProcessor;
            }
        }

        /// <summary>
        /// Gets or sets row size
        /// </summary>
        internal RowSize RowSize
        {
            get { return mRowSize; }
            set
            {
                // The size is stored even when no settings are available; the row font changes
                // only when settings exist.
                mRowSize = value;

                ITakeoffSettings settings = CommonInterfacesProvider.Instance.TakeoffInstance.TakeoffSettings;
                if (settings != null)
                {
                    switch (mRowSize)
                    {
                        case RowSize.Small:
                            this.mWorkbook.RowFont = settings.SmallFont;
                            break;
                        case RowSize.Medium:
                            this.mWorkbook.RowFont = settings.MediumFont;
                            break;
                        case RowSize.Large:
                            this.mWorkbook.RowFont = settings.LargeFont;
                            break;
                        // Any value outside the three known sizes falls back to the medium font.
                        default:
                            this.mWorkbook.RowFont = settings.MediumFont;
                            break;
                    }
                }
            }
        }

        #region Detail View Order

        internal IDictionary<int, int> PageOrder
        {
            get
            {
                // Maps each DatabaseID to a zero-based index counted over sheets only. For tabs
                // [sheet 7, non-group tab, sheet 3] the result is {7: 0, 3: 1}. Dictionary.Add
                // throws if two sheets share an ID.
                Dictionary<int, int> orders = new Dictionary<int, int>();
                IList<WorkbookTreeList> treeLists = this.mWorkbook.SortedTreeList;

                int index = 0;
                foreach (WorkbookTreeList treeList in treeLists)
                {
                    ITakeoffGroup sheet = treeList.Tag as ITakeoffGroup;
                    if (sheet != null)
                    {
                        orders.Add(sheet.DatabaseID, index);
                        index++;
                    }
                }

                return orders;
            }
            set
            {
                IList<WorkbookTreeList> tmpList = this.mWorkbook.SortedTreeList;

                // Each stored entry, in the order of the saved indexes, moves the matching tree list
                // before the sheet now at its saved index among the sheets; the other tabs keep their
                // places. IDs that are not found, and indexes past the end, are skipped.
                foreach (KeyValuePair<int, int> item in value)
                {
                    WorkbookTreeList trElem = GetWorkbookTreeList(item.Key);
                    if (trElem != null && tmpList.Count >= item.Value)
                    {
                        tmpList.Remove(trElem);
                        int place = 0;
                        // Stops at the first sheet found after item.Value sheets have been passed,
                        // stepping over non-sheet tabs on the way. With [S1, N, S2] and a saved
                        // index of 1, place passes S1 (sheets becomes 1) and N, then stops at S2
                        // with place 2, giving [S1, N, moved, S2]. A saved index larger than the
                        // sheet count runs place to the end and appends.
                        for (int sheets = 0; place < tmpList.Count && (sheets < item.Value || !(tmpList[place].Tag is ITakeoffGroup)); place++)
                        {
                            sheets += tmpList[place].Tag is ITakeoffGroup ? 1 : 0;
                        }
                        tmpList.Insert(place, trElem);
                    }

                }

                // The rearranged list is handed back to the control through the SortedTreeList
                // setter.
                this.mWorkbook.SortedTreeList = tmpList;
            }
        }

        internal WorkbookTreeList GetWorkbookTreeList(int databaseID)
        {
            // Reads through CommonInterfacesProvider.Instance rather than mWorkbook. Returns the
            // first tree list whose sheet has a matching DatabaseID, or null.
            IList<WorkbookTreeList> treeLists = CommonInterfacesProvider.Instance.Workbook.SortedTreeList;

            foreach (WorkbookTreeList treeList in treeLists)
            {
                ITakeoffGroup sheet = treeList.Tag as ITakeoffGroup;
                if (sheet != null && (databaseID == sheet.DatabaseID))
                {
                    return treeList;
                }
            }

            return null;
        }

        internal IList<int> GetGroupDatabaseIDList()
        {
            IList<int> pageIDs = new List<int>();

            // IDs come out in tab order, the same order whose positions PageOrder reports.
            foreach (WorkbookTreeList treeList in CommonInterfacesProvider.Instance.Workbook.SortedTreeList)
            {
                ITakeoffGroup sheet = treeList.Tag as ITakeoffGroup;

                if (sheet != null)
                {
                    pageIDs.Add(sheet.DatabaseID);
                }
            }

            return pageIDs;
        }
        #endregion

        #region Recently Used Operation
        internal void UpdateRecentlyUsedItem(String txt)
        {
            // Removing an existing copy first keeps each text only once, so repeating a formula
            // just moves it to the front. StringCollection matching here is case-sensitive.
            if (this.RecentlyUsedFormulas.Contains(txt))
            {
                this.RecentlyUsedFormulas.Remove(txt);
            }

            this.RecentlyUsedFormulas.Insert(0, txt);

            // Trims from the end, dropping the oldest entries. With 10 entries and a new text, the
            // insert makes 11 and the last entry is removed; re-adding a text already present
            // leaves the count unchanged.
            while (this.RecentlyUsedFormulas.Count > mMaxRecentlyUsedCount)
            {
                this.RecentlyUsedFormulas.RemoveAt(this.RecentlyUsedFormulas.Count - 1);
            }
        }
        #endregion
    }
}
