/*
 * Attaches right-click menu handling to a tree list: ApplyTo subscribes to MouseClick and
 * ReleaseFrom unsubscribes. A right click on a row selects and focuses that row and shows the
 * Compare menu for comparison results or the Common menu otherwise. A click on the column header
 * area shows the Columns menu, and anywhere else clears selection and focus and shows the
 * EmptyArea menu. Only senders that are a ContentBrowserTreeList are handled.
 */
using System;
using System.Windows.Forms;

using Autodesk.Takeoff.Common.Interfaces;

using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Data;

using Autodesk.Takeoff.ContentBrowser.UI.MenuFactory;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    internal class ContextMenuVisitor : IFunctor<DevExpress.XtraTreeList.TreeList>
    {
        #region Constructor

        public ContextMenuVisitor()
        { }
        #endregion

        private void mTreeList_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContentBrowserTreeList treeList = sender as ContentBrowserTreeList;
                if (treeList != null)
                {
                    // Close Editor
                    treeList.CloseEditor();

                    // Row info, screen point and hit info all come from the same click location;
                    // rowInfo is null when no row is under the pointer.
                    DevExpress.XtraTreeList.ViewInfo.RowInfo rowInfo = treeList.GetRowInfo(e.Location);
                    System.Drawing.Point screenPoint = treeList.PointToScreen(e.Location);

                    DevExpress.XtraTreeList.TreeListHitInfo hitInfo = treeList.CalcHitInfo(e.Location);
                    // Check if this point is empty point
                    if (rowInfo != null)
                    {
                        DevExpress.XtraTreeList.Nodes.TreeListNode node = rowInfo.Node;

                        // A click outside the current selection replaces it with just that row,
                        // while a click on an already selected row keeps the multi-selection so
                        // menu commands act on all of it.
                        if (!treeList.Selection.Contains(node))
                        {
                            treeList.Selection.Set(node);
                        }
                        else
                        {
                            node.Selected = true;
                        }

                        // Focus is moved to the clicked row because the menu builders read
                        // FocusedNode to decide item states.
                        treeList.FocusedNode = node;
                        if (node.Tag is IComparisonResult)
                        {
                            treeList.ShowMenu(MenuFactory.MenuType.Compare, screenPoint);
                        }
                        else
                        {
                            treeList.ShowMenu(MenuFactory.MenuType.Common, screenPoint);
                        }
                    }
                    else if (hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Column
                        || hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.BehindColumn
                        || hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ColumnButton
                        || hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ColumnEdge
                        || hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.FixedLeftDiv
                        || hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.FixedRightDiv)
                    {
                        treeList.ShowMenu(MenuFactory.MenuType.Columns, screenPoint);
                    }
                    else
                    {
                        // Clearing focus makes the menu builders see a null FocusedNode, for
                        // example leaving Open enabled and hiding Compare.
                        treeList.Selection.Clear();
                        treeList.FocusedNode = null;
                        treeList.ShowMenu(MenuFactory.MenuType.EmptyArea, screenPoint);
                    }
                }
            }
        }
        #region IFunctor Members

        public void ApplyTo(DevExpress.XtraTreeList.TreeList treeList)
        {
            if (treeList != null)
            {
                // Each call adds one subscription, so a second ApplyTo without ReleaseFrom makes
                // every right click run the handler twice.
                treeList.MouseClick += new MouseEventHandler(this.mTreeList_MouseClick);
            }
        }

        public void ReleaseFrom(DevExpress.XtraTreeList.TreeList treeList)
        {
            if (treeList != null)
            {
                treeList.MouseClick -= this.mTreeList_MouseClick;
            }
        }
        #endregion
    }
}
