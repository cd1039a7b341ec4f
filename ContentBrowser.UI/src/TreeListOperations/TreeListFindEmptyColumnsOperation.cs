/*
 * Finds the columns of a tree list in which no visited node holds a non-empty string. Execute runs
 * once per node and sets a per-column flag whenever it sees text. FinalizeOperation then gathers
 * each column whose flag was never set, and EmptyColumns returns them as an array.
 */
using System;
using System.Collections;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations
{
   /// <summary>
   /// This operation will track the visibility of all columns in a treelist and determine
   /// which columns have only empty values
   /// </summary>
   class TreeListFindEmptyColumnsOperation : TreeListOperation
   {
      TreeList mCachedTreeList;
      /// <summary>
      /// One flag per column, indexed like treeList.Columns at construction; a flag becomes true
      /// once any node has text in that column.
      /// </summary>
      bool[] mColumnVisibleIndicators;

      ArrayList mEmptyColumns;

      public TreeListFindEmptyColumnsOperation(TreeList treeList)
      {
         mCachedTreeList = treeList;

         mColumnVisibleIndicators = new bool[treeList.Columns.Count];
         for (int i = 0; i < mColumnVisibleIndicators.Length; ++i)
         {
            mColumnVisibleIndicators[i] = false;
         }

      }


      public override void Execute(TreeListNode node)
      {
         for (int i = 0; i < mColumnVisibleIndicators.Length; ++i)
         {
            object testValue = node.GetValue(i);

            // Values that are not strings, such as numbers, give null here and so count as empty.
            string testString = testValue as string;

            if (!String.IsNullOrEmpty(testString))
            {
               if (!mColumnVisibleIndicators[i])
               {
                  mColumnVisibleIndicators[i] = true;
               }
            }
         }
      }

      public override void FinalizeOperation()
      {
         base.FinalizeOperation();

         // With no top-level nodes nothing is collected and EmptyColumns stays null, as it also is
         // before FinalizeOperation runs.
         if (mCachedTreeList.Nodes.Count > 0)
         {
            mEmptyColumns = new ArrayList();

            for (int i = 0; i < mColumnVisibleIndicators.Length; ++i)
            {
               if (!mColumnVisibleIndicators[i])
               {
                  mEmptyColumns.Add(mCachedTreeList.Columns[i]);
               }
            }
         }
      }

      public TreeListColumn[] EmptyColumns
      {
         get
         {
            if (mEmptyColumns != null)
            {
               // Each read builds a new array from the collected list.
               return mEmptyColumns.ToArray(typeof(TreeListColumn)) as TreeListColumn[];
            }
            else
               return null;
         }
      }

   }
}
