/*
 * Keeps the entities of the takeoff list whose type is defined, and also applies the conditions of
 * the composed filter it extends. It also writes its own value into a custom filter and fills in
 * the custom filter dialog.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    class DataViewDefined : DataViewComposed
    {
        public DataViewDefined(int cboBoxSelectedIndex)
            : base(cboBoxSelectedIndex)
        { }

        public DataViewDefined()
        { }

        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            bool isFilter = false;
            // The counterpart of DataViewUndefined: items of a defined type always match, takeoff
            // objects match when Defined, and any other entity never matches.
            if (entity is ITakeoffItem)
            {
                isFilter = !(entity is IUndefinedTakeoffItem);
            }
            else if (entity is ITakeoffObject)
            {
                isFilter = ((ITakeoffObject)entity).Defined;
            }

            // An entity passes only when both this type test and the base filter accept it.
            isFilter &= base.FilterEntity(entity);
            return isFilter;
        }

        public override bool SetCustomFilterValue(ref CustomFilter customFilter)
        {
            // Adds 32 to the value already in Filter, so any values set earlier are kept.
            customFilter.Filter = customFilter.Filter + 32;
            return true;
        }

        public override void InitCustomFilterDlg(CustomFilterDlg dlg)
        {
            if (dlg == null)
                return;

            // The base fills in its part of the dialog first, and then this filter is marked as
            // chosen in it.
            base.InitCustomFilterDlg(dlg);
            dlg.SetValueForFilter(this);
        }

        public override string ToString()
        {
            return Properties.Resources.STR_DataView_ViewDefined;
        }
    }
}
