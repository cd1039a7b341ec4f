/*
 * Shows a DevExpress tooltip whose body is a two-column table of names and values, painted by hand
 * instead of as plain text. ShowHint stores the item, the name/value map and the colon choice,
 * measures the widest name, value and title, and hands a plain-text version to the base
 * controller. OnCalcSize then widens the tooltip to the measured row width, and OnCustomDraw
 * paints the title and each name/value row before clearing the map. Custom sizing and drawing
 * happen only while the map holds entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DevExpress.Utils;

using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.QuantityToolTip
{
    /// <summary>
    /// DevExpress custom tooltip. Allows for custom painting of tooltip and column/row formatting.
    /// </summary>
    internal class TakeoffToolTip : ToolTipController
    {
        /// <summary>
        /// Appended after every name as padding between the name and value columns.
        /// </summary>
        private string mTab = "   ";
        private string mColon = ":";
        /// <summary>
        /// Used both to measure text widths and as the body font; chosen from the OS version in
        /// SetAppearance.
        /// </summary>
        private Font mFont;
        /// <summary>
        /// ShowHint ignores a repeat request for this same item until ResetShownObject clears it.
        /// </summary>
        private object mShownObject;
        private bool mNeedColon;
        private NameValueCollection mToolTipMap = new NameValueCollection();
        /// <summary>
        /// Pixel width of the widest formatted name, which is also the x offset of the value
        /// column.
        /// </summary>
        private int mMaxNameWidth;
        /// <summary>
        /// Larger of the title width and the name-plus-value width, used as the tooltip's minimum
        /// width.
        /// </summary>
        private int mMaxRowWidth;

        /// <summary>
        /// Constructor for the XtraToolTipController.
        /// </summary>
        /// <param name="container">IContainer passed from the DataViewer.</param>
        public TakeoffToolTip(IContainer container)
            : base(container)
        {
            SetAppearance();
            // int.MaxValue keeps the tooltip from timing out on its own.
            this.AutoPopDelay = int.MaxValue;
            this.ToolTipLocation = ToolTipLocation.RightBottom;
        }

        /// <summary>
        /// Returns object that is currently displaying the tooltip.
        /// </summary>
        public object ShownObject
        {
            get
            {
                return mShownObject;
            }
        }

        /// <summary>
        /// Resets object that is currently displaying the tooltip (so that when move mouse off object,
        /// tooltip doesn't hide).
        /// </summary>
        public void ResetShownObject()
        {
            mShownObject = null;
        }

        /// <summary>
        /// Shows the tooltip that will format the values inserted into the map.
        /// </summary>
        /// <param name="item">Object that is currently displaying the tooltip.</param>
        /// <param name="title">Title of tooltip.</param>
        /// <param name="map">NameValueColleciton of values to be formatted in tooltip window.</param>
        /// <param name="needColon">Boolean stating whether or not colon should separate the names and values.</param>
        public void ShowHint(object item, string title, NameValueCollection map, bool needColon)
        {
            // Null or empty maps, a null item and the item already shown all return without
            // changing any state.
            if (map == null || map.Count == 0 || item == null || item == mShownObject)
                return;

            // The previous hint is hidden before the stored map and widths are replaced, since
            // OnCustomDraw reads them.
            HideHint();
            mShownObject = item;
            mToolTipMap = map;
            mNeedColon = needColon;

            // Widths are measured before the base ShowHint so the sizing and drawing overrides
            // read the values for this map.
            SetMaxNameLengths(title, map);

            // The plain text, one line per value, is what the base controller receives to show.
            string text = FormatToolTip(map);
            ShowHint(text, title);
        }

        /// <summary>
        /// Overriden method for calculating the size of the tooltip.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCalcSize(ToolTipControllerCalcSizeEventArgs e)
        {
            base.OnCalcSize(e);

            if (IsInCustomMode())
            {
                int width = mMaxRowWidth;
                // The size only grows: a base width of 120 with mMaxRowWidth 150 gives 150, but a
                // base width of 200 is kept.
                if (width > e.Size.Width)
                    e.Size = new Size(width, e.Size.Height);
            }
        }

        /// <summary>
        /// Overriden method for the custom drawing of the tooltip.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCustomDraw(ToolTipControllerCustomDrawEventArgs e)
        {
            base.OnCustomDraw(e);

            if (IsInCustomMode())
            {
                // Rows start 3 px in from the left edge and 2 px below the top, each one font
                // height tall.
                int rightOffset = 3;
                int xStart = e.Bounds.X + rightOffset;
                int yStart = 2;
                int yDelta = mFont.Height;

                if (!string.IsNullOrEmpty(e.ShowInfo.Title))
                {
                    e.Cache.DrawString(e.ShowInfo.Title, e.ShowInfo.AppearanceTitle.Font,
                        e.ShowInfo.AppearanceTitle.GetForeBrush(e.Cache),
                        new Rectangle(xStart, e.Bounds.Y + yStart, e.Bounds.Width - rightOffset, yDelta),
                        StringFormat.GenericTypographic);
                    // A title pushes the rows down by one line.
                    yStart += yDelta;
                }

                // The value column gets whatever width is left after the offset and the name
                // column.
                int valueLength = e.Bounds.Width - rightOffset - mMaxNameWidth;

                for (int i = 0; i < mToolTipMap.Count; i++)
                {
                    string displayName = GetNameString(mToolTipMap.Keys[i]);
                    string[] values = mToolTipMap.GetValues(i);

                    // A name with several values is repeated on one row per value, matching the
                    // lines built by FormatToolTip.
                    for (int j = 0; j < values.Length; j++)
                    {
                        e.Cache.DrawString(displayName, e.ShowInfo.Appearance.Font,
                            e.ShowInfo.Appearance.GetForeBrush(e.Cache),
                            new Rectangle(xStart, e.Bounds.Y + yStart, mMaxNameWidth, yDelta),
                            StringFormat.GenericTypographic);

                        e.Cache.DrawString(values[j], e.ShowInfo.Appearance.Font,
                            e.ShowInfo.Appearance.GetForeBrush(e.Cache),
                            new Rectangle(xStart + mMaxNameWidth, e.Bounds.Y + yStart, valueLength, yDelta),
                            StringFormat.GenericTypographic);

                        yStart += yDelta;
                    }
                }
                // This also empties the caller's NameValueCollection, because mToolTipMap holds
                // the same reference that was passed to ShowHint.
                mToolTipMap.Clear();
                // Handled stops the controller's default painting of the text.
                e.Handled = true;
            }
        }

        #region private methods
        private bool IsInCustomMode()
        {
            if (mToolTipMap != null && mToolTipMap.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Builds one line per value: name, optional colon, padding, value; a key Area holding 10
        /// and 12 gives two lines, each starting with the Area label.
        /// </summary>
        private string FormatToolTip(NameValueCollection map)
        {
            string str = string.Empty;
            for (int i = 0; i < map.Count; i++)
            {
                string[] values = map.GetValues(i);
                for (int j = 0; j < values.Length; j++)
                {
                    str += GetNameString(map.Keys[i]);

                    str += values[j] + Environment.NewLine;
                }
            }
            return str;
        }

        /// <summary>
        /// For example, Length with mNeedColon true gives "Length:" followed by three spaces.
        /// </summary>
        private string GetNameString(string name)
        {
            string colon = string.Empty;
            if (mNeedColon)
                colon = mColon;

            return string.Format("{0}{1}{2}", name, colon, mTab);
        }

        /// <summary>
        /// Names are collected once per key and values once each, since only the widest of each is
        /// kept.
        /// </summary>
        private void SetMaxNameLengths(string title, NameValueCollection map)
        {
            List<string> valuesList = new List<string>();
            List<string> namesList = new List<string>();

            for (int i = 0; i < map.Count; i++)
            {
                string displayName = GetNameString(map.Keys[i]);
                namesList.Add(displayName);

                string[] values = map.GetValues(i);
                for (int j = 0; j < values.Length; j++)
                {
                    valuesList.Add(values[j]);
                }
            }

            mMaxNameWidth = StringHelper.Instance.GetMaxWidthOfStrings(mFont, namesList);
            int maxValueWidth = StringHelper.Instance.GetMaxWidthOfStrings(mFont, valuesList);
            // For example, a widest name of 80 px and widest value of 50 px give 130; a 150 px
            // title then makes mMaxRowWidth 150.
            int tooltipWidth = mMaxNameWidth + maxValueWidth;
            int titleWidth = GetPaintLength(title);

            if (titleWidth > tooltipWidth)
                mMaxRowWidth = titleWidth;
            else
                mMaxRowWidth = tooltipWidth;
        }

        /// <summary>
        /// Measures through TextRenderer in the body font mFont.
        /// </summary>
        private int GetPaintLength(string str)
        {
            return TextRenderer.MeasureText(str, mFont).Width;
        }

        #region appearance settings
        private void SetAppearance()
        {
            // mFont must be set first, since the title font is derived from it below.
            mFont = GetFontPerSystem();

            Appearance.Font = mFont;

            Appearance.BackColor = Color.FromArgb(255, 255, 255, 255);
            Appearance.BackColor2 = Color.FromArgb(255, 230, 230, 234);
            Appearance.GradientMode = LinearGradientMode.Vertical;

            Appearance.BorderColor = Color.FromArgb(255, 134, 134, 134);

            Appearance.ForeColor = Color.FromArgb(255, 76, 76, 76);

            #region AppearanceTitle
            AppearanceTitle.ForeColor = Appearance.ForeColor;
            // The title is a bold copy of the body font and is trimmed with an ellipsis rather
            // than wrapped.
            AppearanceTitle.Font = new Font(mFont, FontStyle.Bold);
            AppearanceTitle.TextOptions.Trimming = Trimming.EllipsisWord;
            AppearanceTitle.TextOptions.WordWrap = WordWrap.NoWrap;
            AppearanceTitle.Options.UseTextOptions = true; 
            #endregion
        }

        private Font GetFontPerSystem()
        {
            Font font = Appearance.Font;

            // Once major is 5 or more only the minor number decides: 5.2 or 6.2 give Segoe UI,
            // while 5.1, 6.0, 6.1 or 10.0 give Tahoma; below 5 the default appearance font is
            // kept.
            int minorVersion = Environment.OSVersion.Version.Minor;
            int majorVersion = Environment.OSVersion.Version.Major;

            if (majorVersion >= 5)
            {
                if (minorVersion > 1)
                    font = new Font("Segoe UI", font.Size);
                else
                    font = new Font("Tahoma", font.Size);
            }

            return font;
        }
        #endregion
        #endregion

    }
}
