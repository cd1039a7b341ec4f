using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Autodesk.Takeoff.Workbook.TreeList
{
	/// <summary>
	/// Represents a RepositoryItem that allows to activate a dropdown list within a EC Workbook and edit its content.
	/// </summary>
    public class WorkbookRepositoryItemComboBox : RepositoryItemComboBox
    {
        public WorkbookRepositoryItemComboBox()
        {
            // Null input is refused and typing is disabled, so a value can only come from the
            // list, which opens on a single click in its given order.
            this.AllowNullInput = DefaultBoolean.False;
            this.Sorted = false;
            this.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.HotTrackItems = true;
            this.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
        }
    }
}
