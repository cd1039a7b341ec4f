using System;

namespace Autodesk.Takeoff.Workbook.Header
{
    /// <summary>
    /// An EventArgs for NavigationStateChanged
    /// </summary>
    public class NavigationStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The state is fixed at construction; handlers read it but cannot change it.
        /// </summary>
        private NavigationState mState;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="state">New state</param>
        public NavigationStateChangedEventArgs(NavigationState state)
        {
            mState = state;
        }

        /// <summary>
        /// Gets the new state
        /// </summary>
        public NavigationState State
        {
            get { return mState; }
        }
    }
}
