// Stand-in for the third-party UI library (DevExpress.Utils): written from its callers in this
// repository, built on System.Windows.Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    /// <summary>A three-state boolean; Default lets the control decide.</summary>
    public enum DefaultBoolean
    {
        Default,
        True,
        False
    }

    /// <summary>How a value is formatted for display.</summary>
    public enum FormatType
    {
        None,
        Numeric
    }

    /// <summary>The kind of hints a tooltip controller shows.</summary>
    public enum ToolTipType
    {
        Default,
        SuperTip
    }

    /// <summary>A hint made of several parts.</summary>
    public class SuperToolTip
    {
    }

    /// <summary>Horizontal alignment of content.</summary>
    public enum HorzAlignment
    {
        Default,
        Center
    }

    /// <summary>A format type and format string applied to a value.</summary>
    public class FormatInfo
    {
        private FormatType mFormatType = FormatType.None;
        private string mFormatString = string.Empty;

        /// <summary>Gets or sets the kind of formatting.</summary>
        public FormatType FormatType { get { return mFormatType; } set { mFormatType = value; } }

        /// <summary>Gets or sets the format string, a composite ("{0:N2}") or plain ("N2") one.</summary>
        public string FormatString { get { return mFormatString; } set { mFormatString = value ?? string.Empty; } }

        /// <summary>Copies the settings of another format.</summary>
        public void Assign(FormatInfo info)
        {
            if (info == null) return;
            mFormatType = info.FormatType;
            mFormatString = info.FormatString;
        }

        /// <summary>Formats a value: composite strings through string.Format, plain ones through IFormattable.</summary>
        internal string GetDisplayText(object value)
        {
            if (value == null) return string.Empty;
            if (mFormatType == FormatType.None || mFormatString.Length == 0) return value.ToString();
            try
            {
                if (mFormatString.IndexOf('{') >= 0) return string.Format(mFormatString, value);
                IFormattable formattable = value as IFormattable;
                return formattable != null ? formattable.ToString(mFormatString, null) : value.ToString();
            }
            catch (FormatException)
            {
                return value.ToString();
            }
        }
    }

    /// <summary>Which appearance settings are in force.</summary>
    public class AppearanceOptions
    {
        /// <summary>Gets or sets whether BackColor is used.</summary>
        public bool UseBackColor { get; set; }
    }

    /// <summary>Font and colors of an element.</summary>
    public class AppearanceObject
    {
        private Font mFont;
        private Color mForeColor;
        private Color mBackColor;
        private AppearanceOptions mOptions = new AppearanceOptions();

        /// <summary>Creates an appearance with the given colors and the default font.</summary>
        internal AppearanceObject(Color foreColor, Color backColor)
        {
            mFont = System.Windows.Forms.Control.DefaultFont;
            mForeColor = foreColor;
            mBackColor = backColor;
        }

        /// <summary>Raised when a setting changes.</summary>
        internal event EventHandler Changed;

        /// <summary>Gets or sets the font.</summary>
        public Font Font { get { return mFont; } set { mFont = value ?? System.Windows.Forms.Control.DefaultFont; OnChanged(); } }

        /// <summary>Gets the height of the font.</summary>
        public int FontHeight { get { return mFont.Height; } }

        /// <summary>Gets or sets the text color.</summary>
        public Color ForeColor { get { return mForeColor; } set { mForeColor = value; OnChanged(); } }

        /// <summary>Gets or sets the background color.</summary>
        public Color BackColor { get { return mBackColor; } set { mBackColor = value; OnChanged(); } }

        /// <summary>Gets which settings are in force.</summary>
        public AppearanceOptions Options { get { return mOptions; } }

        /// <summary>Returns a brush of the background color, owned by the cache.</summary>
        public Brush GetBackBrush(GraphicsCache cache)
        {
            return cache.GetSolidBrush(mBackColor);
        }

        /// <summary>Returns a new single-line format, vertically centred, that the caller may change.</summary>
        public StringFormat GetStringFormat()
        {
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.LineAlignment = StringAlignment.Center;
            return format;
        }

        private void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>Shows hint windows with text at a screen location.</summary>
    public class ToolTipController : Component
    {
        private AppearanceObject mAppearance = new AppearanceObject(SystemColors.InfoText, SystemColors.Info);
        private DevExpress.Utils.Win.HintWindow mWindow;
        private System.Windows.Forms.ToolTip mToolTip;

        /// <summary>Creates a controller owned by the container.</summary>
        public ToolTipController(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        /// <summary>Gets the appearance of the hint window.</summary>
        public AppearanceObject Appearance { get { return mAppearance; } }

        /// <summary>Gets or sets the kind of hints shown.</summary>
        public ToolTipType ToolTipType { get; set; }

        /// <summary>Sets the hint of a control; null removes it.</summary>
        public void SetSuperTip(System.Windows.Forms.Control control, SuperToolTip tip)
        {
        }

        /// <summary>Sets the text shown when the pointer rests on the control.</summary>
        public void SetToolTip(System.Windows.Forms.Control control, string text)
        {
            if (mToolTip == null) mToolTip = new System.Windows.Forms.ToolTip();
            mToolTip.SetToolTip(control, text);
        }

        /// <summary>Shows the text at the screen location; the same hint shown twice stays as it is.</summary>
        public void ShowHint(string text, Point location)
        {
            if (string.IsNullOrEmpty(text))
            {
                HideHint();
                return;
            }
            if (mWindow == null || mWindow.IsDisposed) mWindow = new DevExpress.Utils.Win.HintWindow();
            mWindow.ShowHint(text, location, mAppearance);
        }

        /// <summary>Hides the hint window.</summary>
        public void HideHint()
        {
            if (mWindow != null && !mWindow.IsDisposed && mWindow.Visible) mWindow.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && mWindow != null)
            {
                mWindow.Dispose();
                mWindow = null;
            }
            if (disposing && mToolTip != null)
            {
                mToolTip.Dispose();
                mToolTip = null;
            }
            base.Dispose(disposing);
        }
    }
}
