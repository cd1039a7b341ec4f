using System.Collections.ObjectModel;

using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Common.Map;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Calculate;

using Autodesk.Takeoff.UI.Properties;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    /// <summary>
    /// DataViewMap class that filters the data view based on the mapping
    /// </summary>
    public class DataViewMap : ADataView
    {
        private string mMapString = string.Empty;

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="mapString"></param>
        /// <param name="cboBoxSelectedIndex"></param>
        public DataViewMap(string mapString, int cboBoxSelectedIndex)
            : base(cboBoxSelectedIndex)
        {
            if (!string.IsNullOrEmpty(mapString))
            {
                // Lowercased once here so IsMapped can compare it against each mapping lowercased;
                // a null or empty map string stays empty.
                mMapString = mapString.ToLower();
            }
        }

        /// <summary>
        /// Constructor that automatically initializes the cboBoxSelectedIndex to -1. This is called when we are not creating the filter from the area menu.
        /// </summary>
        /// <param name="mapString"></param>
        public DataViewMap(string mapString) : this(mapString, -1 )
        {
        }

        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            bool inFilter = false;

            if (IsMapped(entity))
                inFilter = true;

            return inFilter;
        }

        /// <summary>
        /// A map filter is a leaf: it holds no sub-filters, so add, remove and clear always report
        /// false.
        /// </summary>
        public override bool AddFilter(ADataView dataView)
        {
            return false;
        }

        public override bool RemoveFilter(ADataView dataView)
        {
            return false;
        }

        public override bool ClearFilter()
        {
            return false;
        }

        public override ReadOnlyCollection<ADataView> SubFilters
        {
            get { return null; }
        }

        /// <summary>
        /// Sets the custom filter value of this DataView.
        /// </summary>
        /// <param name="customFilter">CustomFilter structure that will have the custom filter value set to the DataView name.</param>
        /// <returns>True if value successfully set; else false.</returns>
        public override bool SetCustomFilterValue(ref CustomFilter customFilter)
        {
            customFilter.Mapping = mMapString;
            return true;
        }

        /// <summary>
        /// Initializes the Custom Filter Dialog if this DataView is the filter.
        /// </summary>
        /// <param name="dlg">CustomFilterDlg for filter.</param>
        public override void InitCustomFilterDlg(CustomFilterDlg dlg)
        {
            if (dlg == null)
            {
                return;
            }
            dlg.SetValueForMapping(mMapString);
        }

        #region private methods
        private bool IsMapped(ITakeoffEntity entity)
        {
            
            // Entities that are not ITakeoffObject carry no mappings and are always excluded.
            ITakeoffObject takeoffObj = entity as ITakeoffObject;
            if (takeoffObj == null)
            {
                return false;
            }

            // Empty mappings are skipped, so an empty map string never matches an object whose
            // mappings are all unset.
            if (!string.IsNullOrEmpty(takeoffObj.MapArea) && takeoffObj.MapArea.ToLower() == mMapString)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(takeoffObj.MapHeight) && takeoffObj.MapHeight.ToLower() == mMapString)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(takeoffObj.MapLength) && takeoffObj.MapLength.ToLower() == mMapString)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(takeoffObj.MapThickness) && takeoffObj.MapThickness.ToLower() == mMapString)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(takeoffObj.MapVolume) && takeoffObj.MapVolume.ToLower() == mMapString)
            {
                return true;
            }
            return false;           
        } 
        #endregion
    }
}
