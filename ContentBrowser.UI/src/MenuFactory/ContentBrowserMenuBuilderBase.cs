using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Controls;
using DevExpress.XtraTreeList;

namespace Autodesk.Takeoff.ContentBrowser.UI.MenuFactory
{
    /// <summary>
    /// Base of the context menu builders of the content browser: each builds its items into one menu once and
    /// checks their state each time the menu is built.
    /// </summary>
    internal abstract class ContentBrowserMenuBuilderBase : IContextMenuBuilder
    {
        private readonly ContentBrowserTreeList mCachedTreeList;
        private readonly TakeoffContextMenuStrip mContextMenuStrip = new TakeoffContextMenuStrip();

        /// <summary>Creates the builder of a menu for the content browser's tree list.</summary>
        protected ContentBrowserMenuBuilderBase(TreeList treeList)
        {
            mCachedTreeList = treeList as ContentBrowserTreeList;
        }

        /// <summary>The tree list the menu acts on.</summary>
        protected ContentBrowserTreeList CachedTreeList
        {
            get { return mCachedTreeList; }
        }

        /// <summary>The menu.</summary>
        protected TakeoffContextMenuStrip ContextMenuStrip
        {
            get { return mContextMenuStrip; }
        }

        /// <summary>Builds the menu and returns it ready to show.</summary>
        public virtual ContextMenuStrip Build()
        {
            CheckValidation();
            return mContextMenuStrip;
        }

        /// <summary>Enables, checks and hides the items for the state of the tree list.</summary>
        protected virtual void CheckValidation()
        {
        }
    }
}
