// Stand-in for the third-party UI library (DevExpress.XtraBars popup container): written from its
// callers in this repository, built on System.Windows.Forms.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// A panel of controls shown as the drop-down of a bar button; it stays hidden on the form
    /// until its button opens it.
    /// </summary>
    public class PopupControlContainer : Panel, ISupportInitialize
    {
        private ToolStripDropDown mDropDown;
        private BorderStyles mBorderStyle = BorderStyles.Default;

        /// <summary>Creates a container owned by the container of components.</summary>
        public PopupControlContainer(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
            Visible = false;
        }

        /// <summary>Gets or sets the bar manager of the container.</summary>
        public BarManager Manager { get; set; }

        /// <summary>Gets or sets the border.</summary>
        public new BorderStyles BorderStyle
        {
            get { return mBorderStyle; }
            set
            {
                mBorderStyle = value;
                base.BorderStyle = DevExpress.XtraEditors.Drawing.BorderPainter.GetBorderStyle(value);
            }
        }

        /// <summary>
        /// The drop-down that shows the container; the container moves into it (out of the form)
        /// when it first opens.
        /// </summary>
        internal ToolStripDropDown DropDown
        {
            get
            {
                if (mDropDown == null)
                {
                    mDropDown = new ToolStripDropDown();
                    mDropDown.Items.Add(new ToolStripLabel());
                    mDropDown.Opening += delegate
                    {
                        if (!(mDropDown.Items[0] is ToolStripControlHost))
                        {
                            Visible = true;
                            ToolStripControlHost host = new ToolStripControlHost(this);
                            host.AutoSize = false;
                            host.Size = Size;
                            mDropDown.Items.Clear();
                            mDropDown.Items.Add(host);
                        }
                    };
                }
                return mDropDown;
            }
        }

        /// <summary>Closes the drop-down.</summary>
        public void HidePopup()
        {
            if (mDropDown != null)
            {
                mDropDown.Close();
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
    }
}
