/*
 * Accepts takeoff entities whose kind matches one configured object type: area, count, linear,
 * undefined or volume. For each kind, both the item and the object interface pass. It is a leaf
 * filter: it takes no sub-filters. It writes its type into a custom filter as an int, and into the
 * dialog as the object type itself.
 */
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;

    public class DataViewObjectType : ADataView
    {
        private ATakeoffObjectType mObjectType;

        public DataViewObjectType(ATakeoffObjectType objectType, int cboBoxSelectedIndex)
            : base(cboBoxSelectedIndex)
        {
            mObjectType = objectType;
        }

        /// <summary>
        /// Uses -1 as the selected combo box index.
        /// </summary>
        public DataViewObjectType(ATakeoffObjectType objectType)
            : this(objectType, -1)
        {
        }

        #region Override abstract methods of ADataView class

        /// <summary>
        /// A null entity and the TakeoffObject type both give false, as does any ObjectType value
        /// the switch does not list. For example, with AreaObject configured, an
        /// ICountTakeoffObject gives false.
        /// </summary>
        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            bool result = false;
            if (entity == null)
            {
                return result;
            }

            switch (mObjectType.ObjectType)
            {
                case ObjectType.AreaObject:
                    if (entity is IAreaTakeoffItem || entity is IAreaTakeoffObject)
                    {
                        result = true;
                    }

                    break;
                case ObjectType.CountObject:
                    if (entity is ICountTakeoffItem || entity is ICountTakeoffObject)
                    {
                        result = true;
                    }

                    break;
                case ObjectType.LinearObject:
                    if (entity is ILinearTakeoffItem || entity is ILinearTakeoffObject)
                    {
                        result = true;
                    }

                    break;
                case ObjectType.UndefinedObject:
                    if (entity is IUndefinedTakeoffItem || entity is IUndefinedTakeoffObject)
                    {
                        result = true;
                    }

                    break;
                case ObjectType.VolumeObject:
                    if (entity is IVolumeTakeoffItem || entity is IVolumeTakeoffObject)
                    {
                        result = true;
                    }

                    break;
                case ObjectType.TakeoffObject:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Always refuses, since this filter holds no sub-filters; RemoveFilter and ClearFilter
        /// below refuse the same way.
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

        /// <summary>
        /// Returns null rather than an empty collection, so callers must check for null before
        /// reading it.
        /// </summary>
        public override System.Collections.ObjectModel.ReadOnlyCollection<ADataView> SubFilters
        {
            get
            {
                return null;
            }
        }

        public override bool SetCustomFilterValue(ref CustomFilter customFilter)
        {
            // Stores the enum's integer value, replacing any object type already set by an earlier
            // filter.
            customFilter.ObjectType = (int)mObjectType.ObjectType;
            return true;
        }

        public override void InitCustomFilterDlg(CustomFilterDlg dlg)
        {
            if (dlg == null)
            {
                return;
            }

            dlg.SetValueForObjectType(mObjectType);
        }

        #endregion Override abstract methods of ADataView class
    }
}
