/*
 * Opens a content-browser tree's in-place title editor after a slow second click. MouseDown
 * records which node had focus. MouseUp starts the timer when an unmodified left click hits the
 * title column of that same node and no editor is open. A double click stops the timer, and a tick
 * opens the editor if focus has not moved. ApplyTo must run first; ReleaseFrom unhooks the
 * handlers.
 */
using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    /// <summary>
    /// Opens the rename editor on a slow second click: a click on the title of the node that already had the
    /// focus starts the editor once the double-click time has passed without a double click.
    /// </summary>
    internal class EditorDelayVisitor : IFunctor<TreeList>
    {
        /// <summary>
        /// A single timer serves every click; its Tick is wired once in the constructor, so it
        /// survives ApplyTo and ReleaseFrom cycles.
        /// </summary>
        private readonly Timer mTimer = new Timer();
        private ContentBrowserTreeList mTreeList;
        private TreeListNode mFocusedAtMouseDown;
        private TreeListNode mClickedNode;

        public EditorDelayVisitor()
        {
            mTimer.Tick += mTimer_Tick;
        }

        private void mTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            // A new press cancels any pending edit, so a third click or a press elsewhere does not
            // open the editor.
            mTimer.Stop();
            mFocusedAtMouseDown = mTreeList.FocusedNode;
        }

        private void mTreeList_MouseUp(object sender, MouseEventArgs e)
        {
            TreeListHitInfo hitInfo = mTreeList.CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.None && hitInfo.Node != null && hitInfo.Node == mFocusedAtMouseDown &&
                hitInfo.Column != null && hitInfo.Column.FieldName == ContentBrowserColumns.TitleFieldName && mTreeList.ActiveEditor == null)
            {
                mClickedNode = hitInfo.Node;
                // Waiting the system double-click time lets MouseDoubleClick stop the timer first
                // when the second click completes a double click.
                mTimer.Interval = SystemInformation.DoubleClickTime;
                mTimer.Start();
            }
        }

        private void mTreeList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            mTimer.Stop();
        }

        private void mTimer_Tick(object sender, EventArgs e)
        {
            mTimer.Stop();
            // Focus or the node's tree may have changed while the timer ran, so both are checked
            // again before editing.
            if (mTreeList != null && mTreeList.FocusedNode == mClickedNode && mClickedNode.TreeList == mTreeList)
            {
                mTreeList.OptionsBehavior.Editable = true;
                mTreeList.ShowEditor();
            }
        }

        #region IFunctor<TreeList> Members

        public void ApplyTo(TreeList treeList)
        {
            // Any other kind of TreeList leaves mTreeList null, and no handler is attached.
            mTreeList = treeList as ContentBrowserTreeList;
            if (mTreeList != null)
            {
                mTreeList.MouseDown += mTreeList_MouseDown;
                mTreeList.MouseUp += mTreeList_MouseUp;
                mTreeList.MouseDoubleClick += mTreeList_MouseDoubleClick;
            }
        }

        public void ReleaseFrom(TreeList treeList)
        {
            mTimer.Stop();
            if (mTreeList != null)
            {
                mTreeList.MouseDown -= mTreeList_MouseDown;
                mTreeList.MouseUp -= mTreeList_MouseUp;
                mTreeList.MouseDoubleClick -= mTreeList_MouseDoubleClick;
                mTreeList = null;
            }
        }

        #endregion
    }
}
