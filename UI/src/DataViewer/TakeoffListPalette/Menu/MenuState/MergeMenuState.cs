/*
 * Enables merging only when two or more entities are selected and all of them are groups sharing
 * the first selected entity's parent.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    class MergeMenuState : ANodeMenuState
    {
        internal MergeMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }

        protected override bool GetEnableState()
        {
            bool isEnabled = false;
            System.Collections.ObjectModel.ReadOnlyCollection<ITakeoffEntity> selEntities =
                mSelectionSet.SelectedEntity;

            // A null or single-entity selection leaves merge disabled.
            if (selEntities == null || selEntities.Count < 2)
            {
                return isEnabled;
            }

            ITakeoffEntity parent = selEntities[0].Parent;
            foreach (ITakeoffEntity entity in selEntities)
            {
                // For example, three groups under one parent enable merge, but two groups under
                // different parents, or any non-group, disable it.
                if (!(entity is ITakeoffGroup) || entity.Parent != parent)
                {
                    return isEnabled;
                }
            }

            //All the selected entity are group
            isEnabled = true;
            return isEnabled;
        }
    }
}
