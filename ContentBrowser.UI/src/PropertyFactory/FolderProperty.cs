/*
 * Supplies the values a property grid shows for a folder node. The constructor hands the node to
 * the base class, then InitializeProperties stores the node's path, its created and modified dates
 * (passed through DateTimeUtility.TranslateDateToLocal) and a contents summary in fields, and
 * registers each exposed property name with a resource string. Location, Contains, Created and
 * Modified return those stored values, so they match the node only as of construction or the last
 * ResetValues call.
 */
using System;
using System.ComponentModel;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.ContentBrowser.Properties;
using Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations;

namespace Autodesk.Takeoff.ContentBrowser.UI.PropertyFactory
{
   class FolderProperty : BaseProperty
   {
      #region Private Members

      private string mLocation;

      /// <summary>
      /// Section and folder counts built by CalcContainsProperty, or an empty string when the
      /// format resource cannot be formatted.
      /// </summary>
      private string mContains;

      private string mDateCreated;

      private string mDateModified;
      #endregion

      #region Constructor

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="node">node representing information on a folder</param>
      public FolderProperty(ContentBrowserTreeListNode node)
         : base(node)
      {
         InitializeProperties();
      }

      private void InitializeProperties()
      {
         mLocation = OwnerNode.Path;

         mDateModified = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateModified);

         mContains = CalcContainsProperty();

         mDateCreated = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateCreated);

         // Each property name is paired with its resource string only here; ResetValues refreshes
         // the stored values and does not repeat this registration.
         AddPropertyToDictionary("Type", Resources.STR_TYPE);
         AddPropertyToDictionary("Location", Resources.STR_LOCATION);
         AddPropertyToDictionary("Contains", Resources.STR_CONTAINS);
         AddPropertyToDictionary("Created", Resources.STR_CREATED);
         AddPropertyToDictionary("Modified", Resources.STR_MODIFIED);
         AddPropertyToDictionary("Description", Resources.STR_DESCRIPTION );
      }
      #endregion

      #region Method

      /// <summary>
      /// Method used to reset all values in the property grid
      /// </summary>
      public override void ResetValues()
      {
         // Recomputes the same four values as InitializeProperties, including a fresh tally of the
         // child nodes for Contains.
         mLocation = OwnerNode.Path;

         mDateModified = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateModified);

         mContains = CalcContainsProperty();

         mDateCreated = DateTimeUtility.TranslateDateToLocal(OwnerNode.DateCreated);
      }

      private string CalcContainsProperty()
      {
         // The totals are read from this operation only after DoLocalOperation has run it over
         // OwnerNode.Nodes, so the call below must finish first.
         TreeListAccumulateOperation accumulateOp = new TreeListAccumulateOperation(true);

         // Perform a operation accumulate information
         OwnerNode.TreeList.NodesIterator.DoLocalOperation(
            accumulateOp,
            OwnerNode.Nodes);

         return GenerateContainsString(accumulateOp.SectionsTotal, accumulateOp.FoldersTotal);
      }

      private string GenerateContainsString(int sectionCount, int folderCount)
      {
         // The resource is a composite format with sectionCount as argument 0 and folderCount as
         // argument 1; a format such as "{0} sections, {1} folders" with 3 and 2 gives "3
         // sections, 2 folders".
         string containsString = Resources.STR_HCBACCUMULATION;
         try
         {
            containsString = String.Format(System.Globalization.CultureInfo.CurrentCulture, containsString, sectionCount, folderCount);
         }
         catch (System.FormatException)
         {
            // A malformed format, or one that refers to an argument index above 1, gives an empty
            // Contains value instead of an exception.
            containsString = String.Empty;
         }

         return containsString;
      }
      #endregion

      #region Properties

      /// <summary>
      ///  get type of folder
      /// </summary>
      [LocalizedCategory(Constants.INFORMATION_CATEGORY)]
      [LocalizedDisplayName(Constants.TYPE_PROPERTY)]
      public string Type
      {
         get { return Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_HCBFOLDER; }
      }

      /// <summary>
      /// get location of folder
      /// </summary>
      [LocalizedCategory(Constants.INFORMATION_CATEGORY)]
      [LocalizedDisplayName(Constants.LOCATION_PROPERTY)]
      public string Location
      {
         get { return mLocation; }
      }

      /// <summary>
      /// get contained values
      /// </summary>
      [LocalizedCategory(Constants.INFORMATION_CATEGORY)]
      [LocalizedDisplayName(Constants.CONTAINS_PROPERTY)]
      public string Contains
      {
         get { return mContains; }

      }

      /// <summary>
      /// get date created
      /// </summary>
      [LocalizedCategory(Constants.INFORMATION_CATEGORY)]
      [LocalizedDisplayName(Constants.CREATED_PROPERTY)]
      public string Created
      {
         get { return mDateCreated; }
      }

      /// <summary>
      /// get modified date
      /// </summary>
      [LocalizedCategory(Constants.INFORMATION_CATEGORY)]
      [LocalizedDisplayName(Constants.MODIFIED_PROPERTY)]
      public string Modified
      {
         get { return mDateModified; }
      }

      [LocalizedCategory(Constants.BEHAVIOUR_CATEGORY)]
      [LocalizedDisplayName(Constants.DESCRIPTION_PROPERTY)]
      public string Description
      {
         // Reads and writes the node itself rather than a stored field, so a value set here
         // reaches OwnerNode at once and ResetValues has nothing to refresh for it.
         get { return OwnerNode.Description; }
         set { OwnerNode.Description = value; }
      }
      #endregion

   }
}
