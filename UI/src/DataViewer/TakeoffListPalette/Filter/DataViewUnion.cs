/*
 * Keeps a takeoff entity when any one of its sub-filters keeps it, an OR over the composed
 * filters.
 */
using Autodesk.Takeoff.Common.Interfaces;

using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.Common;

using Autodesk.Takeoff.UI.Properties;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    /// <summary>
    /// DataViewUnion class utilizes the filtering rule for ORing items.
    /// </summary>
    internal class DataViewUnion : DataViewComposed
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataViewUnion()
            : base()
        {
        }

        /// <summary>
        /// Returns true at the first sub-filter whose InFilter accepts the entity, so later filters
        /// are not asked; with no sub-filters the entity is rejected.
        /// </summary>
        protected override bool FilterEntity(ITakeoffEntity entity)
        {
            bool inFilter = false;
            foreach (ADataView filter in mFilters)
            {
                inFilter |= filter.InFilter(entity);

                if (inFilter)
                {
                    return inFilter;
                }
            }

            return inFilter;
        }

        public override string ToString()
        {
            // The union gives no display text of its own.
            return string.Empty;
        }
    }
}
