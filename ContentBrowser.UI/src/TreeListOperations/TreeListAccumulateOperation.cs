/*
 * Counts folder nodes and all other content browser nodes during a DevExpress tree list node walk,
 * and publishes the counts only when the walk ends. Execute tallies each visited node.
 * NeedsVisitChildren uses a flag fixed at construction to decide whether descendants are walked.
 * FinalizeOperation copies the running counts into the totals and zeroes them, so the totals keep
 * the last finished pass and the same instance can run another pass.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Accessibility;
using DevExpress.XtraTreeList.StyleFormatConditions;
using DevExpress.XtraTreeList.Nodes.Operations;

using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations
{
    internal class TreeListAccumulateOperation : TreeListOperation
    {
        #region Private members

        private int mFoldersTotal;
        private int mSectionsTotal;

        /// <summary>
        /// Running counts for the pass in progress; FoldersTotal and SectionsTotal read the copies
        /// made in FinalizeOperation, not these.
        /// </summary>
        private int mFoldersCount;
        private int mSectionsCount;

        private bool mNeedsVisitChildren = false;

        #endregion

        #region Ctor

        public TreeListAccumulateOperation(bool needsVisitChildren)
        {
            mFoldersTotal = 0;
            mSectionsTotal = 0;
            mFoldersCount = 0;
            mSectionsCount = 0;

            mNeedsVisitChildren = needsVisitChildren;
        }

        #endregion 


        #region Override functions of TreeListOperation

        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            // Nodes that are not ContentBrowserTreeListNode are skipped and counted in neither
            // total.
            ContentBrowserTreeListNode cbNode = node as ContentBrowserTreeListNode;
            if (cbNode != null)
            {

                if (cbNode.SectionType == SectionType.Folder)
                {
                    mFoldersCount++;
                }
                else
                {
                    // Every section type other than Folder, whatever it is, adds to the section
                    // count.
                    mSectionsCount++;
                }
            }
        }

        public override bool NeedsVisitChildren(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            // Gives the same answer for every node: false stops the walk from entering any node's
            // children.
            return mNeedsVisitChildren;
        }

        public override void FinalizeOperation()
        {
            base.FinalizeOperation();
            mFoldersTotal = mFoldersCount;
            mSectionsTotal = mSectionsCount;

            // Reset the count.
            mFoldersCount = 0;
            mSectionsCount = 0;
        }

        #endregion

        public int FoldersTotal
        {
            get { return mFoldersTotal; }
        }

        public int SectionsTotal
        {
            get { return mSectionsTotal; }
        }
    }
}
