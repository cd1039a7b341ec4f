// Stand-in for the third-party UI library (DevExpress.LookAndFeel): written from its callers in
// this repository, built on System.Windows.Forms.
using System;

namespace DevExpress.LookAndFeel
{
    /// <summary>Paint styles of the controls.</summary>
    public enum LookAndFeelStyle
    {
        UltraFlat,
        Style3D
    }

    /// <summary>The paint style a control uses; changes are reported to the control.</summary>
    public class UserLookAndFeel
    {
        private LookAndFeelStyle mStyle = LookAndFeelStyle.UltraFlat;
        private bool mUseDefaultLookAndFeel = true;

        /// <summary>Raised when the style changes.</summary>
        internal event EventHandler StyleChanged;

        /// <summary>Gets or sets the paint style.</summary>
        public LookAndFeelStyle Style { get { return mStyle; } set { mStyle = value; OnStyleChanged(); } }

        /// <summary>Gets or sets whether the system's theme is used.</summary>
        public bool UseWindowsXPTheme { get; set; }

        /// <summary>Gets or sets whether the application's default style is used instead of Style.</summary>
        public bool UseDefaultLookAndFeel { get { return mUseDefaultLookAndFeel; } set { mUseDefaultLookAndFeel = value; OnStyleChanged(); } }

        private void OnStyleChanged()
        {
            if (StyleChanged != null) StyleChanged(this, EventArgs.Empty);
        }
    }
}
