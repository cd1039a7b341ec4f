/*
 * Event data that carries the document view type given at construction and exposes it read-only as
 * OldView.
 */
using System;

using Autodesk.Takeoff.ContentBrowser.UI;

namespace Autodesk.Takeoff.ContentBrowser.UI.ViewFactory
{
    public class ViewChangedEventArgs : System.EventArgs
    {
        public ViewChangedEventArgs(DocumentViewType oldView)
        {
            this.mOldView = oldView;
        }

        public DocumentViewType OldView
        {
            get
            {
                return this.mOldView;
            }
        }

        DocumentViewType mOldView;
    }
}
