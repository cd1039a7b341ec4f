/*
 * Turns a section type into a new property object for a content browser tree node, through one
 * shared factory instance reached via Factory.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.ContentBrowser.UI.PropertyFactory
{
    public class ContentBrowserPropertyFactory
    {
        static ContentBrowserPropertyFactory mPropertyFactory;

        private ContentBrowserPropertyFactory()
        {
        }

        /// <summary>
        /// The instance is created on the first read and reused on every later read; the private
        /// constructor keeps other code from creating its own.
        /// </summary>
        public static ContentBrowserPropertyFactory Factory
        {
            get
            {
                if (mPropertyFactory == null)
                {
                    mPropertyFactory = new ContentBrowserPropertyFactory();
                }
                return mPropertyFactory;
            }
        }

        /// <summary>
        /// Each call builds a new object bound to ownerNode. Any SectionType outside the five
        /// listed cases leaves prop null, so the caller gets null back. The result is typed object,
        /// so callers must cast it to use it.
        /// </summary>
        public virtual object CreateProperty(SectionType nodeType, ContentBrowserTreeListNode ownerNode)
        {
            object prop = null;
            switch (nodeType)
            {
                case SectionType.Folder:
                    prop = new FolderProperty(ownerNode);
                    break;
                case SectionType.Report:
                    prop = new ReportProperty(ownerNode);
                    break;
                case SectionType.Sheet:
                    prop = new SheetProperty(ownerNode);
                    break;
                case SectionType.Model:
                    prop = new ModelProperty(ownerNode);
                    break;
                case SectionType.Raster:
                    prop = new RasterProperty(ownerNode);
                    break;
            }
            return prop;
        }
    }
}
