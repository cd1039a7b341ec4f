/*
 * Keeps the documents palette title in step with the number of sections in the active project.
 * ApplyTo caches a ContentBrowserTreeList and its core, then subscribes the generic
 * ReCalculateActivatables handler to the section add, delete, activate, reorder and replace events
 * and to the tree's EndSorting. Project Closed is routed to ClearActivateables instead. Each
 * handler ends in UpdateTitle, which rebuilds the palette title. ReleaseFrom detaches the same
 * handlers through the cached core, so it must follow ApplyTo.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.ContentBrowser.Properties;
using DevExpress.XtraTreeList;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    internal class SectionsCountVisitor : IFunctor<TreeList>
    {
        private ContentBrowserTreeList mTreeList;
        private IDocumentManager mDocumentManager;
        private ITakeoffCore mTakeoffCore;

        #region Private methods

        /// <summary>
        /// Counts sections by enumerating them one at a time. Returns 0 when DocumentManager is
        /// null, for example before ApplyTo has run or when there is no active project.
        /// </summary>
        private int ReCalculateActivatables()
        {
            int count = 0;
            if (DocumentManager != null)
            {
                // ReSharper disable once UnusedVariable
                foreach (var section in DocumentManager.Sections)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Generic, so one method can serve events whose argument types differ. The sender and
        /// arguments are ignored, and every event triggers a full recount.
        /// </summary>
        private void ReCalculateActivatables<T>(object sender, T e)
        {
            var parentCount = ReCalculateActivatables();
            if (parentCount < 0)
            {
                parentCount = 0;
            }

            UpdateTitle(parentCount);
        }

        /// <summary>
        /// Runs on project close and passes 0, so the title loses its count suffix.
        /// </summary>
        private void ClearActivateables<T>(object sender, T e)
        {
            UpdateTitle(0);
        }

        /// <summary>
        /// Returns silently when the tree has no takeoff instance, form or documents palette. The
        /// title is rebuilt from the resource string on each call, so suffixes never pile up. For
        /// example, count 3 gives the title plus " (3)", and count 0 leaves the plain title.
        /// </summary>
        private void UpdateTitle(int count)
        {
            if (mTreeList.TakeoffInstance == null)
            {
                return;
            }

            var owner = mTreeList.TakeoffInstance.TakeoffForm;
            if (owner == null)
            {
                return;
            }

            var views = owner.FindControlPalette(CommandIdentifiers.GuidDocuments);
            if (views == null)
            {
                return;
            }
            
            views.Title = Resources.STR_DOCUMENT_TITLE;

            if (count > 0)
            {
                views.Title = views.Title + " (" +
                              count.ToString(System.Globalization.CultureInfo.CurrentCulture) +
                              ")";
            }
        }

        /// <summary>
        /// Looks up the active project on every access rather than using mDocumentManager from
        /// ApplyTo, so the count follows the project that is current now. Null when the core is
        /// unset or no project is active.
        /// </summary>
        private IDocumentManager DocumentManager
        {
            get
            {
                // ReSharper disable once ConvertIfStatementToReturnStatement
                if (mTakeoffCore != null && mTakeoffCore.TakeoffInstance.ActiveProject != null)
                {
                    return mTakeoffCore.TakeoffInstance.ActiveProject.DocumentManager;
                }

                return null;
            }
        }

        #endregion

        #region Public methods
        #region IFunctor<TreeList> Members

        /// <summary>
        /// Only a ContentBrowserTreeList host is attached; other hosts are ignored. TakeoffInstance
        /// and ActiveProject are dereferenced directly here, so both must exist. Each call adds
        /// another set of subscriptions.
        /// </summary>
        public void ApplyTo(TreeList host)
        {
            var treeList = host as ContentBrowserTreeList;
            if (treeList != null)
            {
                mTreeList = treeList;
                mDocumentManager = mTreeList.TakeoffInstance.ActiveProject.DocumentManager;
                mTakeoffCore = mTreeList.TakeoffInstance.TakeoffCore;

                mTakeoffCore.DocumentEventManager.SectionsAdded += ReCalculateActivatables;
                mTakeoffCore.DocumentEventManager.SectionsDeleted += ReCalculateActivatables;
                mTakeoffCore.DocumentEventManager.SectionActivated += ReCalculateActivatables;
                mTakeoffCore.DocumentEventManager.Reordered += ReCalculateActivatables;
                mTakeoffCore.DocumentEventManager.SectionsReplace += ReCalculateActivatables;
                mTakeoffCore.DocumentEventManager.SectionActivating += ReCalculateActivatables;
                treeList.EndSorting += ReCalculateActivatables;
                mTakeoffCore.ProjectEventManager.Closed += ClearActivateables;
            }
        }

        /// <summary>
        /// Removes exactly the handlers ApplyTo added. This uses mTakeoffCore cached there, and
        /// hosts that are not a ContentBrowserTreeList are ignored.
        /// </summary>
        public void ReleaseFrom(TreeList host)
        {
            var treeList = host as ContentBrowserTreeList;
            if (treeList != null)
            {
                mTakeoffCore.DocumentEventManager.SectionsAdded -= ReCalculateActivatables;
                mTakeoffCore.DocumentEventManager.SectionsDeleted -= ReCalculateActivatables;
                mTakeoffCore.DocumentEventManager.SectionActivated -= ReCalculateActivatables;
                mTakeoffCore.DocumentEventManager.Reordered -= ReCalculateActivatables;
                mTakeoffCore.DocumentEventManager.SectionsReplace -= ReCalculateActivatables;
                mTakeoffCore.DocumentEventManager.SectionActivating -= ReCalculateActivatables;
                treeList.EndSorting -= ReCalculateActivatables;
                mTakeoffCore.ProjectEventManager.Closed -= ClearActivateables;
            }
        }

        #endregion
        #endregion
    }
}
