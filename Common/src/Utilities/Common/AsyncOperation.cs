using System;
using System.ComponentModel;
using System.Threading;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// Work done on a worker thread for a window: the work calls the window's thread through
    /// RunAsyncDelegate, may wait there until resumed, stops when cancelled, and raises Completed or
    /// Canceled on the window's thread when it ends.
    /// </summary>
    public abstract class AsyncOperation
    {
        private readonly ISynchronizeInvoke mTarget;
        private volatile bool mCancelRequested;
        private volatile bool mCancelAcknowledged;
        private volatile bool mResumeRequested;
        private volatile bool mHasResumed;

        /// <summary>Creates the operation for the object whose thread runs the calls back.</summary>
        protected AsyncOperation(ISynchronizeInvoke target)
        {
            mTarget = target;
        }

        /// <summary>Raised on the target's thread when the work ended without being cancelled.</summary>
        public event EventHandler Completed;
        /// <summary>Raised on the target's thread when the work stopped on a cancel.</summary>
        public event EventHandler Canceled;

        /// <summary>Whether a cancel was asked for; the work checks it and stops.</summary>
        protected bool CancelRequested
        {
            get { return mCancelRequested; }
        }

        /// <summary>Whether the work was asked to go on after waiting.</summary>
        protected bool ResumeRequested
        {
            get { return mResumeRequested; }
            set { mResumeRequested = value; }
        }

        /// <summary>Whether the work has gone on after its last wait.</summary>
        protected bool HasResumed
        {
            get { return mHasResumed; }
            set { mHasResumed = value; }
        }

        /// <summary>Starts the work on a worker thread.</summary>
        public void Start()
        {
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Asks the work to stop.</summary>
        public void Cancel()
        {
            mCancelRequested = true;
        }

        /// <summary>Asks the waiting work to go on.</summary>
        public void Resume()
        {
            mResumeRequested = true;
        }

        /// <summary>The work, run on the worker thread.</summary>
        protected abstract void DoWork();

        /// <summary>Tells that the work stopped on the cancel.</summary>
        protected void AcknowledgeCancel()
        {
            mCancelAcknowledged = true;
        }

        /// <summary>Calls the delegate with the arguments on the target's thread, without waiting for it.</summary>
        protected void RunAsyncDelegate(Delegate method, params object[] args)
        {
            if (method != null)
            {
                mTarget.BeginInvoke(method, args);
            }
        }

        private void Run()
        {
            DoWork();
            RunAsyncDelegate(mCancelAcknowledged ? Canceled : Completed, this, EventArgs.Empty);
        }
    }
}
