/*
 * Lets a DevExpress bar button take part in Windows Forms data binding by implementing
 * IBindableComponent, with its binding context and bindings collection both created lazily on
 * first read.
 */
using DevExpress.XtraBars;
using System.Windows.Forms;

namespace Autodesk.Takeoff.UI.Controls
{
    class BindableBarButtonItem : BarButtonItem, IBindableComponent 
    {

        private BindingContext bindingContext;
        private ControlBindingsCollection dataBindings;

        public BindingContext BindingContext
        {
            get
            {
                {
                    // A context is created on first read so bindings work even if none was
                    // assigned; a value set later replaces it.
                    if (bindingContext == null)
                    {
                        bindingContext = new BindingContext();
                    }
                }
                return bindingContext;
            }
            set
            {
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

    }
}
