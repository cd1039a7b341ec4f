/*
 * Lists the ways a document view can be laid out: empty, small or large thumbnails, list, or
 * detail.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.Takeoff.ContentBrowser.UI.ViewFactory
{
    public enum DocumentViewType
    {
        Empty,
        SmallThumbnail,
        LargeThumbnail,
        List,
        Detail
    }
}
