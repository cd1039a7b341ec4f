/*
 * DataViewAll is a composed filter that matches an entity only when all of its sub-filters accept
 * it, and labels itself with the "view all" resource string; unlike its base, it writes only its
 * own mark into a custom filter rather than asking its sub-filters.
 */
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    using Autodesk.Takeoff.Common.Interfaces;

    internal class DataViewAll : DataViewComposed
    {
        public DataViewAll(int cboBoxSelectedIndex)
            : base(cboBoxSelectedIndex)
        {
        }

        public DataViewAll()
        {
        }

        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            return base.FilterEntity(entity);
        }

        /// <summary>
        /// Adds 1 to the filter's Filter value and returns true, without calling the base method,
        /// so sub-filters contribute nothing here.
        /// </summary>
        public override bool SetCustomFilterValue(ref CustomFilter customFilter)
        {
            customFilter.Filter += 1;
            return true;
        }

        public override void InitCustomFilterDlg(CustomFilterDlg dlg)
        {
            if (dlg == null)
            {
                return;
            }

            // Sub-filters fill the dialog first, and then this view sets its own value.
            base.InitCustomFilterDlg(dlg);
            dlg.SetValueForFilter(this);
        }

        public override string ToString()
        {
            return Properties.Resources.STR_DataView_ViewAll;
        }
    }
}
