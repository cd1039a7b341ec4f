using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;

namespace Autodesk.Takeoff.Workbook.TreeList 
{
	/// <summary>
	/// Represents a RepositoryItem that allows you to edit a string within a EC Workbook.
	/// </summary>
    public class WorkbookRepositoryItemTextEdit : RepositoryItemTextEdit
    {
        #region Constructors & Destructor
        public WorkbookRepositoryItemTextEdit()
        {
            // Placeholders and literals are left out of the masked text so the stored value is
            // only what the user typed.
            this.Mask.ShowPlaceHolders = false;
            this.Mask.SaveLiteral = false;
        }
        #endregion Constructors & Destructor

		#region Overridden methods
		public override BaseEdit CreateEditor()
		{
			// Each editor is made here and stored text values are typed as String.
			WorkbookTextEdit edit = new WorkbookTextEdit();
			edit.TypeCode = System.TypeCode.String;
			
			return edit;
		}
		#endregion
	}
}
