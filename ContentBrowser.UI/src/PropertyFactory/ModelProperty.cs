/*
 * Exposes a content browser node's metadata as string properties for display, with Description the
 * only writable one. InitializeProperties copies author, dates converted to local time, size and
 * path from the owner node into private fields, then registers six property names with resource
 * labels. ResetValues re-reads the same node fields, so those values reflect the node only as of
 * the last of these two calls, while Type and Description are read live on each get.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Autodesk.Takeoff.ContentBrowser.Properties;
using Autodesk.Takeoff.Utilities.UI.Extensions;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using System.IO;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.ContentBrowser.UI.PropertyFactory
{
	internal class ModelProperty : BaseProperty
	{
		#region constructor
		public ModelProperty(ContentBrowserTreeListNode node)
			: base(node)
		{
			InitializeProperties();
		}

		/// <summary>
		/// Each key string passed here is spelled the same as a public property below, and the six
		/// keys are registered in the order shown.
		/// </summary>
		protected void InitializeProperties()
		{
			mAuthor = OwnerNode.Author;
			mDateModified = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateModified);
			mDateCreated = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateCreated);
			mModelSize = OwnerNode.Size.ToString();
			
			mLocation = OwnerNode.Path;

			AddPropertyToDictionary("Type", Resources.STR_TYPE);
			AddPropertyToDictionary("Location", Resources.STR_LOCATION);
			AddPropertyToDictionary("Author", Resources.STR_AUTHOR);
			AddPropertyToDictionary("Created", Resources.STR_CREATED);
			AddPropertyToDictionary("Modified", Resources.STR_MODIFIED);
			AddPropertyToDictionary("Description", Resources.STR_DESCRIPTION);
		}

		/// <summary>
		/// Re-reads the same node fields as InitializeProperties but leaves the dictionary alone,
		/// so repeated calls add no keys.
		/// </summary>
		public override void ResetValues()
		{
			mAuthor = OwnerNode.Author;
			mDateModified = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateModified);
			mDateCreated = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateCreated);
			mModelSize = OwnerNode.Size.ToString();
			mLocation = OwnerNode.Path;
		}
		#endregion

		#region Properties
		public string Type
		{
			get { return Resources.STR_HCBMODEL; }
		}

		public string Location
		{
			get { return mLocation; }
		}

		public string Author
		{
			get { return mAuthor; }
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
			// Reads and writes the owner node directly, so edits are never held in this object.
			get { return OwnerNode.Description; }
			set { OwnerNode.Description = value; }
		}
		#endregion

		#region private data
		private string mAuthor;
		private string mModelSize;
		private string mDateCreated;
		private string mDateModified;
		private string mLocation;
		#endregion
	}
}
