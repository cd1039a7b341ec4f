// Stand-in for the third-party UI library (DevExpress.XtraEditors.Controls): written from its
// callers in this repository, built on System.Windows.Forms.
using System;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Border styles of editors and buttons.</summary>
    public enum BorderStyles
    {
        Default,
        NoBorder,
        UltraFlat
    }

    /// <summary>Whether the text of a drop-down editor can be typed.</summary>
    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor
    }

    /// <summary>Which click opens a drop-down editor's list.</summary>
    public enum ShowDropDown
    {
        DoubleClick,
        SingleClick
    }

    /// <summary>Identifiers of the library's localizable texts.</summary>
    public enum StringId
    {
        TextEditMenuCut,
        TextEditMenuCopy,
        TextEditMenuPaste,
        TextEditMenuDelete,
        TextEditMenuSelectAll
    }

    /// <summary>Supplies the library's texts.</summary>
    public class Localizer
    {
        private static Localizer mActive = new Localizer();

        /// <summary>Gets the localizer in use.</summary>
        public static Localizer Active { get { return mActive; } }

        /// <summary>Returns the text of the identifier.</summary>
        public virtual string GetLocalizedString(StringId id)
        {
            switch (id)
            {
                case StringId.TextEditMenuCut: return "Cu&t";
                case StringId.TextEditMenuCopy: return "&Copy";
                case StringId.TextEditMenuPaste: return "&Paste";
                case StringId.TextEditMenuDelete: return "&Delete";
                default: return "Select &All";
            }
        }
    }

    /// <summary>Data of a drop-down closing: the chosen value and whether it is taken.</summary>
    public class CloseUpEventArgs : EventArgs
    {
        internal CloseUpEventArgs(object value, bool acceptValue)
        {
            Value = value;
            AcceptValue = acceptValue;
        }

        /// <summary>Gets or sets the chosen value.</summary>
        public object Value { get; set; }

        /// <summary>Gets or sets whether the value is taken.</summary>
        public bool AcceptValue { get; set; }
    }

    /// <summary>Handles a drop-down closing.</summary>
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

    /// <summary>Data of an editor value check.</summary>
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        private bool mValid = true;
        private string mErrorText = string.Empty;

        internal BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
        }

        /// <summary>Gets or sets the value checked.</summary>
        public object Value { get; set; }

        /// <summary>Gets or sets whether the value is valid.</summary>
        public bool Valid { get { return mValid; } set { mValid = value; } }

        /// <summary>Gets or sets the error text shown when it is not.</summary>
        public string ErrorText { get { return mErrorText; } set { mErrorText = value; } }
    }
}
