/*
 * Works through a list of content browser tree nodes on a background operation and, for each
 * section that still needs handling, asks the content browser to activate the node and then to
 * sync everything in it. Each of the two steps is handed to the base class's RunAsyncDelegate,
 * after which the worker polls once a second until ResumeRequested is set or a cancel is
 * requested. Progress and the start of sheet visiting are reported through events raised the same
 * way. NodesCollection must be set before the work runs. NeedToSetDirty chooses which per-sheet
 * flag on the core decides whether a sheet is skipped.
 */
namespace Autodesk.Takeoff.ContentBrowser.UI.AsyncVisiting
{
    #region References
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Threading;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList;
    using Autodesk.Takeoff.Utilities.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common.Interfaces.Documents;
    #endregion

    #region delegates
    #endregion

    //---------------------------------------
    //  CLASS AsyncSectionsVisitor
    //---------------------------------------
    internal class AsyncSectionsVisitor : Autodesk.Takeoff.Utilities.Common.AsyncOperation
    {
        #region Constructors

        #region CPR: contructor
        //---------------------------------------
        //  AsyncSectionsVisitor.AsyncSectionsVisitor
        //---------------------------------------
        public AsyncSectionsVisitor(ISynchronizeInvoke invoker, ContentBrowserTreeControl contentBrowser, ITakeoffCore takeoffCore)
            : base(invoker)
        {
            // A content browser is required because both step delegates below are bound to its
            // methods.
            if (contentBrowser == null)
            {
                throw new System.InvalidOperationException();
            }
            // Defaults: nodes already marked Visited are skipped, and the sheet's visiting-dirty
            // flag decides which sheets are worked on.
            mVisitVisited = false;
            mNeedToSetDirty = true;
            mContentBrowser = contentBrowser;
            // DoWork invokes these two delegates with the node, first to activate it and then to
            // sync all in it.
            fActivate = new Activate(contentBrowser.Activate);
            fSyncAllInNode = new SyncAllinNode(contentBrowser.SyncAllinNode);
            mTakeoffCore = takeoffCore;
            mNeedVisistAll = false;
        }
        #endregion


        #endregion

        #region Onwer draw managenment


        #region Events
        /// <summary>
        /// Signatures match the content browser's Activate and SyncAllinNode so they can be wrapped
        /// and passed to RunAsyncDelegate.
        /// </summary>
        private delegate void Activate(object nodeID);
        private Activate fActivate;

        private delegate void SyncAllinNode(object nodeID);
        private SyncAllinNode fSyncAllInNode;

        //---------------------------------------
        //  AsyncSectionsVisitor.VisitingNextNode
        //---------------------------------------
        internal event EventHandler<NodeEventArgs> VisitingNextNode;

        //---------------------------------------
        //  AsyncSectionsVisitor.OnVisitingNextNode
        //---------------------------------------
        protected virtual void OnVisitingNextNode(NodeEventArgs e)
        {
            // Holding the lock on this instance means the three raise methods never run their
            // RunAsyncDelegate calls at the same time from different threads.
            lock (this)
            {
                RunAsyncDelegate(this.VisitingNextNode, this, e);
            }
        }

        //---------------------------------------
        //  AsyncSectionsVisitor.UpdateVisitingProgress
        //---------------------------------------
        internal event EventHandler<VisitingProgressEventArgs> UpdateVisitingProgress;

        //---------------------------------------
        //  AsyncSectionsVisitor.OnUpdateVisitingProgress
        //---------------------------------------
        protected virtual void OnUpdateVisitingProgress(VisitingProgressEventArgs e)
        {
            lock (this)
            {
                RunAsyncDelegate(this.UpdateVisitingProgress, this, e);
            }
        }

        //---------------------------------------
        //  AsyncSectionsVisitor.BeginVisitingSheet
        //---------------------------------------
        internal event EventHandler BeginVisitingSheet;

        //---------------------------------------
        //  AsyncSectionsVisitor.OnBeginVisitingSheet
        //---------------------------------------
        protected virtual void OnBeginVisitingSheet()
        {
            lock (this)
            {
                RunAsyncDelegate(this.BeginVisitingSheet, this);
            }
        }


        #endregion

        #endregion

        #region Properties

        //---------------------------------------
        //  AsyncSectionsVisitor.VisitVisited
        //---------------------------------------
        public bool VisitVisited
        {
            // When true, nodes whose Visited flag is already set are activated and synced again.
            get
            {
                return mVisitVisited;
            }
            set
            {
                mVisitVisited = value;
            }
        }
        //---------------------------------------
        //  AsyncSectionsVisitor.NodesCollection
        //---------------------------------------
        public Collection<TreeListNode> NodesCollection
        {
            // If this is null, DoWork returns at once without raising any event.
            get
            {
                return mNodesCollection;
            }
            set
            {
                mNodesCollection = value;
            }
        }

        /// <summary>
        /// True means a sheet is worked on only while the core reports it visiting-dirty; false
        /// means only while the core reports it needs handling.
        /// </summary>
        public bool NeedToSetDirty
        {
            get
            {
                return mNeedToSetDirty;
            }
            set
            {
                mNeedToSetDirty = value;
            }
        }
      
    

        #endregion

      
        #region DoWork

        //---------------------------------------
        //  AsyncSectionsVisitor.DoWork
        //---------------------------------------
        protected override void DoWork()
        {
            if (NodesCollection == null)
            {
                return;
            }

            int visitingNodesCount = 0;
            // Progress 0 is reported before BeginVisitingSheet. An empty collection raises only
            // these two and then ends.
            OnUpdateVisitingProgress(new VisitingProgressEventArgs(visitingNodesCount));
            OnBeginVisitingSheet();
             ContentBrowserTreeListNode node;   
            string href; 
            foreach (TreeListNode n in NodesCollection)
            {
                node = n as ContentBrowserTreeListNode;
                // Cancel is checked before each node. Later nodes are left untouched and keep
                // their dirty flags.
                if (CancelRequested)
                {
                    AcknowledgeCancel();
                    return;
                }
                // Entries that are not content browser nodes and the currently activated section
                // only count toward progress. Their dirty flag is not cleared. The null test comes
                // first so node.Tag is never read on a null node.
                if (node == null || node.Tag as IDocumentElement== mTakeoffCore.TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection)
                {

                    visitingNodesCount++;
                    // Multiplying before dividing keeps integer precision: the 3rd of 8 nodes
                    // reports 3*100/8 = 37, and the last node always reports 100.
                    OnUpdateVisitingProgress(new VisitingProgressEventArgs(visitingNodesCount * 100 / NodesCollection.Count));
                    continue;
                }
                
                href= node.Href;
                // Sheets skipped by either flag test are counted but keep their dirty flag.
                if (!NeedToSetDirty&&!mTakeoffCore.GetSheetNeedHandle(href) )
                {
                    visitingNodesCount++;
                    OnUpdateVisitingProgress(new VisitingProgressEventArgs(visitingNodesCount * 100 / NodesCollection.Count));
                    continue;
                }
                if (NeedToSetDirty && !mTakeoffCore.GetSheetVisitingDirty(href))
                {
                    visitingNodesCount++;
                    OnUpdateVisitingProgress(new VisitingProgressEventArgs(visitingNodesCount * 100 / NodesCollection.Count));
                    continue;
                }

                
                

                // Nodes that fail this test skip both steps but still have their dirty flag
                // cleared below.
                if (VisitVisited || !node.Visited)
                {
                    //---------------------------------------
                    //  1. Visit the section
                    //---------------------------------------
                    ResumeRequested = false;
                    // Both flags are reset before the request goes out, so a resume left over from
                    // an earlier step cannot end this wait early.
                    HasResumed = false;
                    RunAsyncDelegate(fActivate, node);

                    //---------------------------------------
                    //  Sleep until resume requested or cancel requested
                    //---------------------------------------
                    while (!ResumeRequested)
                    {
                        // The wait ends only when ResumeRequested is set from outside or a cancel
                        // arrives. The one-second sleep means either is noticed up to a second
                        // late.
                        if (CancelRequested)
                        {
                            AcknowledgeCancel();
                            return;
                        }
                        Thread.Sleep(1000);
                    }
                    // Marks that the worker has left the wait for the activation step.
                    HasResumed = true;                  

                    //---------------------------------------
                    //  2. Sync all in the section
                    //---------------------------------------
                    ResumeRequested = false;
                    HasResumed = false;
                    // The sync is sent only after activation was resumed, so it always follows the
                    // activation of the same node.
                    RunAsyncDelegate(fSyncAllInNode, node);

                    //---------------------------------------
                    //  Sleep until resume requested or cancel requested
                    //---------------------------------------
                    while (!ResumeRequested)
                    {
                        if (CancelRequested)
                        {
                            AcknowledgeCancel();
                            return;
                        }
                        Thread.Sleep(1000);
                    }
                    HasResumed = true;
                   
                }
                // Unregister the sync drawing notify
                mTakeoffCore.SetSheetVisitingDirty(node.Href, false);

                // Clearing the flag before counting means a node counted here will fail the
                // NeedToSetDirty test on a later run.
                visitingNodesCount++;

                OnUpdateVisitingProgress(new VisitingProgressEventArgs(visitingNodesCount * 100 / NodesCollection.Count));



            }

        }

        #endregion
        #region Data Members
        private Collection<TreeListNode> mNodesCollection;
        private bool mVisitVisited;
        private bool mNeedVisistAll;
        private bool mNeedToSetDirty;
        private ContentBrowserTreeControl mContentBrowser;
        private ITakeoffCore mTakeoffCore;
        #endregion

        public bool NeedVisitAll { set { mNeedVisistAll = value; } }

    }

}
