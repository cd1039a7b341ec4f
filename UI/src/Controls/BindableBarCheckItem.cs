/*
 * Lets a DevExpress bar check item take part in Windows Forms data binding by implementing
 * IBindableComponent, creating its BindingContext and ControlBindingsCollection lazily on first
 * read.
 */
using DevExpress.XtraBars;
using System.Windows.Forms;

namespace Autodesk.Takeoff.UI.Controls
{
    internal class BindableBarCheckItem : BarCheckItem, IBindableComponent
    {
        #region Fields
        private BindingContext bindingContext;
        private ControlBindingsCollection dataBindings; 
        #endregion
        #region Properties
        public BindingContext BindingContext
        {
            get
            {
                if (bindingContext == null)
                {
                    bindingContext = new BindingContext();
                }
                return bindingContext;
            }
            set
            {
                // Setting null here is allowed; the next get then creates a fresh context.
                bindingContext = value;
            }
        }

        public ControlBindingsCollection DataBindings
        {
            get
            {
                if (dataBindings == null)
                {
                    dataBindings = new ControlBindingsCollection(this);
                }
                return dataBindings;
            }
        } 
        #endregion
    }
}
