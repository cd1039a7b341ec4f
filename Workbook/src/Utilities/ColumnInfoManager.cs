/*
 * Applies saved column layouts (widths and visible positions) to the workbook's tree lists and
 * builds those layouts back from a tree list. The detail view is matched by the owning entity's
 * DatabaseID and by column name. Every tree list in SortedTreeList except the detail view gets the
 * same list, matched by absolute index. After the saved positions are applied, certain columns are
 * forced into the first two visible slots. Because of that, saved positions for those slots never
 * win.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Workbook.TreeList;
using Autodesk.Takeoff.Common.Data;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.Takeoff.Workbook.Utilities
{
    /// <summary>
    /// Class which manages to apply columns display info
    /// to specified grid
    /// </summary>
    public class ColumnInfoManager
    {
        /// <summary>
        /// Field names, looked up through ColumnByFieldName as their decimal strings, of the detail
        /// columns placed at visible slots 0 and 1 once all saved positions are applied.
        /// </summary>
        private const int DetailFirstColumnField = 22;
        private const int DetailSecondColumnField = 21;

        #region Methods(2) 

        /// <summary>
        /// Sets the detail view columns info.
        /// </summary>
        /// <param name="columnsInfo">The columns info.</param>
        internal static void SetDetailViewColumnsInfo(IList<ColumnInfo> columnsInfo)
        {
            // A null list, a missing detail tree list or a Tag that is not an ITakeoffEntity each
            // leave the detail view unchanged.
            if (columnsInfo == null)
            {
                return;
            }

            WorkbookTreeList detailTreeList = CommonInterfacesProvider.Instance.Workbook.DetailViewTreeList;

            if (detailTreeList == null)
            {
                return;
            }

            // The entity in the detail view's Tag decides which saved entries apply; entries whose
            // EntityID differs from its DatabaseID are skipped.
            ITakeoffEntity takeoffEntity = detailTreeList.Tag as ITakeoffEntity;
            if (takeoffEntity == null)
            {
                return;
            }

            IList<WorkbookTreeListColumn> columns = detailTreeList.GetColumns();
            foreach (ColumnInfo column in columnsInfo)
            {
                if (column.EntityID == takeoffEntity.DatabaseID)
                {
                    // Only the first column whose Name matches is updated, because of the break.
                    // Width is always copied.
                    foreach (WorkbookTreeListColumn treelistColumn in columns)
                    {
                        if (treelistColumn.Name == column.Name)
                        {
                            treelistColumn.Name = column.Name;
                            treelistColumn.Width = column.Width;
                            // The visible index is applied only to columns positioned Left or
                            // None; other columns keep their current slot.
                            if (treelistColumn.Position == ColumnPosition.Left ||
                                treelistColumn.Position == ColumnPosition.None)
                            {
                                // The saved index is first mapped through GetVisibleIndex, so a
                                // slot inside a band resolves to the band's first slot.
                                treelistColumn.SetVisibleIndex(GetVisibleIndex(detailTreeList,column.VisibleIndex));
                            }                            
                            break;
                        }
                    }
                }
            }

            // This runs after every saved entry, so these two columns end up at 0 and 1 even if a
            // saved entry put another column there.
            if (detailTreeList.Columns != null)
            {
                TreeListColumn firstColumn = detailTreeList.Columns.ColumnByFieldName(DetailFirstColumnField.ToString());
                if (firstColumn != null)
                {
                    firstColumn.VisibleIndex = 0;
                }
                TreeListColumn secondColumn = detailTreeList.Columns.ColumnByFieldName(DetailSecondColumnField.ToString());
                if (secondColumn != null)
                {
                    secondColumn.VisibleIndex = 1;
                }
            }
        }

        /// <summary>
        /// Gets the visible index.
        /// </summary>
        /// <param name="treeList">The tree list.</param>
        /// <param name="visibleIndex">Index of the visible.</param>
        /// <returns></returns>
        private static int GetVisibleIndex(WorkbookTreeList treeList, int visibleIndex)
        {
            // The column currently shown at visibleIndex is looked up. If it belongs to a band,
            // the band's StartVisibleIndex is returned instead. For example, saved index 5 falling
            // on the second column of a band starting at 4 gives 4. In every other case the index
            // is returned unchanged.
            if (treeList == null)
            {
                return visibleIndex;
            }

            WorkbookTreeListColumn column = treeList.GetColumnByVisibleIndex(visibleIndex) as WorkbookTreeListColumn;

            if (column != null && column.Parent != null)
            {
                return column.Parent.StartVisibleIndex;
            }

            return visibleIndex;
        }

        #endregion Methods 

        #region Methods(2) 

        /// <summary>
        /// Sets the summary view column info.
        /// </summary>
        /// <param name="columnsInfo">The columns info.</param>
        internal static void SetSummaryViewColumnsInfo(IList<ColumnInfo> columnsInfo)
        {
            if (columnsInfo == null)
            {
                return;
            }

            // Each non-detail tree list receives the full saved list and filters it by absolute
            // index, not by entity.
            IList<WorkbookTreeList> treeLists = CommonInterfacesProvider.Instance.Workbook.SortedTreeList;

            foreach (WorkbookTreeList treeList in treeLists)
            {
                if (treeList.TreeListType != TreeListType.DetailView)
                {
                    SetSummaryViewColumnsInfo(treeList, columnsInfo);
                }
            }
        }

        /// <summary>
        /// Gets the columns info.
        /// </summary>
        /// <param name="treeList">The treelist.</param>
        /// <returns></returns>
        internal static IList<ColumnInfo> GetColumnsInfo(WorkbookTreeList treeList)
        {
            // A null tree list yields an empty list. A Tag that is not an ITakeoffEntity leaves
            // EntityID at -1.
            IList<ColumnInfo> columnsInfo = new List<ColumnInfo>();
            if (treeList != null)
            {
                int entityID = -1;
                ITakeoffEntity owner = treeList.Tag as ITakeoffEntity;
                if (owner != null)
                {
                    entityID = owner.DatabaseID;
                }
                ColumnInfo newInfo;
                foreach (WorkbookTreeListColumn column in treeList.GetColumns())
                {
                    newInfo = new ColumnInfo(column.AbsoluteIndex,
                                             column.Name,
                                             entityID,
                                             column.VisibleIndex,
                                             column.Width);

                    newInfo.Caption = column.Caption;

                    // Only the band's Name and Caption are recorded for a column's parent; the
                    // rest of the parent entry is left at its defaults.
                    if (column.Parent != null)
                    {
                        ColumnInfo parent = new ColumnInfo();
                        parent.Name = column.Parent.Name;
                        parent.Caption = column.Parent.Caption;
                        newInfo.Parent = parent;
                    }
                   
                    columnsInfo.Add(newInfo);
                }
            }
            return columnsInfo;
        }

        /// <summary>
        /// Sets the summary view column info.
        /// </summary>
        /// <param name="treeList">The treelist.</param>
        /// <param name="columnsInfo">The columns info.</param>
        private static void SetSummaryViewColumnsInfo(WorkbookTreeList treeList, IList<ColumnInfo> columnsInfo)
        {
            // The null check comes before BeginUpdateAndSort, so the early return never leaves an
            // update open.
            if (treeList == null)
            {
                return;
            }

            treeList.BeginUpdateAndSort();

            // The first pass only detects whether the grid has the type and colour columns. If
            // columnsInfo is empty, both flags stay false, and nothing else is applied either.
            bool hasTypeColumn = false;
            bool hasColorColumn = false;

            foreach (ColumnInfo column in columnsInfo)
            {
                foreach (WorkbookTreeListColumn treelistColumn in treeList.GetColumns())
                {
                    if(treelistColumn.AbsoluteIndex == (int)TakeoffColumn.ResourceType)
                    {
                      hasTypeColumn = true;
                    }
                    if (treelistColumn.AbsoluteIndex == (int)TakeoffColumn.ResourceDisplayColor)
                    {
                      hasColorColumn = true;
                    }
                }
            }
            
            foreach (ColumnInfo column in columnsInfo)
            {
                foreach (WorkbookTreeListColumn treelistColumn in treeList.GetColumns())
                {
                    // Saved entries match by absolute index. Each entry updates at most one
                    // column, because of the break.
                    if (treelistColumn.AbsoluteIndex == column.Index)
                    {
                         // In a grid with the type or colour column, saved visible indexes assume
                         // both take the first two slots, so the one absent pushes the column one
                         // slot right. A grid with neither (the workbook's) and a hidden column (-1)
                         // are not shifted.
                         treelistColumn.VisibleIndex = column.VisibleIndex;

                        // Worked case: a grid with the type column but no colour column, and a
                        // saved index of 3, ends at 4. A grid with both columns leaves the saved
                        // index unchanged.
                        if (treelistColumn.VisibleIndex != -1 && (hasTypeColumn || hasColorColumn))
                        {
                            if (!hasTypeColumn)
                            {
                                treelistColumn.VisibleIndex = treelistColumn.VisibleIndex + 1;
                            }

                            if (!hasColorColumn)
                            {
                                treelistColumn.VisibleIndex = treelistColumn.VisibleIndex + 1;
                            }
                        }

                        treelistColumn.Width = column.Width;
                       
                        break;
                    }
                }
            }

            if (treeList != null && treeList.Columns != null)
            {
              // The two columns are pinned only when both exist: colour goes to 0 and type to 1,
              // overriding any saved index. If only one exists, it keeps whatever saved index it
              // received.
              if ((hasColorColumn && hasTypeColumn))
              {
                TreeListColumn colorColumn = treeList.Columns.ColumnByFieldName(((int)TakeoffColumn.ResourceDisplayColor).ToString());
                if (colorColumn != null)
                {
                  colorColumn.VisibleIndex = 0;
                }
                TreeListColumn typeColumn = treeList.Columns.ColumnByFieldName(((int)TakeoffColumn.ResourceType).ToString());
                if (typeColumn != null)
                {
                  typeColumn.VisibleIndex = 1;
                }
              }
            }

            // Closes the update opened at the start, so the grid redraws and re-sorts once after
            // all changes.
            treeList.EndUpdateAndSort();
        }


        #endregion Methods 
    }
}
