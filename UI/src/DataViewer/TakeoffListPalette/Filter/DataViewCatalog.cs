/*
 * A data view that lets only non-null entities marked FromTemplate through and takes no
 * sub-filters. Adding, removing or clearing filters each return false, and SubFilters returns
 * null. When a custom filter value is built, it adds its own amount. When the custom filter dialog
 * is set up, it passes itself in.
 */
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.UI.Properties;
    using System.Collections.ObjectModel; // ReadOnlyCollection

    internal class DataViewCatalog : ADataView
    {
        public DataViewCatalog()
            : base()
        {

        }

        #region Override

        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            // A null entity, or one not created from a template, is filtered out. Every other
            // entity passes.
            if (entity == null || !entity.FromTemplate)
            {
                return false;
            }
            return true;
        }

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

        public override bool SetCustomFilterValue(ref CustomFilter customFilter)
        {
            // The value passed in by reference is increased by 4, so a starting value of 1 becomes
            // 5. Returning true reports that this view added to it.
            customFilter.Filter += 4;
            return true;
        }

        public override void InitCustomFilterDlg(CustomFilterDlg dlg)
        {
            if (dlg == null)
            {
                return;
            }

            dlg.SetValueForFilter(this);
        }

        public override ReadOnlyCollection<ADataView> SubFilters
        {
            get
            {
                return null;
            }
        }

        public override string ToString()
        {
            return Resources.STR_DataView_Catalog;
        }
        #endregion
    }
}
