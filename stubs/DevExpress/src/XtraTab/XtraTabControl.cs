// Stand-in for the third-party UI library (DevExpress.XtraTab): written from its callers in this
// repository, built on System.Windows.Forms.
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraTab
{
    /// <summary>Data of a change of the selected page.</summary>
    public class TabPageChangedEventArgs : EventArgs
    {
        internal TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        /// <summary>Gets the page selected before.</summary>
        public XtraTabPage PrevPage { get; private set; }

        /// <summary>Gets the page selected now.</summary>
        public XtraTabPage Page { get; private set; }
    }

    /// <summary>Handles a change of the selected page.</summary>
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    /// <summary>A page of a tab control.</summary>
    public class XtraTabPage : Panel
    {
        private bool mPageEnabled = true;

        /// <summary>Gets or sets the header text.</summary>
        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                if (Parent != null) Parent.Invalidate();
            }
        }

        /// <summary>Gets or sets whether the page can be used; a disabled page can't be chosen by its header.</summary>
        public bool PageEnabled
        {
            get { return mPageEnabled; }
            set
            {
                mPageEnabled = value;
                Enabled = value;
                if (Parent != null) Parent.Invalidate();
            }
        }
    }

    /// <summary>The ordered pages of a tab control.</summary>
    public class XtraTabPageCollection : ReadOnlyCollection<XtraTabPage>
    {
        private XtraTabControl mOwner;

        internal XtraTabPageCollection(XtraTabControl owner) : base(new List<XtraTabPage>())
        {
            mOwner = owner;
        }

        /// <summary>Adds a page at the end.</summary>
        public void Add(XtraTabPage page)
        {
            Insert(Count, page);
        }

        /// <summary>Inserts a page; the first page of the control becomes the selected one.</summary>
        public void Insert(int index, XtraTabPage page)
        {
            if (page == null || Contains(page)) return;
            Items.Insert(Math.Max(0, Math.Min(index, Count)), page);
            page.Visible = false;
            mOwner.Controls.Add(page);
            mOwner.OnPagesChanged(null, -1);
        }

        /// <summary>Removes a page; when it was selected, its neighbour is selected.</summary>
        public void Remove(XtraTabPage page)
        {
            int index = IndexOf(page);
            if (index < 0) return;
            Items.RemoveAt(index);
            mOwner.Controls.Remove(page);
            mOwner.OnPagesChanged(page, index);
        }

        /// <summary>Moves a page to a new position.</summary>
        public void Move(int newPosition, XtraTabPage page)
        {
            if (!Items.Remove(page)) return;
            Items.Insert(Math.Max(0, Math.Min(newPosition, Count)), page);
            mOwner.Invalidate();
        }
    }

    /// <summary>
    /// A tab control: a header strip (unless hidden) above the selected page, which fills the
    /// rest. Selecting a page shows it, hides the others and raises SelectedPageChanged.
    /// </summary>
    public class XtraTabControl : Control, ISupportInitialize
    {
        private const int mHeaderHeight = 22;
        private XtraTabPage mSelectedTabPage;
        private BorderStyles mBorderStyle = BorderStyles.Default;
        private DefaultBoolean mShowTabHeader = DefaultBoolean.Default;
        private AppearanceObject mAppearance = new AppearanceObject(SystemColors.ControlText, SystemColors.Control);
        private UserLookAndFeel mLookAndFeel = new UserLookAndFeel();
        private bool mInitializing;

        /// <summary>Creates an empty tab control.</summary>
        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            mAppearance.Changed += delegate { Invalidate(); };
        }

        /// <summary>Raised when another page is selected.</summary>
        public event TabPageChangedEventHandler SelectedPageChanged;

        /// <summary>Gets the pages.</summary>
        public XtraTabPageCollection TabPages { get; private set; }

        /// <summary>Gets or sets the selected page; only a page of the control can be selected.</summary>
        public XtraTabPage SelectedTabPage
        {
            get { return mSelectedTabPage; }
            set
            {
                if (value == mSelectedTabPage || (value != null && !TabPages.Contains(value))) return;
                XtraTabPage prevPage = mSelectedTabPage;
                mSelectedTabPage = value;
                LayoutPages();
                if (SelectedPageChanged != null) SelectedPageChanged(this, new TabPageChangedEventArgs(prevPage, value));
            }
        }

        /// <summary>Gets or sets the position of the selected page.</summary>
        public int SelectedTabPageIndex
        {
            get { return TabPages.IndexOf(mSelectedTabPage); }
            set
            {
                if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value];
            }
        }

        /// <summary>Gets or sets the border style.</summary>
        public BorderStyles BorderStyle { get { return mBorderStyle; } set { mBorderStyle = value; LayoutPages(); } }

        /// <summary>Gets or sets whether the header strip is shown; only False hides it.</summary>
        public DefaultBoolean ShowTabHeader { get { return mShowTabHeader; } set { mShowTabHeader = value; LayoutPages(); } }

        /// <summary>Gets the appearance; its BackColor fills the control when Options.UseBackColor is set.</summary>
        public AppearanceObject Appearance { get { return mAppearance; } }

        /// <summary>Gets the paint style.</summary>
        public UserLookAndFeel LookAndFeel { get { return mLookAndFeel; } }

        /// <summary>Starts initialization; layout waits for EndInit.</summary>
        public void BeginInit()
        {
            mInitializing = true;
        }

        /// <summary>Ends initialization and lays out the pages.</summary>
        public void EndInit()
        {
            mInitializing = false;
            LayoutPages();
        }

        internal void OnPagesChanged(XtraTabPage removedPage, int removedIndex)
        {
            if (removedPage != null && removedPage == mSelectedTabPage)
            {
                mSelectedTabPage = TabPages.Count > 0 ? TabPages[Math.Min(removedIndex, TabPages.Count - 1)] : null;
                LayoutPages();
                if (SelectedPageChanged != null) SelectedPageChanged(this, new TabPageChangedEventArgs(removedPage, mSelectedTabPage));
            }
            else if (mSelectedTabPage == null && TabPages.Count > 0) SelectedTabPage = TabPages[0];
            LayoutPages();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutPages();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            for (int i = 0; i < TabPages.Count; i++)
            {
                if (GetHeaderBounds(i).Contains(e.Location) && TabPages[i].PageEnabled)
                {
                    SelectedTabPage = TabPages[i];
                    break;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color back = mAppearance.Options.UseBackColor ? mAppearance.BackColor : BackColor;
            using (SolidBrush brush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
            for (int i = 0; HeaderVisible && i < TabPages.Count; i++)
            {
                XtraTabPage page = TabPages[i];
                Rectangle bounds = GetHeaderBounds(i);
                e.Graphics.FillRectangle(page == mSelectedTabPage ? SystemBrushes.Window : SystemBrushes.Control, bounds);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds);
                TextRenderer.DrawText(e.Graphics, page.Text, Font, bounds, page.PageEnabled ? ForeColor : SystemColors.GrayText);
            }
            if (mBorderStyle != BorderStyles.NoBorder)
            {
                ControlPaint.DrawBorder(e.Graphics, GetPageBounds(), SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
            base.OnPaint(e);
        }

        private bool HeaderVisible { get { return mShowTabHeader != DefaultBoolean.False; } }

        private Rectangle GetHeaderBounds(int index)
        {
            if (!HeaderVisible) return Rectangle.Empty;
            int x = 0;
            for (int i = 0; i < index; i++) x += TextRenderer.MeasureText(TabPages[i].Text, Font).Width + 12;
            return new Rectangle(x, 0, TextRenderer.MeasureText(TabPages[index].Text, Font).Width + 12, mHeaderHeight - 1);
        }

        private Rectangle GetPageBounds()
        {
            Rectangle bounds = ClientRectangle;
            if (HeaderVisible)
            {
                bounds.Y += mHeaderHeight;
                bounds.Height -= mHeaderHeight;
            }
            if (mBorderStyle != BorderStyles.NoBorder) bounds.Inflate(-1, -1);
            return bounds;
        }

        private void LayoutPages()
        {
            if (mInitializing) return;
            Rectangle bounds = GetPageBounds();
            foreach (XtraTabPage page in TabPages)
            {
                if (page == mSelectedTabPage) page.Bounds = bounds;
                page.Visible = page == mSelectedTabPage;
            }
            Invalidate();
        }
    }
}
