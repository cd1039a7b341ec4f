/*
 * Orders a tree list's rows by handling its CompareNodeValues event, which ApplyTo subscribes and
 * ReleaseFrom removes. A root section sorts before any other node. Otherwise the column's field
 * name picks the comparison: natural order for titles, parsed sizes, scales and dates, takeoff
 * counts, or added and deleted difference counts taken from each node's comparison result.
 * Whenever a case cannot decide, e.Result is left as the tree list supplied it.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

using DevExpress.XtraTreeList;

using Autodesk.Takeoff.Common.Data;

using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Parsers;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
   class SortVisitor : IFunctor<TreeList>
   {
      #region Methods

      // CompareNodeValues functionnallity using CompareNodeValuesEventHandler Interface
      private void mTreeList_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
      {
         ContentBrowserTreeListNode node1 = e.Node1 as ContentBrowserTreeListNode;
         ContentBrowserTreeListNode node2 = e.Node2 as ContentBrowserTreeListNode;

         // Nodes of another type get no custom ordering and keep the tree list's own result.
         if ((node1 == null) || (node2 == null))
            return;

         // Check if either nodes is a root node
         if (node1.SectionType == SectionType.Root && node2.SectionType != SectionType.Root)
         {
            // A root node sorts before any non-root node; two roots fall through to the column
            // comparison below.
            e.Result = -1;
            return;
         }
         else if (node1.SectionType != SectionType.Root && node2.SectionType == SectionType.Root)
         {
            e.Result = 1;
            return;
         }

         // Compare Title column
         if (e.Column.FieldName == ContentBrowserColumns.TitleFieldName)
         {
            // Compare title as natural ordered strings
            string title1 = e.NodeValue1 as string;
            string title2 = e.NodeValue2 as string;
            e.Result = NaturalOrderStringComparer.CompareStrings(title1, title2);
            return;
         }

         // Compare Size column
         if (e.Column.FieldName == ContentBrowserColumns.SizeFieldName)
         {
            // Parse both strings into sizes
            SectionSizeProperties sectionSizeFrom = SectionSizeParser.Parse(e.NodeValue1 as string);
            SectionSizeProperties sectionSizeTo = SectionSizeParser.Parse(e.NodeValue2 as string);

            // If either size string fails to parse, no result is set and control falls to the end
            // of the method.
            if (sectionSizeFrom != null && sectionSizeTo != null)
            {
               e.Result = sectionSizeFrom.CompareTo(sectionSizeTo);
               return;
            }
         }
         else if (e.Column.FieldName == ContentBrowserColumns.DateModifiedFieldName)
         {
            DateTime dateTimeFrom = DateTime.MinValue;
            DateTime dateTimeTo = DateTime.MinValue;

            // Both dates are parsed with the current culture and converted to universal time; if
            // either parse fails, e.Result is left unset.
            if (DateTime.TryParse(e.NodeValue1 as string, CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal, out dateTimeFrom) &&
                DateTime.TryParse(e.NodeValue2 as string, CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal, out dateTimeTo))
            {
               e.Result = DateTime.Compare(dateTimeFrom, dateTimeTo);
               return;
            }
         } 
         else if(e.Column.FieldName == ContentBrowserColumns.ScaleFieldName)
         {
            // Parse both strings into scales
            SectionScaleProperties sectionScaleProperties1 = SectionScaleParser.Parse(e.NodeValue1 as string);
            SectionScaleProperties sectionScaleProperties2 = SectionScaleParser.Parse(e.NodeValue2 as string);

            if (sectionScaleProperties1 != null && sectionScaleProperties2 != null)
            {
               e.Result = sectionScaleProperties1.CompareTo(sectionScaleProperties2);
               return;
            }
         }
         // Compare Takeoff column
         else if (e.Column.FieldName == ContentBrowserColumns.TakeoffFieldName)
         {
            // Takeoff is supposed to be numeric, so sorting as such.
            e.Result = node1.TakeoffCount - node2.TakeoffCount;
            // The count difference just set decides the order by its sign: counts 3 and 7 give -4,
            // so node1 comes first.
            return;
         }
         // Compare Addition column
         else if (e.Column.FieldName == ContentBrowserColumns.AdditionFieldName)
         {
            // Added and Deleted rank nodes by how many differences of that type each node's
            // comparison result records.
            e.Result = SortComparisonResults(node1, node2, DifferenceType.Added);
            return;
         }
         // Compare Deletion column
         else if (e.Column.FieldName == ContentBrowserColumns.DeletionFieldName)
         {
            e.Result = SortComparisonResults(node1, node2, DifferenceType.Deleted);
            return;
         }

      }

      // Sorts by the number of differences between two nodes
      private int SortComparisonResults(ContentBrowserTreeListNode nodeFrom, ContentBrowserTreeListNode nodeTo, DifferenceType differenceType)
      {
         // A node whose Tag is not an IComparisonResult, or that has no entry for the requested
         // type, sorts before one that has it; two such nodes tie at 0.
         int sortResult = 0;
         IComparisonResult evaluateFrom = nodeFrom.Tag as IComparisonResult;
         IComparisonResult evaluateTo = nodeTo.Tag as IComparisonResult;

         // If both are not null
         if (evaluateFrom != null && evaluateTo != null)
         {

            // Both nodes have matching types
            if (evaluateFrom.Differences.ContainsKey(differenceType) && evaluateTo.Differences.ContainsKey(differenceType))
            {
               // Both nodes have the type, so the counts decide: 5 added against 2 added gives 3,
               // placing nodeFrom after nodeTo.
               sortResult = evaluateFrom.Differences[differenceType].DifferenceNumber -
                  evaluateTo.Differences[differenceType].DifferenceNumber;
            }
            // Only the nodeFrom has the specified Type
            else if (evaluateFrom.Differences.ContainsKey(differenceType))
            {
               sortResult = 1;
            }
            // Only the nodeTo has the specified Type
            else if (evaluateTo.Differences.ContainsKey(differenceType))
            {
               sortResult = -1;
            }
            // No matching types
            else
            {
               sortResult = 0;
            }
         }
         else if (evaluateFrom != null)
         {
            // Only nodeFrom carries a comparison result, so it goes after nodeTo.
            sortResult = 1;
         }
         else if (evaluateTo != null)
         {
            sortResult = -1;
         }
         else
         {
            sortResult = 0;
         }
         return sortResult;
      }


      #endregion

      #region IFunctor<TreeList> Members

      /// <summary>
      /// Method used to subscribe to compare event arg
      /// </summary>
      /// <param name="treeList">treelist object to subcribe to</param>
      public void ApplyTo(TreeList treeList)
      {
         if (treeList != null)
         {
            // Each ApplyTo adds one subscription; calling it twice makes the handler run twice per
            // comparison, so pair each call with one ReleaseFrom.
            treeList.CompareNodeValues += new CompareNodeValuesEventHandler(mTreeList_CompareNodeValues);
         }
         return;
      }

      /// <summary>
      /// Method used to unsubscribe from compare event
      /// </summary>
      /// <param name="treeList">treelist object to unsubscribe from</param>
      public void ReleaseFrom(TreeList treeList)
      {
         if (treeList != null)
         {
            // A new delegate can remove the subscription because delegates over the same method
            // and instance compare equal, so this must be called on the same visitor instance.
            treeList.CompareNodeValues -= new CompareNodeValuesEventHandler(mTreeList_CompareNodeValues);
         }
         return;
      }
      #endregion
   }
}
