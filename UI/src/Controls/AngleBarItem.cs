using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Autodesk.Takeoff.UI.Properties;

using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.UI.Controls
{
    /// <summary>
    /// An represent of Angle container.
    /// </summary>
    internal class AngleBarItem : BarEditItem
    {
        #region Field
        private double mAngle;
        private AngleItem mAngleEditItem = new AngleItem();
        private bool mUnifiedAngle;
        #endregion

        #region Event
        /// <summary>
        /// Triggered when the angle is changed by the user.
        /// </summary>
        public event EventHandler AngleChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AngleBarItem with the specified 
        /// label and angle.
        /// </summary>
        /// <param name="caption">
        /// Sets label value.
        /// </param>
        /// <param name="angle">
        /// Sets angle value.
        /// </param>
        public AngleBarItem(string caption, string angle)
        {
            Caption = caption;
            Width = 60;
            PaintStyle = BarItemPaintStyle.CaptionGlyph;
            Edit = mAngleEditItem;
            // Starts blank rather than showing 0, matching the unified, no-common-angle state.
            EditValue = string.Empty;
            mAngleEditItem.ValueChanged += mAngleEditItem_ValueChanged;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Triggered when the value in the AngleEditor is changed.
        /// </summary>
        /// <param name="sender">
        /// The object that invokes this event.
        /// </param>
        /// <param name="e">
        /// A EventArgs object.
        /// </param>
        private void mAngleEditItem_ValueChanged(object sender, EventArgs e)
        {
            UpdateAngle(mAngleEditItem.NewAngle);
            // UnifiedAngle sets this flag while it clears the editor, so resetting the value does
            // not report a user change.
            if (!mUnifiedAngle)
            {
                if (AngleChanged != null)
                {
                    AngleChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        public double Angle
        {
            get
            {
                return mAngle;
            }
            set
            {
                // The editor is updated first, then the cached value and the bar text are kept in
                // step.
                mAngleEditItem.NewAngle = value;
                UpdateAngle(value);
            }
        }

        /// <summary>
        /// Updates the angle with the specified value.
        /// </summary>
        /// <param name="angle">
        /// Sets angle value.
        /// </param>
        private void UpdateAngle(double angle)
        {
            mAngle = angle;
            // Formatted with the current culture, so the decimal separator matches what the editor
            // parses back.
            string angleString = angle.ToString(CultureInfo.CurrentCulture);
            if (!angleString.EndsWith(Resources.STR_ANGLEDEGREE) )
                angleString += Resources.STR_ANGLEDEGREE;

            // Assigning only on a real change keeps EditValue updates from looping between the bar
            // item and the editor.
            if (EditValue as string != angleString) //prevent circular reference
                EditValue = angleString;
        }

        /// <summary>
        /// Sets the angle to unified angle.
        /// </summary>
        public void UnifiedAngle()
        {
            // The flag stays set only for the duration of the reset and is cleared straight after
            // it.
            mUnifiedAngle = true;
            EditValue = string.Empty;
            mAngleEditItem.UnifiedAngle();
            mUnifiedAngle = false;
        }
        #endregion
    }

    /// <summary>
    /// A repository of Angle angle item.
    /// </summary>
    internal class AngleItem : RepositoryItemTextEdit
    {
        #region Event
        /// <summary>
        /// Fires when the value in the AngleEditor is changed.
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion

        #region Field
        private AngleEditor mEditor = new AngleEditor();
        #endregion 

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AngleItem.
        /// </summary>
        public AngleItem()
        {
            mEditor.AngleChanged += mEditor_AngleChanged;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Triggered when the angle is changed in the AngleEditor.
        /// </summary>
        /// <param name="sender">
        /// The object that invokes this event.
        /// </param>
        /// <param name="e">
        /// A EventArgs object.
        /// </param>
        private void mEditor_AngleChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }
        #endregion
        #region public  methods
        /// <summary>
        /// Create a editor used to edit the value of an item.
        /// </summary>
        /// <returns>
        /// A BaseEdit.
        /// </returns>
        public override DevExpress.XtraEditors.BaseEdit CreateEditor()
        {
            // The same editor instance is returned every time, so its state and subscriptions
            // persist across edits.
            return mEditor;
        }

        /// <summary>
        /// Gets or sets a new angle.
        /// </summary>
        public double NewAngle
        {
            get
            {
                return mEditor.Angle;
            }
            set
            {
                mEditor.Angle = value;
            }
        }

        /// <summary>
        /// Sets to the unified angle.
        /// </summary>
        internal void UnifiedAngle()
        {
            mEditor.UnifiedAngle();
        } 
        #endregion
    }

    /// <summary>
    /// An editor for editing Angle angle
    /// </summary>
    internal class AngleEditor : TextEdit
    {
        /// <summary>
        /// Inputs outside plus or minus one billion are rejected before wrapping.
        /// </summary>
        public const double LowRangeAngle = -1e9;
        public const double HighRangeAngle = 1e9;
        #region Events
        /// <summary>
        /// Fires when the angle is changed by the user.
        /// </summary>
        public event EventHandler AngleChanged;
        #endregion

        #region Fields
        private string mOldValue = string.Empty;
        private string mNewValue = string.Empty;
        private bool mAvoidLeavingTwice = false;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AngleEditor.
        /// </summary>
        public AngleEditor()
        {
            
        }
        #endregion

        #region private methods

        /// <summary>
        /// Triggered when the editor loses the focus.
        /// </summary>
        /// <param name="e">
        /// A EventArgs object.
        /// </param>
        protected override void OnEditorLeave(EventArgs e)
        {
            // Hack for dealing with OnEditorLeave triggered twice
            if (mAvoidLeavingTwice)
                return;

            // No typing since the last leave means there is nothing to validate; only the key
            // filter is removed.
            if (string.IsNullOrEmpty(mNewValue))
            {
                base.OnEditorLeave(e);
                ((Control)MaskBox).KeyPress -= MaskBox_KeyPress;
                return;
            }

            double? roundedAngle = null;
            // Unchanged text skips parsing, and valueStr then falls back to mOldValue.
            if (mNewValue != mOldValue)
            {
                string newAngleString = mNewValue;
                if (newAngleString.EndsWith(Resources.STR_ANGLEDEGREE) )
                    newAngleString = newAngleString.Substring(0, newAngleString.Length - Resources.STR_ANGLEDEGREE.Length);

                double newAngle = 0.0;
                string invalidCharStr = string.Empty;
                ParseStringToDecimalResult parseRes = InputTextValidater.TryParseStringToDecimal(newAngleString, 10, false, out invalidCharStr);
                if (parseRes == ParseStringToDecimalResult.Success)
                {
                    // The validator accepted the text, so parsing with the current culture is
                    // expected to succeed.
                    newAngle = double.Parse(newAngleString, CultureInfo.CurrentCulture);                        
                    if (LowRangeAngle <= newAngle && newAngle <= HighRangeAngle)
                    {
                        // Round to three decimals and between 0 and 360
                        newAngle = MathUtilities.Remainder(newAngle, 360);
                        newAngle = MathUtilities.Round(newAngle, 3);
                        // For example, 725.12345 wraps to 5.12345 and rounds to 5.123.
                        roundedAngle = newAngle;
                    }
                    else
                    {
                        // The flag makes the second leave raised while the message box takes focus
                        // return early.
                        mAvoidLeavingTwice = true;
                        ErrMsgReporter.ShowExcliamMsgBox(Resources.STR_ANGLE_OUTOFRANGE);
                        mAvoidLeavingTwice = false;
                    }
                }
                else
                {
                    mAvoidLeavingTwice = true;
                    ErrMsgReporter.ShowExcliamMsgBox(Resources.STR_INVALID_FORMAT);
                    mAvoidLeavingTwice = false;
                }
            }

            // After a rejected entry the previous valid text is restored, so invalid input never
            // stays in the box.
            string valueStr = mOldValue;
            if (roundedAngle.HasValue)
            {
                // ToString here uses the current culture, matching the parse above.
                valueStr = roundedAngle.ToString();
                mOldValue = valueStr;
            }

            if (!valueStr.EndsWith(Resources.STR_ANGLEDEGREE) )
                valueStr += Resources.STR_ANGLEDEGREE;
            EditValue = valueStr;

            base.OnEditorLeave(e);
            // Cleared so the next leave without typing takes the early path.
            mNewValue = string.Empty;
            if (AngleChanged != null)
            {
                // AngleChanged fires on every validated leave, even when the value did not change.
                AngleChanged(this, EventArgs.Empty);
            }
            ((Control)MaskBox).KeyPress -= MaskBox_KeyPress;
        }
        #endregion

        protected override void OnEditorEnter(EventArgs e)
        {
            string valueStr = EditValue as string;
            if (!string.IsNullOrEmpty(valueStr) && valueStr.EndsWith(Resources.STR_ANGLEDEGREE) )
            {
                valueStr = valueStr.Substring(0, valueStr.Length - Resources.STR_ANGLEDEGREE.Length);
            }
            // The suffix is removed for editing, and the stripped text becomes the baseline for
            // change detection.
            EditValue = valueStr;
            mOldValue = valueStr;

            base.OnEditorEnter(e);

            ((Control)MaskBox).KeyPress += MaskBox_KeyPress;
        }

        private void MaskBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only the first character of the culture's separator and sign strings is accepted.
            char numDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
            char negativeSign = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NegativeSign[0];
            char[] acceptedchars = { numDecimalSeparator, negativeSign };
            if (InputTextValidater.IsInvalidCharForNumber(e.KeyChar, acceptedchars))
            {
                e.Handled = true; 
            }
        }

        /// <summary>
        /// Triggered when the value in the editor is changing.
        /// </summary>
        /// <param name="e">
        /// A EventArgs object.
        /// </param>
        protected override void OnEditValueChanging(ChangingEventArgs e)
        {
            mNewValue = e.NewValue as string;
            base.OnEditValueChanging(e);
        }
        /// <summary>
        /// Triggered when the key is pressed.
        /// </summary>
        /// <param name="e">
        /// A KeyPressEventArgs to describe the event arguments.
        /// </param>
        protected override void OnEditorKeyPress(KeyPressEventArgs e)
        {
            char numDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
            char negativeSign = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NegativeSign[0];
            char[] acceptedchars = { numDecimalSeparator, negativeSign };
            if (!InputTextValidater.IsInvalidCharForNumber(e.KeyChar, acceptedchars))
            {
                base.OnEditorKeyPress(e);
            }
        }

        #region public methods
        /// <summary>
        /// Gets or sets the Angle angle.
        /// </summary>
        public double Angle
        {
            get
            {
                string angleString = EditValue as string;
                if (!string.IsNullOrEmpty(angleString) && angleString.EndsWith(Resources.STR_ANGLEDEGREE) )
                {
                    angleString = angleString.Substring(0, angleString.Length - Resources.STR_ANGLEDEGREE.Length);
                }
                double angle = 0.0;
                // TryParse uses the current culture; unparsable or empty text reads as 0.
                if (double.TryParse(angleString, out angle))
                {
                    return angle;
                }

                return 0;
            }
            set
            {
                string angleString = value.ToString(CultureInfo.CurrentCulture);
                if (!angleString.EndsWith(Resources.STR_ANGLEDEGREE) )
                    angleString += Resources.STR_ANGLEDEGREE;

                // Assigning only on a real change avoids re-raising change events for the same
                // text.
                if (EditValue as string != angleString) //prevent circular reference
                    EditValue = angleString;
            }
        }

        /// <summary>
        /// Sets the angle to unified angle.
        /// </summary>
        internal void UnifiedAngle()
        {
            EditValue = string.Empty;
        } 
        #endregion
    }
}
