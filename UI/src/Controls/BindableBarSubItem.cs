using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Autodesk.Takeoff.UI.Controls
{
    /// <summary>
    /// Make barsubitem bindable
    /// </summary>
    internal class BindableBarSubItem : BarSubItem, IBindableComponent
    {
        /// <summary>
        /// Set data bindings
        /// </summary>
        public ControlBindingsCollection DataBindings
        {
            get
            {
                // Created lazily so the bindings collection exists only once a binding is added,
                // and the same instance is returned afterwards.
                if (dataBindings == null)
                {
                    dataBindings = new ControlBindingsCollection(this);
                }
                return dataBindings;
            }
        }

        /// <summary>
        /// Get the binding event
        /// </summary>
        public BindingContext BindingContext
        {
            get
            {
                // Without an assigned context a private one is created on first read, so bindings
                // work even when no parent form supplies one.
                if (bindingContext == null)
                {
                    bindingContext = new BindingContext();
                }
                return bindingContext;
            }
            set { bindingContext = value; }
        }

        #region Private Filed
        /// <summary>
        /// The datasource binded with this control
        /// </summary>
        ControlBindingsCollection dataBindings;

        /// <summary>
        /// Save binding event
        /// </summary>
        BindingContext bindingContext;
        #endregion
    }
}
