/*
 * Menu state for saving the project as a template. It is always visible and never checked. It is
 * enabled only when an instance, an active project, a document manager, a root entity and an
 * activated section all exist, the root's Count is above zero, and the core reports the
 * "SAVEPROJECTASTEMPLATE" plugin as enabled.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.UI.MenuState
{
    class FileExportTemplateMenuState : AMenuState
    {
        private ITakeoffInstance mTakeoffInstance;

        internal FileExportTemplateMenuState(ITakeoffInstance instance)
        {
            mTakeoffInstance = instance;
        }

        protected override bool GetVisibleState()
        {
            return true;
        }

        protected override bool GetEnableState()
        {
            // Each missing prerequisite returns false at once, in the order checked below.
            bool enabled = false;
            if (mTakeoffInstance == null)
            {
                return enabled;
            }
            if (mTakeoffInstance.ActiveProject == null)
            {
                return enabled;
            }
            IDocumentManager docMgr = mTakeoffInstance.ActiveProject.DocumentManager;
            if (docMgr == null)
            {
                return enabled;
            }
            ITakeoffRoot root = mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity;
            if (root == null)
            {
                return enabled;
            }
            IDocumentElement activatedSection = docMgr.ActivatedSection;
            if (activatedSection == null)
            {
                return enabled;
            }
            // The plugin check is reached only when the root has a Count above zero. An empty root
            // stays disabled without asking the core.
            if (((ITakeoffEntity)root).Count > 0)
            {
                enabled = mTakeoffInstance.TakeoffCore.IsEnablePlugins("SAVEPROJECTASTEMPLATE");
            }

            return enabled;
        }

        protected override bool GetCheckedState()
        {
            return false;
        }
    }
}
