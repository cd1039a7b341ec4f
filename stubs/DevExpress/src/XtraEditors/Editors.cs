// Stand-in for the third-party UI library (DevExpress.XtraEditors and its .ViewInfo and .Drawing
// helpers): written from its callers in this repository, built on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Base of the editors: a text box that edits a value. EditValue and the text follow each
    /// other, and EditValueChanged is raised whenever the value changes. The editor raises the
    /// events of its repository item with itself as sender.
    /// </summary>
    public class BaseEdit : TextBox
    {
        private object mEditValue;
        private bool mSettingText;
        private BorderStyles mBorderStyle = BorderStyles.Default;

        internal BaseEdit(RepositoryItem properties)
        {
            Properties = properties;
        }

        /// <summary>Raised when the value changes, by typing or by code.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>Raised when typing is about to change the value; a cancel puts the old text back.</summary>
        public event ChangingEventHandler EditValueChanging;

        /// <summary>Gets or sets the border style.</summary>
        public new BorderStyles BorderStyle
        {
            get { return mBorderStyle; }
            set
            {
                mBorderStyle = value;
                base.BorderStyle = BorderPainter.GetBorderStyle(value);
            }
        }

        internal RepositoryItem Properties { get; set; }

        /// <summary>Whether the value was last changed by typing and is not yet taken by the editor's owner.</summary>
        internal bool Typing { get; set; }

        /// <summary>Gets or sets the edited value; the text shows it in the edit format.</summary>
        public object EditValue
        {
            get { return mEditValue; }
            set
            {
                if (object.Equals(mEditValue, value)) return;
                ChangingEventArgs changing = new ChangingEventArgs(mEditValue, value);
                OnEditValueChanging(changing);
                if (changing.Cancel) return;
                OldEditValue = mEditValue;
                mEditValue = value;
                ShowValue();
                OnEditValueChanged();
            }
        }

        /// <summary>Gets the value the editor had before its last change.</summary>
        public object OldEditValue { get; private set; }

        /// <summary>Gets or sets whether the editor shows tooltips.</summary>
        public bool ShowToolTips { get; set; }

        /// <summary>Feeds a key press to the editor as if it was typed.</summary>
        public virtual void SendKey(KeyPressEventArgs e)
        {
            OnKeyPress(e);
            if (e.Handled || ReadOnly) return;
            if (e.KeyChar == '\b')
            {
                if (SelectionLength == 0 && SelectionStart > 0) Select(SelectionStart - 1, 1);
                SelectedText = string.Empty;
            }
            else if (!char.IsControl(e.KeyChar)) SelectedText = e.KeyChar.ToString();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled) Properties.RaiseKeyPress(this, e);
            if (!e.Handled) OnEditorKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            Properties.RaiseKeyDown(this, e);
            base.OnKeyDown(e);
        }

        /// <summary>Checks a typed key; setting Handled refuses it.</summary>
        protected virtual void OnEditorKeyPress(KeyPressEventArgs e)
        {
        }

        /// <summary>Called before the value changes; raises EditValueChanging. Setting Cancel keeps the old value.</summary>
        protected virtual void OnEditValueChanging(ChangingEventArgs e)
        {
            if (EditValueChanging != null) EditValueChanging(this, e);
        }

        protected override void OnEnter(EventArgs e)
        {
            OnEditorEnter(e);
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            OnEditorLeave(e);
            base.OnLeave(e);
        }

        /// <summary>Called when the editor gets the focus; raises the repository item's Enter.</summary>
        protected virtual void OnEditorEnter(EventArgs e)
        {
            Properties.RaiseEnter(this, e);
        }

        /// <summary>Called when the editor loses the focus; raises the repository item's Leave.</summary>
        protected virtual void OnEditorLeave(EventArgs e)
        {
            Properties.RaiseLeave(this, e);
        }

        /// <summary>Takes the typed text as the value, then raises TextChanged, whose handlers read the new value.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            if (!mSettingText)
            {
                ChangingEventArgs changing = new ChangingEventArgs(mEditValue, Text);
                OnEditValueChanging(changing);
                if (changing.Cancel)
                {
                    ShowValue();
                    return;
                }
                OldEditValue = mEditValue;
                mEditValue = Text;
                Typing = true;
                OnEditValueChanged();
            }
            base.OnTextChanged(e);
        }

        /// <summary>Opens the editor's list when it has one (a bar shows a button for it).</summary>
        internal virtual void ShowPopupList()
        {
        }

        /// <summary>Whether the editor has a list to open.</summary>
        internal virtual bool HasPopupList
        {
            get { return false; }
        }

        /// <summary>The text shown for the value.</summary>
        internal virtual string GetValueText(object value)
        {
            return EditorViewInfo.GetEditText(Properties, value);
        }

        /// <summary>Shows the value as the text.</summary>
        private void ShowValue()
        {
            mSettingText = true;
            try
            {
                Text = GetValueText(mEditValue);
            }
            finally
            {
                mSettingText = false;
            }
        }

        /// <summary>Raises EditValueChanged and the repository item's EditValueChanged.</summary>
        protected virtual void OnEditValueChanged()
        {
            if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }
    }

    /// <summary>A text editor with its own context menu of edit commands.</summary>
    public class TextEdit : BaseEdit
    {
        private const int WM_CONTEXTMENU = 0x007B;
        private DXSubMenuItem mMenu;

        /// <summary>Creates a text editor.</summary>
        public TextEdit() : this(new RepositoryItemTextEdit())
        {
        }

        internal TextEdit(RepositoryItemTextEdit properties) : base(properties)
        {
        }

        /// <summary>Gets the settings of the editor.</summary>
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }

        /// <summary>Gets the text box that is typed in.</summary>
        public TextBox MaskBox { get { return this; } }

        /// <summary>Gets the context menu, built when it is about to be shown.</summary>
        protected DXSubMenuItem Menu { get { return mMenu; } }

        /// <summary>Enables the menu items that can act on the current text and selection.</summary>
        protected virtual void UpdateMenu()
        {
            bool hasSelection = SelectionLength > 0;
            mMenu.Items[0].Enabled = hasSelection && !ReadOnly;
            mMenu.Items[1].Enabled = hasSelection;
            mMenu.Items[2].Enabled = !ReadOnly && Clipboard.ContainsText();
            mMenu.Items[3].Enabled = hasSelection && !ReadOnly;
            mMenu.Items[4].Enabled = TextLength > 0 && SelectionLength < TextLength;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CONTEXTMENU && ContextMenuStrip != null)
            {
                // Mono's text box would show its own menu in place of the strip given to the editor.
                ContextMenuStrip.Show(this, PointToClient(Control.MousePosition));
                return;
            }
            if (m.Msg == WM_CONTEXTMENU && ContextMenuStrip == null)
            {
                mMenu = new DXSubMenuItem(string.Empty);
                Localizer localizer = Localizer.Active;
                mMenu.Items.Add(new DXMenuItem(localizer.GetLocalizedString(StringId.TextEditMenuCut), delegate { Cut(); }));
                mMenu.Items.Add(new DXMenuItem(localizer.GetLocalizedString(StringId.TextEditMenuCopy), delegate { Copy(); }));
                mMenu.Items.Add(new DXMenuItem(localizer.GetLocalizedString(StringId.TextEditMenuPaste), delegate { Paste(); }));
                mMenu.Items.Add(new DXMenuItem(localizer.GetLocalizedString(StringId.TextEditMenuDelete), delegate { SelectedText = string.Empty; }));
                mMenu.Items.Add(new DXMenuItem(localizer.GetLocalizedString(StringId.TextEditMenuSelectAll), delegate { SelectAll(); }));
                UpdateMenu();
                mMenu.Show(this, PointToClient(Control.MousePosition));
                return;
            }
            base.WndProc(ref m);
        }
    }

    /// <summary>A text editor whose value is chosen from a drop-down list.</summary>
    public class ComboBoxEdit : TextEdit
    {
        private ToolStripDropDown mPopup;
        private bool mChosen;
        private object mChosenValue;

        /// <summary>Creates a drop-down list editor.</summary>
        public ComboBoxEdit() : base(new RepositoryItemComboBox())
        {
        }

        /// <summary>Raised when the list closes; the value is taken when AcceptValue stays true.</summary>
        public event CloseUpEventHandler CloseUp;

        /// <summary>Gets the settings of the editor.</summary>
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }

        /// <summary>Gets or sets the place of the value among the items; -1 when it is none of them.</summary>
        public int SelectedIndex
        {
            get { return Properties.Items.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
        }

        /// <summary>Gets or sets the item that is the value, or null.</summary>
        public object SelectedItem
        {
            get { return SelectedIndex >= 0 ? EditValue : null; }
            set { SelectedIndex = Properties.Items.IndexOf(value); }
        }

        /// <summary>Opens the list of items under the editor.</summary>
        public void ShowPopup()
        {
            if (mPopup != null) return;
            List<object> items = new List<object>(Properties.Items);
            if (Properties.Sorted)
            {
                items.Sort(delegate(object x, object y) { return string.Compare(Convert.ToString(x), Convert.ToString(y), StringComparison.CurrentCulture); });
            }
            mPopup = new ToolStripDropDownMenu();
            mChosen = false;
            foreach (object item in items)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(Convert.ToString(item));
                menuItem.Checked = object.Equals(item, EditValue);
                menuItem.Tag = item;
                mPopup.Items.Add(menuItem);
            }
            // The list closes before the clicked item raises Click, so the choice is taken when the item is clicked.
            mPopup.ItemClicked += delegate(object sender, ToolStripItemClickedEventArgs e) { mChosen = true; mChosenValue = e.ClickedItem.Tag; };
            mPopup.Closed += new ToolStripDropDownClosedEventHandler(Popup_Closed);
            mPopup.Show(this, new Point(0, Height));
        }

        /// <summary>Closes the list without taking a value.</summary>
        public void CancelPopup()
        {
            if (mPopup != null)
            {
                mChosen = false;
                mPopup.Close();
            }
        }

        protected override void OnEditorKeyPress(KeyPressEventArgs e)
        {
            e.Handled = Properties.TextEditStyle != TextEditStyles.Standard;
            base.OnEditorKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Delete && Properties.TextEditStyle != TextEditStyles.Standard) e.Handled = true;
        }

        internal override bool HasPopupList
        {
            get { return true; }
        }

        internal override void ShowPopupList()
        {
            ShowPopup();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && Properties.ShowDropDown == DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick) ShowPopup();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (Properties.ShowDropDown != DevExpress.XtraEditors.Controls.ShowDropDown.Never) ShowPopup();
        }

        /// <summary>Takes the value chosen in the list; a list whose editor has gone closes with nothing to take.</summary>
        private void Popup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (IsDisposed) return;
            ToolStripDropDown popup = mPopup;
            mPopup = null;
            CloseUpEventArgs args = new CloseUpEventArgs(mChosen ? mChosenValue : EditValue, mChosen);
            if (CloseUp != null) CloseUp(this, args);
            if (args.AcceptValue) EditValue = args.Value;
            Properties.RaiseClosed(this, mChosen && args.AcceptValue ? PopupCloseMode.Normal : PopupCloseMode.Cancel);
            BeginInvoke(new MethodInvoker(popup.Dispose));
        }
    }

    /// <summary>A horizontal scroll bar.</summary>
    public class HScrollBar : System.Windows.Forms.HScrollBar
    {
        /// <summary>Gets or sets the position; a value out of the range is taken as the nearest end.</summary>
        public new int Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }

    /// <summary>A push button with an image, border style and paint style.</summary>
    public class SimpleButton : Button
    {
        private BorderStyles mButtonStyle = BorderStyles.Default;
        private HorzAlignment mImageAlignment = HorzAlignment.Default;
        private UserLookAndFeel mLookAndFeel = new UserLookAndFeel();

        /// <summary>
        /// Creates a button that a click does not give the focus to: the editor beside it keeps it, and the click
        /// alone applies or cancels its edit (Mono would make the editor leave before the button had the focus).
        /// </summary>
        public SimpleButton()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>Gets or sets the border style; UltraFlat paints the button flat.</summary>
        public BorderStyles ButtonStyle
        {
            get { return mButtonStyle; }
            set
            {
                mButtonStyle = value;
                FlatStyle = BorderPainter.GetFlatStyle(value);
            }
        }

        /// <summary>Gets or sets the horizontal alignment of the image.</summary>
        public HorzAlignment ImageAlignment
        {
            get { return mImageAlignment; }
            set
            {
                mImageAlignment = value;
                ImageAlign = value == HorzAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            }
        }

        /// <summary>Gets the paint style.</summary>
        public UserLookAndFeel LookAndFeel { get { return mLookAndFeel; } }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>The texts an editor shows for a value.</summary>
    /// <summary>The layout of an editor drawn in a cell: its bounds and the area of its text.</summary>
    public class BaseEditViewInfo
    {
        internal BaseEditViewInfo(Rectangle bounds)
        {
            Bounds = bounds;
            ContentRect = Rectangle.Inflate(bounds, -2, 0);
        }

        /// <summary>Gets the bounds of the editor.</summary>
        public Rectangle Bounds { get; internal set; }

        /// <summary>Gets the area of the editor's text.</summary>
        public Rectangle ContentRect { get; internal set; }
    }

    internal static class EditorViewInfo
    {
        /// <summary>Text of a value when no editor is open: the display format of a text item.</summary>
        public static string GetDisplayText(RepositoryItem item, object value)
        {
            RepositoryItemTextEdit textItem = item as RepositoryItemTextEdit;
            if (textItem != null) return textItem.DisplayFormat.GetDisplayText(value);
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>Text of a value while it is edited: the edit format of a text item.</summary>
        public static string GetEditText(RepositoryItem item, object value)
        {
            RepositoryItemTextEdit textItem = item as RepositoryItemTextEdit;
            if (textItem != null) return textItem.EditFormat.GetDisplayText(value);
            return value == null ? string.Empty : value.ToString();
        }
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Maps the library's border styles to those of the framework controls.</summary>
    internal static class BorderPainter
    {
        public static BorderStyle GetBorderStyle(BorderStyles style)
        {
            switch (style)
            {
                case BorderStyles.NoBorder: return BorderStyle.None;
                case BorderStyles.UltraFlat:
                case BorderStyles.Simple: return BorderStyle.FixedSingle;
                default: return BorderStyle.Fixed3D;
            }
        }

        public static FlatStyle GetFlatStyle(BorderStyles style)
        {
            return style == BorderStyles.UltraFlat ? FlatStyle.Flat : FlatStyle.Standard;
        }
    }
}
