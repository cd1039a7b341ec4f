using System;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    /// <summary>
    /// Data view for Items whose last modified date is in predefined range
    /// </summary>
    public class DataViewModifyDate : ADataView
    {
        /// <summary>
        /// Holds the range whose Index and BuiltInTimeSpan feed the custom filter dialog.
        /// </summary>
        private ModifiedTimeSpan mModifiedTimeSpan;
        
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="modifiedTimeSpan">last modified time range enum type</param>
        /// <param name="cboBoxSelectedIndex">index of the range combo item</param>
        public DataViewModifyDate(ModifiedTimeSpan modifiedTimeSpan, int cboBoxSelectedIndex)
            : base(cboBoxSelectedIndex)
        {
            mModifiedTimeSpan = modifiedTimeSpan;
        }

        /// <summary>
        /// constructor that deprecates <paramref name="cboBoxSelectedIndex"/>
        /// </summary>
        /// <param name="modifiedTimeSpan">last modified time range enum type</param>
        public DataViewModifyDate(ModifiedTimeSpan modifiedTimeSpan)
            : this(modifiedTimeSpan, -1)
        { }

        /// <summary>
        /// check if the entity passes the filter
        /// </summary>
        /// <param name="entity">the entiyt to check</param>
        /// <returns>true if passed</returns>
        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            bool passed = false;
            // Groups never pass this filter, and entities without a modified time are excluded.
            if (entity == null || entity.LastModifiedTime == null || entity is ITakeoffGroup)
            {
                return passed;
            }
            DateTime lastModifiedTime = entity.LastModifiedTime.DateTime;
            // The age is measured against local time; an item edited 3 days ago gives a span of
            // about 3 days, which the range then tests.
            TimeSpan dtSpan = DateTime.Now - lastModifiedTime;
            passed = mModifiedTimeSpan.InTimeSpan(dtSpan);
            return passed;
        }

        /// <summary>
        /// not applicable
        /// </summary>
        /// <param name="dataView">ignored</param>
        /// <returns>false</returns>
        public override bool AddFilter(ADataView dataView)
        {
            // This is a leaf filter, so composite operations always report failure.
            return false;
        }

        /// <summary>
        /// not applicable
        /// </summary>
        /// <param name="dataView">ignored</param>
        /// <returns>false</returns>
        public override bool RemoveFilter(ADataView dataView)
        {
            return false;
        }

        /// <summary>
        /// not applicable
        /// </summary>
        /// <returns>false</returns>
        public override bool ClearFilter()
        {
            return false;
        }

        /// <summary>
        /// null
        /// </summary>
        public override ReadOnlyCollection<ADataView> SubFilters
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// set custom filter to be the range enum index
        /// </summary>
        /// <param name="customFilter">custom filter to set</param>
        /// <returns>true</returns>
        public override bool SetCustomFilterValue(ref CustomFilter customFilter)
        {
            // Stores the range's index, not a date, in the custom filter.
            customFilter.DateModified = mModifiedTimeSpan.Index;
            return true;
        }

        /// <summary>
        /// init custom filter dialog with this filter
        /// </summary>
        /// <param name="dlg">dlg to init</param>
        public override void InitCustomFilterDlg(CustomFilterDlg dlg)
        {
            if (dlg == null)
            {
                return;
            }
            dlg.SetValueForDateModified(mModifiedTimeSpan.BuiltInTimeSpan);
        }
    }
}
