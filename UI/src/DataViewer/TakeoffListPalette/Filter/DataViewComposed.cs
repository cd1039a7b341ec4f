/*
 * Combines several ADataView filters into one, accepting an entity only when every sub-filter
 * accepts it. Sub-filters are kept in a list that holds at most one filter of each runtime type.
 * Adding, removing and clearing change that list, and SubFilters exposes it read-only. Building a
 * custom filter and setting up the dialog are passed to each sub-filter in the order it was added.
 */
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using System.Collections.ObjectModel;

    public class DataViewComposed : ADataView
    {
        /// <summary>
        /// Shared with subclasses; AddFilter keeps it to one entry per exact runtime type.
        /// </summary>
        protected List<ADataView> mFilters = new List<ADataView>();

        public DataViewComposed(int cboBoxSelectedIndex)
            : base(cboBoxSelectedIndex)
        {
        }

        public DataViewComposed()
        {
        }

        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            // Starts as true, so an empty list accepts every entity; the loop stops at the first
            // sub-filter that rejects it.
            bool result = true;
            foreach (ADataView dataView in mFilters)
            {
                result &= dataView.InFilter(entity);
                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        public override bool AddFilter(ADataView dataView)
        {
            bool result = false;
            // Rejects null, the view itself and any view whose exact type is already present;
            // adding a second DataViewObjectType returns false even when its object type differs.
            if (dataView != null && !ContainsSubFilter(dataView.GetType()) && dataView != this)
            {
                mFilters.Add(dataView);
                result = true;
            }

            return result;
        }

        public override bool RemoveFilter(ADataView dataView)
        {
            bool result = false;
            if (dataView != null)
            {
                Type viewType = dataView.GetType();
                // Matches by type rather than by instance, so the stored filter of that type is
                // removed even if it is a different object; breaking right after Remove keeps the
                // foreach from going on over the changed list.
                foreach (ADataView view in mFilters)
                {
                    if (view.GetType() == viewType)
                    {
                        mFilters.Remove(view);
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        public override bool ClearFilter()
        {
            mFilters.Clear();
            return true;
        }

        public override System.Collections.ObjectModel.ReadOnlyCollection<ADataView> SubFilters
        {
            get
            {
                // The wrapper reads the live list, so filters added or removed later show through
                // it.
                return new ReadOnlyCollection<ADataView>(mFilters);
            }
        }

        public override bool SetCustomFilterValue(ref CustomFilter customFilter)
        {
            // The same customFilter goes through every sub-filter in turn, so a later sub-filter
            // can overwrite a value written by an earlier one.
            foreach (ADataView subFilter in mFilters)
            {
                subFilter.SetCustomFilterValue(ref customFilter);
            }

            return true;
        }

        public override void InitCustomFilterDlg(CustomFilterDlg dlg)
        {
            if (dlg == null)
            {
                return;
            }

            foreach (ADataView subFilter in mFilters)
            {
                subFilter.InitCustomFilterDlg(dlg);
            }
        }

        public override string ToString()
        {
            string result;
            // Shows the text of the first DataViewContainWord sub-filter; if there is none, the
            // generic custom label is shown.
            foreach (ADataView dataView in mFilters)
            {
                if (dataView is DataViewContainWord)
                {
                    result = dataView.ToString();
                    return result;
                }
            }

            return Properties.Resources.STR_Custom;
        }

        private bool ContainsSubFilter(Type type)
        {
            bool result;
            foreach (ADataView dataView in mFilters)
            {
                if (dataView.GetType() == type)
                {
                    result = true;
                    return result;
                }
            }

            return false;
        }
    }
}
