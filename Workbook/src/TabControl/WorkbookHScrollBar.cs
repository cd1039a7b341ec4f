/*
 * Derives a horizontal scroll bar from the DevExpress HScrollBar without adding state or behavior;
 * its parameterless constructor only calls the base constructor.
 */
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace Autodesk.Takeoff.Workbook.TabControl
{
    public class WorkbookHScrollBar : DevExpress.XtraEditors.HScrollBar
    {
        public WorkbookHScrollBar() : base()
        {
        }
    }
}
