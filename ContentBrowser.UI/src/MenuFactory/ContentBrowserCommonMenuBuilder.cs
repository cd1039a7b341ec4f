/*
 * Builds and refreshes the right-click menu shown over rows of the content browser tree. Build
 * adds the items and separators only on its first call on a given strip, placing the base
 * builder's items between Rename and Legend, and every call then runs CheckValidation.
 * CheckValidation resets every item, sets each item's state from the focused node, the clipboard
 * and the selection, then disables all menu items while the tree is not ready, and finally hands
 * over to the base class. The click handlers either act on the tree directly or run commands
 * through TakeoffCommandsManager. ProvideSheet and CombineCheckState gather the selected sheets
 * and their legend visibility for both the Legend check mark and the Legend toggle.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Utilities.UOM;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Takeoff.ContentBrowser.UI.MenuFactory
{
    internal class ContentBrowserCommonMenuBuilder : ContentBrowserViewsMenuBuilder
    {
        public ContentBrowserCommonMenuBuilder(TreeList treeList)
            : base(treeList)
        {
        }

        /// <summary>
        /// Runs on every Build, so it must recompute every item from scratch; the per-item blocks
        /// below only lower or hide what this reset raises.
        /// </summary>
        protected override void CheckValidation()
        {
            // The strip is reused between right-clicks, so without this reset an item hidden or
            // disabled for one node would stay that way for the next. Separators are made visible
            // again but their Enabled state is left alone.
            foreach (ToolStripItem item in this.ContextMenuStrip.Items)
            {
                if (item != null && item is ToolStripMenuItem)
                {
                    item.Enabled = true;
                }
                item.Visible = true;
            }

            ContentBrowserTreeListNode node = this.CachedTreeList.FocusedNode as ContentBrowserTreeListNode;

            //Paste
            ToolStripMenuItem pasteItem = this.ContextMenuStrip.Items[Properties.Resources.STR_HCBMENUPASTE] as ToolStripMenuItem;
            // Paste starts disabled and is enabled only when the clipboard holds a project
            // identifier equal to the active project and also carries section data; copying in
            // another project therefore leaves Paste disabled here.
            if (pasteItem != null)
            {
                pasteItem.Enabled = false;
                System.Windows.Forms.IDataObject clipboardData = Clipboard.GetDataObject();

                if (clipboardData != null && clipboardData.GetDataPresent("TAKEOFFINSTANCEIDENTIFIER"))
                {
                    ITakeoffProject cachedOwner = (ITakeoffProject)clipboardData.GetData("TAKEOFFINSTANCEIDENTIFIER");
                    if (cachedOwner != null && cachedOwner.Equals(this.CachedTreeList.TakeoffInstance.ActiveProject) && clipboardData.GetDataPresent("SECTIONCONTAINS"))
                    {
                        pasteItem.Enabled = true;
                    }
                }
            }

            ToolStripMenuItem openItem = this.ContextMenuStrip.Items[Properties.Resources.STR_HCBMENUOPEN] as ToolStripMenuItem;
            if (openItem != null)
            {
                // An empty folder or an already expanded node has nothing to open, so Open is
                // disabled; with no focused node (empty area) it stays enabled.
                if (node != null)
                {
                    if ((node.SectionType == SectionType.Folder && !node.HasChildren) || node.Expanded)
                    {
                        openItem.Enabled = false;
                    }
                    else
                    {
                        openItem.Enabled = true;
                    }
                }
                else
                {
                    openItem.Enabled = true;
                }
            }

            ToolStripMenuItem newFolderItem = this.ContextMenuStrip.Items[Properties.Resources.STR_HCBMENUNEWFOLDER] as ToolStripMenuItem;
            if (newFolderItem != null)
            {
                newFolderItem.Enabled = this.CachedTreeList.IsReady;
            }

            ToolStripMenuItem compareItem = this.ContextMenuStrip.Items[Properties.Resources.STR_HCBMENUCOMPARE] as ToolStripMenuItem;
            if (compareItem != null)
            {
                // Sheets and scanned sheets enable Compare, and other non-folder types show it
                // disabled. For a folder or no focused node the item is hidden along with the item
                // just after it, which Build adds as a separator.
                if (node != null && node.SectionType != SectionType.Folder)
                {
                    if (node.SectionType == SectionType.Sheet || node.SectionType == SectionType.ScannedSheet)
                    {
                        compareItem.Enabled = true;
                    }
                    else
                    {
                        compareItem.Enabled = false;
                    }
                }
                else
                {
                    compareItem.Visible = false;
                    int compareIndex = this.ContextMenuStrip.Items.IndexOf(compareItem);
                    ToolStripItem separator = this.ContextMenuStrip.Items[compareIndex + 1];
                    if (separator != null)
                    {
                        separator.Visible = false;
                    }
                }
            }

            ToolStripMenuItem legendItem = this.ContextMenuStrip.Items[Properties.Resources.STR_HCBMENULEGEND] as ToolStripMenuItem;
            if (legendItem != null)
            {
                // The sheets come from the selection and all descendants of selected nodes, so a
                // selected folder counts the sheets inside it. With none found, Legend and the
                // separator after it are hidden; otherwise the check mark is set only when every
                // collected sheet's legend is visible.
                List<ISection> retSheets = new List<ISection>();
                this.ProvideSheet(this.CachedTreeList.CopySelection(), retSheets);
                if (retSheets.Count == 0)
                {
                    legendItem.Visible = false;
                    int legendIndex = this.ContextMenuStrip.Items.IndexOf(legendItem);
                    ToolStripItem separator = this.ContextMenuStrip.Items[legendIndex + 1];
                    if (separator != null)
                    {
                        separator.Visible = false;
                    }
                }
                else
                {
                    legendItem.Checked = this.CombineCheckState(retSheets);
                }
            }

            // Must run after the per-item blocks: it ANDs each menu item with IsReady, so while
            // the tree is not ready every menu item ends disabled whatever was chosen above.
            foreach (ToolStripItem item in this.ContextMenuStrip.Items)
            {
                if (item != null && item is ToolStripMenuItem)
                {
                    item.Enabled = this.CachedTreeList.IsReady && item.Enabled;
                }
            }

            base.CheckValidation();
        }

        /// <summary>
        /// The presence of the Open item marks a strip that is already filled, so items are added
        /// once; validation still runs on every call. CheckValidation relies on this order, since
        /// it hides the entry right after Compare and after Legend, which are separators here.
        /// </summary>
        public override ContextMenuStrip Build()
        {
            ToolStripMenuItem openItem = this.ContextMenuStrip.Items[Properties.Resources.STR_HCBMENUOPEN] as ToolStripMenuItem;
            if (openItem == null)
            {                
                this.ContextMenuStrip.AddMenuItem(Properties.Resources.STR_HCBMENUOPEN, Open_Click);
                this.ContextMenuStrip.AddSeparator();

                this.ContextMenuStrip.AddMenuItem(Properties.Resources.STR_HCBMENUNEWFOLDER, NewFolder_Click);
                this.ContextMenuStrip.AddSeparator();

                this.ContextMenuStrip.AddMenuItem(Properties.Resources.STR_HCBMENUCOMPARE, Compare_Click);
                this.ContextMenuStrip.AddSeparator();

                this.ContextMenuStrip.AddMenuItem(Properties.Resources.STR_HCBMENUCUT, Cut_Click);
                this.ContextMenuStrip.AddMenuItem(Properties.Resources.STR_HCBMENUCOPY, Copy_Click);
                this.ContextMenuStrip.AddMenuItem(Properties.Resources.STR_HCBMENUPASTE, Paste_Click);
                this.ContextMenuStrip.AddMenuItem(Properties.Resources.STR_HCBMENUDELETE, Delete_Click);
                this.ContextMenuStrip.AddSeparator();

                this.ContextMenuStrip.AddMenuItem(Properties.Resources.STR_HCBMENURENAME, Rename_Click);
                this.ContextMenuStrip.AddSeparator();

                // The base builder's items go between the Rename separator and the separator
                // before Legend.
                base.Build();

                this.ContextMenuStrip.AddSeparator();
                this.ContextMenuStrip.AddMenuItem(Properties.Resources.STR_HCBMENULEGEND, Legend_Click);

                this.ContextMenuStrip.AddSeparator();
                this.ContextMenuStrip.AddMenuItem(Properties.Resources.STR_HCBMENUPROPERTIES, Properties_Click);
            }

            this.CheckValidation();
            return this.ContextMenuStrip;
        }

        private void NewFolder_Click(object sender, EventArgs e)
        {
            // Creates the folder under the focused node, named with the default folder name
            // resource.
            string folderName = Properties.Resources.STR_HCBDEFAULTNAME;
            this.CachedTreeList.CreateNewFolder(this.CachedTreeList.FocusedNode, folderName);
        }

        private void Compare_Click(object sender, EventArgs e)
        {
            // The command receives no context, so the selection is not passed to it.
            this.CachedTreeList.TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("CREATESHEETCOMPARE", null);
        }

        private void Open_Click(object sender, EventArgs e)
        {
            // A folder is expanded in the tree; any other node with a document element tag is
            // activated through the active project's document manager.
            ContentBrowserTreeListNode node = this.CachedTreeList.FocusedNode as ContentBrowserTreeListNode;
            if (node != null)
            {
                if (node.SectionType == SectionType.Folder)
                {
                    node.Expanded = true;
                }
                else
                {
                    IDocumentElement element = node.Tag as IDocumentElement;
                    if (element != null)
                    {
                        IDocumentManager documentManager = this.CachedTreeList.TakeoffInstance.ActiveProject.DocumentManager;
                        if (documentManager != null)
                        {
                            documentManager.Activate(element);
                        }
                    }
                }
            }
        }

        private void Rename_Click(object sender, EventArgs e)
        {
            // Switches the tree to editable before opening the in-place editor on the focused
            // cell.
            this.CachedTreeList.OptionsBehavior.Editable = true;
            this.CachedTreeList.ShowEditor();
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            this.CachedTreeList.DeleteSelection(true);
        }

        private void Cut_Click(object sender, EventArgs e)
        {
            CachedTreeList.CutSelection();
        }

        private void Copy_Click(object sender, EventArgs e)
        {
            // Only nodes whose tag is a document element are passed to the copy command; other
            // selected nodes are skipped.
            List<IDocumentElement> selection = new List<IDocumentElement>();
            foreach (TreeListNode node in this.CachedTreeList.Selection)
            {
                IDocumentElement element = node.Tag as IDocumentElement;
                if (element != null)
                {
                    selection.Add(element);
                }
            }

            CopyPasteCmdContext context = new CopyPasteCmdContext(selection);
            this.CachedTreeList.TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.CopySectionCmd, context);
        }

        private void Paste_Click(object sender, EventArgs e)
        {
            // Paste targets only the focused node's element, not the whole selection; it does
            // nothing with no focused node or a tag that is not a document element.
            List<IDocumentElement> selection = new List<IDocumentElement>();
            if (this.CachedTreeList.FocusedNode == null) return;
            IDocumentElement element = this.CachedTreeList.FocusedNode.Tag as IDocumentElement;
            if (element == null) return;
            selection.Add(element);

            CopyPasteCmdContext context = new CopyPasteCmdContext(selection);
            this.CachedTreeList.TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.PasteSectionCmd, context);
        }

        private void Legend_Click(object sender, EventArgs e)
        {
            // Sets every selected sheet to the opposite of the current check mark, which
            // CheckValidation sets only when all are visible. Example: three sheets with two
            // legends visible leave the mark clear, so the click makes all three visible. The
            // project is then marked dirty, the legend cells of the selected rows are repainted,
            // and the mark is flipped to match.
            if (!CachedTreeList.IsReady) return;
                        
            List<ISection> retSheets = new List<ISection>();
            this.ProvideSheet(this.CachedTreeList.CopySelection(), retSheets);
            if (retSheets.Count == 0) { return; }

            List<string> hrefs = new List<string>();
            foreach (ISection sheet in retSheets)
            {                     
                hrefs.Add(sheet.Href);
            }
            
            ToolStripMenuItem menu = this.ContextMenuStrip.Items[Properties.Resources.STR_HCBMENULEGEND] as ToolStripMenuItem;
            if (menu == null) return;

            ISheetLegendProcessor legendProcessor = CachedTreeList.TakeoffInstance.TakeoffCore.SheetLegendProcessor;
            legendProcessor.SetLegendVisibility(hrefs, !menu.Checked);
            CachedTreeList.TakeoffInstance.ActiveProject.IsDirty = true;

            foreach (TreeListNode node in CachedTreeList.Selection)
            {
                CachedTreeList.InvalidateCell(node, CachedTreeList.Columns[ContentBrowserColumns.LegendFieldName]);
            }

            menu.Checked = !menu.Checked;
        }

        private void Properties_Click(object sender, EventArgs e)
        {
            if (CachedTreeList.FocusedNode != null)
            {
                IHContentBrowser contentBrowser = CachedTreeList.TakeoffInstance.TakeoffForm.HContentBrowser;
                if (contentBrowser != null)
                {
                    contentBrowser.ShowProperties(this.CachedTreeList.FocusedNode.Tag as IDocumentElement, 0);
                }
            }
        }

        /// <summary>
        /// Depth-first walk that appends each sheet before those beneath it. If a folder and a
        /// sheet inside it are both selected, the sheet is appended twice, as duplicates are not
        /// removed.
        /// </summary>
        private void ProvideSheet(IList<TreeListNode> nodes, IList<ISection> retSheets)
        {
            if (nodes == null) { return; }
            if (retSheets == null) { return; }

            foreach (TreeListNode node in nodes)
            {
                ContentBrowserTreeListNode current = node as ContentBrowserTreeListNode;
                if(current != null)
                {
                    if (current.SectionType == SectionType.Sheet || current.SectionType == SectionType.ScannedSheet)
                    {
                        ISection section = current.Tag as ISection;
                        if (section != null)
                        {
                            retSheets.Add(section);
                        }
                    }
                    // Recurses into the children of every node regardless of its type, so sheets
                    // nested in folders or other sections are found.
                    ProvideSheet(this.RefineNodes(current.Nodes), retSheets);
                }
            }
        }

        /// <summary>
        /// Returns true only when every section's legend is visible; an empty list gives true and
        /// null gives false. The loop stops at the first hidden legend.
        /// </summary>
        private bool CombineCheckState(IList<ISection> sections)
        {
            if (sections == null) { return false; }
            foreach (ISection section in sections)
            {
                string href = section.Href;
                ISheetLegendProcessor legendProcessor = CachedTreeList.TakeoffInstance.TakeoffCore.SheetLegendProcessor;
                bool isVisible = legendProcessor.GetLegendVisibility(href);
                if (!isVisible)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Turns the untyped child collection into a typed list, dropping any entry that is not a
        /// TreeListNode.
        /// </summary>
        private IList<TreeListNode> RefineNodes(System.Collections.IEnumerable nodes)
        {
            List<TreeListNode> retVal = new List<TreeListNode>();
            foreach (object node in nodes)
            {
                TreeListNode current = node as TreeListNode;
                if(current != null)
                {
                    retVal.Add(current);
                }
            }
            return retVal;
        }
    }
}
