/*
 * A list view that behaves exactly as the detail view: its constructor and both overrides only
 * call the base class.
 */
using DevExpress.XtraTreeList;
using Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations;
using DevExpress.XtraEditors;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Utils;

namespace Autodesk.Takeoff.ContentBrowser.UI.ViewFactory
{
    class ContentBrowserListView : ContentBrowserDetailView
    {
        #region Constructor

        public ContentBrowserListView():base()
        {
        }

        #endregion


        #region interface implementation

        public override void ApplyTo(TreeList treeList)
        {
           
            base.ApplyTo(treeList);

        }

        public override void ReleaseFrom(TreeList treeList)
        {
          
            base.ReleaseFrom(treeList);
        }


        #endregion

    }
}
