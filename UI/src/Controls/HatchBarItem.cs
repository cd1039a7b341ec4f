using System;
using System.Drawing.Drawing2D;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Autodesk.Takeoff.Common;

namespace Autodesk.Takeoff.UI.Controls
{
    /// <summary>
    /// A bar editor of the hatch of an area: a list of hatch patterns; choosing one raises
    /// HatchChanged.
    /// </summary>
    internal class HatchBarItem : BarEditItem
    {
        #region Fields
        private ITakeoffHatchData mHatchData;
        #endregion

        #region Events
        /// <summary>
        /// Raised when the user chose a hatch.
        /// </summary>
        public event EventHandler HatchChanged;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the HatchBarItem with its caption.
        /// </summary>
        public HatchBarItem(string caption)
        {
            Caption = caption;
            Width = 100;
            PaintStyle = BarItemPaintStyle.Caption;
            RepositoryItemComboBox patterns = new RepositoryItemComboBox();
            patterns.TextEditStyle = TextEditStyles.DisableTextEditor;
            foreach (HatchStyle style in Enum.GetValues(typeof(HatchStyle)))
            {
                if (!patterns.Items.Contains(style))
                {
                    patterns.Items.Add(style);
                }
            }
            Edit = patterns;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the hatch shown.
        /// </summary>
        public ITakeoffHatchData HatchData
        {
            get
            {
                return mHatchData;
            }
            set
            {
                mHatchData = value;
                HatchData hatch = value as HatchData;
                EditValue = hatch != null ? (object)hatch.Style : null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// A pattern chosen by the user becomes the hatch and raises HatchChanged.
        /// </summary>
        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            HatchData hatch = mHatchData as HatchData;
            if (EditValue is HatchStyle && (hatch == null || hatch.Style != (HatchStyle)EditValue))
            {
                mHatchData = new HatchData((HatchStyle)EditValue);
                if (HatchChanged != null)
                {
                    HatchChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A hatch: the pattern an area is filled with.
    /// </summary>
    internal class HatchData : ITakeoffHatchData
    {
        /// <summary>
        /// Initializes a new instance of the HatchData with its pattern.
        /// </summary>
        public HatchData(HatchStyle style)
        {
            Style = style;
        }

        /// <summary>
        /// Gets the pattern.
        /// </summary>
        public HatchStyle Style { get; private set; }
    }
}
