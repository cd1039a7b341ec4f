/*
 * Carries the WorkbookState given to its constructor to handlers of a state-change event, and
 * exposes it read-only.
 */
using System;

namespace Autodesk.Takeoff.Workbook
{
    public class WorkbookStateChangedEventArgs : EventArgs
    {
        private WorkbookState mState;

        public WorkbookStateChangedEventArgs(WorkbookState state):base()
        {
            mState = state;
        }

        public WorkbookState State { get { return mState; } }

    }
}
