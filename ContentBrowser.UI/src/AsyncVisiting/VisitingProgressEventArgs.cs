/*
 * Event arguments that carry a single integer progress value, set once in the constructor and
 * exposed read-only through VistingProgress.
 */
using System;

namespace Autodesk.Takeoff.ContentBrowser.UI.AsyncVisiting
{
    public class VisitingProgressEventArgs : EventArgs
    {
        private int mProgressvalue;

        public VisitingProgressEventArgs(int lProgressValue)
        {
            this.mProgressvalue = lProgressValue;
        }

        public int VistingProgress
        {
            get { return this.mProgressvalue; }
        }
    }
}
