namespace Autodesk.Takeoff.UI.MenuState
{
    /// <summary>
    /// The state of a menu item: whether it is shown, enabled and checked, worked out anew each time it is
    /// asked for.
    /// </summary>
    public abstract class AMenuState
    {
        /// <summary>Whether the item is enabled.</summary>
        public bool Enable
        {
            get { return GetEnableState(); }
        }

        /// <summary>Whether the item is shown.</summary>
        public bool Visible
        {
            get { return GetVisibleState(); }
        }

        /// <summary>Whether the item is checked.</summary>
        public bool Checked
        {
            get { return GetCheckedState(); }
        }

        /// <summary>Works out whether the item is shown.</summary>
        protected abstract bool GetVisibleState();

        /// <summary>Works out whether the item is enabled.</summary>
        protected abstract bool GetEnableState();

        /// <summary>Works out whether the item is checked.</summary>
        protected abstract bool GetCheckedState();
    }
}
