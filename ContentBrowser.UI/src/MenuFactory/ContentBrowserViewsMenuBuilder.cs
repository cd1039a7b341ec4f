/*
 * Builds the View submenu of a content browser context menu and keeps its check marks and enabled
 * state in line with the tree list. Build creates the submenu only when it is absent, with large
 * thumbnail, small thumbnail, list and a hidden detail entry, then calls CheckValidation, which
 * derived builders override and chain back to. CheckValidation maps the tree list's current view
 * to the matching resource string, checks the drop-down entry with that text and clears the rest,
 * and enables every entry only while the tree list is ready. Each click handler looks up a Takeoff
 * command by identifier and executes it, leaving the actual view switch to that command.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.ContentBrowser.UI.ViewFactory;

namespace Autodesk.Takeoff.ContentBrowser.UI.MenuFactory
{
    /// <summary>
    /// ContentBrowserViewsMenuBuilder
    /// </summary>
    internal class ContentBrowserViewsMenuBuilder : ContentBrowserMenuBuilderBase
    {
        public ContentBrowserViewsMenuBuilder(TreeList treeList)
            : base(treeList)
        {
        }

        /// <summary>
        /// CheckValidation: validate the view's item
        /// </summary>
        protected override void CheckValidation()
        {
            ToolStripMenuItem viewMenuItem = ContextMenuStrip.Items[ContentBrowser.Properties.Resources.STR_HCBMENUVIEWOPTION] as ToolStripMenuItem;
            if (viewMenuItem != null)
            {
                // Entries are matched by their display text, so GetViewName must return the same
                // resource strings that Build passes to AddMenuItem.
                string activeMenuTag = GetViewName(CachedTreeList.View);
                CheckDropDownMenuItems(viewMenuItem, activeMenuTag);
                foreach (ToolStripMenuItem menuItem in viewMenuItem.DropDownItems)
                {
                    menuItem.Enabled = CachedTreeList.IsReady;
                }
            }


        }

        /// <summary>
        /// Build: build the contextmenu
        /// </summary>
        /// <returns>ContextMenuStrip</returns>
        public override ContextMenuStrip Build()
        {
            ToolStripMenuItem viewMenu = ContextMenuStrip.Items[ContentBrowser.Properties.Resources.STR_HCBMENUVIEWOPTION] as ToolStripMenuItem;
            if (viewMenu == null)
            {
                viewMenu = ContextMenuStrip.AddMenuItem(ContentBrowser.Properties.Resources.STR_HCBMENUVIEWOPTION, null);

                ContextMenuStrip.AddMenuItem(viewMenu.DropDownItems, ContentBrowser.Properties.Resources.STR_HCBMENULARGETHUMBNAILVIEW, LargeThumbnail_Click);
                ContextMenuStrip.AddMenuItem(viewMenu.DropDownItems, ContentBrowser.Properties.Resources.STR_HCBMENUSMALLTHUMBNAILVIEW, SmallThumbnail_Click);
                ContextMenuStrip.AddMenuItem(viewMenu.DropDownItems, ContentBrowser.Properties.Resources.STR_HCBMENULISTVIEW, List_Click);

                ToolStripMenuItem detailMenuItem = ContextMenuStrip.AddMenuItem(viewMenu.DropDownItems, ContentBrowser.Properties.Resources.STR_HCBMENUDETAILVIEW, Detail_Click);
                // The detail entry is created but hidden. CheckValidation still sets its check
                // mark and enabled state, so with the Detail view active the only checked entry is
                // one the user cannot see.
                detailMenuItem.Visible = false;

            }

            CheckValidation();

            return ContextMenuStrip;
        }

        private void LargeThumbnail_Click(object sender, EventArgs e)
        {
            ACommand cmd = CachedTreeList.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLARGETHUMB");
            cmd.Execute();
        }

        private void SmallThumbnail_Click(object sender, EventArgs e)
        {
            ACommand cmd = CachedTreeList.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCSMALLTHUMB");
            cmd.Execute();
        }

        private void List_Click(object sender, EventArgs e)
        {
            ACommand cmd = CachedTreeList.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLIST");
            cmd.Execute();
        }

        private void Detail_Click(object sender, EventArgs e)
        {
            ACommand cmd = CachedTreeList.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCDETAIL");
            cmd.Execute();
        }


        /// <summary>
        /// Maps a view type to the caption resource of its menu entry; for example,
        /// DocumentViewType.List yields STR_HCBMENULISTVIEW, and any value not listed yields an
        /// empty string.
        /// </summary>
        private string GetViewName(DocumentViewType view)
        {
            if (view == DocumentViewType.List)
            {
                return ContentBrowser.Properties.Resources.STR_HCBMENULISTVIEW;
            }
            else if (view == DocumentViewType.Detail)
            {
                return ContentBrowser.Properties.Resources.STR_HCBMENUDETAILVIEW;
            }
            else if (view == DocumentViewType.LargeThumbnail)
            {
                return ContentBrowser.Properties.Resources.STR_HCBMENULARGETHUMBNAILVIEW;
            }
            else if (view == DocumentViewType.SmallThumbnail)
            {
                return ContentBrowser.Properties.Resources.STR_HCBMENUSMALLTHUMBNAILVIEW;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Walks the drop-down recursively. An entry with no sub-items is checked when its Text
        /// equals text and unchecked otherwise, while an entry with sub-items is descended into
        /// without changing its own check mark.
        /// </summary>
        private void CheckDropDownMenuItems(ToolStripDropDownItem dropDwonMenu, string text)
        {
            if (dropDwonMenu == null)
            {
                return;
            }
            if (dropDwonMenu.DropDownItems != null)
            {
                foreach (ToolStripMenuItem item in dropDwonMenu.DropDownItems)
                {
                    if (item.DropDownItems.Count <= 0)
                    {
                        if (item.Text == text)
                        {
                            item.Checked = true;
                        }
                        else
                        {
                            item.Checked = false;
                        }
                    }
                    else
                    {
                        CheckDropDownMenuItems(item, text);
                    }
                }
            }
        }
    }
}
