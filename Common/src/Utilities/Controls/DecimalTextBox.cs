using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// A text box for a decimal number: typed keys other than digits, the decimal separator, a minus sign and the
    /// extra symbols allowed are refused.
    /// </summary>
    public class DecimalTextBox : TextBox
    {
        /// <summary>Whether the decimal separator may be typed.</summary>
        public bool CanInputDoc { get; set; }
        /// <summary>Whether the box may be left empty.</summary>
        public bool CanShowEmpty { get; set; }
        /// <summary>Whether a minus sign may be typed.</summary>
        public bool CanShowNegative { get; set; }
        /// <summary>Whether the value is written in the current culture's number format.</summary>
        public bool CurrentFormat { get; set; }
        /// <summary>The most decimals the value keeps.</summary>
        public byte DecimalPartLength { get; set; }
        /// <summary>The value of an empty or unreadable box.</summary>
        public double DefaultValue { get; set; }
        /// <summary>The message shown for a value out of range.</summary>
        public string ErrorMsg { get; set; }
        /// <summary>More characters that may be typed.</summary>
        public string ExtraSymbol { get; set; }
        /// <summary>The largest value.</summary>
        public double MaxValue { get; set; }
        /// <summary>The smallest value.</summary>
        public double MinValue { get; set; }

        /// <summary>The number in the box, or DefaultValue when there is none.</summary>
        public double Value
        {
            get
            {
                double value;
                return double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : DefaultValue;
            }
            set
            {
                Text = Math.Round(value, Math.Min((int)DecimalPartLength, 15)).ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>Refuses the keys that cannot be part of the number.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            bool allowed = char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) ||
                (CanInputDoc && separator.IndexOf(e.KeyChar) >= 0) || (CanShowNegative && e.KeyChar == '-') ||
                (ExtraSymbol != null && ExtraSymbol.IndexOf(e.KeyChar) >= 0);
            e.Handled = !allowed;
            base.OnKeyPress(e);
        }
    }

    /// <summary>
    /// Shows the tooltips of disabled controls, which get no mouse events, when the mouse moves over them in their
    /// parent.
    /// </summary>
    public class TooltipOnDisabledControlFunctor : IFunctor<Control>
    {
        private readonly ToolTip mToolTip;
        private readonly Control mParent;
        private readonly List<Control> mControls = new List<Control>();
        private Control mShown;

        /// <summary>Creates the functor for the tooltip and the parent of the controls.</summary>
        public TooltipOnDisabledControlFunctor(ToolTip toolTip, Control parent)
        {
            mToolTip = toolTip;
            mParent = parent;
        }

        /// <summary>Shows the tooltip of the control also while it is disabled.</summary>
        public void ApplyTo(Control control)
        {
            if (mControls.Count == 0)
            {
                mParent.MouseMove += Parent_MouseMove;
                mParent.MouseLeave += Parent_MouseLeave;
            }
            mControls.Add(control);
        }

        /// <summary>Stops showing the tooltip of the control while it is disabled.</summary>
        public void ReleaseFrom(Control control)
        {
            mControls.Remove(control);
            if (mControls.Count == 0)
            {
                mParent.MouseMove -= Parent_MouseMove;
                mParent.MouseLeave -= Parent_MouseLeave;
            }
        }

        private void Parent_MouseMove(object sender, MouseEventArgs e)
        {
            Control control = mParent.GetChildAtPoint(e.Location);
            if (control != null && !control.Enabled && mControls.Contains(control))
            {
                if (control != mShown)
                {
                    mShown = control;
                    mToolTip.Show(mToolTip.GetToolTip(control), mParent, new Point(e.X, e.Y + Cursor.Current.Size.Height / 2));
                }
            }
            else
            {
                Parent_MouseLeave(sender, e);
            }
        }

        private void Parent_MouseLeave(object sender, EventArgs e)
        {
            if (mShown != null)
            {
                mToolTip.Hide(mParent);
                mShown = null;
            }
        }
    }
}
