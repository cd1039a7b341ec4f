using System.Windows.Forms;
using DevExpress.XtraBars;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.Controls
{
    /// <summary>
    /// The central area of the main window, inside the bars and palettes: it shows one of the
    /// controls put in it (the drawing viewer or the report viewer) at a time, the first one
    /// until another is made current.
    /// </summary>
    public class WorkingArea : Panel, IWorkingArea
    {
        #region Fields
        private Control mCurrentControl;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the controller of the look of the bars and palettes.
        /// </summary>
        public BarAndDockingController Controller { get; set; }

        /// <summary>
        /// Gets or sets the control shown; the others are hidden.
        /// </summary>
        public Control CurrentControl
        {
            get
            {
                return mCurrentControl;
            }
            set
            {
                mCurrentControl = value;
                foreach (Control control in Controls)
                {
                    control.Visible = control == value;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The first control put in the area is the one shown; later ones are hidden until made current.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (mCurrentControl == null)
            {
                CurrentControl = e.Control;
            }
            else
            {
                e.Control.Visible = false;
            }
        }
        #endregion
    }
}
