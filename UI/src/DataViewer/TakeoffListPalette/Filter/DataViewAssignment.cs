using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.UI.Properties;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    /// <summary>
    /// DataView for Assignment
    /// </summary>
    class DataViewAssignment : ADataView
    {
        /// <summary>
        /// check if the item has assignment history
        /// </summary>
        /// <param name="entity">to check</param>
        /// <returns>true if has</returns>
        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            // Plain items pass by their Assigned flag; objects pass only with a non-empty
            // assignment history.
            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null)
            {
                return item.Assigned;
            }
            if (entity is ITakeoffObject)
            {
                ITakeoffObject obj = entity as ITakeoffObject;
                if (obj.AssignmentHistory != null
                    && obj.AssignmentHistory.Count > 0)
                {
                    return true;
                }
            }
            // Any other entity type, or null, never passes.
            return false;
        }

        /// <summary>
        /// not applicable
        /// </summary>
        /// <param name="dataView">not applicable</param>
        /// <returns>false</returns>
        public override bool AddFilter(ADataView dataView)
        {
          return false;
        }

        /// <summary>
        /// not applicable
        /// </summary>
        /// <param name="dataView">not applicable</param>
        /// <returns>false</returns>
        public override bool RemoveFilter(ADataView dataView)
        {
 	         return false;
        }

        /// <summary>
        /// not applicable
        /// </summary>
        public override bool ClearFilter()
        {
 	         return false;
        }

        /// <summary>
        /// set assignment type of customfilter
        /// </summary>
        public override bool SetCustomFilterValue(ref CustomFilter customFilter)
        {
            // Adds 16 to the existing Filter value so other filters' contributions are kept;
            // applying it twice adds 32.
            customFilter.Filter += 16;
            return true;
        }

        /// <summary>
        /// init custom filter dialog with this
        /// </summary>
        /// <param name="dlg">dlg to init</param>
        public override void InitCustomFilterDlg(CustomFilterDlg dlg)
        {
            if (dlg == null)
            {
                return;
            }
            // The dialog receives this filter instance itself rather than a value.
            dlg.SetValueForFilter(this);
        }
        /// <summary>
        /// null
        /// </summary>
        public override ReadOnlyCollection<ADataView> SubFilters
        {
            get { return null; }
        }

        /// <summary>
        /// friendly string
        /// </summary>
        /// <returns>"Assignment"</returns>
        public override string ToString()
        {
            return Resources.STR_DataView_Assignment;
        }
    }
}
