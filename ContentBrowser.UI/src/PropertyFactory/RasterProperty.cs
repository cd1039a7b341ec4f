/*
 * Builds the property set shown for a raster file. The constructor copies the owner node's author,
 * size, path, and creation and modification dates into fields, with the dates converted to
 * local-time strings. It then registers nine property keys, each with its resource label.
 * ResetValues re-reads the same values from the node. Location, Author, Created and Modified
 * return these copies. RasterSize, Scale and DrawingUnits read the node's column values on every
 * get, and Description reads and writes straight through to the node.
 */
using System;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.ContentBrowser.UI.PropertyFactory
{
    /// <summary>
    /// The class captures the property information of a raster file.
    /// </summary>
    internal class RasterProperty : BaseProperty
    {
        private string mAuthor;

        private string mRasterSize;

        /// <summary>
        /// The dates are held as the strings that DateTimeUtility.TranslateDateToLocal returns, not
        /// as DateTime values, so the getters need no further conversion.
        /// </summary>
        private string mDateCreated;

        private string mDateModified;

        private string mLocation;

        /// <summary>
        /// A raster property constructor
        /// </summary>
        /// <param name="node">the owner node of the current property class</param>
        public RasterProperty(ContentBrowserTreeListNode node)
            : base(node)
        {
            // Runs inside the constructor, so OwnerNode must be non-null by this point, because
            // every assignment in InitializeProperties dereferences it.
            this.InitializeProperties();
        }

        /// <summary>
        /// Initialize all the properties of a raster file.
        /// </summary>
        protected void InitializeProperties()
        {
            this.mAuthor = this.OwnerNode.Author;
            this.mRasterSize = this.OwnerNode.Size.ToString();
            this.mDateCreated = DateTimeUtility.TranslateDateToLocal(this.OwnerNode.DateCreated);
            this.mDateModified = DateTimeUtility.TranslateDateToLocal(this.OwnerNode.DateModified);
            this.mLocation = this.OwnerNode.Path;

            // These keys pair each property with its resource label.
            AddPropertyToDictionary("Type", Properties.Resources.STR_TYPE);
            // Each key is spelled exactly like one of the public properties declared below;
            // RasterSize is paired with the sheet-size label rather than a raster-specific one.
            AddPropertyToDictionary("Location", Properties.Resources.STR_LOCATION);
            AddPropertyToDictionary("Author", Properties.Resources.STR_AUTHOR);
            AddPropertyToDictionary("RasterSize", Properties.Resources.STR_SHEETSIZE);
            AddPropertyToDictionary("Scale", Properties.Resources.STR_SCALE);
            AddPropertyToDictionary("DrawingUnits", Properties.Resources.STR_DRAWINGUNITS);
            AddPropertyToDictionary("Created", Properties.Resources.STR_CREATED);
            AddPropertyToDictionary("Modified", Properties.Resources.STR_MODIFIED);
            AddPropertyToDictionary("Description", Properties.Resources.STR_DESCRIPTION);

        }

        #region Overrides of BaseProperty

        /// <summary>
        /// A method which is used to reset the changed values of the properties.
        /// </summary>
        public override void ResetValues()
        {
            // Repeats the five field assignments from InitializeProperties without registering
            // keys again. Description is not restored because its value lives only on the node.
            this.mAuthor = this.OwnerNode.Author;
            this.mRasterSize = this.OwnerNode.Size.ToString();
            this.mDateCreated = DateTimeUtility.TranslateDateToLocal(this.OwnerNode.DateCreated);
            this.mDateModified = DateTimeUtility.TranslateDateToLocal(this.OwnerNode.DateModified);
            this.mLocation = this.OwnerNode.Path;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Always returns the same raster type label from resources; it does not depend on the
        /// node.
        /// </summary>
        public string Type
        {
            get { return Properties.Resources.STR_HCBRASTER; }
        }

        public string Location
        {
            get { return mLocation; }
        }

        public string Author
        {
            get { return mAuthor; }
        }

        public string RasterSize
        {
            // Reads the node's size column on each call; the as-cast yields null when that column
            // holds a non-string value. Scale and DrawingUnits below behave the same way.
            get { return this.OwnerNode.GetValue(ContentBrowserColumns.SizeFieldName) as string; }
        }

        public string Scale
        {
            get { return this.OwnerNode.GetValue(ContentBrowserColumns.ScaleFieldName) as string; }
        }

        public string DrawingUnits
        {
            get { return this.OwnerNode.GetValue(ContentBrowserColumns.UnitsFieldName) as string; }
        }

        public string Created
        {
            get { return mDateCreated; }
        }

        public string Modified
        {
            get { return mDateModified; }
        }

        public string Description
        {
            get { return this.OwnerNode.Description; }
            set
            {
                // The write goes to the node at once, so ResetValues cannot undo a changed
                // description.
                this.OwnerNode.Description = value;
            }
        }
        #endregion
    }
}
