using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.UI.Forms;

namespace Autodesk.Takeoff.UI.Controls
{
    /// <summary>
    /// A palette of the main window: a dock panel of the window's dock manager that shows one
    /// control. When the panel is removed from the dock manager (as the layout is reset), the
    /// palette keeps its control and leaves the window's list of palettes.
    /// </summary>
    internal class DockableControlPalette : IControlPalette
    {
        #region Fields
        private readonly TakeoffForm mTakeoffForm;
        private readonly DockManager mDockManager;
        private readonly DockPanel mPanel;
        private Control mContent;
        #endregion

        #region Events
        /// <summary>
        /// Raised when the palette is shown or hidden, also when the user closes it.
        /// </summary>
        public event EventHandler VisibleChanged;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the DockableControlPalette. A panel with the identifier
        /// that the window's saved layout restored is taken over; otherwise a panel of the size is
        /// docked on the left of the window.
        /// </summary>
        public DockableControlPalette(TakeoffForm takeoffForm, DockManager dockManager, Point location, Size size, Guid controlID)
        {
            mTakeoffForm = takeoffForm;
            mDockManager = dockManager;
            ControlID = controlID;
            mPanel = dockManager.Panels[controlID] ?? dockManager.AddPanel(controlID, DockingStyle.Left, size);
            mPanel.VisibilityChanged += Panel_VisibilityChanged;
            mPanel.ParentChanged += Panel_ParentChanged;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the identifier of the palette.
        /// </summary>
        public Guid ControlID { get; private set; }

        /// <summary>
        /// Gets or sets the caption of the palette.
        /// </summary>
        public string Title
        {
            get { return mPanel.Text; }
            set { mPanel.Text = value; }
        }

        /// <summary>
        /// Gets or sets whether the palette is shown.
        /// </summary>
        public bool Visible
        {
            get { return mPanel.Visibility == DockVisibility.Visible; }
            set { mPanel.Visibility = value ? DockVisibility.Visible : DockVisibility.Hidden; }
        }

        /// <summary>
        /// Gets or sets the side of the window the palette is docked to.
        /// </summary>
        public DockStyle Dock
        {
            get
            {
                switch (mPanel.Dock)
                {
                    case DockingStyle.Top: return DockStyle.Top;
                    case DockingStyle.Bottom: return DockStyle.Bottom;
                    case DockingStyle.Right: return DockStyle.Right;
                    default: return DockStyle.Left;
                }
            }
            set
            {
                switch (value)
                {
                    case DockStyle.Top: mPanel.Dock = DockingStyle.Top; break;
                    case DockStyle.Bottom: mPanel.Dock = DockingStyle.Bottom; break;
                    case DockStyle.Right: mPanel.Dock = DockingStyle.Right; break;
                    default: mPanel.Dock = DockingStyle.Left; break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the control the palette shows, filling it.
        /// </summary>
        public Control Content
        {
            get
            {
                return mContent;
            }
            set
            {
                if (mContent != null)
                {
                    mPanel.ControlContainer.Controls.Remove(mContent);
                }
                mContent = value;
                if (mContent != null)
                {
                    mContent.Dock = DockStyle.Fill;
                    mPanel.ControlContainer.Controls.Add(mContent);
                }
            }
        }
        #endregion

        #region Event Handlers
        private void Panel_VisibilityChanged(object sender, EventArgs e)
        {
            if (VisibleChanged != null)
            {
                VisibleChanged(this, EventArgs.Empty);
            }
        }

        private void Panel_ParentChanged(object sender, EventArgs e)
        {
            if (mPanel.Parent == null && mDockManager.Panels[ControlID] != mPanel)
            {
                if (mContent != null)
                {
                    mPanel.ControlContainer.Controls.Remove(mContent);
                }
                mTakeoffForm.RemoveControlPaletteFromList(this);
            }
        }
        #endregion
    }
}
