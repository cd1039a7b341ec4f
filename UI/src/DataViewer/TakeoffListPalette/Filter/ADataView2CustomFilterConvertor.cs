/*
 * Converts between a CustomFilter and a composed ADataView. The forward direction builds a
 * DataViewComposed and adds child filters in this order: word search, object type, mapping,
 * modified date, then built-in view flags. Each helper returns early when dataView is null. The
 * reverse direction copies the combo box index and lets the view write the rest into the
 * CustomFilter through SetCustomFilterValue.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    public static class ADataView2CustomFilterConvertor
    {
        private static void AddFilterDataView(Common.Interfaces.CustomFilter customFilter, ADataView dataView)
        {
            if (dataView == null)
            {
                return;
            }
            // Filter is treated as a set of bit flags. The overload below is called once per
            // built-in view, so several views can be added from one value.
            BuiltInFilterType cFilterType = (BuiltInFilterType)customFilter.Filter;
            AddFilterDataView(cFilterType, BuiltInFilterType.ViewAll, dataView, new DataViewAll());
            AddFilterDataView(cFilterType, BuiltInFilterType.ViewAssignment, dataView, new DataViewAssignment());
            AddFilterDataView(cFilterType, BuiltInFilterType.ViewCatalog, dataView, new DataViewCatalog());
            AddFilterDataView(cFilterType, BuiltInFilterType.ViewProject, dataView, new DataViewProject());
            AddFilterDataView(cFilterType, BuiltInFilterType.ViewUndefined, dataView, new DataViewUndefined());
            AddFilterDataView(cFilterType, BuiltInFilterType.ViewDefined, dataView, new DataViewDefined());
        }

        private static void AddFilterDataView(BuiltInFilterType customFilerFilterType, BuiltInFilterType suggestedFilterType, ADataView dataView, ADataView filterDataView)
        {
            // A view is added only when all of its bits are present. For example, with Filter = 6
            // a suggested flag of 4 gives 6 & 4 = 4 and is added, while a flag of 1 gives 0 and is
            // skipped.
            if ((customFilerFilterType & suggestedFilterType) == suggestedFilterType)
            {
                dataView.AddFilter(filterDataView);
            }
        }


        private static void AddDataModifyDataView(Common.Interfaces.CustomFilter customFilter, ADataView dataView)
        {
            if (dataView == null)
            {
                return;
            }
            // The same DateModified integer is passed both as a BuiltInTimeSpan and in raw form. A
            // date filter is added whatever the value is.
            BuiltInTimeSpan cModifiedDateSpan = (BuiltInTimeSpan)customFilter.DateModified;
            ModifiedTimeSpan modifyTimeSpan = new ModifiedTimeSpan(cModifiedDateSpan, customFilter.DateModified);
            dataView.AddFilter(new DataViewModifyDate(modifyTimeSpan));
        }

        private static void AddMapDataView(Common.Interfaces.CustomFilter customFilter, ADataView dataView)
        {
            // An empty or null Mapping adds no mapping filter.
            if (dataView == null || string.IsNullOrEmpty(customFilter.Mapping))
            {
                return;
            }
            dataView.AddFilter(new DataViewMap(customFilter.Mapping));
        }

        private static void AddObjectTypeDataView(Common.Interfaces.CustomFilter customFilter, ADataView dataView)
        {
            if (dataView == null)
            {
                return;
            }
            // Values not listed in the switch leave objectType null, so no object-type filter is
            // added.
            ObjectType cObjectType = (ObjectType)customFilter.ObjectType;

            ATakeoffObjectType objectType = null;
            switch (cObjectType)
            {
                case ObjectType.AreaObject:
                    objectType = new AreaObject();
                    break;
                case ObjectType.CountObject:
                    objectType = new CountObject();
                    break;
                case ObjectType.LinearObject:
                    objectType = new LinearObject();
                    break;
                case ObjectType.UndefinedObject:
                    objectType = new UndefinedObject();
                    break;
                case ObjectType.VolumeObject:
                    objectType = new VolumeObject();
                    break;
                default:
                    break;
            }
            if (objectType != null)
            {
                dataView.AddFilter(new DataViewObjectType(objectType));
            }
        }

        private static void AddContainWordDataView(Common.Interfaces.CustomFilter customFilter, ADataView dataView)
        {
            if (dataView == null)
            {
                return;
            }
            // An empty or null Words adds no word filter, whatever SearchType is.
            if (!string.IsNullOrEmpty(customFilter.Words))
            {
                DataViewContainWordStrategy strategy = null;
                // SearchType 0 means all words, 1 means the exact phrase and 2 means at least one
                // word. Any other value leaves strategy null, and the word filter is still added
                // with that null strategy.
                switch (customFilter.SearchType)
                {
                    case 0:
                        strategy = new DataViewContainAllWordsStrategy();
                        break;
                    case 1:
                        strategy = new DataViewContainExactPhraseStrategy();
                        break;
                    case 2:
                        strategy = new DataViewContainAtLeastOneWordStrategy();
                        break;
                    default:
                        break;
                }
                dataView.AddFilter(new DataViewContainWord(customFilter.Words, strategy));
            }
        }

        public static bool TryConvertCustomFilter2ADataView(Common.Interfaces.CustomFilter customFilter, out ADataView dataView)
        {
            // The view is created here, so the helpers always receive a non-null dataView.
            // customFilter is dereferenced without a check, so passing null throws
            // NullReferenceException.
            dataView = new DataViewComposed();
            dataView.CboBoxSelectedIndex = customFilter.CboBoxSelectedIndex;
            AddContainWordDataView(customFilter, dataView);
            AddObjectTypeDataView(customFilter, dataView);
            AddMapDataView(customFilter, dataView);
            AddDataModifyDataView(customFilter, dataView);
            AddFilterDataView(customFilter, dataView);

            // Always returns true. Failure is never reported from this direction.
            return true;
        }

        public static bool TryConvertADataView2CustomFilter(ADataView dataView, out Common.Interfaces.CustomFilter customFilter)
        {
            // The out parameter is given a fresh CustomFilter even when the method returns false
            // for a null view.
            customFilter = new Common.Interfaces.CustomFilter();
            if (dataView == null)
            {
                return false;
            }
            customFilter.CboBoxSelectedIndex = dataView.CboBoxSelectedIndex;
            // The view is passed by ref, so it can fill in fields or replace the instance
            // entirely.
            dataView.SetCustomFilterValue(ref customFilter);
            return true;
        }
    }
}
