// Stand-in for the third-party UI library (DevExpress.XtraEditors.Repository): written from its
// callers in this repository, built on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of an editor, from which in-place editors are made. The events are raised by
    /// the editors that show it, with the editor as sender.
    /// </summary>
    public abstract class RepositoryItem : ISupportInitialize
    {
        private readonly AppearanceObject mAppearance = new AppearanceObject(SystemColors.WindowText, SystemColors.Window);

        /// <summary>Raised when an editor gets the focus.</summary>
        public event EventHandler Enter;

        /// <summary>Raised when an editor loses the focus.</summary>
        public event EventHandler Leave;

        /// <summary>Raised when the value of an editor changes.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>Raised when a character is typed in an editor; Handled refuses it.</summary>
        public event KeyPressEventHandler KeyPress;

        /// <summary>Raised when a key is pressed in an editor.</summary>
        public event KeyEventHandler KeyDown;

        /// <summary>Gets or sets the name of the item.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets whether the value cannot be changed in the editors.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Gets or sets the border of the editors.</summary>
        public BorderStyles BorderStyle { get; set; }

        /// <summary>Gets the appearance of the editors.</summary>
        public AppearanceObject Appearance
        {
            get { return mAppearance; }
        }

        private string mNullText = string.Empty;

        /// <summary>Creates an editor that these settings are applied to.</summary>
        public abstract BaseEdit CreateEditor();

        internal void RaiseEnter(BaseEdit editor, EventArgs e)
        {
            if (Enter != null) Enter(editor, e);
        }

        internal void RaiseLeave(BaseEdit editor, EventArgs e)
        {
            if (Leave != null) Leave(editor, e);
        }

        internal void RaiseEditValueChanged(BaseEdit editor)
        {
            if (EditValueChanged != null) EditValueChanged(editor, EventArgs.Empty);
        }

        internal void RaiseKeyPress(BaseEdit editor, KeyPressEventArgs e)
        {
            if (KeyPress != null) KeyPress(editor, e);
        }

        internal void RaiseKeyDown(BaseEdit editor, KeyEventArgs e)
        {
            if (KeyDown != null) KeyDown(editor, e);
        }

        /// <summary>Gets or sets the text shown for an empty value.</summary>
        public string NullText { get { return mNullText; } set { mNullText = value ?? string.Empty; } }

        /// <summary>Copies the settings of another item.</summary>
        public virtual void Assign(RepositoryItem item)
        {
            mNullText = item.NullText;
        }

        /// <summary>Starts setting the item up; nothing is held back.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends setting the item up.</summary>
        public void EndInit()
        {
        }
    }

    /// <summary>Mask settings of a text editor.</summary>
    public class MaskProperties
    {
        private bool mShowPlaceHolders = true;
        private bool mSaveLiteral = true;

        /// <summary>Gets or sets whether placeholders are shown for missing characters.</summary>
        public bool ShowPlaceHolders { get { return mShowPlaceHolders; } set { mShowPlaceHolders = value; } }

        /// <summary>Gets or sets whether literals are kept in the value.</summary>
        public bool SaveLiteral { get { return mSaveLiteral; } set { mSaveLiteral = value; } }

        internal void Assign(MaskProperties mask)
        {
            mShowPlaceHolders = mask.ShowPlaceHolders;
            mSaveLiteral = mask.SaveLiteral;
        }
    }

    /// <summary>Settings of a text editor: display and edit formats and mask.</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private FormatInfo mDisplayFormat = new FormatInfo();
        private FormatInfo mEditFormat = new FormatInfo();
        private MaskProperties mMask = new MaskProperties();

        /// <summary>Gets the format of the value shown when not editing.</summary>
        public FormatInfo DisplayFormat { get { return mDisplayFormat; } }

        /// <summary>Gets the format of the value while editing.</summary>
        public FormatInfo EditFormat { get { return mEditFormat; } }

        /// <summary>Gets the mask settings.</summary>
        public MaskProperties Mask { get { return mMask; } }

        /// <summary>Gets or sets whether the editor's height follows its font.</summary>
        public bool AutoHeight { get; set; }

        /// <summary>Creates a text editor.</summary>
        public override BaseEdit CreateEditor()
        {
            return new TextEdit();
        }

        /// <summary>Copies the formats and mask of another text item.</summary>
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemTextEdit source = item as RepositoryItemTextEdit;
            if (source != null)
            {
                mDisplayFormat.Assign(source.DisplayFormat);
                mEditFormat.Assign(source.EditFormat);
                mMask.Assign(source.Mask);
            }
        }
    }

    /// <summary>Settings of a drop-down list editor.</summary>
    public class RepositoryItemComboBox : RepositoryItemTextEdit
    {
        private ComboBoxItemCollection mItems = new ComboBoxItemCollection();
        private EditorButtonCollection mButtons = new EditorButtonCollection();
        private DefaultBoolean mAllowNullInput = DefaultBoolean.Default;
        private TextEditStyles mTextEditStyle = TextEditStyles.Standard;
        private ShowDropDown mShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.DoubleClick;

        /// <summary>Gets the items of the list.</summary>
        public ComboBoxItemCollection Items { get { return mItems; } }

        /// <summary>Gets the buttons of the editor.</summary>
        public EditorButtonCollection Buttons { get { return mButtons; } }

        /// <summary>Gets or sets whether typed text is completed from the list.</summary>
        public bool AutoComplete { get; set; }


        /// <summary>Gets or sets the border style of the editor's buttons.</summary>
        public BorderStyles ButtonsStyle { get; set; }

        /// <summary>Gets or sets how many items the list shows at once.</summary>
        public int DropDownRows { get; set; }

        /// <summary>Raised when the list of an editor made from these settings closed.</summary>
        public event ClosedEventHandler Closed;

        /// <summary>Gets or sets whether the value may be cleared (Ctrl+Delete).</summary>
        public DefaultBoolean AllowNullInput { get { return mAllowNullInput; } set { mAllowNullInput = value; } }

        /// <summary>Gets or sets whether the list is shown sorted.</summary>
        public bool Sorted { get; set; }

        /// <summary>Gets or sets whether text can be typed.</summary>
        public TextEditStyles TextEditStyle { get { return mTextEditStyle; } set { mTextEditStyle = value; } }

        /// <summary>Gets or sets whether the item under the mouse is highlighted.</summary>
        public bool HotTrackItems { get; set; }

        /// <summary>Gets or sets which click opens the list.</summary>
        public ShowDropDown ShowDropDown { get { return mShowDropDown; } set { mShowDropDown = value; } }

        /// <summary>Creates a drop-down list editor.</summary>
        public override BaseEdit CreateEditor()
        {
            return new ComboBoxEdit();
        }

        internal void RaiseClosed(ComboBoxEdit editor, PopupCloseMode mode)
        {
            if (Closed != null) Closed(editor, new ClosedEventArgs(mode));
        }

        /// <summary>Copies the items and list settings of another combo item.</summary>
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemComboBox source = item as RepositoryItemComboBox;
            if (source != null)
            {
                mItems.Clear();
                mItems.AddRange(source.Items);
                mAllowNullInput = source.AllowNullInput;
                Sorted = source.Sorted;
                mTextEditStyle = source.TextEditStyle;
                HotTrackItems = source.HotTrackItems;
                mShowDropDown = source.ShowDropDown;
                Closed = source.Closed;
            }
        }
    }
}
