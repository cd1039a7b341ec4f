/*
 * Holds the display state of one workbook tab header (its text, bounding rectangle and the dimmed,
 * enabled, selected, hover and drawn flags) and paints it with GDI+. The flags are plain settable
 * values. Draw reads them all at paint time and picks one of four looks in priority order: dimmed
 * or disabled, then selected, then hovered, then normal. Before anything is painted, a caller must
 * give the item a non-empty name and a non-empty Region, and must set IsDrawn to true. Each Draw
 * call loads its tab bitmaps from the resources, choosing the set by whether visual styles are
 * supported, and disposes them before returning.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Autodesk.Takeoff.Workbook.TabControl;

namespace Autodesk.Takeoff.Workbook.TabControl
{
    #region WorkbookTabHeaderItem

    /// <summary>
    /// Tab Page Header Item
    /// </summary>
    public class WorkbookTabHeaderItem
    {
        #region Fields

        /// <summary>
        /// Field for unique name
        /// </summary>
        private string mName;

        /// <summary>
        /// Field for Region
        /// </summary>
        private Rectangle mRegion;

        /// <summary>
        /// Field for Dimmed
        /// </summary>
        private bool mDimmed;

        /// <summary>
        /// Field for Selected
        /// </summary>
        private bool mSelected;

        /// <summary>
        /// Field for isCanRename
        /// </summary>
        private bool mCanRename;

        /// <summary>
        /// Field for CanDrag
        /// </summary>
        private bool mCanDrag;

        /// <summary>
        /// Field for Enable
        /// </summary>
        private bool mEnable;

        /// <summary>
        /// Field for MouseEnter
        /// </summary>
        private bool mMouseEnter;

        /// <summary>
        /// Field for IsDrawn
        /// </summary>
        private bool mIsDrawn;

        /// <summary>
        /// Field for workbookTabPage
        /// </summary>
        private WorkbookTabPage mWorkbookTabPage;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets Name
        /// </summary>
        public string Name
        {
            // Used as the painted tab text and as the ToString result; a null or empty name makes
            // Draw paint nothing.
            get { return this.mName; }
            set { this.mName = value; }
        }

        /// <summary>
        /// Gets or sets Region
        /// </summary>
        public Rectangle Region
        {
            // Bounding box that Draw paints into; only the exact Rectangle.Empty (all four fields
            // zero) stops painting, so a zero-size rectangle at another location still goes
            // through the drawing code.
            get { return this.mRegion; }
            set { this.mRegion = value; }
        }

        /// <summary>
        /// Gets or sets Dimmed
        /// </summary>
        public bool Dimmed
        {
            // When true, Draw uses the grey disabled look even if the tab is also selected or
            // hovered.
            get { return this.mDimmed; }
            set { this.mDimmed = value; }
        }

        /// <summary>
        /// Gets or sets Enable
        /// </summary>
        public bool Enable
        {
            // Starts true from the constructor; false gives the same grey look as Dimmed.
            get { return this.mEnable; }
            set { this.mEnable = value; }
        }

        /// <summary>
        /// Gets or sets Selected
        /// </summary>
        public bool Selected
        {
            // Selected tabs use the full Region height for their images, while hovered and normal
            // tabs use two pixels less, so the selected tab stands taller.
            get { return this.mSelected; }
            set { this.mSelected = value; }
        }

        /// <summary>
        /// Gets or sets MouseEnter
        /// </summary>
        public bool MouseEnter
        {
            // Hover flag; it only changes the look when the tab is enabled, not dimmed and not
            // selected.
            get { return this.mMouseEnter; }
            set { this.mMouseEnter = value; }
        }

        /// <summary>
        /// Gets or sets WorkbookTabPage
        /// </summary>
        public WorkbookTabPage WorkbookTabPage
        {
            // Stored only; Draw does not read it.
            get { return this.mWorkbookTabPage; }
            set { this.mWorkbookTabPage = value; }
        }

        /// <summary>
        /// Gets or sets CanRename
        /// </summary>
        public bool CanRename
        {
            // Stored only; neither ToString nor Draw reads it.
            get { return this.mCanRename; }
            set { this.mCanRename = value; }
        }

        /// <summary>
        /// Gets or sets CanDrag
        /// </summary>
        public bool CanDrag
        {
            // Stored only; neither ToString nor Draw reads it.
            get { return this.mCanDrag; }
            set { this.mCanDrag = value; }
        }

        /// <summary>
        /// Gets or sets IsDrawn
        /// </summary>
        public bool IsDrawn
        {
            // False by default, and Draw returns at once while it is false, so it must be set
            // before a header is painted.
            get { return this.mIsDrawn; }
            set { this.mIsDrawn = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the WorkBookTabHeaderItem class.
        /// </summary>
        /// <param name="name">tab page name</param>
        public WorkbookTabHeaderItem(string name)
        {
            this.mName = name;
            // Enable starts true so a new header paints in its normal look; every other flag
            // starts false and Region starts empty, so Draw paints nothing until Region and
            // IsDrawn are set.
            this.mEnable = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Override the toString method
        /// </summary>
        /// <returns>the String of header</returns>
        public override string ToString()
        {
            // A null name falls back to the object's type name; an empty name is returned as is.
            if (this.mName == null)
            {
                return base.ToString();
            }

            return this.mName;
        }

        /// <summary>
        /// Draws the specified g.
        /// </summary>
        /// <param name="g">The graphic object</param>
        /// <param name="f">The font object</param>
        public virtual void Draw(Graphics g, Font f)
        {
            // A null Graphics is ignored rather than raising an error.
            if ( g == null )
            {
                return;
            }

            if (string.IsNullOrEmpty( this.mName ) || this.mRegion == Rectangle.Empty)
            {
                return;
            }

            if (!mIsDrawn)
            {
                return;
            }

            // Builds an outline open at the top with rounded bottom corners, used only by the
            // dimmed or disabled branch. For a Region of (0,0,60,20): left edge (0,0)-(0,14),
            // quarter arc in the 8x8 box at (0,10), bottom edge at y=18 from x=4 to 56, arc in the
            // box at (52,10), right edge (60,14)-(60,0).
            GraphicsPath gp = new GraphicsPath();
            gp.AddLine(new Point(mRegion.X, mRegion.Y), 
                new Point(mRegion.X, mRegion.Y + mRegion.Height - 6));
            gp.AddArc(new Rectangle( mRegion.X, mRegion.Y + mRegion.Height - 10, 8, 8), 180f, -90);
            gp.AddLine(new Point(mRegion.X + 4, mRegion.Y + mRegion.Height - 2),
                new Point(mRegion.X + mRegion.Width - 4, mRegion.Y + mRegion.Height - 2));
            gp.AddArc(new Rectangle(mRegion.X + mRegion.Width - 8, mRegion.Y + mRegion.Height - 10, 8, 8), 90f, -90);
            gp.AddLine(new Point(mRegion.X + mRegion.Width, mRegion.Y + mRegion.Height - 6),
                new Point(mRegion.X + mRegion.Width, mRegion.Y));
            Bitmap leftPart = null;
            Bitmap middlePart = null;
            Bitmap rightPart = null;
            Bitmap unselectLeftPart = null;
            Bitmap unselectMiddlePart = null;
            Bitmap unselectRightPart = null;
            Bitmap hoverLeftPart = null;
            Bitmap hoverMiddlePart = null;
            Bitmap hoverRightPart = null;

            // XP-style images are used when visual styles are supported; in the classic set the
            // hover slots reuse the unselected images, so hovering shows no change there.
            if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
            {
                leftPart = Properties.Resources.IMG_WB_TabSelectedLeftSide_XPDefault;
                middlePart = Properties.Resources.IMG_WB_TabSelectedMiddle_XPDefault;
                rightPart = Properties.Resources.IMG_WB_TabSelectedRightSide_XPDefault;
                unselectLeftPart = Properties.Resources.IMG_WB_TabUnSelectedLeftSide_XPDefault;
                unselectMiddlePart = Properties.Resources.IMG_WB_TabUnSelectedMiddle_XPDefault;
                unselectRightPart = Properties.Resources.IMG_WB_TabUnSelectedRightSide_XPDefault;
                hoverLeftPart = Properties.Resources.IMG_WB_TabHoverLeftSide_XPDefult;
                hoverMiddlePart = Properties.Resources.IMG_WB_TabHoverMiddle_XPDefault;
                hoverRightPart = Properties.Resources.IMG_WB_TabHoverRightSide_XPDefault;
            }
            else
            {
                leftPart = Properties.Resources.IMG_WB_TabSelectedLeftSide_Classic;
                middlePart = Properties.Resources.IMG_WB_TabSelectedMiddle_Classic;
                rightPart = Properties.Resources.IMG_WB_TabSelectedRightSide_Classic;
                unselectLeftPart = Properties.Resources.IMG_WB_TabUnSelectedLeftSide_Classic;
                unselectMiddlePart = Properties.Resources.IMG_WB_TabUnSelectedMiddle_Classic;
                unselectRightPart = Properties.Resources.IMG_WB_TabUnSelectedRightSide_Classic;
                hoverLeftPart = Properties.Resources.IMG_WB_TabUnSelectedLeftSide_Classic;
                hoverMiddlePart = Properties.Resources.IMG_WB_TabUnSelectedMiddle_Classic;
                hoverRightPart = Properties.Resources.IMG_WB_TabUnSelectedRightSide_Classic;
            }

            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                // The order of these tests sets the priority: a dimmed or disabled tab is always
                // drawn grey, with the filled outline and embossed disabled text, whatever its
                // selected or hover flags are.
                if (this.mDimmed || (!this.mEnable))
                {                    
                    sf.Alignment = StringAlignment.Center;
                    g.FillPath(Brushes.WhiteSmoke, gp);
                    g.DrawPath(Pens.Silver, gp );
                    ControlPaint.DrawStringDisabled(g, this.mName, f, SystemColors.Control, this.mRegion, sf);
                }
                else if (this.mSelected && (!this.mDimmed))
                {
                    // Three-slice painting: a 3-pixel left cap, the middle image stretched into
                    // 1-pixel columns across Width-6 pixels, then a 3-pixel right cap. For Width
                    // 60 that is the cap at Left..Left+2, 54 columns from Left+3 to Left+56, and
                    // the right cap at Left+57..Left+59. If Width is 6 or less the loop draws
                    // nothing and the caps meet or overlap.
                    g.DrawImage(leftPart, new Rectangle(this.mRegion.Left, this.mRegion.Top, 3, this.mRegion.Height),
                        new Rectangle(new Point(0, 0), leftPart.Size), GraphicsUnit.Pixel);

                    for (int i = 0; i < this.mRegion.Width - 6; i++)
                    {
                        g.DrawImage(middlePart, new Rectangle(this.mRegion.Left +3 + i, this.mRegion.Top, 1, this.mRegion.Height),
                         new Rectangle(new Point(0, 0), middlePart.Size), GraphicsUnit.Pixel);
                    }
                    g.DrawImage(rightPart, new Rectangle(this.mRegion.Left + this.mRegion.Width -3, this.mRegion.Top, 3, this.mRegion.Height),
                        new Rectangle(new Point(0, 0), rightPart.Size), GraphicsUnit.Pixel);

                    // Text is centered horizontally and shifted down one pixel with one pixel less
                    // height, placing it lower within the taller selected tab.
                    g.DrawString(this.mName, f, Brushes.Black,
                        new Rectangle(this.mRegion.Left, this.mRegion.Top + 1, this.mRegion.Width, this.mRegion.Height -1), sf);
                }
                else if (this.mMouseEnter)
                {                    
                    // Same three-slice layout as the selected branch, but two pixels shorter than
                    // Region.
                    g.DrawImage(hoverLeftPart, new Rectangle(this.mRegion.Left, this.mRegion.Top, 3, this.mRegion.Height -2),
                        new Rectangle(new Point(0, 0), hoverLeftPart.Size), GraphicsUnit.Pixel);

                    for (int i = 0; i < this.mRegion.Width - 6; i++)
                    {
                        g.DrawImage(hoverMiddlePart, new Rectangle(this.mRegion.Left + 3 + i, this.mRegion.Top, 1, this.mRegion.Height - 2),
                            new Rectangle(new Point(0, 0), hoverMiddlePart.Size), GraphicsUnit.Pixel);
                    }

                    g.DrawImage(hoverRightPart, new Rectangle(this.mRegion.Left + this.mRegion.Width - 3, this.mRegion.Top, 3, this.mRegion.Height - 2),
                        new Rectangle(new Point(0, 0), hoverRightPart.Size), GraphicsUnit.Pixel);                                  
                    g.DrawString(this.mName, f, Brushes.Black,
                        new Rectangle(this.mRegion.Left, this.mRegion.Top, this.mRegion.Width, this.mRegion.Height -2), sf);
                }                
                else
                {
                    // Normal look when no other flag applies; same geometry as the hover branch,
                    // using the unselected images.
                    g.DrawImage(unselectLeftPart, new Rectangle(this.mRegion.Left, this.mRegion.Top, 3, this.mRegion.Height - 2),
                        new Rectangle(new Point(0, 0), unselectLeftPart.Size), GraphicsUnit.Pixel);

                    for (int i = 0; i < this.mRegion.Width - 6; i++)
                    {
                        g.DrawImage(unselectMiddlePart, new Rectangle(this.mRegion.Left + 3 + i, this.mRegion.Top, 1, this.mRegion.Height - 2),
                            new Rectangle(new Point(0, 0), unselectMiddlePart.Size), GraphicsUnit.Pixel);
                    }

                    g.DrawImage(unselectRightPart, new Rectangle(this.mRegion.Left + this.mRegion.Width - 3, this.mRegion.Top, 3, this.mRegion.Height - 2),
                        new Rectangle(new Point(0, 0), unselectRightPart.Size), GraphicsUnit.Pixel);
                    g.DrawString(this.mName, f, Brushes.Black,
                       new Rectangle(this.mRegion.Left, this.mRegion.Top, this.mRegion.Width, this.mRegion.Height - 2), sf);
                }
            }
            // The bitmaps loaded for this call, including those for looks that were not drawn, are
            // released here once painting is done.
            leftPart.Dispose();
            middlePart.Dispose();
            rightPart.Dispose();
            unselectLeftPart.Dispose();
            unselectMiddlePart.Dispose();
            unselectRightPart.Dispose();
            hoverLeftPart.Dispose();
            hoverMiddlePart.Dispose();
            hoverRightPart.Dispose();

        }
        #endregion
    }

    #endregion
}
