/*
 * Holds the display state of one workbook tree-list cell: whether a flag or an image is shown, a
 * color, and selected and data-error markers. Apart from the constructor defaults, it is plain
 * get/set properties over private fields.
 */
using System.Drawing;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    public class WorkbookTreeListCell
    {
        /// <summary>
        /// A cell built from a color alone defaults to showing an image and no flag.
        /// </summary>
        public WorkbookTreeListCell(Color clr)
            : this(false, clr)
        {
            // This runs after the chained constructor has set mShowImage to false, so it must stay
            // below that call or the image default is lost.
            mShowImage = true;
        }

        /// <summary>
        /// A cell built from a flag alone is drawn in black with no image.
        /// </summary>
        public WorkbookTreeListCell(bool flag)
            : this(flag, Color.Black)
        {   
        }

        /// <summary>
        /// The selected and data-error markers always start false, whichever constructor is used.
        /// </summary>
        public WorkbookTreeListCell(bool flag, Color clr)
        {
            mShowFlag = flag;
            mColor = clr;

            mShowImage = false;
            mSelected = false;
            mDataError = false;
        }

        #region Pulblic Fields

        public bool ShowFlag
        {
            get { return mShowFlag; }
            set { mShowFlag = value; }
        }

        public Color Color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public bool ShowImage
        {
            get { return mShowImage; }
            set { mShowImage = value; }
        }

        public bool Selected
        {
            get { return mSelected; }
            set { mSelected = value; }
        }

        public bool DataError
        {
            get { return mDataError; }
            set { mDataError = value; }
        }

        #endregion

        #region Private Fields

        private bool mShowFlag;
        private Color mColor;
        private bool mShowImage;
        private bool mSelected;
        private bool mDataError;
        #endregion
    }
}
