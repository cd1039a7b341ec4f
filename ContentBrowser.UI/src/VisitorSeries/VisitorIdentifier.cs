/*
 * Enumerates visitor identifiers, one value per behaviour such as sorting, hotkeys, tooltips, drag
 * and drop, context menus, and column or editor handling.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Data;
using DevExpress.Utils;
using Autodesk.Takeoff.Core;
using System.Windows.Forms;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    public enum VisitorIdentifier
    {
        Sort,
        Hotkey,
        Tooltip,
        Compare,
        DragDrop,
        DataFiller,
        ContextMenu,
        MultiSelection,
        SectionsCount,
        TakeoffColumn,
        InvisibleColumn,
        DynamicColumnWidth,
        EnhancedEditor,
        DelayedEditor,
        DynamicEditorWidth,
        ValidationEditor,
    }
}
