/*
 * Defines the abstract filter base that marks entities in a takeoff tree, plus the project filter.
 * FilterRecursive walks a root's children depth-first, clears each child's Filtered flag, sets it
 * when the subclass's FilterEntity accepts the child, and then flags every ancestor so matching
 * items stay reachable in the tree. Subclasses also add their value to a CustomFilter, prefill the
 * custom filter dialog, and report whether they take sub-filters. DataViewProject takes none and
 * keeps non-group entities that did not come from a template.
 */
using System.Collections.ObjectModel;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    public abstract class ADataView
    {
        protected const int kCboBoxSelectedIndex = -1;

        /// <summary>
        /// Combo box index, -1 by default.
        /// </summary>
        private int mCboBoxSelectedIndex = kCboBoxSelectedIndex;

        protected ADataView(int cboBoxSelectedIndex)
        {
            CboBoxSelectedIndex = cboBoxSelectedIndex;
        }
        protected ADataView()
            : this(kCboBoxSelectedIndex)
        {
        }
        protected abstract bool FilterEntity(ITakeoffEntity entity);

        /// <summary>
        /// The root itself is never tested or cleared; each child is cleared before its own subtree
        /// is visited, so a flag set on it later by a matching descendant is not undone.
        /// </summary>
        public void FilterRecursive(ITakeoffEntity rootEntity)
        {
            if (rootEntity == null)
                return;

            foreach (ITakeoffEntity subEntity in rootEntity.Children)
            {
                subEntity.Filtered = false;

                bool inFilter = FilterEntity(subEntity);

                if (inFilter == true)
                {
                    subEntity.Filtered = true;
                    //use recursive to set all parent node filtered flag
                    SetAncestorFiltered(subEntity);
                }
                FilterRecursive(subEntity);
            }
        }
        /// <summary>
        /// Climbing stops at the first parent already flagged, which already has flagged ancestors:
        /// with A over B over C, a match on C flags B then A, and a later match under B stops at B.
        /// </summary>
        private void SetAncestorFiltered(ITakeoffEntity entity)
        {
            if (entity == null)
                return;

            if (entity.Parent != null && entity.Parent.Filtered == false)
            {
                entity.Parent.Filtered = true;

                SetAncestorFiltered(entity.Parent);
            }
        }
        public bool InFilter(ITakeoffEntity entity)
        {
            return FilterEntity(entity);
        }

        public abstract bool AddFilter(ADataView dataView);
        public abstract bool RemoveFilter(ADataView dataView);
        public abstract bool ClearFilter();

        public abstract bool SetCustomFilterValue(ref CustomFilter customFilter);
        public abstract void InitCustomFilterDlg(CustomFilterDlg dlg);
        public abstract ReadOnlyCollection<ADataView> SubFilters { get; }

        public int CboBoxSelectedIndex
        {
            get { return mCboBoxSelectedIndex; }
            set { mCboBoxSelectedIndex = value; }
        }
    }
    class DataViewProject : ADataView
    {
        public DataViewProject()
            : base()
        {
        }

        override public string ToString()
        {
            return Properties.Resources.STR_DataView_Project;
        }
        /// <summary>
        /// Null and group entities never match.
        /// </summary>
        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            if (entity == null)
                return false;
            if (entity is ITakeoffGroup)
                return false;
            return !entity.FromTemplate;
        }
        /// <summary>
        /// Takes no sub-filters: add, remove and clear all return false, and SubFilters is null.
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

        public override bool SetCustomFilterValue(ref CustomFilter customFilter)
        {
            // Adds its constant to the caller's Filter value; the ref parameter makes the change
            // reach the caller's variable.
            customFilter.Filter += 8;
            return true;
        }

        /// <summary>
        /// Checks the project box in the dialog through SetValueForFilter.
        /// </summary>
        public override void InitCustomFilterDlg(CustomFilterDlg dlg)
        {
            if (dlg == null)
                return;

            dlg.SetValueForFilter(this);
        }
        public override ReadOnlyCollection<ADataView> SubFilters
        {
            get { return null; }
        }
    }

}
