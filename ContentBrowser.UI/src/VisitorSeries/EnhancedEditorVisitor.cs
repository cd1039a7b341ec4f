/*
 * Bundles three other tree-list visitors with a focus rule for when the in-place editor closes.
 * ApplyTo and ReleaseFrom mirror each other, and any tree that is not a ContentBrowserTreeList is
 * silently ignored.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using DevExpress.XtraTreeList;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    internal class EnhancedEditorVisitor : IFunctor<TreeList>
    {
        /// <summary>
        /// After the editor hides, focus returns to ActivatedNode, but only when the focused node's
        /// Tag is an IDocumentElement; nodes with other tags keep their focus.
        /// </summary>
        private void cbList_HiddenEditor(object sender, EventArgs e)
        {
            ContentBrowserTreeList cbTreeList = sender as ContentBrowserTreeList;
            if (cbTreeList != null && cbTreeList.FocusedNode != null)
            {
                IDocumentElement element = cbTreeList.FocusedNode.Tag as IDocumentElement;
                if (element != null)
                {
                    cbTreeList.FocusedNode = cbTreeList.ActivatedNode;
                }
            }
        }

        public void ApplyTo(TreeList treeList)
        {
            ContentBrowserTreeList cbTreeList = treeList as ContentBrowserTreeList;
            if (cbTreeList != null)
            {
                // Applies the delayed-editor, editor-width and validation visitors, in that order,
                // through the tree list's own visitor registry.
                cbTreeList.ApplyVisitor(VisitorIdentifier.DelayedEditor);
                cbTreeList.ApplyVisitor(VisitorIdentifier.DynamicEditorWidth);
                cbTreeList.ApplyVisitor(VisitorIdentifier.ValidationEditor);
                cbTreeList.HiddenEditor += cbList_HiddenEditor;
            }
        }

        public void ReleaseFrom(TreeList treeList)
        {
            ContentBrowserTreeList cbTreeList = treeList as ContentBrowserTreeList;
            if (cbTreeList != null)
            {
                cbTreeList.ReleaseVisitor(VisitorIdentifier.DelayedEditor);
                cbTreeList.ReleaseVisitor(VisitorIdentifier.DynamicEditorWidth);
                cbTreeList.ReleaseVisitor(VisitorIdentifier.ValidationEditor);
                // Unsubscribing the same method instance detaches the handler that ApplyTo added.
                cbTreeList.HiddenEditor -= cbList_HiddenEditor;
            }
        }
    }
}
