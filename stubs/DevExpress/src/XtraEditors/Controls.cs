// Stand-in for the third-party UI library (DevExpress.XtraEditors.Controls): written from its
// callers in this repository, built on System.Windows.Forms.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Border styles of editors and buttons.</summary>
    public enum BorderStyles
    {
        Default,
        NoBorder,
        UltraFlat,
        Office2003,
        Simple
    }

    /// <summary>What a tree list does with a value that failed its check.</summary>
    public enum ExceptionMode
    {
        /// <summary>Shows the error and keeps the editor open.</summary>
        DisplayError,
        /// <summary>Drops the value and closes the editor.</summary>
        Ignore
    }

    /// <summary>Whether the text of a drop-down editor can be typed.</summary>
    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    /// <summary>Which click opens a drop-down editor's list.</summary>
    public enum ShowDropDown
    {
        DoubleClick,
        SingleClick,
        Never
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

    /// <summary>Handles the check of an editor's value before it is written to its cell.</summary>
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    /// <summary>How a drop-down list was closed.</summary>
    public enum PopupCloseMode
    {
        Normal,
        Cancel
    }

    /// <summary>Data of a drop-down list that closed.</summary>
    public class ClosedEventArgs : EventArgs
    {
        internal ClosedEventArgs(PopupCloseMode closeMode)
        {
            CloseMode = closeMode;
        }

        /// <summary>Gets whether a value was picked (Normal) or not (Cancel).</summary>
        public PopupCloseMode CloseMode { get; private set; }
    }

    /// <summary>Handles a drop-down list that closed.</summary>
    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    /// <summary>The items of a drop-down list.</summary>
    public class ComboBoxItemCollection : List<object>
    {
    }

    /// <summary>The pictures an editor button can show.</summary>
    public enum ButtonPredefines
    {
        Combo = -5,
        Down
    }

    /// <summary>A button of an editor.</summary>
    public class EditorButton
    {
        /// <summary>Creates a button with the picture.</summary>
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        /// <summary>Gets the picture of the button.</summary>
        public ButtonPredefines Kind { get; private set; }
    }

    /// <summary>The buttons of an editor.</summary>
    public class EditorButtonCollection : List<EditorButton>
    {
    }

    /// <summary>Data of a value that failed its check: the error text and what is done with it.</summary>
    public class InvalidValueExceptionEventArgs : EventArgs
    {
        internal InvalidValueExceptionEventArgs(string errorText, object value)
        {
            ErrorText = errorText;
            Value = value;
        }

        /// <summary>Gets or sets the error text.</summary>
        public string ErrorText { get; set; }

        /// <summary>Gets the value.</summary>
        public object Value { get; private set; }

        /// <summary>Gets or sets what is done with the value.</summary>
        public ExceptionMode ExceptionMode { get; set; }
    }

    /// <summary>Handles an editor value about to change.</summary>
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
    /// <summary>Handles a value that failed its check.</summary>
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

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
