using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>The sizes of the rows of a grid.</summary>
    public enum RowSize
    {
        /// <summary>Small rows.</summary>
        Small,
        /// <summary>Medium rows.</summary>
        Medium,
        /// <summary>Large rows.</summary>
        Large
    }

    /// <summary>The direction of a navigation button.</summary>
    public enum NavigationState
    {
        /// <summary>Back to the previous element.</summary>
        Prev,
        /// <summary>On to the next element.</summary>
        Next
    }

    /// <summary>Tells the user of errors and warnings.</summary>
    public static class ErrMsgReporter
    {
        private static bool mCanShowExcliamMsgBox = true;

        /// <summary>Whether a message may be shown now; while it may not, edits that would need one are given up.</summary>
        public static bool CanShowExcliamMsgBox
        {
            get { return mCanShowExcliamMsgBox; }
            set { mCanShowExcliamMsgBox = value; }
        }

        /// <summary>Shows the message with an exclamation icon and waits until the user closes it.</summary>
        public static void ShowExcliamMsgBox(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }

    /// <summary>The context menu of the program, drawn with the program's colours.</summary>
    public class TakeoffContextMenuStrip : ContextMenuStrip
    {
        /// <summary>Creates an empty menu.</summary>
        public TakeoffContextMenuStrip()
        {
            ShowImageMargin = true;
        }

        /// <summary>Adds an item, named after its text, that runs the handler when clicked.</summary>
        public ToolStripMenuItem AddMenuItem(string text, EventHandler onClick)
        {
            return AddMenuItem(Items, text, onClick);
        }

        /// <summary>Adds an item, named after its text, to the collection.</summary>
        public ToolStripMenuItem AddMenuItem(ToolStripItemCollection items, string text, EventHandler onClick)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, onClick, text);
            items.Add(item);
            return item;
        }

        /// <summary>Adds a separator.</summary>
        public void AddSeparator()
        {
            Items.Add(new ToolStripSeparator());
        }
    }

    /// <summary>A small tool strip with an options drop-down and, if wanted, a close button.</summary>
    public class TakeoffToolStrip : ToolStrip
    {
        private readonly ToolStripDropDownButton mOptionsButton = new ToolStripDropDownButton();
        private readonly ToolStripButton mCloseButton = new ToolStripButton("x");

        /// <summary>Creates the strip with its options button.</summary>
        public TakeoffToolStrip()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            RenderMode = ToolStripRenderMode.Professional;
            mOptionsButton.Text = "Options";
            mOptionsButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            mOptionsButton.Alignment = ToolStripItemAlignment.Right;
            mOptionsButton.DropDownOpening += (sender, e) => OnOptionsClicked(EventArgs.Empty);
            mCloseButton.Alignment = ToolStripItemAlignment.Right;
            mCloseButton.Click += (sender, e) =>
            {
                if (CloseClicked != null)
                {
                    CloseClicked(this, e);
                }
                else if (Parent != null)
                {
                    Parent.Hide();
                }
            };
            Items.Add(mCloseButton);
            Items.Add(mOptionsButton);
        }

        /// <summary>Raised when the options drop-down is about to open, so that its items can be filled.</summary>
        public event EventHandler OptionsClicked;

        /// <summary>Raised when the close button is clicked; without a handler the button hides the parent.</summary>
        public event EventHandler CloseClicked;

        /// <summary>Adds an item, named after its text, to the options drop-down.</summary>
        public ToolStripMenuItem AddMenuItem(string text, EventHandler onClick)
        {
            return AddMenuItem(Options, text, onClick);
        }

        /// <summary>Adds an item, named after its text, to the collection.</summary>
        public ToolStripMenuItem AddMenuItem(ToolStripItemCollection items, string text, EventHandler onClick)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, onClick, text);
            items.Add(item);
            return item;
        }

        /// <summary>Adds a separator to the options drop-down.</summary>
        public void AddSeparator()
        {
            Options.Add(new ToolStripSeparator());
        }

        /// <summary>The items of the options drop-down.</summary>
        [Browsable(false)]
        public ToolStripItemCollection Options
        {
            get { return mOptionsButton.DropDownItems; }
        }

        /// <summary>Whether the close button is shown.</summary>
        [DefaultValue(true)]
        public bool ShowCloseTool
        {
            get { return mCloseButton.Visible; }
            set { mCloseButton.Visible = value; }
        }

        /// <summary>Adds the item to the options drop-down.</summary>
        public void AddTakeoffMenuItem(ToolStripMenuItem item)
        {
            Options.Add(item);
        }

        /// <summary>Adds the item to the options drop-down; a click runs the handler.</summary>
        public void AddTakeoffMenuItem(ToolStripMenuItem item, EventHandler handler)
        {
            item.Click += handler;
            Options.Add(item);
        }

        /// <summary>Paints a transparent strip in the colour of its parent, which its renderer leaves unpainted.</summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Control parent = Parent;
            while (BackColor.A < 255 && parent != null && parent.BackColor.A < 255)
            {
                parent = parent.Parent;
            }
            if (BackColor.A < 255 && parent != null)
            {
                using (Brush brush = new SolidBrush(parent.BackColor))
                {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }
            }
        }

        /// <summary>Raises OptionsClicked.</summary>
        protected virtual void OnOptionsClicked(EventArgs e)
        {
            if (OptionsClicked != null)
            {
                OptionsClicked(this, e);
            }
        }
    }

    /// <summary>A small button with an arrow to the previous or the next element; grey when disabled.</summary>
    public class NavigationButton : Control
    {
        private NavigationState mState = NavigationState.Next;

        /// <summary>Creates a button to the next element.</summary>
        public NavigationButton()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        /// <summary>The direction of the arrow.</summary>
        [DefaultValue(NavigationState.Next)]
        public NavigationState State
        {
            get { return mState; }
            set
            {
                mState = value;
                Invalidate();
            }
        }

        /// <summary>Repaints in the enabled or disabled look.</summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        /// <summary>Draws the arrow.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int w = ClientSize.Width;
            int h = ClientSize.Height;
            Point[] arrow = mState == NavigationState.Prev
                ? new Point[] { new Point(w * 2 / 3, h / 4), new Point(w / 3, h / 2), new Point(w * 2 / 3, h * 3 / 4) }
                : new Point[] { new Point(w / 3, h / 4), new Point(w * 2 / 3, h / 2), new Point(w / 3, h * 3 / 4) };
            using (Brush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                e.Graphics.FillPolygon(brush, arrow);
            }
            using (Pen pen = new Pen(TakeoffUISettings.Colors.DefaultBorderColor))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, w - 1, h - 1);
            }
        }
    }

    /// <summary>
    /// A panel that paints itself double-buffered and is the base of the program's owner-drawn panels.
    /// </summary>
    public class BasePanel : Panel
    {
        /// <summary>Creates the panel.</summary>
        public BasePanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }
    }
}
