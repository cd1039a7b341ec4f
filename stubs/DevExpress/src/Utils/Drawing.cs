// Stand-in for the third-party UI library (DevExpress.Utils.Drawing, .Paint, .Menu, .Win and
// .Skins): written from its callers in this repository, built on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Drawing
{
    /// <summary>State of a painted element; states combine as flags.</summary>
    [Flags]
    public enum ObjectState
    {
        Normal = 0,
        Hot = 1,
        Pressed = 2
    }

    /// <summary>Position of a header among its neighbours.</summary>
    public enum HeaderPositionKind
    {
        Center
    }

    /// <summary>A graphics surface with the brushes made for it, disposed together.</summary>
    public class GraphicsCache : IDisposable
    {
        private Dictionary<Color, SolidBrush> mBrushes = new Dictionary<Color, SolidBrush>();

        internal GraphicsCache(System.Drawing.Graphics graphics)
        {
            Graphics = graphics;
        }

        /// <summary>Gets the graphics.</summary>
        public System.Drawing.Graphics Graphics { get; private set; }

        /// <summary>Draws the text in the bounds.</summary>
        public void DrawString(string text, Font font, Brush brush, Rectangle bounds, StringFormat format)
        {
            // A line a little taller than its bounds is still drawn, clipped.
            using (StringFormat drawFormat = (StringFormat)format.Clone())
            {
                drawFormat.FormatFlags &= ~StringFormatFlags.LineLimit;
                Graphics.DrawString(text, font, brush, bounds, drawFormat);
            }
        }

        internal SolidBrush GetSolidBrush(Color color)
        {
            SolidBrush brush;
            if (!mBrushes.TryGetValue(color, out brush))
            {
                brush = new SolidBrush(color);
                mBrushes.Add(color, brush);
            }
            return brush;
        }

        /// <summary>Disposes the brushes.</summary>
        public void Dispose()
        {
            foreach (SolidBrush brush in mBrushes.Values) brush.Dispose();
            mBrushes.Clear();
        }
    }

    /// <summary>What a painter draws: bounds, state and surface.</summary>
    public class ObjectInfoArgs
    {
        /// <summary>Gets or sets the bounds.</summary>
        public Rectangle Bounds { get; set; }

        /// <summary>Gets or sets the state.</summary>
        public ObjectState State { get; set; }

        /// <summary>Gets or sets the surface.</summary>
        public GraphicsCache Cache { get; set; }
    }

    /// <summary>What a header painter draws.</summary>
    public class HeaderObjectInfoArgs : ObjectInfoArgs
    {
        /// <summary>Gets or sets the position among the neighbouring headers.</summary>
        public HeaderPositionKind HeaderPosition { get; set; }

        internal string Caption { get; set; }

        internal SortOrder SortOrder { get; set; }

        internal Rectangle SortShape { get; set; }

        internal AppearanceObject Appearance { get; set; }
    }

    /// <summary>Paints the background and border of a header in its state.</summary>
    public class ObjectPainter
    {
        /// <summary>Fills the bounds with the color of the state and frames them.</summary>
        public virtual void DrawObject(ObjectInfoArgs e)
        {
            if (e == null || e.Cache == null || e.Bounds.Width <= 0 || e.Bounds.Height <= 0) return;
            Color back = DevExpress.Skins.SkinColors.Header;
            if ((e.State & ObjectState.Pressed) != 0)
            {
                back = DevExpress.Skins.SkinColors.HeaderPressed;
            }
            else if ((e.State & ObjectState.Hot) != 0) back = DevExpress.Skins.SkinColors.HeaderHot;
            System.Drawing.Graphics g = e.Cache.Graphics;
            g.FillRectangle(e.Cache.GetSolidBrush(back), e.Bounds);
            using (Pen pen = new Pen(DevExpress.Skins.SkinColors.Border))
            {
                g.DrawRectangle(pen, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
            }
            HeaderObjectInfoArgs header = e as HeaderObjectInfoArgs;
            if (header == null || header.Caption == null) return;
            Rectangle text = Rectangle.Inflate(header.Bounds, -3, 0);
            Rectangle sortShape = header.SortShape;
            if (header.SortOrder != SortOrder.None)
            {
                text.Width -= sortShape.Width + 2;
                Point[] shape = header.SortOrder == SortOrder.Ascending
                    ? new Point[] { new Point(sortShape.Left, sortShape.Bottom - 2), new Point(sortShape.Right, sortShape.Bottom - 2), new Point(sortShape.Left + 5, sortShape.Top + 2) }
                    : new Point[] { new Point(sortShape.Left, sortShape.Top + 2), new Point(sortShape.Right, sortShape.Top + 2), new Point(sortShape.Left + 5, sortShape.Bottom - 2) };
                g.FillPolygon(SystemBrushes.ControlDark, shape);
            }
            TextRenderer.DrawText(g, header.Caption, header.Appearance.Font, text, header.Appearance.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
        }
    }
}

namespace DevExpress.Utils.Paint
{
    /// <summary>Drawing helpers.</summary>
    public class XPaint
    {
        private static XPaint mGraphics = new XPaint();

        /// <summary>Gets the painter in use.</summary>
        public static XPaint Graphics { get { return mGraphics; } }

        /// <summary>Draws a dotted focus frame just inside the rectangle.</summary>
        public virtual void DrawFocusRectangle(System.Drawing.Graphics g, Rectangle r, Color foreColor, Color backColor)
        {
            ControlPaint.DrawFocusRectangle(g, r, foreColor, backColor);
        }

        /// <summary>Draws a check box in the state given.</summary>
        public virtual void DrawCheckBox(System.Drawing.Graphics g, Rectangle r, ButtonState state)
        {
            ControlPaint.DrawCheckBox(g, r, state);
        }

        /// <summary>Fills a polygon.</summary>
        public virtual void FillPolygon(System.Drawing.Graphics g, Brush brush, Point[] points)
        {
            g.FillPolygon(brush, points);
        }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>An item of an editor's menu.</summary>
    public class DXMenuItem
    {
        private bool mEnabled = true;
        private EventHandler mClick;

        internal DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            mClick = click;
        }

        /// <summary>Gets or sets the caption.</summary>
        public string Caption { get; set; }

        /// <summary>Gets or sets whether the item can be chosen.</summary>
        public bool Enabled { get { return mEnabled; } set { mEnabled = value; } }

        internal void PerformClick()
        {
            if (mEnabled && mClick != null) mClick(this, EventArgs.Empty);
        }
    }

    /// <summary>A menu item holding other items.</summary>
    public class DXSubMenuItem : DXMenuItem
    {
        private List<DXMenuItem> mItems = new List<DXMenuItem>();

        internal DXSubMenuItem(string caption) : base(caption, null)
        {
        }

        /// <summary>Gets the items.</summary>
        public List<DXMenuItem> Items { get { return mItems; } }

        /// <summary>Shows the items as a context menu at a point of the control.</summary>
        internal void Show(Control control, Point location)
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            foreach (DXMenuItem item in mItems)
            {
                DXMenuItem menuItem = item;
                ToolStripMenuItem stripItem = new ToolStripMenuItem(item.Caption);
                stripItem.Enabled = item.Enabled;
                stripItem.Click += delegate { menuItem.PerformClick(); };
                strip.Items.Add(stripItem);
            }
            strip.Closed += delegate { control.BeginInvoke(new MethodInvoker(strip.Dispose)); };
            strip.Show(control, location);
        }
    }
}

namespace DevExpress.Utils.Win
{
    using DevExpress.Utils.Drawing;

    /// <summary>The borderless window a tooltip controller shows its hint in.</summary>
    internal class HintWindow : ToolStripDropDown
    {
        private string mText = string.Empty;
        private string mTitle = string.Empty;
        private ToolTipController mController;
        private Func<GraphicsCache, Rectangle, bool> mCustomDraw;

        public HintWindow()
        {
            // A drop-down shows on top without taking the focus from the control under the pointer; it is made
            // visible at its location, as Show would make it take the keys typed into that control.
            AutoClose = false;
            AutoSize = false;
            DropShadowEnabled = false;
            Padding = Padding.Empty;
        }

        /// <summary>
        /// Shows the text at the screen location, painted by the custom draw when it returns true; nothing happens
        /// when it is already shown there.
        /// </summary>
        public void ShowHint(string text, Point location, AppearanceObject appearance, Func<GraphicsCache, Rectangle, bool> customDraw)
        {
            if (Visible && text == mText && Location == location) return;
            mText = text;
            mController = null;
            mCustomDraw = customDraw;
            BackColor = appearance.BackColor;
            ForeColor = appearance.ForeColor;
            Font = appearance.Font;
            Size size = TextRenderer.MeasureText(text, Font);
            Size = new Size(size.Width + 8, size.Height + 6);
            Location = location;
            SetVisibleCore(true);
            Invalidate();
        }

        /// <summary>Shows the text under the title at the screen location, sized and painted through the controller.</summary>
        public void ShowHint(string text, string title, Point location, ToolTipController controller)
        {
            mController = controller;
            mText = text ?? string.Empty;
            mTitle = title ?? string.Empty;
            AppearanceObject appearance = controller.Appearance;
            BackColor = appearance.BackColor;
            ForeColor = appearance.ForeColor;
            Font = appearance.Font;
            Size textSize = TextRenderer.MeasureText(mText, Font);
            Size caption = mTitle.Length > 0 ? TextRenderer.MeasureText(mTitle, controller.AppearanceTitle.Font) : Size.Empty;
            ToolTipControllerCalcSizeEventArgs e = new ToolTipControllerCalcSizeEventArgs(new Size(Math.Max(textSize.Width, caption.Width) + 8, textSize.Height + caption.Height + 6));
            controller.CalcSize(e);
            Size = e.Size;
            Location = location;
            SetVisibleCore(true);
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
        }

        /// <summary>The pointer moved onto the hint: it steps aside, so that a click reaches the control under it.</summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Hide();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (mController == null)
            {
                using (GraphicsCache cache = new GraphicsCache(e.Graphics))
                {
                    if (mCustomDraw == null || !mCustomDraw(cache, new Rectangle(4, 3, Width - 8, Height - 6)))
                    {
                        TextRenderer.DrawText(e.Graphics, mText, Font, new Point(4, 3), ForeColor);
                    }
                }
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
                return;
            }
            AppearanceObject appearance = mController.Appearance;
            if (appearance.BackColor2 != Color.Empty && ClientSize.Width > 0 && ClientSize.Height > 0)
            {
                using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(ClientRectangle, appearance.BackColor, appearance.BackColor2, appearance.GradientMode))
                {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }
            }
            using (DevExpress.Utils.Drawing.GraphicsCache cache = new DevExpress.Utils.Drawing.GraphicsCache(e.Graphics))
            {
                ToolTipControllerCustomDrawEventArgs draw = new ToolTipControllerCustomDrawEventArgs(cache, ClientRectangle,
                    new ToolTipControllerShowEventArgs(mText, mTitle, appearance, mController.AppearanceTitle));
                mController.DrawHint(draw);
                if (!draw.Handled)
                {
                    int y = 3;
                    if (mTitle.Length > 0)
                    {
                        TextRenderer.DrawText(e.Graphics, mTitle, mController.AppearanceTitle.Font, new Point(4, y), mController.AppearanceTitle.ForeColor);
                        y += TextRenderer.MeasureText(mTitle, mController.AppearanceTitle.Font).Height;
                    }
                    TextRenderer.DrawText(e.Graphics, mText, Font, new Point(4, y), ForeColor);
                }
            }
            Color border = appearance.BorderColor != Color.Empty ? appearance.BorderColor : SystemColors.WindowFrame;
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, border, ButtonBorderStyle.Solid);
        }
    }
}

namespace DevExpress.Skins
{
    /// <summary>The colors the plain painters use.</summary>
    internal static class SkinColors
    {
        public static readonly Color Header = SystemColors.Control;
        public static readonly Color HeaderHot = ControlPaint.Light(SystemColors.Control);
        public static readonly Color HeaderPressed = SystemColors.ControlDark;
        public static readonly Color Border = SystemColors.ControlDark;
    }
}
