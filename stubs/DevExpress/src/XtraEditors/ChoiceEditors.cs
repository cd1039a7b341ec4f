// Stand-in for the third-party UI library (DevExpress.XtraEditors check, radio and image combo
// editors, with their repository items and item collections): written from its callers in this
// repository, built on System.Windows.Forms. Like the other editors they are text boxes: a check
// editor shows a check mark and toggles on a click; the others show the chosen entry and open a
// list of their entries.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>Data of the drawing of an entry of a list.</summary>
    public class ListBoxDrawItemEventArgs : EventArgs
    {
        internal ListBoxDrawItemEventArgs(Graphics graphics, Rectangle bounds, int index, DrawItemState state)
        {
            Graphics = graphics;
            Bounds = bounds;
            Index = index;
            State = state;
        }

        /// <summary>Gets the surface to draw on.</summary>
        public Graphics Graphics { get; private set; }

        /// <summary>Gets the bounds of the entry.</summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>Gets the index of the entry.</summary>
        public int Index { get; private set; }

        /// <summary>Gets the state of the entry.</summary>
        public DrawItemState State { get; private set; }

        /// <summary>Gets or sets whether the entry is drawn; the default drawing is then skipped.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>Handles the drawing of an entry of a list.</summary>
    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    /// <summary>An editor of a value that is checked (ValueChecked), unchecked (ValueUnchecked) or neither.</summary>
    public class CheckEdit : BaseEdit
    {
        /// <summary>Creates a check editor.</summary>
        public CheckEdit() : this(new RepositoryItemCheckEdit())
        {
        }

        internal CheckEdit(RepositoryItemCheckEdit properties) : base(properties)
        {
            ReadOnly = true;
            Cursor = Cursors.Default;
            Width = 24;
        }

        /// <summary>Gets the settings of the editor.</summary>
        public new RepositoryItemCheckEdit Properties
        {
            get { return (RepositoryItemCheckEdit)base.Properties; }
        }

        /// <summary>Gets the state: Checked or Unchecked when the value is ValueChecked or ValueUnchecked.</summary>
        public CheckState CheckState
        {
            get
            {
                if (object.Equals(EditValue, Properties.ValueChecked)) return CheckState.Checked;
                if (object.Equals(EditValue, Properties.ValueUnchecked)) return CheckState.Unchecked;
                return CheckState.Indeterminate;
            }
        }

        /// <summary>Gets or sets the background; a transparent colour shows the colour of the bars.</summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value.A < 255 ? SystemColors.Control : value; }
        }

        /// <summary>Checks an unchecked editor and unchecks a checked one.</summary>
        public void Toggle()
        {
            EditValue = CheckState == CheckState.Checked ? Properties.ValueUnchecked : Properties.ValueChecked;
        }

        internal override string GetValueText(object value)
        {
            if (object.Equals(value, Properties.ValueChecked)) return "[x]";
            if (object.Equals(value, Properties.ValueUnchecked)) return "[ ]";
            return "[-]";
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && !Properties.ReadOnly) Toggle();
        }

        protected override void OnEditorKeyPress(KeyPressEventArgs e)
        {
            e.Handled = true;
            if (e.KeyChar == ' ' && !Properties.ReadOnly) Toggle();
        }

        /// <summary>Raises EditValueChanged, then CheckStateChanged and CheckedChanged.</summary>
        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            Properties.RaiseCheckStateChanged(this);
        }
    }

    /// <summary>An editor whose value is one of a list of images, chosen from a drop-down list.</summary>
    public class ImageComboBoxEdit : BaseEdit
    {
        private ToolStripDropDown mPopup;

        /// <summary>Creates an image combo editor.</summary>
        public ImageComboBoxEdit() : base(new RepositoryItemImageComboBox())
        {
            ReadOnly = true;
            Cursor = Cursors.Default;
        }

        /// <summary>Gets the settings of the editor.</summary>
        public new RepositoryItemImageComboBox Properties
        {
            get { return (RepositoryItemImageComboBox)base.Properties; }
        }

        /// <summary>Gets the index of the entry whose value is the editor's value; -1 when none is.</summary>
        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < Properties.Items.Count; i++)
                {
                    if (object.Equals(Properties.Items[i].Value, EditValue)) return i;
                }
                return -1;
            }
        }

        internal override bool HasPopupList
        {
            get { return true; }
        }

        /// <summary>Opens the list of entries, drawn by DrawItem when it is handled.</summary>
        internal override void ShowPopupList()
        {
            if (mPopup != null) return;
            mPopup = new ToolStripDropDown();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                ImageComboBoxItem entry = Properties.Items[i];
                ImageEntry item = new ImageEntry(this, i);
                ImageList images = entry.Images as ImageList;
                if (images != null && entry.ImageIndex >= 0 && entry.ImageIndex < images.Images.Count) item.Image = images.Images[entry.ImageIndex];
                item.Text = Convert.ToString(entry.Value);
                item.Checked = i == SelectedIndex;
                if (Properties.DropDownItemHeight > 0)
                {
                    item.AutoSize = false;
                    item.Size = new Size(Width, Properties.DropDownItemHeight);
                }
                object value = entry.Value;
                item.Click += delegate { EditValue = value; };
                mPopup.Items.Add(item);
            }
            mPopup.Closed += delegate
            {
                ToolStripDropDown popup = mPopup;
                mPopup = null;
                BeginInvoke(new MethodInvoker(popup.Dispose));
            };
            mPopup.Show(this, new Point(0, Height));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left) ShowPopupList();
        }

        /// <summary>An entry of the list, drawn by the DrawItem handlers first.</summary>
        private class ImageEntry : ToolStripMenuItem
        {
            private readonly ImageComboBoxEdit mEdit;
            private readonly int mIndex;

            internal ImageEntry(ImageComboBoxEdit edit, int index)
            {
                mEdit = edit;
                mIndex = index;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                DrawItemState state = Selected ? DrawItemState.Selected : DrawItemState.None;
                ListBoxDrawItemEventArgs args = new ListBoxDrawItemEventArgs(e.Graphics, new Rectangle(Point.Empty, Size), mIndex, state);
                mEdit.Properties.RaiseDrawItem(mEdit, args);
                if (!args.Handled) base.OnPaint(e);
            }
        }
    }

    /// <summary>An editor whose value is one of a group of options, chosen from a list.</summary>
    public class RadioGroup : BaseEdit
    {
        /// <summary>Creates a radio group editor.</summary>
        public RadioGroup() : base(new RepositoryItemRadioGroup())
        {
            ReadOnly = true;
            Cursor = Cursors.Default;
        }

        /// <summary>Gets the settings of the editor.</summary>
        public new RepositoryItemRadioGroup Properties
        {
            get { return (RepositoryItemRadioGroup)base.Properties; }
        }

        /// <summary>Gets or sets the background; a transparent colour shows the colour of the bars.</summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value.A < 255 ? SystemColors.Control : value; }
        }

        internal override bool HasPopupList
        {
            get { return true; }
        }

        /// <summary>Opens the options; the chosen one becomes the value.</summary>
        internal override void ShowPopupList()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (RadioGroupItem option in Properties.Items)
            {
                object value = option.Value;
                ToolStripMenuItem item = new ToolStripMenuItem(option.Description);
                item.Checked = object.Equals(value, EditValue);
                item.Click += delegate { EditValue = value; };
                menu.Items.Add(item);
            }
            menu.Show(this, new Point(0, Height));
        }

        internal override string GetValueText(object value)
        {
            foreach (RadioGroupItem option in Properties.Items)
            {
                if (object.Equals(option.Value, value)) return option.Description;
            }
            return string.Empty;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left) ShowPopupList();
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Data of a change of value about to happen; Cancel keeps the old value.</summary>
    public class ChangingEventArgs : CancelEventArgs
    {
        /// <summary>Creates the data.</summary>
        public ChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>Gets the value before the change.</summary>
        public object OldValue { get; private set; }

        /// <summary>Gets or sets the value after the change.</summary>
        public object NewValue { get; set; }
    }

    /// <summary>An entry of an image combo editor: a value shown by an image of the editor's list.</summary>
    public class ImageComboBoxItem
    {
        /// <summary>Creates an entry.</summary>
        public ImageComboBoxItem()
        {
            ImageIndex = -1;
        }

        /// <summary>Gets or sets the index of the image.</summary>
        public int ImageIndex { get; set; }

        /// <summary>Gets or sets the value.</summary>
        public object Value { get; set; }

        /// <summary>Gets the images of the editor the entry belongs to.</summary>
        public object Images
        {
            get { return Owner != null ? Owner.SmallImages : null; }
        }

        internal RepositoryItemImageComboBox Owner { get; set; }
    }

    /// <summary>The entries of an image combo editor.</summary>
    public class ImageComboBoxItemCollection : List<ImageComboBoxItem>
    {
        private readonly RepositoryItemImageComboBox mOwner;

        internal ImageComboBoxItemCollection(RepositoryItemImageComboBox owner)
        {
            mOwner = owner;
        }

        /// <summary>Adds an entry.</summary>
        public new void Add(ImageComboBoxItem item)
        {
            item.Owner = mOwner;
            base.Add(item);
        }
    }

    /// <summary>An option of a radio group: a value and its text.</summary>
    public class RadioGroupItem
    {
        /// <summary>Creates an option.</summary>
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        /// <summary>Gets the value.</summary>
        public object Value { get; private set; }

        /// <summary>Gets the text.</summary>
        public string Description { get; private set; }
    }

    /// <summary>The options of a radio group.</summary>
    public class RadioGroupItemCollection : List<RadioGroupItem>
    {
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of a check editor.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private object mValueChecked = true;
        private object mValueUnchecked = false;

        /// <summary>Raised when the state of an editor changes.</summary>
        public event EventHandler CheckStateChanged;

        /// <summary>Raised when an editor is checked or unchecked.</summary>
        public event EventHandler CheckedChanged;

        /// <summary>Gets or sets the value of the checked state.</summary>
        public object ValueChecked
        {
            get { return mValueChecked; }
            set { mValueChecked = value; }
        }

        /// <summary>Gets or sets the value of the unchecked state.</summary>
        public object ValueUnchecked
        {
            get { return mValueUnchecked; }
            set { mValueUnchecked = value; }
        }

        /// <summary>Creates a check editor.</summary>
        public override BaseEdit CreateEditor()
        {
            return new CheckEdit();
        }

        internal void RaiseCheckStateChanged(CheckEdit editor)
        {
            if (CheckStateChanged != null) CheckStateChanged(editor, EventArgs.Empty);
            if (CheckedChanged != null) CheckedChanged(editor, EventArgs.Empty);
        }
    }

    /// <summary>Settings of an image combo editor.</summary>
    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        private readonly ImageComboBoxItemCollection mItems;

        /// <summary>Creates the settings with no entries.</summary>
        public RepositoryItemImageComboBox()
        {
            mItems = new ImageComboBoxItemCollection(this);
        }

        /// <summary>Raised when an entry of the list is drawn.</summary>
        public event ListBoxDrawItemEventHandler DrawItem;

        /// <summary>Gets the entries.</summary>
        public new ImageComboBoxItemCollection Items
        {
            get { return mItems; }
        }

        /// <summary>Gets or sets the large images.</summary>
        public object LargeImages { get; set; }

        /// <summary>Gets or sets the images of the entries.</summary>
        public object SmallImages { get; set; }

        /// <summary>Gets or sets the height of an entry of the list; 0 for the default.</summary>
        public int DropDownItemHeight { get; set; }

        /// <summary>Creates an image combo editor.</summary>
        public override BaseEdit CreateEditor()
        {
            return new ImageComboBoxEdit();
        }

        internal void RaiseDrawItem(ImageComboBoxEdit editor, ListBoxDrawItemEventArgs e)
        {
            if (DrawItem != null) DrawItem(editor, e);
        }
    }

    /// <summary>Settings of a radio group editor.</summary>
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        private readonly RadioGroupItemCollection mItems = new RadioGroupItemCollection();

        /// <summary>Gets the options.</summary>
        public RadioGroupItemCollection Items
        {
            get { return mItems; }
        }

        /// <summary>Gets or sets the number of columns the options are laid out in.</summary>
        public int Columns { get; set; }

        /// <summary>Creates a radio group editor.</summary>
        public override BaseEdit CreateEditor()
        {
            return new RadioGroup();
        }
    }
}
