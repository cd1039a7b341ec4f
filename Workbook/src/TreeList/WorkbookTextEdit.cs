/*
 * Restricts keyboard editing in a DevExpress text editor for the workbook tree list. Each typed
 * character is applied to a copy of the value by GetNewValue, and the result is checked against a
 * free-text or numeric pattern chosen by TypeCode; keys giving an invalid value are swallowed.
 * AllowEdit blocks typing and editing menu items, and AllowNavigation lets caret and Delete keys
 * be handled here after the base editor.
 */
using System.Collections;
using DevExpress.Utils.Menu;
using System;
using System.Text.RegularExpressions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Autodesk.Takeoff.Formula;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using System.Globalization;
namespace Autodesk.Takeoff.Workbook.TreeList
{
	public class WorkbookTextEdit : TextEdit
	{
		#region Initialize Static Memebers
		/// <summary>
		/// Keys are characters and values are SendKeys strings, where "+" means Shift, so 'ä' is
		/// sent as Shift plus apostrophe followed by a, and 'á' as apostrophe followed by a.
		/// </summary>
		static WorkbookTextEdit()
		{
			mSpecialChars = new Hashtable();
			mSpecialChars['ä'] = "+'a";
			mSpecialChars['Ä'] = "+'A";
			mSpecialChars['ë'] = "+'e";
			mSpecialChars['Ë'] = "+'E";
			mSpecialChars['ï'] = "+'i";
			mSpecialChars['Ï'] = "+'I";
			mSpecialChars['ö'] = "+'o";
			mSpecialChars['Ö'] = "+'O";
			mSpecialChars['ü'] = "+'u";
			mSpecialChars['Ü'] = "+'U";
			mSpecialChars['ÿ'] = "+'y";
			mSpecialChars['á'] = "'a";
			mSpecialChars['Á'] = "'A";
			mSpecialChars['é'] = "'e";
			mSpecialChars['É'] = "'E";
			mSpecialChars['í'] = "'i";
			mSpecialChars['Í'] = "'I";
			mSpecialChars['ó'] = "'o";
			mSpecialChars['Ó'] = "'O";
			mSpecialChars['ý'] = "'y";
			mSpecialChars['Ý'] = "'Y";
		}
		#endregion

		#region Private Data Member
		private bool mAllowSign = true;
		private bool mAllowEdit = true;
		private bool mAllowNavigation = false;
		#endregion

		public bool AllowSign
		{
			get { return mAllowSign; }
			set { mAllowSign = value; }
		}

		public bool AllowEdit
		{
			get { return mAllowEdit; }
			set { mAllowEdit = value; }
		}
		
		public bool AllowNavigation
		{
			get { return mAllowNavigation; }
			set { mAllowNavigation = value; }
		}
		private static Hashtable mSpecialChars;

		/// <summary>
		/// A character found in the table is replaced by its key sequence; if SendKeys.Send throws
		/// InvalidOperationException the original key goes to the base editor instead.
		/// </summary>
		public override void SendKey(KeyPressEventArgs e)
		{
			if (mSpecialChars.ContainsKey(e.KeyChar))
			{
				try
				{
					SendKeys.Send(mSpecialChars[e.KeyChar].ToString());
				}
				catch (System.InvalidOperationException)
				{
					base.SendKey(e);
				}
			}
			else
			{
				base.SendKey(e);
			}
		}
		#region Protected Memebers

		private TypeCode mTypeCode = TypeCode.String;
		public TypeCode TypeCode
		{
			get { return mTypeCode; }
			set { mTypeCode = value; }
		}

		/// <summary>
		/// The current culture's currency decimal separator is escaped with a backslash; with "."
		/// this gives ^-?\d*(\.\d*)?$, which accepts "", "-", "12." and "-3.5" but not "1.2.3".
		/// Without AllowSign the optional minus is dropped.
		/// </summary>
		protected string NumericPattern
		{
            get
			{ 
				string pattern = @"^\d*(\" + CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + @"\d*)?$";
				if (mAllowSign) pattern = @"^-?\d*(\" + CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + @"\d*)?$";
				return pattern;
			}
		}

		/// <summary>
		/// Only when AllowEdit is false, Cut, Paste, Delete and Select All are disabled by matching
		/// their localized captions; other items such as Copy keep the state the base gave them.
		/// </summary>
		protected override void UpdateMenu()
		{
			base.UpdateMenu();
			if (!AllowEdit)
			{
				foreach (DXMenuItem item in ((DXSubMenuItem)this.Menu).Items)
				{
					if (item.Enabled) 
					{
						if (item.Caption == Localizer.Active.GetLocalizedString(StringId.TextEditMenuCut)
							|| item.Caption == Localizer.Active.GetLocalizedString(StringId.TextEditMenuPaste)
							|| item.Caption == Localizer.Active.GetLocalizedString(StringId.TextEditMenuDelete)
							|| item.Caption == Localizer.Active.GetLocalizedString(StringId.TextEditMenuSelectAll))
						{
							item.Enabled = false;
						}
					}
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Taken before the base moves the caret, so the Left and Right checks below can tell
			// whether the base already moved it.
			int oldSelectionStart = this.SelectionStart;
			base.OnKeyDown(e);

			if(e.KeyData == Keys.Left || e.KeyData == Keys.Up  || e.KeyData == Keys.Right || e.KeyData == Keys.Down
				|| e.KeyData == Keys.Home || e.KeyData == Keys.End)
			{
				// The old selection length, at least 1, is how far Down and Right advance after
				// the selection is collapsed.
				int length = this.SelectionLength;
				if(length <= 0)
					length = 1;
				this.DeselectAll();
				if(e.KeyData == Keys.Up && this.SelectionStart > 0)
					this.SelectionStart -= 1;
				if(e.KeyData == Keys.Down)
					this.SelectionStart += length;
				// Left and Right move the caret only if the base left it in place; Home and End
				// jump to either end of the text.
				if(mAllowNavigation)
				{
					if(e.KeyData == Keys.Left && this.SelectionStart > 0 && this.SelectionStart == oldSelectionStart)
						this.SelectionStart -= 1;
					if(e.KeyData == Keys.Right && this.SelectionStart == oldSelectionStart)
						this.SelectionStart += length;
					if(e.KeyData == Keys.Home && this.SelectionStart != 0)
						this.SelectionStart = 0;
					if(e.KeyData == Keys.End && this.Text != null)
						this.SelectionStart = this.Text.Length;
				}
			}
			// Edits EditValue directly, removing the selection or else the one character after the
			// caret, then restores the caret and marks the key handled so the base does not delete
			// again.
			if(e.KeyData == Keys.Delete && this.AllowNavigation && AllowEdit && this.EditValue != null)
			{
				int selectionStart = this.SelectionStart;
				String text = Convert.ToString(this.EditValue);
				if(!String.IsNullOrEmpty(text))
				{
					if(this.SelectionLength > 0 )
					{
						text = text.Remove(selectionStart,this.SelectionLength);
						this.EditValue = text;
					}
					else if (selectionStart < text.Length)
					{
						text = text.Remove(selectionStart,1);
						this.EditValue = text;
					}
					this.SelectionStart = selectionStart;
					e.Handled = true;
				}
			}
		}

        protected override void OnEditorKeyPress(KeyPressEventArgs e)
		{
			if (!mAllowEdit)
			{
				e.Handled = true;
				return;
			}
			// Backspace (char 8) skips validation.
			if (e.KeyChar == (char)8)
			{
				base.OnEditorKeyPress(e);
				return;
			}

			String text = GetNewValue(e.KeyChar);
			if(mTypeCode == TypeCode.String || mTypeCode == TypeCode.Object)
			{
				// Free text may hold spaces and any non-whitespace characters, so tabs and line
				// breaks are refused.
				if (!Regex.IsMatch(text, mStringPattern))
				{
					e.Handled = true;
					return;
				}
			}
			else
			{
				if(!Regex.IsMatch(text, NumericPattern))
				{
					e.Handled = true;
					return;
				}
			}
			base.OnEditorKeyPress(e);
		}

        /// <summary>
        /// Builds the text as it would read after the key press. For "12.5" with selection start 1
        /// and length 2, key '7' gives "175"; an empty value gives just the character.
        /// </summary>
        protected string GetNewValue(char keyChar)
        {
            string character = keyChar.ToString(CultureInfo.CurrentCulture);
			int selectionStart = this.SelectionStart;

			String text = Convert.ToString(this.EditValue);
			if (String.IsNullOrEmpty(text))
				text = character;
			else
			{
				text = text.Remove(selectionStart,this.SelectionLength);
				text = text.Insert(selectionStart, character);
			}
			return text;
		}
        #endregion
        private string mStringPattern = @"^[ \S]*$";
	}
}
