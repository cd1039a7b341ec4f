/*
 * Carries a requested title string, fixed at construction and read through Title, to event
 * handlers.
 */
using System;

namespace Autodesk.Takeoff.UI.Forms.Toolbar
{
    internal class RequestChangeTitleEventArgs : EventArgs
    {
        private string mTitle;

        public RequestChangeTitleEventArgs(string title)
        {
            mTitle = title;
        }

        public string Title
        {
            get { return mTitle; }
        }
    }
}
