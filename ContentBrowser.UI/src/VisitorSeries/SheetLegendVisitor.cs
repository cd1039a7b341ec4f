/*
 * Puts a clickable legend-visibility checkbox into the legend column of a content browser tree
 * list for sheet and sheet-comparison rows. ApplyTo hooks the list's mouse-down and custom cell
 * drawing, and the core's legend-visibility-changed event; ReleaseFrom unhooks the same three. A
 * click in the legend column flips the stored visibility for that sheet's Href and repaints the
 * cell. Painting reads the visibility from the legend processor on every draw, so the processor,
 * not the tree, holds the state.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using System.Windows.Forms;
using DevExpress.Data;
using System.Drawing;
using DevExpress.Utils.Paint;
using DevExpress.XtraTreeList.Nodes;
using System.Drawing.Imaging;
using DevExpress.Utils;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.XmlComModel;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.ContentBrowser.Properties;
using Autodesk.Takeoff.Common.Events;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    public class SheetLegendVisitor : IFunctor<TreeList>
    {
        /// <summary>
        /// The ContentBrowserTreeList last passed to ApplyTo, kept so the visibility-change handler
        /// has a list to repaint; it is only set when the list is of that type.
        /// </summary>
        private ContentBrowserTreeList mCbTreeList;

        public SheetLegendVisitor()
        {
        }
        private void mTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            ContentBrowserTreeList list = sender as ContentBrowserTreeList;
            // Clicks on a list that is not ready are ignored entirely, including the column focus
            // change below.
            if (list == null || !list.IsReady)
                return;
            TreeListHitInfo hitInfo = list.CalcHitInfo(e.Location);
            // The legend column gets focus on any click in it, even one that misses a node or
            // lands on a non-sheet row.
            if (hitInfo.Column != null && hitInfo.Column.FieldName == ContentBrowserColumns.LegendFieldName)
                list.FocusedColumn = hitInfo.Column;
            ContentBrowserTreeListNode node = hitInfo.Node as ContentBrowserTreeListNode;
            if (node != null && hitInfo.Column != null && hitInfo.Column.FieldName == ContentBrowserColumns.LegendFieldName)
            {
                ISection sec = node.Tag as ISection;
                if (sec == null)
                    return;

                // Only sheet and sheet-comparison rows have a legend toggle; a click on any other
                // section type changes nothing.
                if (sec.SectionType == SectionType.Sheet || sec.SectionType == SectionType.SHEET_COMPARE)
                {
                    // The processor's setter takes a list of hrefs; here the list holds just the
                    // clicked sheet.
                    List<string> sheetHrefs = new List<string>();
                    sheetHrefs.Add(sec.Href);
                    
                    ISheetLegendProcessor sheetLegendProcessor = list.TakeoffInstance.TakeoffCore.SheetLegendProcessor;
                    bool legendVisible = sheetLegendProcessor.GetLegendVisibility(sec.Href);
                    // The new state is the inverse of the stored one, so a sheet whose legend is
                    // visible becomes hidden and the reverse.
                    sheetLegendProcessor.SetLegendVisibility(sheetHrefs, !legendVisible);
                    // Flags the project so the legend change counts as an unsaved edit.
                    list.TakeoffInstance.ActiveProject.IsDirty = true;
                    // Repaints only this cell; the draw handler then reads the new state from the
                    // processor.
                    list.InvalidateCell(node,hitInfo.Column);
                }
            }
        }
        void mTreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            ContentBrowserTreeList list = sender as ContentBrowserTreeList;
            if (list == null)
                return;
            // Columns with an in-place editor are left to the tree's default drawing.
            if (e.Column.ColumnEdit != null)
                return;
            
                if (e.Column.FieldName == ContentBrowserColumns.LegendFieldName)
                {
                    ContentBrowserTreeListNode node = e.Node as ContentBrowserTreeListNode;
                    if (node != null)
                    {
                        if (node.SectionType == SectionType.Sheet || node.SectionType == SectionType.SHEET_COMPARE)
                        {

                        
                        // The finally sets Handled even on the early return for a null section or
                        // on an exception, so default painting is always suppressed for sheet rows
                        // in this column.
                        try
                        {
                            ISheetLegendProcessor sheetLegendProcessor = list.TakeoffInstance.TakeoffCore.SheetLegendProcessor;
                            ISection sec = node.Tag as ISection;

                            if (sec == null)
                                return;
                            string id = sec.Href;

                            bool legendVisible = sheetLegendProcessor.GetLegendVisibility(id);
                            int halfBoxSize = 9;

                            // Centres an 18-pixel box in the cell: with a cell at X 100 and width
                            // 40, x = 100 + (20 - 9) = 111, so the box spans 111 to 129.
                            int x = e.Bounds.X + (e.Bounds.Width / 2 - halfBoxSize) - 0;
                            int y = e.Bounds.Y + (e.Bounds.Height / 2 - halfBoxSize) - 0;

                            Rectangle rect = new Rectangle(x, y, 18, 18);
                            if (legendVisible)
                                XPaint.Graphics.DrawCheckBox(e.Graphics, rect, (ButtonState.Checked | ButtonState.Flat));
                            else
                                XPaint.Graphics.DrawCheckBox(e.Graphics, rect, (ButtonState.Flat));
                        }
                        finally
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        void TakeoffEventManager_LegendVisibilityChanged(object sender, LegendVisibilityChangedEventArgs e)
        {
            // The event carries no node, so every node is repainted and each legend cell redraws
            // from the processor's current state.
            mCbTreeList.InvalidateNodes();
        }

        public void ApplyTo(TreeList treeList)
        {
            if (treeList != null)
            {
                treeList.MouseDown += mTreeList_MouseDown;
                treeList.CustomDrawNodeCell += mTreeList_CustomDrawNodeCell;

                ContentBrowserTreeList cbList = treeList as ContentBrowserTreeList;
                if (cbList != null)
                {
                    mCbTreeList = cbList;
                    // The handler is held by the core's event manager, so ReleaseFrom must run to
                    // remove it when the list goes away.
                    cbList.TakeoffInstance.TakeoffCore.TakeoffEventManager.LegendVisibilityChanged += TakeoffEventManager_LegendVisibilityChanged;
                }
            }
        }

        public void ReleaseFrom(TreeList treeList)
        {
            if (treeList != null)
            {
                treeList.MouseDown -= mTreeList_MouseDown;
                treeList.CustomDrawNodeCell -= mTreeList_CustomDrawNodeCell;

                ContentBrowserTreeList cbList = treeList as ContentBrowserTreeList;
                if (cbList != null)
                {
                    cbList.TakeoffInstance.TakeoffCore.TakeoffEventManager.LegendVisibilityChanged -= TakeoffEventManager_LegendVisibilityChanged;
                }
            }
        }
    }
}
