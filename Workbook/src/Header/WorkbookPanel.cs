using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Workbook.Header
{
    /// <summary>
    /// Panel that draws a one-pixel border on any chosen subset of its four sides.
    /// </summary>
    public class WorkbookPanel : Panel
    {
        #region border color

        Color mBorderColor = TakeoffUISettings.Colors.DefaultBorderColor;
        [DefaultValue(typeof(Color), "Black")]
        [Category("Border")]
        public Color BorderColor
        {
            get { return mBorderColor; }
            // Setting this or a side flag does not invalidate the panel; the change appears at the
            // next repaint.
            set 
            { 
                mBorderColor = value; 
            }
        }

        bool mBorderLeftDisplay = true;

        [Category("Border")]
        [DefaultValue(true)]
        public bool BorderLeft
        {
            get { return mBorderLeftDisplay; }
            set
            {
                mBorderLeftDisplay = value;
            }
        }
        bool mBorderTopDisplay = true;
        [DefaultValue(true)]
        [Category("Border")]
        public bool BorderTop
        {
            get { return mBorderTopDisplay; }
            set
            {
                mBorderTopDisplay = value;
            }
        }

        bool mBorderRightDisplay = true;
        [DefaultValue(true)]
        [Category("Border")]
        public bool BorderRight
        {
            get { return mBorderRightDisplay; }
            set
            {
                mBorderRightDisplay = value;
            }
        }
        bool mBorderBottomDisplay = true;
        [Category("Border")]
        [DefaultValue(true)]
        public bool BorderBottom
        {
            get { return mBorderBottomDisplay; }
            set
            {
                mBorderBottomDisplay = value;
            }
        }
        #endregion border color

        #region "Panel event override"

        protected override void OnPaint(PaintEventArgs e)
        {
            //The following code paints the control like it's border style is set to fixed single. 
            base.OnPaint(e);
            // Sides that are turned off are painted in BackColor, so they blend into the
            // background. The border is drawn around the client area, so a partial repaint
            // keeps the edges at the panel's sides.
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
            mBorderLeftDisplay ? mBorderColor : this.BackColor, 1, ButtonBorderStyle.Solid, //left
            mBorderTopDisplay ? mBorderColor : this.BackColor, 1, ButtonBorderStyle.Solid, //top
            mBorderRightDisplay ? mBorderColor : this.BackColor, 1, ButtonBorderStyle.Solid,//right
            mBorderBottomDisplay ? mBorderColor : this.BackColor, 1, ButtonBorderStyle.Solid);//bottom
        }
        #endregion "Pane event override"
    }

}
