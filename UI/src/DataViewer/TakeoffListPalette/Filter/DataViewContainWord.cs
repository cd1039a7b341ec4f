/*
 * A leaf data-view filter that keeps non-group takeoff entities matching a search phrase,
 * delegating the match to a strategy that defaults to exact-phrase matching. It holds no
 * sub-filters, so add, remove and clear all report false and SubFilters is null. The phrase and
 * the strategy's search type are copied into a CustomFilter and used to fill the custom filter
 * dialog.
 */
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    public class DataViewContainWord : ADataView
    {
        protected string mIdentifyString;
        private DataViewContainWordStrategy mStrategy;

        public DataViewContainWord(string identifyString, DataViewContainWordStrategy strategy, int cboBoxSelectedIndex)
            : base(cboBoxSelectedIndex)
        {
            // Surrounding whitespace is removed, so "  wall " is stored as "wall"; null or empty
            // input is kept unchanged.
            if (!string.IsNullOrEmpty(identifyString))
                mIdentifyString = identifyString.Trim();
            else
                mIdentifyString = identifyString;

            mStrategy = strategy;
            if (mStrategy == null)
                mStrategy = new DataViewContainExactPhraseStrategy();
        }

        public DataViewContainWord(string identifyString, DataViewContainWordStrategy strategy)
            : this(identifyString, strategy, -1)
        { }

        #region Override
        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            // Groups are rejected whatever the phrase.
            if (entity is ITakeoffGroup)
                return false;

            return mStrategy.FilterEntity(entity, mIdentifyString);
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

        public override ReadOnlyCollection<ADataView> SubFilters
        {
            get { return null; }
        }

        public override bool SetCustomFilterValue(ref CustomFilter customFilter)
        {
            customFilter.Words = mIdentifyString;
            customFilter.SearchType = mStrategy.SearchType;
            return true;
        }

        public override string ToString()
        {
            return mIdentifyString;
        }

        public override void InitCustomFilterDlg(CustomFilterDlg dlg)
        {
            if (dlg == null)
                return;

            mStrategy.InitCustomFilerDlg(dlg, mIdentifyString);
        }
        #endregion
    }
}
