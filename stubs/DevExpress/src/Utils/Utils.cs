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
        Center,
        Far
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

        /// <summary>Gets or sets whether TextOptions are used.</summary>
        public bool UseTextOptions { get; set; }

        /// <summary>Gets or sets whether ForeColor is used.</summary>
        public bool UseForeColor { get; set; }
    }

    /// <summary>How a text too long for its bounds is cut.</summary>
    public enum Trimming
    {
        Default,
        Character,
        EllipsisCharacter,
        EllipsisWord
    }

    /// <summary>Whether a text wraps onto more lines.</summary>
    public enum WordWrap
    {
        Default,
        Wrap,
        NoWrap
    }

    /// <summary>Where a hint is shown about the pointer.</summary>
    public enum ToolTipLocation
    {
        Default,
        RightBottom,
        BottomCenter
    }

    /// <summary>How a text is laid out.</summary>
    public class TextOptions
    {
        /// <summary>Gets or sets the horizontal alignment.</summary>
        public HorzAlignment HAlignment { get; set; }

        /// <summary>Gets or sets how a text too long is cut.</summary>
        public Trimming Trimming { get; set; }

        /// <summary>Gets or sets whether the text wraps.</summary>
        public WordWrap WordWrap { get; set; }

        internal StringFormat GetStringFormat()
        {
            StringFormat format = new StringFormat(WordWrap == WordWrap.NoWrap ? StringFormatFlags.NoWrap : 0);
            format.Trimming = Trimming == Trimming.EllipsisWord ? StringTrimming.EllipsisWord
                : (Trimming == Trimming.EllipsisCharacter ? StringTrimming.EllipsisCharacter : StringTrimming.Character);
            return format;
        }
    }

    /// <summary>Font and colors of an element.</summary>
    public class AppearanceObject
    {
        private Font mFont;
        private Color mForeColor;
        private Color mBackColor;
        private AppearanceOptions mOptions = new AppearanceOptions();
        private TextOptions mTextOptions = new TextOptions();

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

        /// <summary>Gets or sets the second background color, to which a gradient runs.</summary>
        public Color BackColor2 { get; set; }

        /// <summary>Gets or sets the direction of the background gradient.</summary>
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }

        /// <summary>Gets or sets the border color.</summary>
        public Color BorderColor { get; set; }

        /// <summary>Gets how the text is laid out.</summary>
        public TextOptions TextOptions { get { return mTextOptions; } }

        /// <summary>Returns a brush of the text color, owned by the cache.</summary>
        public Brush GetForeBrush(GraphicsCache cache)
        {
            return cache.GetSolidBrush(mForeColor);
        }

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

    /// <summary>What a tooltip shows for an object: the object and its text.</summary>
    public class ToolTipControlInfo
    {
        /// <summary>Gets or sets the object the tooltip is for; moving within it keeps the tooltip.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the text.</summary>
        public string Text { get; set; }
    }

    /// <summary>Data of GetActiveObjectInfo: the control and point under the mouse, and the tooltip to show there.</summary>
    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        internal ToolTipControllerGetActiveObjectInfoEventArgs(System.Windows.Forms.Control control, Point position)
        {
            SelectedControl = control;
            ControlMousePosition = position;
        }

        /// <summary>Gets the control under the mouse.</summary>
        public System.Windows.Forms.Control SelectedControl { get; private set; }

        /// <summary>Gets the mouse position in the control.</summary>
        public Point ControlMousePosition { get; private set; }

        /// <summary>Gets or sets the tooltip to show; null shows none.</summary>
        public ToolTipControlInfo Info { get; set; }
    }

    /// <summary>Data of a tooltip about to be shown: the control, the text and whether it is shown.</summary>
    public class ToolTipControllerShowEventArgs : EventArgs
    {
        internal ToolTipControllerShowEventArgs(System.Windows.Forms.Control control, string toolTip, Point position, AppearanceObject appearance)
        {
            SelectedControl = control;
            ToolTip = toolTip;
            Position = position;
            Appearance = appearance;
            Show = true;
        }

        /// <summary>Gets the control the tooltip is for.</summary>
        public System.Windows.Forms.Control SelectedControl { get; private set; }

        /// <summary>Gets or sets the text.</summary>
        public string ToolTip { get; set; }

        /// <summary>Gets or sets the screen position of the tooltip.</summary>
        public Point Position { get; set; }

        /// <summary>Gets the appearance of the tooltip.</summary>
        public AppearanceObject Appearance { get; private set; }

        internal ToolTipControllerShowEventArgs(string toolTip, string title, AppearanceObject appearance, AppearanceObject appearanceTitle)
        {
            ToolTip = toolTip;
            Title = title;
            Appearance = appearance;
            AppearanceTitle = appearanceTitle;
            Show = true;
        }

        /// <summary>Gets or sets whether the tooltip is shown.</summary>
        public bool Show { get; set; }

        /// <summary>Gets or sets the title.</summary>
        public string Title { get; set; }

        /// <summary>Gets the appearance of the title.</summary>
        public AppearanceObject AppearanceTitle { get; private set; }
    }

    /// <summary>Data of a tooltip's placement: the control, the object and the position.</summary>
    public class ToolTipControllerCalcSizeEventArgs : EventArgs
    {
        /// <summary>Creates the data of the tooltip about to be shown.</summary>
        public ToolTipControllerCalcSizeEventArgs(System.Windows.Forms.Control control, object obj, ToolTipControllerShowEventArgs showArgs)
        {
            SelectedControl = control;
            SelectedObject = obj;
            Position = showArgs.Position;
        }

        /// <summary>Gets the control the tooltip is for.</summary>
        public System.Windows.Forms.Control SelectedControl { get; private set; }

        /// <summary>Gets the object the tooltip is for.</summary>
        public object SelectedObject { get; private set; }

        internal ToolTipControllerCalcSizeEventArgs(Size size)
        {
            Size = size;
        }

        /// <summary>Gets or sets the screen position of the tooltip.</summary>
        public Point Position { get; set; }

        /// <summary>Gets or sets the size of the hint window.</summary>
        public Size Size { get; set; }
    }

    /// <summary>Data of the paint of a tooltip.</summary>
    public class ToolTipControllerCustomDrawEventArgs : EventArgs
    {
        internal ToolTipControllerCustomDrawEventArgs(GraphicsCache cache, ToolTipControllerShowEventArgs showInfo, Rectangle bounds)
        {
            Cache = cache;
            ShowInfo = showInfo;
            Bounds = bounds;
        }

        internal ToolTipControllerCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, ToolTipControllerShowEventArgs showInfo)
            : this(cache, showInfo, bounds)
        {
        }

        /// <summary>Gets the surface to paint on.</summary>
        public GraphicsCache Cache { get; private set; }

        /// <summary>Gets what the tooltip shows.</summary>
        public ToolTipControllerShowEventArgs ShowInfo { get; private set; }

        /// <summary>Gets the bounds of the tooltip's text.</summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>Gets or sets whether the handler painted the text, so the default paint is skipped.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>Handles GetActiveObjectInfo.</summary>
    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);
    /// <summary>Handles a tooltip about to be shown.</summary>
    public delegate void ToolTipControllerBeforeShowEventHandler(object sender, ToolTipControllerShowEventArgs e);
    /// <summary>Handles the placement of a tooltip.</summary>
    public delegate void ToolTipControllerCalcSizeEventHandler(object sender, ToolTipControllerCalcSizeEventArgs e);
    /// <summary>Handles the paint of a tooltip.</summary>
    public delegate void ToolTipControllerCustomDrawEventHandler(object sender, ToolTipControllerCustomDrawEventArgs e);

    /// <summary>Shows hint windows with text at a screen location.</summary>
    public class ToolTipController : Component
    {
        private AppearanceObject mAppearance = new AppearanceObject(SystemColors.InfoText, SystemColors.Info);
        private AppearanceObject mAppearanceTitle = new AppearanceObject(SystemColors.InfoText, SystemColors.Info);
        private DevExpress.Utils.Win.HintWindow mWindow;
        private System.Windows.Forms.ToolTip mControlToolTips;

        /// <summary>Creates a controller.</summary>
        public ToolTipController() : this(null)
        {
        }

        /// <summary>Creates a controller owned by the container.</summary>
        public ToolTipController(IContainer container)
        {
            if (container != null) container.Add(this);
            mAppearanceTitle.Font = new Font(mAppearanceTitle.Font, FontStyle.Bold);
        }

        /// <summary>Raised to find the tooltip of the object under the mouse in a control.</summary>
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
        /// <summary>Raised before a tooltip is shown; it can be refused.</summary>
        public event ToolTipControllerBeforeShowEventHandler BeforeShow;
        /// <summary>Raised to paint a tooltip's text.</summary>
        public event ToolTipControllerCustomDrawEventHandler CustomDraw;

        /// <summary>Gets or sets where the tooltip is shown relative to the mouse.</summary>
        public ToolTipLocation ToolTipLocation { get; set; }

        /// <summary>Gets or sets whether the tooltip has a beak toward the mouse.</summary>
        public bool ShowBeak { get; set; }

        /// <summary>Gets or sets whether the tooltip has rounded corners.</summary>
        public bool Rounded { get; set; }

        /// <summary>Gets the control whose tooltip is shown.</summary>
        public System.Windows.Forms.Control ActiveControl { get; private set; }

        /// <summary>Gets the object whose tooltip is shown.</summary>
        public object ActiveObject { get; private set; }

        /// <summary>
        /// Shows the tooltip of the object at the point of the control, as GetActiveObjectInfo finds it, below the
        /// mouse; the same object keeps its tooltip, and none hides it.
        /// </summary>
        public void ProcessMouseHover(System.Windows.Forms.Control control, Point point)
        {
            ToolTipControllerGetActiveObjectInfoEventArgs e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, point);
            if (GetActiveObjectInfo != null) GetActiveObjectInfo(this, e);
            if (e.Info == null || string.IsNullOrEmpty(e.Info.Text))
            {
                ActiveObject = null;
                HideHint();
                return;
            }
            if (Equals(e.Info.Object, ActiveObject) && mWindow != null && mWindow.Visible) return;
            ActiveControl = control;
            ActiveObject = e.Info.Object;
            Point screen = control.PointToScreen(point);
            ToolTipControllerShowEventArgs show = new ToolTipControllerShowEventArgs(control, e.Info.Text, new Point(screen.X, screen.Y + 20), mAppearance);
            if (BeforeShow != null) BeforeShow(this, show);
            if (show.Show) ShowHintCore(show);
        }

        /// <summary>Shows the tooltip as the data says.</summary>
        protected virtual void ShowHintCore(ToolTipControllerShowEventArgs eShow)
        {
            if (mWindow == null || mWindow.IsDisposed) mWindow = new DevExpress.Utils.Win.HintWindow();
            mWindow.ShowHint(eShow.ToolTip, eShow.Position, mAppearance, delegate(GraphicsCache cache, Rectangle bounds)
            {
                ToolTipControllerCustomDrawEventArgs draw = new ToolTipControllerCustomDrawEventArgs(cache, eShow, bounds);
                if (CustomDraw != null) CustomDraw(this, draw);
                return draw.Handled;
            });
        }

        /// <summary>Gets the appearance of the hint window.</summary>
        public AppearanceObject Appearance { get { return mAppearance; } }

        /// <summary>Gets or sets the kind of hints shown.</summary>
        public ToolTipType ToolTipType { get; set; }

        /// <summary>Sets the hint of a control; null removes it.</summary>
        public void SetSuperTip(System.Windows.Forms.Control control, SuperToolTip tip)
        {
        }

        /// <summary>Gets the appearance of the hint's title.</summary>
        public AppearanceObject AppearanceTitle { get { return mAppearanceTitle; } }

        /// <summary>Gets or sets how long a hint stays, in milliseconds.</summary>
        public int AutoPopDelay { get; set; }

        /// <summary>Shows the text under a bold title beside the pointer.</summary>
        public void ShowHint(string text, string title)
        {
            if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(title))
            {
                HideHint();
                return;
            }
            if (mWindow == null || mWindow.IsDisposed) mWindow = new DevExpress.Utils.Win.HintWindow();
            Point location = System.Windows.Forms.Cursor.Position;
            location.Offset(16, 16);
            mWindow.ShowHint(text, title, location, this);
        }

        /// <summary>Shows the text as the tooltip of the control when the pointer rests on it.</summary>
        public void SetToolTip(System.Windows.Forms.Control control, string text)
        {
            if (mControlToolTips == null) mControlToolTips = new System.Windows.Forms.ToolTip();
            mControlToolTips.SetToolTip(control, text);
        }

        /// <summary>Called to size a hint window; the size may be changed.</summary>
        protected virtual void OnCalcSize(ToolTipControllerCalcSizeEventArgs e)
        {
        }

        /// <summary>Called to paint a hint; when Handled is set, the hint's own painting is skipped.</summary>
        protected virtual void OnCustomDraw(ToolTipControllerCustomDrawEventArgs e)
        {
        }

        internal void CalcSize(ToolTipControllerCalcSizeEventArgs e)
        {
            OnCalcSize(e);
        }

        internal void DrawHint(ToolTipControllerCustomDrawEventArgs e)
        {
            OnCustomDraw(e);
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
            mWindow.ShowHint(text, location, mAppearance, null);
        }

        /// <summary>Hides the hint window.</summary>
        public void HideHint()
        {
            ActiveObject = null;
            if (mWindow != null && !mWindow.IsDisposed && mWindow.Visible) mWindow.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && mWindow != null)
            {
                mWindow.Dispose();
                mWindow = null;
            }
            if (disposing && mControlToolTips != null)
            {
                mControlToolTips.Dispose();
                mControlToolTips = null;
            }
            base.Dispose(disposing);
        }
    }
}
