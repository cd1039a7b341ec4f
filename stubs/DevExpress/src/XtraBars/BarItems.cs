// Stand-in for the third-party UI library (DevExpress.XtraBars bar items): written from its
// callers in this repository, built on System.Windows.Forms. Each link of an item on a bar or in
// a menu is shown as tool strip items, which follow the item's state.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>Whether an item is shown.</summary>
    public enum BarItemVisibility
    {
        Always,
        Never
    }

    /// <summary>What an item shows: its glyph, its caption or both.</summary>
    public enum BarItemPaintStyle
    {
        Standard,
        Caption,
        CaptionGlyph
    }

    /// <summary>How a button behaves: plain, pressed and released on click, or with a drop-down.</summary>
    public enum BarButtonStyle
    {
        Default,
        Check,
        DropDown
    }

    /// <summary>The side of the bar an item is placed on.</summary>
    public enum BarItemLinkAlignment
    {
        Default,
        Right
    }

    /// <summary>How a static item is sized.</summary>
    public enum BarStaticItemSize
    {
        None,
        Spring
    }

    /// <summary>Handles a click on an item.</summary>
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>Data of a click on an item: the item and the link clicked (null when clicked by code).</summary>
    public class ItemClickEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        /// <summary>Gets the item.</summary>
        public BarItem Item { get; private set; }

        /// <summary>Gets the link clicked.</summary>
        public BarItemLink Link { get; private set; }
    }

    /// <summary>Handles a click on an entry of a list item.</summary>
    public delegate void ListItemClickEventHandler(object sender, ListItemClickEventArgs e);

    /// <summary>Data of a click on an entry of a list item.</summary>
    public class ListItemClickEventArgs : EventArgs
    {
        internal ListItemClickEventArgs(int index)
        {
            Index = index;
        }

        /// <summary>Gets the index of the entry.</summary>
        public int Index { get; private set; }
    }

    /// <summary>A keyboard shortcut of an item.</summary>
    public class BarShortcut
    {
        /// <summary>Creates the shortcut of the key with its modifiers.</summary>
        public BarShortcut(Keys key)
        {
            Key = key;
        }

        /// <summary>Gets the key with its modifiers.</summary>
        public Keys Key { get; private set; }

        /// <summary>The text shown beside the item in a menu, such as "Ctrl+S".</summary>
        public override string ToString()
        {
            return Key == Keys.None ? string.Empty : new KeysConverter().ConvertToString(Key);
        }
    }

    /// <summary>An item placed on a bar or in a sub-menu, and the tool strip items that show it there.</summary>
    public class BarItemLink
    {
        private bool mBeginGroup;

        internal BarItemLink(BarItem item, BarLinksHolder holder)
        {
            Item = item;
            Holder = holder;
            ToolStripItems = new List<ToolStripItem>();
        }

        /// <summary>Gets the item.</summary>
        public BarItem Item { get; private set; }

        /// <summary>Gets or sets whether a separator comes before the link.</summary>
        public bool BeginGroup
        {
            get { return mBeginGroup; }
            set
            {
                mBeginGroup = value;
                Holder.Rebuild();
            }
        }

        internal BarLinksHolder Holder { get; private set; }

        internal List<ToolStripItem> ToolStripItems { get; private set; }

        internal bool InMenu
        {
            get { return Holder.InMenu; }
        }
    }

    /// <summary>What the designer records of a link: the item and whether a group begins with it.</summary>
    public class LinkPersistInfo
    {
        /// <summary>Creates the record of a link.</summary>
        public LinkPersistInfo(BarItem item) : this(item, false)
        {
        }

        /// <summary>Creates the record of a link that may begin a group.</summary>
        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        /// <summary>Gets the item.</summary>
        public BarItem Item { get; private set; }

        /// <summary>Gets whether a group begins with the link.</summary>
        public bool BeginGroup { get; private set; }
    }

    /// <summary>The recorded links of a bar or sub-menu.</summary>
    public class LinksInfo : List<LinkPersistInfo>
    {
    }

    /// <summary>
    /// The links of a bar or sub-menu and the tool strip item collection that shows them; the
    /// collection is rebuilt whenever the links change.
    /// </summary>
    internal class BarLinksHolder
    {
        private readonly List<BarItemLink> mLinks = new List<BarItemLink>();
        private ToolStripItemCollection mTarget;

        internal BarLinksHolder(bool inMenu)
        {
            InMenu = inMenu;
        }

        internal bool InMenu { get; set; }

        internal List<BarItemLink> Links
        {
            get { return mLinks; }
        }

        internal BarItemLink Add(BarItem item, bool beginGroup)
        {
            BarItemLink link = new BarItemLink(item, this);
            mLinks.Add(link);
            item.Links.Add(link);
            if (beginGroup)
            {
                link.BeginGroup = true;
            }
            Rebuild();
            return link;
        }

        internal void AddRange(IEnumerable<LinkPersistInfo> infos)
        {
            foreach (LinkPersistInfo info in infos)
            {
                BarItemLink link = new BarItemLink(info.Item, this);
                mLinks.Add(link);
                info.Item.Links.Add(link);
                if (info.BeginGroup)
                {
                    link.BeginGroup = true;
                }
            }
            Rebuild();
        }

        internal void Clear()
        {
            foreach (BarItemLink link in mLinks)
            {
                link.Item.Links.Remove(link);
            }
            mLinks.Clear();
            Rebuild();
        }

        /// <summary>Shows the links in the given collection from now on.</summary>
        internal void Attach(ToolStripItemCollection target)
        {
            mTarget = target;
            Rebuild();
        }

        internal void Rebuild()
        {
            if (mTarget == null)
            {
                return;
            }
            foreach (ToolStripItem old in mTarget)
            {
                // Items taken off a bar are not disposed (an editor may be shown again); they must not
                // lay the bar out from the finalizer either.
                GC.SuppressFinalize(old);
            }
            mTarget.Clear();
            foreach (BarItemLink link in mLinks)
            {
                if (link.BeginGroup && mTarget.Count > 0)
                {
                    mTarget.Add(new ToolStripSeparator());
                }
                link.ToolStripItems.Clear();
                link.ToolStripItems.AddRange(link.Item.CreateToolStripItems(link));
                foreach (ToolStripItem toolStripItem in link.ToolStripItems)
                {
                    mTarget.Add(toolStripItem);
                }
                link.Item.UpdateLink(link);
            }
        }
    }

    /// <summary>
    /// An item of a bar manager: a command shown on bars and in menus through its links. Changes
    /// of its state are shown at once on every link.
    /// </summary>
    public class BarItem : Component
    {
        private string mCaption = string.Empty;
        private bool mEnabled = true;
        private Image mGlyph;
        private string mHint = string.Empty;
        private BarItemVisibility mVisibility = BarItemVisibility.Always;
        private BarShortcut mItemShortcut;
        private BarItemPaintStyle mPaintStyle = BarItemPaintStyle.Standard;
        private readonly List<BarItemLink> mLinks = new List<BarItemLink>();

        /// <summary>Raised when the item is clicked, on a bar, in a menu or by its shortcut.</summary>
        public event ItemClickEventHandler ItemClick;

        /// <summary>Gets or sets the number that identifies the item in a saved layout.</summary>
        public int Id { get; set; }

        /// <summary>Gets or sets the name of the item.</summary>
        public string Name { get; set; }

        /// <summary>Gets the manager of the item.</summary>
        public BarManager Manager { get; internal set; }

        /// <summary>Gets or sets the text of the item; an ampersand marks its access key.</summary>
        public string Caption
        {
            get { return mCaption; }
            set
            {
                mCaption = value ?? string.Empty;
                Update();
            }
        }

        /// <summary>Gets or sets whether the item can be clicked.</summary>
        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                mEnabled = value;
                Update();
            }
        }

        /// <summary>Gets or sets the image of the item.</summary>
        public Image Glyph
        {
            get { return mGlyph; }
            set
            {
                mGlyph = value;
                Update();
            }
        }

        /// <summary>Gets or sets the tooltip of the item.</summary>
        public string Hint
        {
            get { return mHint; }
            set
            {
                mHint = value ?? string.Empty;
                Update();
            }
        }

        /// <summary>Gets or sets whether the item is shown.</summary>
        public BarItemVisibility Visibility
        {
            get { return mVisibility; }
            set
            {
                mVisibility = value;
                Update();
            }
        }

        /// <summary>Gets or sets the keyboard shortcut that clicks the item.</summary>
        public BarShortcut ItemShortcut
        {
            get { return mItemShortcut; }
            set
            {
                mItemShortcut = value;
                Update();
            }
        }

        /// <summary>Gets or sets what the item shows.</summary>
        public BarItemPaintStyle PaintStyle
        {
            get { return mPaintStyle; }
            set
            {
                mPaintStyle = value;
                Update();
            }
        }

        internal List<BarItemLink> Links
        {
            get { return mLinks; }
        }

        /// <summary>Clicks the item as the user does (the link is null when it is not clicked on a bar).</summary>
        internal virtual void PerformClick(BarItemLink link)
        {
            if (mEnabled)
            {
                OnClick(link);
            }
        }

        /// <summary>Raises ItemClick.</summary>
        protected virtual void OnClick(BarItemLink link)
        {
            if (ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs(this, link));
            }
        }

        /// <summary>Called when the item is double-clicked on a bar.</summary>
        protected virtual void OnDoubleClick(BarItemLink link)
        {
        }

        internal void PerformDoubleClick(BarItemLink link)
        {
            if (mEnabled)
            {
                OnDoubleClick(link);
            }
        }

        /// <summary>Creates the tool strip items that show a link.</summary>
        internal virtual IEnumerable<ToolStripItem> CreateToolStripItems(BarItemLink link)
        {
            ToolStripItem toolStripItem;
            if (link.InMenu)
            {
                toolStripItem = new ToolStripMenuItem();
            }
            else
            {
                ToolStripButton button = new ToolStripButton();
                button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                button.DoubleClickEnabled = true;
                button.DoubleClick += delegate { PerformDoubleClick(link); };
                toolStripItem = button;
            }
            toolStripItem.Click += delegate { PerformClick(link); };
            return new ToolStripItem[] { toolStripItem };
        }

        /// <summary>Shows the state of the item on the tool strip items of a link.</summary>
        internal virtual void UpdateLink(BarItemLink link)
        {
            foreach (ToolStripItem toolStripItem in link.ToolStripItems)
            {
                toolStripItem.Text = mCaption;
                toolStripItem.Image = mGlyph;
                toolStripItem.Enabled = mEnabled;
                toolStripItem.Visible = mVisibility != BarItemVisibility.Never;
                toolStripItem.ToolTipText = mHint.Length > 0 ? mHint : mCaption.Replace("&", string.Empty);
                ToolStripMenuItem menuItem = toolStripItem as ToolStripMenuItem;
                if (menuItem != null && mItemShortcut != null)
                {
                    menuItem.ShortcutKeyDisplayString = mItemShortcut.ToString();
                }
            }
        }

        /// <summary>Shows the state of the item on all its links.</summary>
        protected void Update()
        {
            foreach (BarItemLink link in mLinks)
            {
                UpdateLink(link);
            }
        }
    }

    /// <summary>A button that may stay pressed (Down), alone or in a group of which one is pressed.</summary>
    public class BarBaseButtonItem : BarItem
    {
        private bool mDown;
        private BarButtonStyle mButtonStyle = BarButtonStyle.Default;

        /// <summary>Raised when the button is pressed or released.</summary>
        public event ItemClickEventHandler DownChanged;

        /// <summary>Gets or sets how the button behaves.</summary>
        public BarButtonStyle ButtonStyle
        {
            get { return mButtonStyle; }
            set
            {
                mButtonStyle = value;
                Update();
            }
        }

        /// <summary>Gets or sets the group of buttons of which one is pressed; 0 for none.</summary>
        public int GroupIndex { get; set; }

        /// <summary>Gets or sets whether the button is pressed.</summary>
        public bool Down
        {
            get { return mDown; }
            set
            {
                if (mDown == value)
                {
                    return;
                }
                mDown = value;
                if (value && GroupIndex != 0 && Manager != null)
                {
                    foreach (BarItem item in Manager.Items)
                    {
                        BarBaseButtonItem other = item as BarBaseButtonItem;
                        if (other != null && other != this && other.GroupIndex == GroupIndex)
                        {
                            other.Down = false;
                        }
                    }
                }
                Update();
                OnDownChanged();
            }
        }

        /// <summary>Raises DownChanged.</summary>
        protected virtual void OnDownChanged()
        {
            if (DownChanged != null)
            {
                DownChanged(this, new ItemClickEventArgs(this, null));
            }
        }

        /// <summary>A check button is pressed or released (kept pressed in a group), then clicked.</summary>
        internal override void PerformClick(BarItemLink link)
        {
            if (Enabled && mButtonStyle == BarButtonStyle.Check)
            {
                Down = GroupIndex != 0 || !mDown;
            }
            base.PerformClick(link);
        }

        /// <summary>Shows the pressed state as a check mark.</summary>
        internal override void UpdateLink(BarItemLink link)
        {
            base.UpdateLink(link);
            foreach (ToolStripItem toolStripItem in link.ToolStripItems)
            {
                ToolStripMenuItem menuItem = toolStripItem as ToolStripMenuItem;
                if (menuItem != null)
                {
                    menuItem.Checked = mDown;
                }
                ToolStripButton button = toolStripItem as ToolStripButton;
                if (button != null)
                {
                    button.Checked = mDown;
                }
            }
        }
    }

    /// <summary>A button; with the DropDown style it opens its drop-down control beside it.</summary>
    public class BarButtonItem : BarBaseButtonItem
    {
        /// <summary>Gets or sets the control shown in the drop-down.</summary>
        public PopupControlContainer DropDownControl { get; set; }

        /// <summary>On a bar, a drop-down button shows its control under its arrow.</summary>
        internal override IEnumerable<ToolStripItem> CreateToolStripItems(BarItemLink link)
        {
            if (link.InMenu || ButtonStyle != BarButtonStyle.DropDown || DropDownControl == null)
            {
                return base.CreateToolStripItems(link);
            }
            ToolStripSplitButton button = new ToolStripSplitButton();
            button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            button.DoubleClickEnabled = true;
            button.ButtonClick += delegate { PerformClick(link); };
            button.ButtonDoubleClick += delegate { PerformDoubleClick(link); };
            button.DropDown = DropDownControl.DropDown;
            return new ToolStripItem[] { button };
        }
    }

    /// <summary>A menu item with a check mark.</summary>
    public class BarCheckItem : BarBaseButtonItem
    {
        /// <summary>Creates the item.</summary>
        public BarCheckItem()
        {
            ButtonStyle = BarButtonStyle.Check;
        }

        /// <summary>Raised when the item is checked or unchecked.</summary>
        public event ItemClickEventHandler CheckedChanged;

        /// <summary>Gets or sets whether the item is checked.</summary>
        public bool Checked
        {
            get { return Down; }
            set { Down = value; }
        }

        /// <summary>Raises DownChanged and CheckedChanged.</summary>
        protected override void OnDownChanged()
        {
            base.OnDownChanged();
            if (CheckedChanged != null)
            {
                CheckedChanged(this, new ItemClickEventArgs(this, null));
            }
        }
    }

    /// <summary>A sub-menu: its links are shown in a drop-down.</summary>
    public class BarSubItem : BarItem
    {
        private readonly LinksInfo mLinksPersistInfo = new LinksInfo();
        private readonly BarLinksHolder mHolder = new BarLinksHolder(true);

        /// <summary>Raised when the drop-down opens.</summary>
        public event EventHandler Popup;

        /// <summary>Gets the links recorded by the designer; they are made when the manager is initialized.</summary>
        public LinksInfo LinksPersistInfo
        {
            get { return mLinksPersistInfo; }
        }

        /// <summary>Gets the links of the sub-menu.</summary>
        public IList<BarItemLink> ItemLinks
        {
            get { return mHolder.Links.AsReadOnly(); }
        }

        internal void CreateLinks()
        {
            mHolder.Clear();
            mHolder.AddRange(mLinksPersistInfo);
        }

        /// <summary>Raises Popup.</summary>
        protected virtual void OnPopup()
        {
            if (Popup != null)
            {
                Popup(this, EventArgs.Empty);
            }
        }

        /// <summary>Shows the links in a menu item or drop-down button; opening it raises Popup.</summary>
        internal override IEnumerable<ToolStripItem> CreateToolStripItems(BarItemLink link)
        {
            ToolStripDropDownItem item = link.InMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            item.DropDownOpening += delegate { OnPopup(); };
            mHolder.Attach(item.DropDownItems);
            return new ToolStripItem[] { item };
        }
    }

    /// <summary>The entries of a list item; changes are shown at once.</summary>
    public class BarListItemStrings : IEnumerable<string>
    {
        private readonly List<string> mStrings = new List<string>();
        private readonly BarListItem mOwner;

        internal BarListItemStrings(BarListItem owner)
        {
            mOwner = owner;
        }

        /// <summary>Gets the number of entries.</summary>
        public int Count
        {
            get { return mStrings.Count; }
        }

        /// <summary>Gets the entry at the index.</summary>
        public string this[int index]
        {
            get { return mStrings[index]; }
        }

        /// <summary>Adds an entry.</summary>
        public int Add(string value)
        {
            mStrings.Add(value);
            mOwner.RebuildLinks();
            return mStrings.Count - 1;
        }

        /// <summary>Removes all entries.</summary>
        public void Clear()
        {
            mStrings.Clear();
            mOwner.RebuildLinks();
        }

        /// <summary>Enumerates the entries.</summary>
        public IEnumerator<string> GetEnumerator()
        {
            return mStrings.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A list of entries shown as menu items in its place; a click on one raises ListItemClick, then ItemClick.</summary>
    public class BarListItem : BarItem
    {
        private readonly BarListItemStrings mStrings;

        /// <summary>Creates an empty list.</summary>
        public BarListItem()
        {
            mStrings = new BarListItemStrings(this);
            ItemIndex = -1;
        }

        /// <summary>Raised when an entry is clicked, before ItemClick.</summary>
        public event ListItemClickEventHandler ListItemClick;

        /// <summary>Gets the entries.</summary>
        public BarListItemStrings Strings
        {
            get { return mStrings; }
        }

        /// <summary>Gets or sets the index of the entry clicked last.</summary>
        public int ItemIndex { get; set; }

        internal void RebuildLinks()
        {
            foreach (BarItemLink link in Links.ToArray())
            {
                link.Holder.Rebuild();
            }
        }

        /// <summary>Clicks an entry as the user does.</summary>
        internal void PerformListItemClick(int index, BarItemLink link)
        {
            if (!Enabled)
            {
                return;
            }
            ItemIndex = index;
            if (ListItemClick != null)
            {
                ListItemClick(this, new ListItemClickEventArgs(index));
            }
            OnClick(link);
        }

        /// <summary>One menu item per entry.</summary>
        internal override IEnumerable<ToolStripItem> CreateToolStripItems(BarItemLink link)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();
            for (int i = 0; i < mStrings.Count; i++)
            {
                int index = i;
                ToolStripMenuItem item = new ToolStripMenuItem(mStrings[i]);
                item.Click += delegate { PerformListItemClick(index, link); };
                items.Add(item);
            }
            return items;
        }

        /// <summary>The entries keep their own texts.</summary>
        internal override void UpdateLink(BarItemLink link)
        {
            foreach (ToolStripItem toolStripItem in link.ToolStripItems)
            {
                toolStripItem.Enabled = Enabled;
                toolStripItem.Visible = Visibility != BarItemVisibility.Never;
            }
        }
    }

    /// <summary>A text on a bar.</summary>
    public class BarStaticItem : BarItem
    {
        /// <summary>Gets or sets how the item is sized.</summary>
        public BarStaticItemSize AutoSize { get; set; }

        /// <summary>Gets or sets the border.</summary>
        public BorderStyles Border { get; set; }

        /// <summary>Gets or sets the alignment of the text.</summary>
        public StringAlignment TextAlignment { get; set; }

        /// <summary>Gets or sets the width.</summary>
        public int Width { get; set; }

        /// <summary>A label.</summary>
        internal override IEnumerable<ToolStripItem> CreateToolStripItems(BarItemLink link)
        {
            return new ToolStripItem[] { new ToolStripLabel() };
        }
    }

    /// <summary>
    /// An editor on a bar, made from the repository item in Edit. What is typed is taken as
    /// EditValue when the editor is left or Return (which closes it) is pressed (HiddenEditor follows); a value
    /// chosen from a list or clicked is taken at once.
    /// </summary>
    public class BarEditItem : BarItem
    {
        private RepositoryItem mEdit;
        private object mEditValue;
        private int mWidth = 100;
        private int mEditHeight = -1;
        private bool mCanOpenEdit = true;
        private BorderStyles mBorder = BorderStyles.Default;
        private BarItemLinkAlignment mAlignment = BarItemLinkAlignment.Default;
        private readonly Dictionary<BarItemLink, BaseEdit> mEditors = new Dictionary<BarItemLink, BaseEdit>();
        private readonly HashSet<BaseEdit> mWiredEditors = new HashSet<BaseEdit>();
        private bool mPushing;

        /// <summary>Raised when EditValue changes.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>Raised when the editor is left after editing.</summary>
        public event ItemClickEventHandler HiddenEditor;

        /// <summary>Gets or sets the repository item the editor is made from.</summary>
        public RepositoryItem Edit
        {
            get { return mEdit; }
            set
            {
                mEdit = value;
                foreach (BarItemLink link in Links.ToArray())
                {
                    link.Holder.Rebuild();
                }
            }
        }

        /// <summary>Gets or sets the value; the editors show it.</summary>
        public object EditValue
        {
            get { return mEditValue; }
            set
            {
                if (object.Equals(mEditValue, value))
                {
                    return;
                }
                mEditValue = value;
                PushValue();
                OnEditValueChanged();
            }
        }

        /// <summary>Gets or sets the width of the editor.</summary>
        public int Width
        {
            get { return mWidth; }
            set
            {
                mWidth = value;
                Update();
            }
        }

        /// <summary>Gets or sets the height of the editor; -1 for the editor's own.</summary>
        public int EditHeight
        {
            get { return mEditHeight; }
            set
            {
                mEditHeight = value;
                Update();
            }
        }

        /// <summary>Gets or sets whether the editor can be edited.</summary>
        public bool CanOpenEdit
        {
            get { return mCanOpenEdit; }
            set
            {
                mCanOpenEdit = value;
                Update();
            }
        }

        /// <summary>Gets or sets the side of the bar the editor is placed on.</summary>
        public BarItemLinkAlignment Alignment
        {
            get { return mAlignment; }
            set
            {
                mAlignment = value;
                Update();
            }
        }

        /// <summary>Gets or sets whether the editor fills the free width of the bar.</summary>
        public bool AutoFillWidth { get; set; }

        /// <summary>Gets or sets the border of the editor.</summary>
        public BorderStyles Border
        {
            get { return mBorder; }
            set
            {
                mBorder = value;
                Update();
            }
        }

        /// <summary>Raises EditValueChanged.</summary>
        protected virtual void OnEditValueChanged()
        {
            if (EditValueChanged != null)
            {
                EditValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>A click (or the shortcut) puts the focus in the editor.</summary>
        internal override void PerformClick(BarItemLink link)
        {
            foreach (BaseEdit editor in mEditors.Values)
            {
                if (editor.Enabled && editor.Visible)
                {
                    editor.Focus();
                    break;
                }
            }
            base.PerformClick(link);
        }

        /// <summary>The caption (when shown) and a host of an editor made from Edit.</summary>
        internal override IEnumerable<ToolStripItem> CreateToolStripItems(BarItemLink link)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();
            mEditors.Remove(link);
            if (mEdit == null)
            {
                items.Add(new ToolStripLabel());
                return items;
            }
            if (PaintStyle != BarItemPaintStyle.Standard && Caption.Length > 0)
            {
                items.Add(new ToolStripLabel(Caption));
            }
            BaseEdit editor = mEdit.CreateEditor();
            editor.Properties = mEdit;
            editor.EditValue = mEditValue;
            // A repository item may give the same editor each time: it is wired once.
            if (mWiredEditors.Add(editor))
            {
                editor.EditValueChanged += delegate
                {
                    if (!mPushing && !editor.Typing)
                    {
                        Commit(editor, false);
                    }
                };
                editor.KeyDown += delegate(object sender, KeyEventArgs e)
                {
                    if (e.KeyCode == Keys.Return && !CloseEditor(editor))
                    {
                        Commit(editor, true);
                    }
                };
                editor.Leave += delegate { Commit(editor, true); };
            }
            mEditors[link] = editor;
            EditorHost host = new EditorHost(editor);
            items.Add(host);
            if (editor.HasPopupList)
            {
                ToolStripButton arrow = new ToolStripButton("v");
                arrow.Click += delegate { editor.Focus(); editor.ShowPopupList(); };
                items.Insert(mAlignment == BarItemLinkAlignment.Right ? items.Count - 1 : items.Count, arrow);
            }
            return items;
        }

        /// <summary>The editor follows width, height, border and whether it can be edited.</summary>
        internal override void UpdateLink(BarItemLink link)
        {
            foreach (ToolStripItem toolStripItem in link.ToolStripItems)
            {
                toolStripItem.Enabled = Enabled;
                toolStripItem.Visible = Visibility != BarItemVisibility.Never;
                toolStripItem.Alignment = mAlignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
                toolStripItem.ToolTipText = Hint;
                EditorHost host = toolStripItem as EditorHost;
                if (host != null)
                {
                    BaseEdit editor = (BaseEdit)host.Control;
                    host.EditorSize = new Size(mWidth, mEditHeight > 0 ? mEditHeight : editor.PreferredHeight);
                    editor.ReadOnly = !mCanOpenEdit || mEdit.ReadOnly;
                    editor.TabStop = mCanOpenEdit;
                    if (mEdit.Appearance.Options.UseBackColor && mEdit.Appearance.BackColor != Color.Transparent)
                    {
                        editor.BackColor = mEdit.Appearance.BackColor;
                    }
                    BorderStyles border = mBorder != BorderStyles.Default ? mBorder : mEdit.BorderStyle;
                    if (border != BorderStyles.Default)
                    {
                        editor.BorderStyle = border;
                    }
                }
                else if (toolStripItem is ToolStripLabel && mEdit != null)
                {
                    toolStripItem.Text = Caption;
                }
            }
        }

        /// <summary>
        /// Return closes the editor that has the focus, as the bars' in-place editors do: the focus goes
        /// back to the bar, and leaving takes the value. False when the editor keeps the focus.
        /// </summary>
        private static bool CloseEditor(BaseEdit editor)
        {
            if (editor.Parent == null || !editor.ContainsFocus)
            {
                return false;
            }
            editor.Parent.Focus();
            return !editor.ContainsFocus;
        }

        /// <summary>Takes the editor's value as EditValue; raises HiddenEditor when the editor is left or confirmed.</summary>
        private void Commit(BaseEdit editor, bool hidden)
        {
            editor.Typing = false;
            EditValue = editor.EditValue;
            if (hidden && HiddenEditor != null)
            {
                HiddenEditor(this, new ItemClickEventArgs(this, null));
            }
        }

        /// <summary>The host of an editor on a bar, as large as the item's width and height.</summary>
        private class EditorHost : ToolStripControlHost
        {
            private Size mEditorSize;

            internal EditorHost(BaseEdit editor) : base(editor)
            {
                mEditorSize = editor.Size;
            }

            internal Size EditorSize
            {
                get { return mEditorSize; }
                set
                {
                    mEditorSize = value;
                    Control.Size = value;
                    if (Parent != null)
                    {
                        Parent.PerformLayout();
                    }
                }
            }

            public override Size GetPreferredSize(Size constrainingSize)
            {
                return mEditorSize;
            }
        }

        /// <summary>Shows EditValue in the editors.</summary>
        private void PushValue()
        {
            mPushing = true;
            try
            {
                foreach (BaseEdit editor in mEditors.Values)
                {
                    editor.EditValue = mEditValue;
                }
            }
            finally
            {
                mPushing = false;
            }
        }
    }
}
