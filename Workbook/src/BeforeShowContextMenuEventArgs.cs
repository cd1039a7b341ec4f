using System.Windows.Forms;

namespace Autodesk.Takeoff.Workbook
{
    /// <summary>
    /// Defines the data for the BeforeDisplayContextMenu event.
    /// </summary>
    public class BeforeShowContextMenuEventArgs : System.EventArgs
    {
        #region Fields
        private ContextMenuStrip mContextMenuStrip;
        private SourceControl mSource;
        #endregion Fields

        /// <summary>
        /// Public constructor for the BeforeShowContextMenuEventArgs class.
        /// </summary>
        /// <param name="contextMenuStrip">ContextMenuStrip for WorkbookControl.</param>
        /// <param name="source">Calling control in EC Workbook.</param>
        public BeforeShowContextMenuEventArgs(ContextMenuStrip contextMenuStrip, SourceControl source)
        {
            // The menu is held by reference, so a handler that edits its items changes the menu
            // that is then shown.
            this.mContextMenuStrip = contextMenuStrip;
            this.mSource = source;
        }

        #region Properties

        /// <summary>
        /// Gets/ sets System.Windows.Forms.ContextMenuStrip for EC Workbook.  
        /// </summary>
        public ContextMenuStrip ContextMenuStrip
        {
            // Handlers may swap in a different menu, which callers then read back from this
            // property.
            get 
            {
                return mContextMenuStrip;
            }
            set
            {
                this.mContextMenuStrip = value;
            }
        }

        /// <summary>
        /// Gets the ECWorkbookSourceControl object that invoked Context Menu.  
        /// </summary>
        public SourceControl Source
        {
            // Source is fixed at construction and has no setter.
            get 
            {
                return mSource;
            }
        }

        #endregion Properties
    }
}
