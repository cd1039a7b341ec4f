/*
 * Builds the context menu shown over an empty area of the content browser tree list. It adds New
 * Folder and Paste entries on top of the View submenu from ContentBrowserViewsMenuBuilder. Build
 * adds the two entries only when the New Folder item is absent, so a reused ContextMenuStrip is
 * not filled twice, then lets the base add its items and runs validation. CheckValidation enables
 * Paste only for section data copied from the active project and New Folder only while the tree
 * list is ready, then hands the View submenu to the base check. The click handlers forward to the
 * tree list and to the Takeoff command manager.
 */
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.ContentBrowser.UI.ViewFactory;
using Autodesk.Takeoff.ContentBrowser.Properties;

namespace Autodesk.Takeoff.ContentBrowser.UI.MenuFactory
{
    /// <summary>
    /// ContentBrowserEmptyAreaMenuBuilder
    /// </summary>
    internal class ContentBrowserEmptyAreaMenuBuilder : ContentBrowserViewsMenuBuilder
    {
        public ContentBrowserEmptyAreaMenuBuilder(TreeList treeList)
            : base(treeList)
        {
        }

        /// <summary>
        /// CheckValidation: validate the subitems in the emptyarea contextmenu
        /// </summary>
        protected override void CheckValidation()
        {
            ToolStripMenuItem pasteMenu = ContextMenuStrip.Items[ContentBrowser.Properties.Resources.STR_HCBMENUPASTE] as ToolStripMenuItem;
          
            if (pasteMenu != null)
            {
                // Paste starts disabled, so any failed check below leaves it off. It turns on only
                // when the tree list is ready, the clipboard holds a TAKEOFFINSTANCEIDENTIFIER
                // entry whose project equals the active project, and a SECTIONCONTAINS entry is
                // also present.
                pasteMenu.Enabled = false;
                System.Windows.Forms.IDataObject dataObj = System.Windows.Forms.Clipboard.GetDataObject();

                if (dataObj != null)
                {
                    if (CachedTreeList.IsReady && dataObj.GetDataPresent("TAKEOFFINSTANCEIDENTIFIER"))
                    {
                        ITakeoffProject project = (ITakeoffProject)dataObj.GetData("TAKEOFFINSTANCEIDENTIFIER");
                        if (project != null && project.Equals(CachedTreeList.TakeoffInstance.ActiveProject) && dataObj.GetDataPresent("SECTIONCONTAINS"))
                        {
                            pasteMenu.Enabled = true;
                        }
                    }
                }
            }
    
            ToolStripMenuItem newFolderMenu = ContextMenuStrip.Items[ContentBrowser.Properties.Resources.STR_HCBMENUNEWFOLDER] as ToolStripMenuItem;
            if (newFolderMenu != null)
            {
                newFolderMenu.Enabled = CachedTreeList.IsReady;
            }
            base.CheckValidation();
        }

        /// <summary>
        /// Build: build the contextmenu
        /// </summary>
        /// <returns>ContextMenuStrip</returns>
        public override ContextMenuStrip Build()
        {
            ToolStripMenuItem newFolderMenu = ContextMenuStrip.Items[ContentBrowser.Properties.Resources.STR_HCBMENUNEWFOLDER] as ToolStripMenuItem;
            // The New Folder item serves as the marker that this builder's entries already exist;
            // they are added before base.Build adds its View submenu.
            if (newFolderMenu == null)
            {
                ContextMenuStrip.AddMenuItem(ContentBrowser.Properties.Resources.STR_HCBMENUNEWFOLDER, NewFolder_Click);   
                ContextMenuStrip.AddSeparator();

                ContextMenuStrip.AddMenuItem(ContentBrowser.Properties.Resources.STR_HCBMENUPASTE, Paste_Click);
                ContextMenuStrip.AddSeparator();
               

            }
            // base.Build calls the virtual CheckValidation, which runs this override, so
            // validation runs there and again on the next line.
            base.Build();
            CheckValidation();
            return ContextMenuStrip;
        }

        private void NewFolder_Click(object sender, System.EventArgs e)
        {
            System.String newFolderText = ContentBrowser.Properties.Resources.STR_HCBDEFAULTNAME;
            CachedTreeList.CreateNewFolder(null, newFolderText);
        }

        private void Paste_Click(object sender, System.EventArgs e)
        {
            CachedTreeList.TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(Autodesk.Takeoff.Common.CommandIdentifiers.PasteSectionCmd, null);
        }
    }
}
