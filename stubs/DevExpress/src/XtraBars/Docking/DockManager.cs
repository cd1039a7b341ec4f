// Stand-in for the third-party UI library (DevExpress.XtraBars.Docking): written from its callers
// in this repository, built on System.Windows.Forms. A dock panel is a captioned panel docked on
// a side of the form, inside the bars and beside the form's other docked controls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>Whether a dock panel is shown.</summary>
    public enum DockVisibility
    {
        Visible,
        Hidden,
        AutoHide
    }

    /// <summary>The side a dock panel is docked to.</summary>
    public enum DockingStyle
    {
        Float,
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }

    /// <summary>
    /// A panel docked on a side of the form: a caption with a close button over the container of
    /// its controls. The panels of one side share it, one above the other (left and right) or side
    /// by side (top and bottom).
    /// </summary>
    public class DockPanel : Panel
    {
        private readonly Label mCaption = new Label();
        private readonly Label mCloseButton = new Label();
        private readonly Panel mControlContainer = new Panel();
        private DockVisibility mVisibility = DockVisibility.Visible;
        private DockingStyle mDock;
        private readonly DockManager mManager;

        internal DockPanel(DockManager manager, Guid id, DockingStyle dock, Size size)
        {
            mManager = manager;
            ID = id;
            DockedSize = size;
            mDock = dock;
            mControlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            mCaption.Dock = System.Windows.Forms.DockStyle.Top;
            mCaption.Height = 20;
            mCaption.TextAlign = ContentAlignment.MiddleLeft;
            mCaption.BackColor = SystemColors.InactiveCaption;
            mCaption.ForeColor = SystemColors.InactiveCaptionText;
            mCloseButton.Dock = System.Windows.Forms.DockStyle.Right;
            mCloseButton.Width = 18;
            mCloseButton.Text = "x";
            mCloseButton.TextAlign = ContentAlignment.MiddleCenter;
            mCloseButton.Click += delegate { Close(); };
            mCaption.Controls.Add(mCloseButton);
            Controls.Add(mControlContainer);
            Controls.Add(mCaption);
        }

        /// <summary>Raised when the panel is shown or hidden.</summary>
        public event EventHandler VisibilityChanged;

        /// <summary>Gets the identifier of the panel in a saved layout.</summary>
        public Guid ID { get; private set; }

        /// <summary>Gets or sets the caption.</summary>
        public override string Text
        {
            get { return mCaption.Text; }
            set { mCaption.Text = value; }
        }

        /// <summary>Gets the panel that holds the controls shown in the dock panel.</summary>
        public Panel ControlContainer
        {
            get { return mControlContainer; }
        }

        /// <summary>Gets or sets the side the panel is docked to.</summary>
        public new DockingStyle Dock
        {
            get { return mDock; }
            set
            {
                mDock = value;
                mManager.Place(this);
            }
        }

        /// <summary>Gets or sets whether the panel is shown.</summary>
        public DockVisibility Visibility
        {
            get { return mVisibility; }
            set
            {
                if (mVisibility == value)
                {
                    return;
                }
                mVisibility = value;
                Visible = value == DockVisibility.Visible;
                mManager.Place(this);
                if (VisibilityChanged != null)
                {
                    VisibilityChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>The size the panel asks of its side: the width on the left and right, the height at the top and bottom.</summary>
        internal Size DockedSize { get; set; }

        /// <summary>Hides the panel, as its close button does.</summary>
        public void Close()
        {
            Visibility = DockVisibility.Hidden;
        }

        /// <summary>Places the panel in its side.</summary>
        internal void SetDock(DockStyle dock)
        {
            base.Dock = dock;
        }

        /// <summary>Shows the panel's caption as active or not.</summary>
        internal void SetActive(bool active)
        {
            mCaption.BackColor = active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption;
            mCaption.ForeColor = active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
        }
    }

    /// <summary>
    /// The area on a side of the form that holds the panels docked there, shown while one of them
    /// is; a grip on its inner edge resizes it.
    /// </summary>
    internal class DockSide : Panel
    {
        private const int MinSize = 40;
        private readonly Control mGrip = new Control();
        private readonly List<DockPanel> mPanels = new List<DockPanel>();
        private bool mLayingOut;
        private Point mDragStart;
        private Size mDragSize;

        internal DockSide(DockingStyle side)
        {
            Side = side;
            bool vertical = side == DockingStyle.Left || side == DockingStyle.Right;
            Dock = side == DockingStyle.Left ? DockStyle.Left : side == DockingStyle.Right ? DockStyle.Right : side == DockingStyle.Top ? DockStyle.Top : DockStyle.Bottom;
            mGrip.Dock = side == DockingStyle.Left ? DockStyle.Right : side == DockingStyle.Right ? DockStyle.Left : side == DockingStyle.Top ? DockStyle.Bottom : DockStyle.Top;
            mGrip.Size = new Size(4, 4);
            mGrip.Cursor = vertical ? Cursors.VSplit : Cursors.HSplit;
            mGrip.MouseDown += delegate { mDragStart = Control.MousePosition; mDragSize = Size; };
            mGrip.MouseMove += Grip_MouseMove;
            Controls.Add(mGrip);
            Visible = false;
        }

        internal DockingStyle Side { get; private set; }

        /// <summary>The panels of the side, in the order they came.</summary>
        internal List<DockPanel> Panels
        {
            get { return mPanels; }
        }

        /// <summary>Stacks the visible panels, the first at the top (or left), and takes the size the widest (or highest) asks.</summary>
        internal void LayoutPanels()
        {
            bool vertical = Side == DockingStyle.Left || Side == DockingStyle.Right;
            List<DockPanel> shown = mPanels.FindAll(delegate(DockPanel panel) { return panel.Visibility == DockVisibility.Visible; });
            Visible = shown.Count > 0;
            if (shown.Count == 0)
            {
                return;
            }
            mLayingOut = true;
            SuspendLayout();
            int extent = 0;
            foreach (DockPanel panel in shown)
            {
                extent = Math.Max(extent, vertical ? panel.DockedSize.Width : panel.DockedSize.Height);
            }
            if (vertical)
            {
                Width = extent;
            }
            else
            {
                Height = extent;
            }
            int share = (vertical ? ClientSize.Height : ClientSize.Width) / shown.Count;
            for (int i = 0; i < shown.Count; i++)
            {
                DockPanel panel = shown[i];
                Controls.SetChildIndex(panel, shown.Count - 1 - i);
                if (i == shown.Count - 1)
                {
                    panel.SetDock(DockStyle.Fill);
                }
                else if (vertical)
                {
                    panel.SetDock(DockStyle.Top);
                    panel.Height = share;
                }
                else
                {
                    panel.SetDock(DockStyle.Left);
                    panel.Width = share;
                }
            }
            Controls.SetChildIndex(mGrip, Controls.Count - 1);
            ResumeLayout(true);
            mLayingOut = false;
        }

        /// <summary>The panels share the new length of the side.</summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!mLayingOut && Visible)
            {
                LayoutPanels();
            }
        }

        private void Grip_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            Point now = Control.MousePosition;
            int width = Side == DockingStyle.Right ? mDragSize.Width - (now.X - mDragStart.X) : mDragSize.Width + (now.X - mDragStart.X);
            int height = Side == DockingStyle.Bottom ? mDragSize.Height - (now.Y - mDragStart.Y) : mDragSize.Height + (now.Y - mDragStart.Y);
            foreach (DockPanel panel in mPanels)
            {
                panel.DockedSize = new Size(Math.Max(MinSize, width), Math.Max(MinSize, height));
            }
            LayoutPanels();
        }
    }

    /// <summary>The panels of a dock manager, by position or by identifier.</summary>
    public class DockPanelCollection : IEnumerable<DockPanel>
    {
        private readonly List<DockPanel> mPanels = new List<DockPanel>();

        /// <summary>Gets the number of panels.</summary>
        public int Count
        {
            get { return mPanels.Count; }
        }

        /// <summary>Gets the panel at the position.</summary>
        public DockPanel this[int index]
        {
            get { return mPanels[index]; }
        }

        /// <summary>Gets the panel with the identifier; null when there is none.</summary>
        public DockPanel this[Guid id]
        {
            get { return mPanels.Find(delegate(DockPanel panel) { return panel.ID == id; }); }
        }

        internal void Add(DockPanel panel)
        {
            mPanels.Add(panel);
        }

        internal void Remove(DockPanel panel)
        {
            mPanels.Remove(panel);
        }

        /// <summary>Enumerates the panels.</summary>
        public IEnumerator<DockPanel> GetEnumerator()
        {
            return mPanels.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Docks its panels on the sides of the form, inside the controls named in TopZIndexControls
    /// (the bars), which stay outermost: the bottom side spans the form, the left and right sides
    /// take the height above it.
    /// </summary>
    public class DockManager : Component, ISupportInitialize
    {
        private static readonly DockingStyle[] mSideOrder = { DockingStyle.Bottom, DockingStyle.Left, DockingStyle.Right, DockingStyle.Top };
        private readonly DockPanelCollection mPanels = new DockPanelCollection();
        private readonly Dictionary<DockingStyle, DockSide> mSides = new Dictionary<DockingStyle, DockSide>();
        private readonly StringCollection mTopZIndexControls = new StringCollection();
        private DockPanel mActivePanel;

        /// <summary>Creates a manager owned by the container.</summary>
        public DockManager(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>Gets or sets the controller of the look.</summary>
        public BarAndDockingController Controller { get; set; }

        /// <summary>Gets or sets the form the panels are docked on.</summary>
        public ContainerControl Form { get; set; }

        /// <summary>Gets the type names of the controls that stay outside the panels.</summary>
        public StringCollection TopZIndexControls
        {
            get { return mTopZIndexControls; }
        }

        /// <summary>Gets the panels.</summary>
        public DockPanelCollection Panels
        {
            get { return mPanels; }
        }

        /// <summary>Gets or sets the active panel; its caption is highlighted.</summary>
        public DockPanel ActivePanel
        {
            get { return mActivePanel; }
            set
            {
                if (mActivePanel != null && !mActivePanel.IsDisposed)
                {
                    mActivePanel.SetActive(false);
                }
                mActivePanel = value;
                if (mActivePanel != null)
                {
                    mActivePanel.SetActive(true);
                }
            }
        }

        /// <summary>Creates a panel with the identifier, docked on the side with the size.</summary>
        public DockPanel AddPanel(Guid id, DockingStyle dock, Size size)
        {
            DockPanel panel = new DockPanel(this, id, dock, size);
            mPanels.Add(panel);
            Place(panel);
            return panel;
        }

        /// <summary>Removes the panel from the form and disposes it.</summary>
        public void RemovePanel(DockPanel panel)
        {
            mPanels.Remove(panel);
            if (mActivePanel == panel)
            {
                mActivePanel = null;
            }
            DockSide side = panel.Parent as DockSide;
            if (side != null)
            {
                side.Panels.Remove(panel);
                side.Controls.Remove(panel);
                side.LayoutPanels();
            }
            panel.Dispose();
        }

        /// <summary>Puts the panel in the side it is docked to, and lays that side out.</summary>
        internal void Place(DockPanel panel)
        {
            if (Form == null)
            {
                return;
            }
            if (mSides.Count == 0)
            {
                int index = Form.Controls.Count;
                foreach (Control control in Form.Controls)
                {
                    if (mTopZIndexControls.Contains(control.GetType().FullName))
                    {
                        index = Math.Min(index, Form.Controls.GetChildIndex(control));
                    }
                }
                foreach (DockingStyle style in mSideOrder)
                {
                    DockSide side = new DockSide(style);
                    mSides.Add(style, side);
                    Form.Controls.Add(side);
                    Form.Controls.SetChildIndex(side, index);
                }
            }
            DockSide target = mSides[mSides.ContainsKey(panel.Dock) ? panel.Dock : DockingStyle.Left];
            DockSide current = panel.Parent as DockSide;
            if (current != target)
            {
                if (current != null)
                {
                    current.Panels.Remove(panel);
                    current.Controls.Remove(panel);
                    current.LayoutPanels();
                }
                target.Panels.Add(panel);
                target.Controls.Add(panel);
            }
            target.LayoutPanels();
        }

        /// <summary>Removes all panels.</summary>
        public void Clear()
        {
            foreach (DockPanel panel in new List<DockPanel>(mPanels))
            {
                RemovePanel(panel);
            }
        }

        /// <summary>Starts initialization.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends initialization.</summary>
        public void EndInit()
        {
        }

        /// <summary>Writes each panel: identifier, caption, side, size and visibility.</summary>
        internal void SaveLayout(XmlWriter writer)
        {
            foreach (DockPanel panel in mPanels)
            {
                writer.WriteStartElement("DockPanel");
                writer.WriteAttributeString("ID", panel.ID.ToString());
                writer.WriteAttributeString("Text", panel.Text);
                writer.WriteAttributeString("Dock", panel.Dock.ToString());
                writer.WriteAttributeString("Width", panel.DockedSize.Width.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Height", panel.DockedSize.Height.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Visibility", panel.Visibility.ToString());
                writer.WriteEndElement();
            }
        }

        /// <summary>Applies the saved panels, creating those that are missing, in their saved order.</summary>
        internal void RestoreLayout(XmlElement layout)
        {
            foreach (XmlElement element in layout.SelectNodes("DockPanel"))
            {
                Guid id = new Guid(element.GetAttribute("ID"));
                DockingStyle dock = (DockingStyle)Enum.Parse(typeof(DockingStyle), element.GetAttribute("Dock"));
                Size size = new Size(int.Parse(element.GetAttribute("Width"), CultureInfo.InvariantCulture), int.Parse(element.GetAttribute("Height"), CultureInfo.InvariantCulture));
                DockPanel panel = mPanels[id];
                if (panel == null)
                {
                    panel = AddPanel(id, dock, size);
                }
                else
                {
                    panel.DockedSize = size;
                    panel.Dock = dock;
                }
                panel.Text = element.GetAttribute("Text");
                panel.Visibility = (DockVisibility)Enum.Parse(typeof(DockVisibility), element.GetAttribute("Visibility"));
            }
        }
    }
}
