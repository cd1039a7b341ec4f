/*
 * Supplies the property values shown for a report node in the content browser's property display.
 * The constructor copies the author, size, local-time creation and modification dates and path
 * from the owner node into fields, and registers each property name with its display label through
 * AddPropertyToDictionary. ResetValues re-reads the same values from the node. Type, ReportSize
 * and Description are read live instead, and setting Description writes straight back to the node.
 */
using System;
using Autodesk.Takeoff.Utilities.Common;

using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.ContentBrowser.UI.PropertyFactory
{
    internal class ReportProperty : BaseProperty
    {
        public ReportProperty(ContentBrowserTreeListNode node)
            : base(node)
        {
            // Runs in the constructor so the fields hold values as soon as the object exists.
            InitializeProperties();
        }

        #region Attributes

        private string mAuthor;

        private string mReportSize;

        private string mDateCreated;

        private string mDateModified;

        private string mLocation;
        #endregion

        #region Initialize

        protected void InitializeProperties()
        {
            // Dates pass through DateTimeUtility.TranslateDateToLocal, so the stored strings are
            // already converted for display.
            this.mAuthor = this.OwnerNode.Author;
            this.mReportSize = this.OwnerNode.Size.ToString();
            this.mDateCreated = DateTimeUtility.TranslateDateToLocal(this.OwnerNode.DateCreated);
            this.mDateModified = DateTimeUtility.TranslateDateToLocal(this.OwnerNode.DateModified);
            this.mLocation = this.OwnerNode.Path;

            //Finish with extracting the data save it to the dictionary
            this.AddPropertyToDictionary("Type", ContentBrowser.Properties.Resources.STR_TYPE);
            // Each key matches the name of a public property of this class, paired with its
            // display label resource.
            this.AddPropertyToDictionary("Location", ContentBrowser.Properties.Resources.STR_LOCATION);
            this.AddPropertyToDictionary("Author", ContentBrowser.Properties.Resources.STR_AUTHOR);
            this.AddPropertyToDictionary("ReportSize", ContentBrowser.Properties.Resources.STR_REPORTSIZE);
            this.AddPropertyToDictionary("Created", ContentBrowser.Properties.Resources.STR_CREATED);
            this.AddPropertyToDictionary("Modified", ContentBrowser.Properties.Resources.STR_MODIFIED);
            this.AddPropertyToDictionary("Description", ContentBrowser.Properties.Resources.STR_DESCRIPTION);
        }

        #endregion

        #region Override subclass' logic

        #region Reset value

        /// <summary>
        /// Reset values
        /// </summary>
        public override void ResetValues()
        {
            // Re-reads the same five values as InitializeProperties but does not register
            // dictionary entries again, so any value added to one should be added to the other.
            this.mAuthor = this.OwnerNode.Author;
            this.mReportSize = this.OwnerNode.Size.ToString();
            this.mDateCreated = DateTimeUtility.TranslateDateToLocal(this.OwnerNode.DateCreated);
            this.mDateModified = DateTimeUtility.TranslateDateToLocal(this.OwnerNode.DateModified);
            this.mLocation = this.OwnerNode.Path;
        }
        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// Always the report type label resource, whatever the node holds.
        /// </summary>
        public string Type
        {
            get
            {
                return ContentBrowser.Properties.Resources.STR_HCBREPORT;
            }
        }

        public string Location
        {
            get
            {
                return this.mLocation;
            }
        }

        /// <summary>
        /// Gets a string value indicates the author of the document.
        /// </summary>
        public string Author
        {
            get
            {
                return this.mAuthor;
            }
        }

        /// <summary>
        /// Gets a string value indicates the report size of the document.
        /// </summary>
        public string ReportSize
        {
            // Read from the node's Size column cell rather than the stored size string; a cell
            // value that is not a string yields null.
            get
            {
                return this.OwnerNode.GetValue(ContentBrowserColumns.SizeFieldName) as string;
            }
        }

        /// <summary>
        /// Gets a string value indicates the creation time of the document.
        /// </summary>
        public string Created
        {
            get
            {
                return this.mDateCreated;
            }
        }

        /// <summary>
        /// Gets a string value indicates the modification time of the document.
        /// </summary>
        public string Modified
        {
            get
            {
                return this.mDateModified;
            }
        }

        /// <summary>
        /// Gets or sets the description of document.
        /// </summary>
        public string Description
        {
            // Reads and writes the node directly, so edits take effect on the node at once and are
            // not undone by ResetValues.
            get
            {
                return this.OwnerNode.Description;
            }
            set
            {
                this.OwnerNode.Description = value;
            }
        }

        #endregion
    }
}
