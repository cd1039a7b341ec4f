/*
 * Carries the NavigationState given to the constructor to handlers of a navigation-state change
 * event. The State property returns that value, and nothing in the class changes it later.
 */
using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Workbook.TreeList;
using Autodesk.Takeoff.Estimating;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;

namespace Autodesk.Takeoff.Workbook.TabControl
{
    public class NavigationStateChangedEventArgs : System.EventArgs
    {
        NavigationState mState;
        public NavigationStateChangedEventArgs(NavigationState state)
        {
            mState = state;
        }
        public NavigationState State
        {
            get
            {
                return mState;
            }
        }
    }
}
