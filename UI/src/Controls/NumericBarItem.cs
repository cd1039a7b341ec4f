using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.UI.Properties;

namespace Autodesk.Takeoff.UI.Controls
{
    /// <summary>
    /// Reimplememt the numeric bar item which support error check and has some limitation
    /// </summary>
    internal class NumericBarItem : DevExpress.XtraBars.BarEditItem
    {
        #region property
        /// <summary>
        /// Set if error provider support
        /// </summary>
        public bool NeedErrorProvider
        {
            set { mNeedErrorProvider = value; }
            get { return mNeedErrorProvider; }
        }

        /// <summary>
        /// Set error message
        /// </summary>
        public string ErrorMsg
        {
            set { mErrorMsg = value; }
            get { return mErrorMsg; }
        }

        /// <summary>
        /// Set the default value
        /// </summary>
        public string DefaultValue
        {
            set { mDefaultValue = value; }
            get { return mDefaultValue; }
        }

        /// <summary>
        /// Set the minimum value of text
        /// </summary>
        public int MinValue
        {
            set { mMinValue = value;}
            get { return mMinValue; }
        }

        /// <summary>
        /// Set the max value of text
        /// </summary>
        public int MaxValue
        {
            set { mMaxValue = value; }
            get { return mMaxValue; }
        }

        /// <summary>
        /// Set the sign of string
        /// </summary>
        public string Sign
        {
            get
            {
                return mSign;
            }
            set
            {
                mSign = value;
            }
        }

        /// <summary>
        /// Get the number value
        /// </summary>
        public int Value
        {
            get
            {
                // With a sign set, the value is the text before the first sign character, e.g.
                // "50%" with sign "%" gives 50; unparsable text gives 0.
                if (!string.IsNullOrEmpty(mSign))
                {
                    // Only the first character of the sign is used to split, so a multi-character
                    // sign splits on its first letter.
                    string[] values = mOldValue.Split(mSign.ToCharArray()[0]);
                    if (values.Length > 0)
                    {
                        string value = values[0];
                        int number = 0;
                        if (int.TryParse(value, out number))
                        {
                            return number;
                        }
                        return 0;
                    }
                    return 0;
                }
                // Without a sign the stored text is parsed directly, so an empty or "NOVALUE" old
                // value throws here instead of returning 0.
                return (int)double.Parse(mOldValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// None Savable
        /// </summary>
        public ComboBoxItemCollection items
        {
            get { return mItemCombobox.Items; }
        }
        #endregion

        #region private filed
        /// <summary>
        /// Marker value meaning no value is shown
        /// </summary>
        private const string NOVALUE = "NOVALUE";
        /// <summary>
        /// The minimum value
        /// </summary>
        private int mMinValue;
        /// <summary>
        /// Inner combobox
        /// </summary>
        private RepositoryItemComboBox mItemCombobox = new RepositoryItemComboBox();
        /// <summary>
        /// Does it need error provider
        /// </summary>
        private bool mNeedErrorProvider = true;
        /// <summary>
        /// The message when something wrong happened
        /// </summary>
        private string mErrorMsg = Resources.STR_OPACITY_ERRMSG;
        /// <summary>
        /// The max value
        /// </summary>
        private int mMaxValue = 100;
        /// <summary>
        /// default value
        /// </summary>
        private string mDefaultValue = "1";
        /// <summary>
        /// Save the old value of text
        /// </summary>
        private string mOldValue = string.Empty;
        /// <summary>
        /// Save the new value of text
        /// </summary>
        private string mNewValue = string.Empty;
        /// <summary>
        /// Save the sign of string
        /// </summary>
        private string mSign = string.Empty;
        #endregion

        #region function
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        public NumericBarItem(string name)
        {
            //set display name
            Caption = name;
            // The edit is a combo box without autocomplete, so typed text is checked by the key
            // filter and OnEditValueChanged rather than completed from the list.
            Width = 80;
            PaintStyle = BarItemPaintStyle.Caption;
            mItemCombobox.AutoComplete = false;
            Edit = mItemCombobox;
            mItemCombobox.KeyPress += new KeyPressEventHandler(mOpactityCombobox_KeyPress);
        }

        /// <summary>
        /// Keystrokes are swallowed while the editor has no value, and otherwise only characters
        /// rejected by the number check for the current sign are dropped.
        /// </summary>
        void mOpactityCombobox_KeyPress(object sender, KeyPressEventArgs e)
        {
            var cmb = sender as DevExpress.XtraEditors.ComboBoxEdit;
            if (cmb == null || cmb.EditValue == null)
            {
                e.Handled = true;
                return;
            }
            if (IsInvalidChar(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Check if the data is invalid
        /// </summary>
        protected override void OnEditValueChanged()
        {
            // Check if the value is the same as before
            if (mOldValue == NOVALUE && EditValue.ToString() == string.Empty)
            {
                // Clearing the text right after the NOVALUE marker was applied raises this handler
                // again; returning keeps that empty display from being replaced by the default.
                return;
            }

            // Setting EditValue to the marker shows an empty box and records the marker as the old
            // value instead of validating it.
            if (EditValue.ToString() == NOVALUE)
            {
                mOldValue = NOVALUE;
                EditValue = string.Empty;
                return;
            }

            mNewValue = ((string) EditValue).ToString(CultureInfo.InvariantCulture);

            // Empty
            if (string.IsNullOrEmpty(mNewValue))
            {
                // Empty input falls back to the default when nothing was accepted yet, else
                // restores the last accepted text; only the default case notifies listeners.
                if (string.IsNullOrEmpty(mOldValue))
                {
                    mOldValue = mDefaultValue;
                    EditValue = mDefaultValue;
                    base.OnEditValueChanged();
                    return;
                }
                else
                {
                    EditValue = mOldValue;
                    return;
                }
            }

            // Reassigning EditValue below re-enters this method; the equality check stops that
            // second pass from validating and notifying again.
            if (mNewValue != mOldValue)
            {
                // User input the valid data
                if (IsValidData(mNewValue))
                {
                    // Accepted text is normalised and the sign appended, e.g. "050" with sign "%"
                    // becomes "50%", and that becomes the new old value.
                    mNewValue = RefineData(mNewValue);
                    if (!string.IsNullOrEmpty(mSign) && !mNewValue.EndsWith(mSign))
                    {
                        mNewValue += mSign;
                    }
                    mOldValue = mNewValue;
                    EditValue = mNewValue;
                    base.OnEditValueChanged();
                }
                else
                {
                    if (mNeedErrorProvider)
                    {
                        ErrMsgReporter.ShowExcliamMsgBox(mErrorMsg);
                    }
                    EditValue = mOldValue;
                    if (base.Visibility == BarItemVisibility.Always)
                    {
                        // Toggling visibility forces the bar item to redraw with the restored
                        // value after a rejected entry.
                        Visibility = BarItemVisibility.Never;
                        Visibility = BarItemVisibility.Always;
                    }
                }
            }
        }

        /// <summary>
        /// Check if the data is valid
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private bool IsValidData(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            // One trailing sign is allowed and stripped; a sign that also appears elsewhere makes
            // the text invalid.
            if (!string.IsNullOrEmpty(mSign) && text.EndsWith(mSign))
            {
                if (text.LastIndexOf(mSign) == text.IndexOf(mSign))
                {
                    text = text.Substring(0, text.Length - mSign.Length);
                }
                else
                {
                    return false;
                }
            }
            double number = 0;
            if (!double.TryParse(text, out number))
            {
                return false;
            }
            // The range is inclusive and compared as double, so "2.5" passes within 1..100 even
            // though Value later reads integers.
            if (number < mMinValue || number > mMaxValue)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// delete the extra sign
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string RefineData(string text)
        {
            string newText = text;
            if (!string.IsNullOrEmpty(mSign) && text.EndsWith(mSign))
            {
                if (text.LastIndexOf(mSign) == text.IndexOf(mSign))
                {
                    text = text.Substring(0, text.Length - mSign.Length);
                }
            }
            int number = 0;
            // Integer text loses leading zeros; decimal text is returned unchanged, sign included.
            if (int.TryParse(text, out number))
            {
                newText = number.ToString(CultureInfo.InvariantCulture);
            }
            return newText;
        }

        /// <summary>
        /// Check if there is a invalid char in string inputed by user
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private bool IsInvalidChar(char c)
        {
            return InputTextValidater.IsInvalidCharForNumber(c, mSign.ToCharArray());
        }

        #endregion
    }
}
