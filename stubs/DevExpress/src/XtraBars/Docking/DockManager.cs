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
    /// its controls, and a grip on its inner edge that resizes it.
    /// </summary>
    public class DockPanel : Panel
    {
        private readonly Label mCaption = new Label();
        private readonly Label mCloseButton = new Label();
        private readonly Panel mControlContainer = new Panel();
        private readonly Control mGrip = new Control();
        private const int MinSize = 40;
        private Point mDragStart;
        private Size mDragSize;
        private DockVisibility mVisibility = DockVisibility.Visible;
        private DockingStyle mDock = DockingStyle.Left;

        internal DockPanel(Guid id, DockingStyle dock, Size size)
        {
            ID = id;
            Size = size;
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
            mGrip.Size = new Size(4, 4);
            mGrip.MouseDown += Grip_MouseDown;
            mGrip.MouseMove += Grip_MouseMove;
            Controls.Add(mControlContainer);
            Controls.Add(mGrip);
            Controls.Add(mCaption);
            Dock = dock;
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
                switch (value)
                {
                    case DockingStyle.Top:
                        base.Dock = System.Windows.Forms.DockStyle.Top;
                        mGrip.Dock = System.Windows.Forms.DockStyle.Bottom;
                        mGrip.Cursor = Cursors.HSplit;
                        break;
                    case DockingStyle.Bottom:
                        base.Dock = System.Windows.Forms.DockStyle.Bottom;
                        mGrip.Dock = System.Windows.Forms.DockStyle.Top;
                        mGrip.Cursor = Cursors.HSplit;
                        break;
                    case DockingStyle.Right:
                        base.Dock = System.Windows.Forms.DockStyle.Right;
                        mGrip.Dock = System.Windows.Forms.DockStyle.Left;
                        mGrip.Cursor = Cursors.VSplit;
                        break;
                    default:
                        base.Dock = System.Windows.Forms.DockStyle.Left;
                        mGrip.Dock = System.Windows.Forms.DockStyle.Right;
                        mGrip.Cursor = Cursors.VSplit;
                        break;
                }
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
                if (VisibilityChanged != null)
                {
                    VisibilityChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Hides the panel, as its close button does.</summary>
        public void Close()
        {
            Visibility = DockVisibility.Hidden;
        }

        /// <summary>Shows the panel's caption as active or not.</summary>
        internal void SetActive(bool active)
        {
            mCaption.BackColor = active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption;
            mCaption.ForeColor = active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
        }

        private void Grip_MouseDown(object sender, MouseEventArgs e)
        {
            mDragStart = Control.MousePosition;
            mDragSize = Size;
        }

        private void Grip_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            Point now = Control.MousePosition;
            int dx = now.X - mDragStart.X;
            int dy = now.Y - mDragStart.Y;
            switch (mDock)
            {
                case DockingStyle.Right:
                    Width = Math.Max(MinSize, mDragSize.Width - dx);
                    break;
                case DockingStyle.Bottom:
                    Height = Math.Max(MinSize, mDragSize.Height - dy);
                    break;
                case DockingStyle.Top:
                    Height = Math.Max(MinSize, mDragSize.Height + dy);
                    break;
                default:
                    Width = Math.Max(MinSize, mDragSize.Width + dx);
                    break;
            }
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
    /// Docks its panels on the form, beside the controls named in TopZIndexControls (the bars),
    /// which stay outermost.
    /// </summary>
    public class DockManager : Component, ISupportInitialize
    {
        private readonly DockPanelCollection mPanels = new DockPanelCollection();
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

        /// <summary>Creates a panel docked on the side, with a new identifier.</summary>
        public DockPanel AddPanel(DockingStyle dock)
        {
            return AddPanel(Guid.NewGuid(), dock, new Size(250, 200));
        }

        /// <summary>Creates a panel with the identifier, docked on the side with the size.</summary>
        public DockPanel AddPanel(Guid id, DockingStyle dock, Size size)
        {
            DockPanel panel = new DockPanel(id, dock, size);
            mPanels.Add(panel);
            if (Form != null)
            {
                int index = Form.Controls.Count;
                foreach (Control control in Form.Controls)
                {
                    if (mTopZIndexControls.Contains(control.GetType().FullName))
                    {
                        index = Math.Min(index, Form.Controls.GetChildIndex(control));
                    }
                }
                Form.Controls.Add(panel);
                Form.Controls.SetChildIndex(panel, index);
            }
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
            if (panel.Parent != null)
            {
                panel.Parent.Controls.Remove(panel);
            }
            panel.Dispose();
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
                writer.WriteAttributeString("Width", panel.Width.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Height", panel.Height.ToString(CultureInfo.InvariantCulture));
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
                    panel.Dock = dock;
                    panel.Size = size;
                }
                panel.Text = element.GetAttribute("Text");
                panel.Visibility = (DockVisibility)Enum.Parse(typeof(DockVisibility), element.GetAttribute("Visibility"));
            }
        }
    }
}
