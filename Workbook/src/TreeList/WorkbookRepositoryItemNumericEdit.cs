/*
 * Configures a tree-list text repository item for numbers: display and edit formats are numeric,
 * and each editor it creates parses Double values. The AllowSign setting is passed into every new
 * editor.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.Utils;

namespace Autodesk.Takeoff.Workbook.TreeList 
{
	/// <summary>
	/// Represents a RepositoryItem that allows you to edit numeric value.
	/// </summary>
    public class WorkbookRepositoryItemNumericEdit : RepositoryItemTextEdit
    {
        #region Private Attributes
        /// <summary>
        /// Signs are allowed unless a caller turns them off.
        /// </summary>
        private bool mAllowSign = true;
        #endregion

        #region Constructor/Destorctor

        public WorkbookRepositoryItemNumericEdit()
        {
            this.DisplayFormat.FormatType = FormatType.Numeric;
            
            this.EditFormat.FormatType = FormatType.Numeric;
        }
        #endregion

		#region Overridden methods
        /// <summary>
        /// Copies AllowSign at creation time, so changing it later affects only editors created
        /// afterwards, not ones that already exist.
        /// </summary>
        public override BaseEdit CreateEditor()
        {
            WorkbookTextEdit edit = new WorkbookTextEdit();
            edit.TypeCode = System.TypeCode.Double;
            edit.AllowSign = mAllowSign;
            return edit;
        }
		#endregion

        #region Properties
        /// <summary>
        /// Gets or Sets whether to allow positive/ negative(+,-) signs.
        /// </summary>
        public bool AllowSign
        {
            get
            {
                return mAllowSign;
            }
            set
            {
                mAllowSign = value;
            }
        }
        #endregion
    }
}
