/*
 * Builds the context menu for sheet comparisons: create, delete, toggle additions and deletions,
 * options and properties. Build adds the items once, then recomputes their enabled and checked
 * states from the focused node, whose tag may hold a comparison result. Clicks route to commands
 * on the takeoff core. Create and delete go through the command manager by string identifier. The
 * other four look up a command object by identifier and execute it when found.
 */
using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.ContentBrowser.Properties;
using Autodesk.Takeoff.Core.CommandHandlers;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.Takeoff.ContentBrowser.UI.MenuFactory
{
    internal class ContentBrowserCompareMenuBuilder : ContentBrowserMenuBuilderBase
    {
        public ContentBrowserCompareMenuBuilder(TreeList treeList)
            : base(treeList)
        {
        }

        protected override void CheckValidation()
        {
            // Every item is re-enabled first, so a state disabled for a previously focused node
            // does not carry over. The later steps only ever disable.
            foreach (ToolStripItem toolStripItem in ContextMenuStrip.Items)
            {
                if (toolStripItem != null && toolStripItem is ToolStripMenuItem)
                {
                    toolStripItem.Enabled = true;
                }
            }

            TreeListNode focusedNode = CachedTreeList.FocusedNode;
            if (focusedNode != null)
            {
                // Only a node tagged with a comparison result sets the Additions and Deletions
                // check marks; any other node leaves them as they were.
                var comp = focusedNode.Tag as IComparisonResult;
                if (comp != null)
                {
                    var add = ContextMenuStrip.Items[Resources.STR_HCBADDITION] as ToolStripMenuItem;
                    if (add != null)
                    {
                        // The check mark mirrors whether additions are currently shown. Example: a
                        // comparison holding only Deleted differences disables and unchecks
                        // Additions, while Deletions shows its Visible flag.
                        if (comp.Differences.ContainsKey(DifferenceType.Added))
                        {
                            add.Checked = comp.Differences[DifferenceType.Added].Visible;
                        }
                        else
                        {
                            add.Enabled = false;
                            add.Checked = false;
                        }
                    }

                    var del = ContextMenuStrip.Items[Resources.STR_HCBDELETION] as ToolStripMenuItem;
                    if (del != null)
                    {
                        if (comp.Differences.ContainsKey(DifferenceType.Deleted))
                        {
                            del.Checked = comp.Differences[DifferenceType.Deleted].Visible;
                        }
                        else
                        {
                            del.Enabled = false;
                            del.Checked = false;
                        }
                    }
                }
            }

            // While the tree list is not ready, every menu item is disabled. The AND also keeps
            // items that were disabled above disabled.
            foreach (ToolStripItem item in ContextMenuStrip.Items)
            {
                if (item != null && item is ToolStripMenuItem)
                {
                    item.Enabled = CachedTreeList.IsReady && item.Enabled;
                }
            }

            // The base validation runs last, after this class has set its own states.
            base.CheckValidation();
        }

        public override ContextMenuStrip Build()
        {
            // Finding the compare item means the menu was already filled, so repeated Build calls
            // only revalidate.
            var compareMenuItem = ContextMenuStrip.Items[Resources.STR_HCBMENUCOMPARE] as ToolStripMenuItem;
            if (compareMenuItem == null)
            {
                ContextMenuStrip.AddMenuItem(Resources.STR_HCBMENUCOMPARE, Compare_Click);
                ContextMenuStrip.AddSeparator();
                ContextMenuStrip.AddMenuItem(Resources.STR_HCBMENUDELETE, Delete_Click);
                ContextMenuStrip.AddSeparator();
                ContextMenuStrip.AddMenuItem(Resources.STR_HCBADDITION, Additions_Click);
                ContextMenuStrip.AddMenuItem(Resources.STR_HCBDELETION, Deletions_Click);
                ContextMenuStrip.AddMenuItem(Resources.STR_HCBMENUOPTIONS, Options_Click);
                ContextMenuStrip.AddSeparator();
                ContextMenuStrip.AddMenuItem(Resources.STR_HCBMENUPROPERTIES, Properties_Click);
            }

            CheckValidation();
            return ContextMenuStrip;
        }

        private void Compare_Click(object sender, EventArgs e)
        {
            CachedTreeList.TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("CREATESHEETCOMPARE", null);
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            // The delete command is issued only when the focused node carries a comparison. The
            // context object passes that comparison to the command.
            var comp = CachedTreeList.FocusedNode.Tag as IComparisonResult;
            if (comp != null)
            {
                var deleteComparisonCmdContext = new DeleteComparisonCmdContext(comp);
                CachedTreeList.TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("DELETESHEETCOMPARE", deleteComparisonCmdContext);
            }
        }

        private void Additions_Click(object sender, EventArgs e)
        {
            // If no command has this identifier, the click does nothing; the next three handlers
            // follow the same pattern.
            var additionsCommand = CachedTreeList.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("ADDITIONS");
            if (additionsCommand != null)
            {
                additionsCommand.Execute();
            }
        }

        private void Deletions_Click(object sender, EventArgs e)
        {
            var deletionsCommand = CachedTreeList.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("DELETIONS");
            if (deletionsCommand != null)
            {
                deletionsCommand.Execute();
            }
        }

        private void Options_Click(object sender, EventArgs e)
        {
            var compareOptionsCmd = CachedTreeList.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("COMPARE_OPTIONS");
            if (compareOptionsCmd != null)
            {
                compareOptionsCmd.Execute();
            }
        }

        private void Properties_Click(object sender, EventArgs e)
        {
            var comparePropertiesCmd = CachedTreeList.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("COMPARE_PROPERTIES");
            if (comparePropertiesCmd != null)
            {
                comparePropertiesCmd.Execute();
            }
        }
    }
}
