/*
 * Shows a sheet node's details as named properties for display. Author, sheet size, both dates and
 * location are copied from the node when the object is built, and copied again by ResetValues, so
 * they go stale until ResetValues runs. Size, scale and units are read live from the node's cell
 * text, and Description reads and writes the node's element directly. Each public property name is
 * paired with a localized label through AddPropertyToDictionary.
 */
namespace Autodesk.Takeoff.ContentBrowser.UI.PropertyFactory
{
    #region Using Directives

    using System;

    using Autodesk.Takeoff.Utilities.Common;
    using Autodesk.Takeoff.ContentBrowser.Properties;
    using Autodesk.Takeoff.ContentBrowser.UI;

    #endregion

    internal class SheetProperty : BaseProperty
    {
        string mAuthor;
        string mSheetSize;
        string mDateCreated;
        string mDateModified;
        string mLocation;

        #region Constructors
        public SheetProperty(ContentBrowserTreeListNode node)
            : base(node)
        {
            // The constructor fills the snapshot fields and the label dictionary through the base
            // class's OwnerNode.
            this.InitializeProperties();
        }
        #endregion

        #region Initialization
        protected void InitializeProperties()
        {
            mAuthor = OwnerNode.Author;
            mSheetSize = OwnerNode.Size.ToString();
            // The DateTime values are turned into local date strings once here, not each time they
            // are read.
            mDateCreated = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateCreated);
            mDateModified = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateModified);
            mLocation = OwnerNode.Path;

            // Each name must match a public property below, spelled the same way, for the label to
            // pair with it.
            this.AddPropertyToDictionary("Type", Resources.STR_TYPE);
            this.AddPropertyToDictionary("Location", Resources.STR_LOCATION);
            this.AddPropertyToDictionary("Author", Resources.STR_AUTHOR);
            this.AddPropertyToDictionary("SheetSize", Resources.STR_SHEETSIZE);
            this.AddPropertyToDictionary("Scale", Resources.STR_SCALE);
            this.AddPropertyToDictionary("DrawingUnits", Resources.STR_DRAWINGUNITS);
            this.AddPropertyToDictionary("Created", Resources.STR_CREATED);
            this.AddPropertyToDictionary("Modified", Resources.STR_MODIFIED);
            this.AddPropertyToDictionary("Description", Resources.STR_DESCRIPTION);

        }
        #endregion

        /// <summary>
        /// Refreshes only the snapshot fields. The labels are not registered again, and the
        /// properties that read cells or the element are already live.
        /// </summary>
        public override void ResetValues()
        {
            mAuthor = OwnerNode.Author;
            mSheetSize = OwnerNode.Size.ToString();
            mDateCreated = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateCreated);
            mDateModified = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateModified);
            mLocation = OwnerNode.Path;
        }

        #region Public_Properties

        public string Type
        {
            // The type is fixed text from the resources, whatever the node holds.
            get { return Resources.STR_HCBSHEET; }
        }

        public string Location
        {
            get { return this.mLocation; }
        }

        public string Author
        {
            get { return this.mAuthor; }
        }

        public string SheetSize
        {
            // Reads the size column's cell text rather than mSheetSize, so it gives null when the
            // cell holds something other than a string.
            get { return OwnerNode.GetValue(ContentBrowserColumns.SizeFieldName) as string; }
        }

        public string Scale
        {
            get { return OwnerNode.GetValue(ContentBrowserColumns.ScaleFieldName) as string; }
        }

        public string DrawingUnits
        {
            get { return OwnerNode.GetValue(ContentBrowserColumns.UnitsFieldName) as string; }
        }

        public string Created
        {
            get { return this.mDateCreated; }
        }

        public string Modified
        {
            get { return this.mDateModified; }
        }


        public string Description
        {
            get
            {
                return OwnerNode.Description;
            }
            set
            {
                // Writes through the node's Description setter, which does nothing when the node
                // has no element.
                OwnerNode.Description = value;
            }
        }
        #endregion
    }
}
