/*
 * A composed data view that keeps IUndefinedTakeoffItem entities and takeoff objects whose Defined
 * flag is false.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    class DataViewUndefined : DataViewComposed
    {
        public DataViewUndefined(int cboBoxSelectedIndex)
            : base(cboBoxSelectedIndex)
        { }

        public DataViewUndefined()
        { }

        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            bool isFilter = false;
            if (entity is IUndefinedTakeoffItem)
            {
                isFilter = true;
            }
            else if (entity is ITakeoffObject)
            {
                ITakeoffObject takeoffObj = entity as ITakeoffObject;
                isFilter = !takeoffObj.Defined;
            }
           
            // The base composed filter must also accept the entity; any other entity type stays
            // false.
            isFilter &= base.FilterEntity(entity);
            return isFilter; 
        }

        public override bool SetCustomFilterValue(ref CustomFilter customFilter)
        {
            // Adds to customFilter.Filter instead of replacing it, keeping any value already
            // there.
            customFilter.Filter = customFilter.Filter + 2;
            return true;
        }

        public override void InitCustomFilterDlg(CustomFilterDlg dlg)
        {
            if (dlg == null)
                return;

            // The base fills the dialog first, then this view's own value is applied.
            base.InitCustomFilterDlg(dlg);
            dlg.SetValueForFilter(this);
        }

        public override string ToString()
        {
            return Properties.Resources.STR_DataView_ViewUndefined;
        }
    }
}
