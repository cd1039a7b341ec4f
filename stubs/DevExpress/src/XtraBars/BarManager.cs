// Stand-in for the third-party UI library (DevExpress.XtraBars bars, bar manager and controller):
// written from its callers in this repository, built on System.Windows.Forms. A bar is a tool
// strip (the main menu a menu strip) in the dock control of its side, in the row it is given.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>The side of the form a bar is docked to.</summary>
    public enum BarDockStyle
    {
        None,
        Top,
        Bottom
    }

    /// <summary>Where a bar may be docked.</summary>
    [Flags]
    public enum BarCanDockStyle
    {
        None = 0,
        Floating = 1,
        Top = 4,
        Bottom = 16
    }

    /// <summary>Handles a shortcut about to click an item.</summary>
    public delegate void ShortcutItemClickEventHandler(object sender, ShortcutItemClickEventArgs e);

    /// <summary>Data of a shortcut about to click an item; Cancel stops the click.</summary>
    public class ShortcutItemClickEventArgs : CancelEventArgs
    {
        internal ShortcutItemClickEventArgs(BarItem item, BarShortcut shortcut)
        {
            Item = item;
            Shortcut = shortcut;
        }

        /// <summary>Gets the item.</summary>
        public BarItem Item { get; private set; }

        /// <summary>Gets the shortcut pressed.</summary>
        public BarShortcut Shortcut { get; private set; }
    }

    /// <summary>Options of a bar.</summary>
    public class OptionsBar
    {
        /// <summary>Gets or sets whether the user may add and remove links.</summary>
        public bool AllowQuickCustomization { get; set; }

        /// <summary>Gets or sets whether the bar cannot be closed.</summary>
        public bool DisableClose { get; set; }

        /// <summary>Gets or sets whether the bar cannot be customized.</summary>
        public bool DisableCustomization { get; set; }

        /// <summary>Gets or sets whether the drag border is drawn.</summary>
        public bool DrawDragBorder { get; set; }

        /// <summary>Gets or sets whether links wrap onto more lines.</summary>
        public bool MultiLine { get; set; }

        /// <summary>Gets or sets whether the bar takes its whole row.</summary>
        public bool UseWholeRow { get; set; }
    }

    /// <summary>A bar of a manager: its links shown as a tool strip docked on a side of the form.</summary>
    public class Bar
    {
        private readonly LinksInfo mLinksPersistInfo = new LinksInfo();
        private readonly BarLinksHolder mHolder = new BarLinksHolder(false);
        private readonly OptionsBar mOptionsBar = new OptionsBar();
        private readonly AppearanceObject mAppearance = new AppearanceObject(SystemColors.ControlText, SystemColors.Control);
        private ToolStrip mStrip;
        private bool mVisible = true;
        private BarDockStyle mDockStyle = BarDockStyle.Top;

        /// <summary>Gets or sets the name that identifies the bar in a saved layout.</summary>
        public string BarName { get; set; }

        /// <summary>Gets or sets the text of the bar.</summary>
        public string Text { get; set; }

        /// <summary>Gets or sets the column of the bar in its row.</summary>
        public int DockCol { get; set; }

        /// <summary>Gets or sets the row of the bar on its side; row 0 is nearest the edge.</summary>
        public int DockRow { get; set; }

        /// <summary>Gets or sets the offset of the bar in its row.</summary>
        public int Offset { get; set; }

        /// <summary>Gets or sets where the bar floats.</summary>
        public Point FloatLocation { get; set; }

        /// <summary>Gets or sets the size of the floating bar.</summary>
        public Size FloatSize { get; set; }

        /// <summary>Gets or sets where the bar may be docked.</summary>
        public BarCanDockStyle CanDockStyle { get; set; }

        /// <summary>Gets the options of the bar.</summary>
        public OptionsBar OptionsBar
        {
            get { return mOptionsBar; }
        }

        /// <summary>Gets the appearance of the bar.</summary>
        public AppearanceObject Appearance
        {
            get { return mAppearance; }
        }

        /// <summary>Gets the manager of the bar.</summary>
        public BarManager Manager { get; internal set; }

        /// <summary>Gets the links recorded by the designer; they are made when the manager is initialized.</summary>
        public LinksInfo LinksPersistInfo
        {
            get { return mLinksPersistInfo; }
        }

        /// <summary>Gets the links of the bar.</summary>
        public IList<BarItemLink> ItemLinks
        {
            get { return mHolder.Links.AsReadOnly(); }
        }

        /// <summary>Gets or sets the side the bar is docked to.</summary>
        public BarDockStyle DockStyle
        {
            get { return mDockStyle; }
            set
            {
                mDockStyle = value;
                ApplyDockRowCol();
            }
        }

        /// <summary>Gets or sets whether the bar is shown.</summary>
        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                ApplyDockRowCol();
            }
        }

        /// <summary>Adds a link of the item at the end of the bar.</summary>
        public BarItemLink AddItem(BarItem item)
        {
            return mHolder.Add(item, false);
        }

        /// <summary>Removes all links.</summary>
        public void ClearLinks()
        {
            mHolder.Clear();
        }

        /// <summary>Places the bar in its row and column on its side again.</summary>
        public void ApplyDockRowCol()
        {
            if (Manager != null)
            {
                Manager.LayoutBars();
            }
        }

        /// <summary>Gets the control that shows the bar.</summary>
        public Control GetBarControl()
        {
            if (mStrip == null)
            {
                bool mainMenu = Manager != null && Manager.MainMenu == this;
                mStrip = mainMenu ? new MenuStrip() : new ToolStrip();
                mStrip.Dock = System.Windows.Forms.DockStyle.Top;
                if (!mainMenu)
                {
                    mStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
                }
                mStrip.GripStyle = ToolStripGripStyle.Hidden;
                mStrip.Text = Text;
                mStrip.BackColor = mAppearance.BackColor;
                mHolder.InMenu = mainMenu;
                mHolder.Attach(mStrip.Items);
            }
            return mStrip;
        }

        internal ToolStrip Strip
        {
            get { return mStrip; }
        }

        internal void CreateLinks()
        {
            mHolder.Clear();
            mHolder.AddRange(mLinksPersistInfo);
        }

        internal void DestroyControl()
        {
            if (mStrip != null)
            {
                mStrip.Dispose();
                mStrip = null;
            }
        }
    }

    /// <summary>The bars of a manager.</summary>
    public class BarCollection : IEnumerable<Bar>
    {
        private readonly List<Bar> mBars = new List<Bar>();
        private readonly BarManager mManager;

        internal BarCollection(BarManager manager)
        {
            mManager = manager;
        }

        /// <summary>Gets the number of bars.</summary>
        public int Count
        {
            get { return mBars.Count; }
        }

        /// <summary>Adds bars to the manager.</summary>
        public void AddRange(Bar[] bars)
        {
            foreach (Bar bar in bars)
            {
                bar.Manager = mManager;
                mBars.Add(bar);
            }
        }

        /// <summary>Removes all bars from the manager and the form.</summary>
        public void Clear()
        {
            foreach (Bar bar in mBars)
            {
                bar.DestroyControl();
                bar.Manager = null;
            }
            mBars.Clear();
            mManager.LayoutBars();
        }

        /// <summary>Enumerates the bars.</summary>
        public IEnumerator<Bar> GetEnumerator()
        {
            return mBars.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The items of a manager.</summary>
    public class BarItemCollection : IEnumerable<BarItem>
    {
        private readonly List<BarItem> mItems = new List<BarItem>();
        private readonly BarManager mManager;

        internal BarItemCollection(BarManager manager)
        {
            mManager = manager;
        }

        /// <summary>Gets the number of items.</summary>
        public int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>Adds items to the manager.</summary>
        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items)
            {
                item.Manager = mManager;
                mItems.Add(item);
            }
        }

        /// <summary>Enumerates the items.</summary>
        public IEnumerator<BarItem> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The area on a side of the form where bars are docked, as high as its visible bars; a bar
    /// wraps its items onto more lines when they do not fit its width.
    /// </summary>
    public class BarDockControl : Panel
    {
        private readonly List<Control> mStrips = new List<Control>();
        private const int MinBarHeight = 25;
        private int mFittedWidth = -1;
        private bool mFitting;

        internal void LayoutBars(IEnumerable<Bar> bars)
        {
            SuspendLayout();
            Controls.Clear();
            foreach (Control strip in mStrips)
            {
                strip.Layout -= Strip_Layout;
            }
            mStrips.Clear();
            List<Bar> shown = new List<Bar>(bars);
            shown.Sort(delegate(Bar x, Bar y) { return x.DockRow != y.DockRow ? x.DockRow.CompareTo(y.DockRow) : x.DockCol.CompareTo(y.DockCol); });
            for (int i = shown.Count - 1; i >= 0; i--)
            {
                Control strip = shown[i].GetBarControl();
                Controls.Add(strip);
                mStrips.Add(strip);
                strip.Layout += Strip_Layout;
            }
            FitHeight();
            ResumeLayout(true);
        }

        /// <summary>The bars wrap anew when the width changes.</summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (Width != mFittedWidth)
            {
                FitHeight();
            }
        }

        private void Strip_Layout(object sender, LayoutEventArgs e)
        {
            if (!mFitting && !IsDisposed && !Disposing && !InvokeRequired)
            {
                FitHeight();
            }
        }

        /// <summary>Gives each bar the height of its lines (at least one line), and the area the height of its bars.</summary>
        private void FitHeight()
        {
            mFitting = true;
            mFittedWidth = Width;
            int height = 0;
            foreach (ToolStrip strip in mStrips)
            {
                int stripHeight = strip.LayoutStyle == ToolStripLayoutStyle.Flow
                    ? Math.Max(MinBarHeight, strip.GetPreferredSize(new Size(Width, 0)).Height)
                    : strip.GetPreferredSize(Size.Empty).Height;
                if (strip.Height != stripHeight)
                {
                    strip.Height = stripHeight;
                }
                height += stripHeight;
            }
            if (Height != height)
            {
                Height = height;
            }
            mFitting = false;
        }
    }

    /// <summary>The dock controls of a manager, in the order top, bottom, left, right.</summary>
    public class BarDockControlCollection : List<BarDockControl>
    {
        private static readonly DockStyle[] mSides = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };

        /// <summary>Adds the dock control of the next side.</summary>
        public new void Add(BarDockControl control)
        {
            control.Dock = mSides[Count % mSides.Length];
            control.Size = Size.Empty;
            base.Add(control);
        }
    }

    /// <summary>The repository items of a manager.</summary>
    public class RepositoryItemCollection : List<RepositoryItem>
    {
    }

    /// <summary>The appearance of the bars of a controller.</summary>
    public class BarAppearances
    {
        private Font mItemsFont = Control.DefaultFont;
        private readonly AppearanceObject mBar = new AppearanceObject(SystemColors.ControlText, SystemColors.Control);

        /// <summary>Raised when the font of the items changes.</summary>
        internal event EventHandler Changed;

        /// <summary>Gets or sets the font of the items.</summary>
        public Font ItemsFont
        {
            get { return mItemsFont; }
            set
            {
                mItemsFont = value ?? Control.DefaultFont;
                if (Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets the appearance of the bars.</summary>
        public AppearanceObject Bar
        {
            get { return mBar; }
        }
    }

    /// <summary>The look shared by bars and dock panels.</summary>
    public class BarAndDockingController : Component, ISupportInitialize
    {
        private readonly BarAppearances mAppearancesBar = new BarAppearances();
        private readonly UserLookAndFeel mLookAndFeel = new UserLookAndFeel();

        /// <summary>Creates a controller owned by the container.</summary>
        public BarAndDockingController(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>Gets the appearance of the bars.</summary>
        public BarAppearances AppearancesBar
        {
            get { return mAppearancesBar; }
        }

        /// <summary>Gets the paint style.</summary>
        public UserLookAndFeel LookAndFeel
        {
            get { return mLookAndFeel; }
        }

        /// <summary>Gets or sets the name of the paint style.</summary>
        public string PaintStyleName { get; set; }

        /// <summary>Starts initialization.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends initialization.</summary>
        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Puts its bars on the form as tool strips and clicks its items on their shortcuts (a
    /// ShortcutItemClick handler may cancel). Saves and restores the layout of the bars and of the
    /// dock manager's panels as XML.
    /// </summary>
    public class BarManager : Component, ISupportInitialize, IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;
        private readonly BarCollection mBars;
        private readonly BarItemCollection mItems;
        private readonly BarDockControlCollection mDockControls = new BarDockControlCollection();
        private readonly RepositoryItemCollection mRepositoryItems = new RepositoryItemCollection();
        private BarAndDockingController mController;
        private Form mForm;
        private bool mInitialized;

        /// <summary>Creates a manager owned by the container.</summary>
        public BarManager(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
            mBars = new BarCollection(this);
            mItems = new BarItemCollection(this);
        }

        /// <summary>Raised when a shortcut is about to click an item.</summary>
        public event ShortcutItemClickEventHandler ShortcutItemClick;

        /// <summary>Gets or sets whether the user may customize the bars.</summary>
        public bool AllowCustomization { get; set; }

        /// <summary>Gets or sets whether menus show all their items.</summary>
        public bool ShowFullMenus { get; set; }

        /// <summary>Gets or sets the largest item identifier in use.</summary>
        public int MaxItemId { get; set; }

        /// <summary>Gets or sets the bar shown as the main menu.</summary>
        public Bar MainMenu { get; set; }

        /// <summary>Gets or sets the dock manager whose panels the layout includes.</summary>
        public DockManager DockManager { get; set; }

        /// <summary>Gets the bars.</summary>
        public BarCollection Bars
        {
            get { return mBars; }
        }

        /// <summary>Gets the items.</summary>
        public BarItemCollection Items
        {
            get { return mItems; }
        }

        /// <summary>Gets the dock controls of the sides.</summary>
        public BarDockControlCollection DockControls
        {
            get { return mDockControls; }
        }

        /// <summary>Gets the repository items of the editors on the bars.</summary>
        public RepositoryItemCollection RepositoryItems
        {
            get { return mRepositoryItems; }
        }

        /// <summary>Gets or sets the controller; its items font is used by the bars.</summary>
        public BarAndDockingController Controller
        {
            get { return mController; }
            set
            {
                mController = value;
                if (mController != null)
                {
                    mController.AppearancesBar.Changed += delegate { ApplyFont(); };
                }
            }
        }

        /// <summary>Gets or sets the form the bars are on; its keys reach the shortcuts once it is loaded.</summary>
        public Form Form
        {
            get { return mForm; }
            set
            {
                mForm = value;
                if (mForm != null)
                {
                    mForm.Load += delegate { Application.AddMessageFilter(this); };
                    mForm.Disposed += delegate { Application.RemoveMessageFilter(this); };
                }
            }
        }

        /// <summary>Gets the controller in use.</summary>
        public BarAndDockingController GetController()
        {
            if (mController == null)
            {
                Controller = new BarAndDockingController(null);
            }
            return mController;
        }

        /// <summary>Starts initialization.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Makes the links recorded by the designer and shows the bars.</summary>
        public void EndInit()
        {
            foreach (BarItem item in mItems)
            {
                BarSubItem subItem = item as BarSubItem;
                if (subItem != null)
                {
                    subItem.CreateLinks();
                }
            }
            foreach (Bar bar in mBars)
            {
                bar.CreateLinks();
            }
            mInitialized = true;
            LayoutBars();
            ApplyFont();
            if (mForm != null && MainMenu != null)
            {
                mForm.MainMenuStrip = MainMenu.GetBarControl() as MenuStrip;
            }
        }

        /// <summary>
        /// Clicks the item of the shortcut when the key goes to the form and no handler cancels. An F1 that no item
        /// takes asks for help, as Windows does and Mono does not: HelpRequested is raised from the focused control up
        /// to the form until a handler handles it.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if ((m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN) || mForm == null || !mForm.ContainsFocus)
            {
                return false;
            }
            Keys key = (Keys)(int)m.WParam & Keys.KeyCode;
            if (ProcessShortcut(key | Control.ModifierKeys))
            {
                return true;
            }
            HelpEventArgs help = new HelpEventArgs(Control.MousePosition);
            MethodInfo raise = typeof(Control).GetMethod("OnHelpRequested", BindingFlags.Instance | BindingFlags.NonPublic);
            for (Control control = (key | Control.ModifierKeys) == Keys.F1 ? Control.FromChildHandle(m.HWnd) : null; control != null && !help.Handled; control = control.Parent)
            {
                raise.Invoke(control, new object[] { help });
            }
            return help.Handled;
        }

        /// <summary>Clicks the enabled item with the shortcut unless a ShortcutItemClick handler cancels; true when an item has it.</summary>
        internal bool ProcessShortcut(Keys keyData)
        {
            foreach (BarItem item in mItems)
            {
                if (item.ItemShortcut == null || item.ItemShortcut.Key != keyData || !item.Enabled)
                {
                    continue;
                }
                ShortcutItemClickEventArgs e = new ShortcutItemClickEventArgs(item, item.ItemShortcut);
                if (ShortcutItemClick != null)
                {
                    ShortcutItemClick(this, e);
                }
                if (e.Cancel)
                {
                    return false;
                }
                item.PerformClick(null);
                return true;
            }
            return false;
        }

        /// <summary>Writes the bars (visibility, side, row, column, offset) and the dock panels to the file.</summary>
        public void SaveLayoutToXml(string xmlFile)
        {
            if (xmlFile == null)
            {
                throw new ArgumentNullException("xmlFile");
            }
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(xmlFile, settings))
            {
                writer.WriteStartElement("XtraSerializer");
                foreach (Bar bar in mBars)
                {
                    writer.WriteStartElement("Bar");
                    writer.WriteAttributeString("BarName", bar.BarName);
                    writer.WriteAttributeString("Visible", bar.Visible.ToString());
                    writer.WriteAttributeString("DockStyle", bar.DockStyle.ToString());
                    writer.WriteAttributeString("DockRow", bar.DockRow.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("DockCol", bar.DockCol.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Offset", bar.Offset.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                if (DockManager != null)
                {
                    DockManager.SaveLayout(writer);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>Applies a layout written by SaveLayoutToXml: bars by name, dock panels by identifier.</summary>
        public void RestoreLayoutFromXml(string xmlFile)
        {
            XmlDocument document = new XmlDocument();
            document.Load(xmlFile);
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Bar"))
            {
                foreach (Bar bar in mBars)
                {
                    if (bar.BarName == element.GetAttribute("BarName"))
                    {
                        bar.DockRow = int.Parse(element.GetAttribute("DockRow"), CultureInfo.InvariantCulture);
                        bar.DockCol = int.Parse(element.GetAttribute("DockCol"), CultureInfo.InvariantCulture);
                        bar.Offset = int.Parse(element.GetAttribute("Offset"), CultureInfo.InvariantCulture);
                        bar.DockStyle = (BarDockStyle)Enum.Parse(typeof(BarDockStyle), element.GetAttribute("DockStyle"));
                        bar.Visible = bool.Parse(element.GetAttribute("Visible"));
                    }
                }
            }
            if (DockManager != null)
            {
                DockManager.RestoreLayout(document.DocumentElement);
            }
        }

        /// <summary>Shows the visible bars in the dock control of their side, by row and column.</summary>
        internal void LayoutBars()
        {
            if (!mInitialized || mDockControls.Count < 2)
            {
                return;
            }
            List<Bar> top = new List<Bar>();
            List<Bar> bottom = new List<Bar>();
            foreach (Bar bar in mBars)
            {
                if (bar.Visible && bar.DockStyle == BarDockStyle.Top)
                {
                    top.Add(bar);
                }
                else if (bar.Visible && bar.DockStyle == BarDockStyle.Bottom)
                {
                    bottom.Add(bar);
                }
            }
            mDockControls[0].LayoutBars(top);
            mDockControls[1].LayoutBars(bottom);
        }

        private void ApplyFont()
        {
            if (mController == null)
            {
                return;
            }
            foreach (Bar bar in mBars)
            {
                if (bar.Strip != null)
                {
                    bar.Strip.Font = mController.AppearancesBar.ItemsFont;
                }
            }
            LayoutBars();
        }
    }
}
