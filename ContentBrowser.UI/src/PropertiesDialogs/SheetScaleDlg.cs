/*
 * Lets the user derive a sheet scale by measuring a segment on the sheet and typing its real-world
 * length in a chosen unit. Both lengths are converted to base units and stored on a
 * SectionScaleProperties object, the measured one as OnPageScale and the typed one as ActualScale.
 * When that object raises PropertiesValueChanged, its proportion is parsed into a standard scale,
 * which is shown and enables OK. Tool events are attached in Shown and detached in FormClosed.
 * After closing, Tag holds the chosen scale if OK was pressed and null otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.ContentBrowser.UI.PropertiesDialogs
{
    /// <summary>
    /// Dialog for the user to alter sheet scale.
    /// </summary>
    public partial class SheetScaleDlg : Form
    {
        #region ---- Public Constructors ----

        /// <summary>
        /// Initializes a new instance of the <see cref="SheetScaleDlg" /> class.
        /// </summary>
        /// <param name="takeoffCore"> new takeoff core. </param>
        public SheetScaleDlg(Common.Interfaces.ITakeoffCore takeoffCore)
        {
            InitializeComponent();
            // The tool and core are kept for the dialog's lifetime; the tool's events are attached
            // in Shown and detached in FormClosed.
            mCustomScaleTool = takeoffCore.CustomScaleTool;
            mTakeoffCore = takeoffCore;
            InitializeControls();
        }

        #endregion

        #region ---- Private Methods ----

        /// <summary>
        /// Initialize the controlsr in this deleg.
        /// </summary>
        private void InitializeControls()
        {
            InitializeDrawingUnits();

            InitializeBaselineSegment();

            InitializeScale();
        }

        /// <summary>
        /// Initialize Scale.
        /// </summary>
        private void InitializeScale()
        {
            mScaleLabelText.Text = string.Empty;
        }

        /// <summary>
        /// Initialize the baseline segment.
        /// </summary>
        private void InitializeBaselineSegment()
        {
            mBaselineLabelText.Text = string.Empty;
        }

        /// <summary>
        /// Initialize the units of measures.
        /// </summary>
        private void InitializeDrawingUnits()
        {
            // Item order must match TranlateIndexToUOM, which maps list position n to enum value n
            // + 1. Inserting or reordering items therefore changes which unit a typed baseline
            // length is converted from.
            mDrawingUnitsComboBox.Items.Clear();
            mDrawingUnitsComboBox.Items.Add(ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_INCHES);
            mDrawingUnitsComboBox.Items.Add(ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_FEET);
            mDrawingUnitsComboBox.Items.Add(ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_FEETANDINCHES);
            mDrawingUnitsComboBox.Items.Add(ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_YARDS);
            mDrawingUnitsComboBox.Items.Add(ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_MILES);
            mDrawingUnitsComboBox.Items.Add(ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_MILLIMETERS);
            mDrawingUnitsComboBox.Items.Add(ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_CENTIMETERS);
            mDrawingUnitsComboBox.Items.Add(ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_METERS);
            mDrawingUnitsComboBox.Items.Add(ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_KILOMETERS);
            mDrawingUnitsComboBox.Items.Add(ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_POINTS);
            mDrawingUnitsComboBox.Items.Add(ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_TWIPS);
            // Default selection of the second item; Load replaces it with feet or meters according
            // to the project unit system.
            mDrawingUnitsComboBox.SelectedIndex = 1;
        }

        #endregion

        #region ---- Private Event handlers ----

        /// <summary>
        /// Initialize the controllers.
        /// </summary>
        private void SheetScaleDlg_Load(object sender, EventArgs e)
        {
            mMeasuredLengthLabelText.Text = string.Empty;
            // A fresh NaN-valued proportional scale is created on each load, so values from an
            // earlier showing are not carried over. Tag is cleared so that closing without OK
            // reports no scale, and OK stays disabled until a valid scale is computed.
            mSectionScale = new SectionScaleProperties(double.NaN, Double.NaN, ScaleStyle.ProportionalScaleStyle);
            Tag = null;
            mSectionScale.PropertiesValueChanged += mSectionScale_PropertiesValueChanged;
            mButtonOK.Enabled = false;
            UnitSystem system = GetProjectSettingUnitSystem();

            // Selecting by item text works because these are the same resource strings added in
            // InitializeDrawingUnits.
            if (UnitSystem.Imperial == system)
            {
                mDrawingUnitsComboBox.SelectedItem = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_FEET;
            }
            else
            {
                mDrawingUnitsComboBox.SelectedItem = ContentBrowser.Properties.Resources.STR_PROPERTY_SCALE_METERS;
            }
        }

        /// <summary>
        /// Create the custom scale tool.
        /// </summary>
        private void SheetScaleDlg_Shown(object sender, EventArgs e)
        {
            // Handlers are attached before the tool is enabled, so measurements reach this dialog
            // from the start.
            mCustomScaleTool.CustomScaleCreated += mCustomScaleTool_CustomScaleCreated;
            mCustomScaleTool.CustomScaleModified += mCustomScaleTool_CustomScaleModified;
            mCustomScaleTool.Enable = true;
            Focus();
        }

        /// <summary>
        /// Event triggered when the custom scale tool is finished.
        /// </summary>
        private void mCustomScaleTool_CustomScaleModified(object sender, EventArgs e)
        {
            TakeoffToolEventArgs eventArgs = e as TakeoffToolEventArgs;
            // The measured length is rounded to 5 decimals, e.g. 12.3456789 becomes 12.34568, and
            // that rounded value is both shown and used for the scale.
            double inputMeasurement = MathUtilities.Round((double)eventArgs.TakeoffToolData.Measurement, 5);
            // Measurements with an unknown unit are ignored and leave the previous on-page length
            // in place.
            if (UnitOfMeasurement.UOMUnknown == eventArgs.TakeoffToolData.Unit)
            {
                return;
            }
            UnitOfMeasurement unit = eventArgs.TakeoffToolData.Unit;
            if (UnitOfMeasurement.UOMUnknown == unit)
            {
                return;
            }

            string unitString = UOMStringConverter.ConvertUOMToString(unit, UnitType.Length, Quantifier.Full);
            // When the unit has no full length name, the label falls back to the name for feet.
            if (string.IsNullOrEmpty(unitString))
            {
                unitString = UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.FootFT, UnitType.Length, Quantifier.Full);
            }

            mMeasuredLengthLabelText.Text = inputMeasurement.ToString(CultureInfo.CurrentCulture)
                                            + " " +
                                            unitString;
            // Converting to the base unit puts the on-page length in the same unit as ActualScale,
            // which is converted the same way; e.g. with a rate r, a reading of 2 becomes 2r.
            mSectionScale.OnPageScale = inputMeasurement * UOMTranslator.ConversionRateToBaseUnit(unit);
        }

        /// <summary>
        /// Create custom scale tool.
        /// </summary>
        private void mCustomScaleTool_CustomScaleCreated(object sender, EventArgs e)
        {
            // Starting a new measurement resets the on-page length to 0 until CustomScaleModified
            // supplies the measured value.
            mSectionScale.OnPageScale = 0;
        }

        /// <summary>
        /// Button ok has pressed.
        /// </summary>
        private void mButtonOK_Click(object sender, EventArgs e)
        {
            // The caller reads Tag after the dialog closes. It holds the last valid scale
            // computed, since OK is enabled only while one exists.
            Tag = mEquivalentScale;
            Close();
        }

        /// <summary>
        /// Button cancel has pressed.
        /// </summary>
        private void mButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handle properties changed event.
        /// </summary>
        private void mSectionScale_PropertiesValueChanged(object sender, EventArgs e)
        {
            string txt = string.Empty;
            // Text is produced only when the proportion is defined and parses to a scale other
            // than NaN or Published. Every other case blanks the label and disables OK, so OK is
            // enabled exactly when the label has text.
            double proportionalScale = mSectionScale.ProportionScale;

            if (false == Double.IsNaN(proportionalScale))
            {
                SectionScaleProperties scale = SectionScaleParser.Parse(proportionalScale);
                if (null != scale &&
                    false == scale.Equals(SectionScaleProperties.NaN) &&
                    false == scale.Equals(SectionScaleProperties.Published))
                {
                    txt = scale.ToString(5);
                    // mEquivalentScale changes only on a valid result, so it can keep an earlier
                    // value while OK is disabled.
                    mEquivalentScale = scale;
                }
            }

            mScaleLabelText.Text = txt;
            mButtonOK.Enabled = (false == string.IsNullOrEmpty(txt));
        }

        /// <summary>
        /// Baseline text changed.
        /// </summary>
        private void mBaselineText_TextChanged(object sender, EventArgs e)
        {
            double outcome = double.NaN;
            // Text that does not parse in the current culture, including an empty box, sets
            // ActualScale to 0 instead of keeping the old length.
            if (double.TryParse(mBaselineLabelText.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out outcome))
            {
                UnitOfMeasurement msrUnit = TranlateIndexToUOM(mDrawingUnitsComboBox.SelectedIndex);
                // e.g. typing 10 with the unit at list index 1 multiplies 10 by the conversion
                // rate of enum value 2.
                mSectionScale.ActualScale = outcome * UOMTranslator.ConversionRateToBaseUnit(msrUnit);
            }
            else
            {
                mSectionScale.ActualScale = 0;
            }
        }

        /// <summary>
        ///To read the selected units and if the selected units and baseline segment differ.
        /// </summary>
        private void mDrawingUnitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            double outcome = double.NaN;
            // Changing the unit re-converts the current baseline text, so ActualScale follows the
            // new unit; text that does not parse again gives 0.
            if (double.TryParse(mBaselineLabelText.Text, out outcome))
            {
                UnitOfMeasurement msrUnit = TranlateIndexToUOM(mDrawingUnitsComboBox.SelectedIndex);
                mSectionScale.ActualScale = outcome * UOMTranslator.ConversionRateToBaseUnit(msrUnit);
            }
            else
            {
                mSectionScale.ActualScale = 0;
            }
        }

        /// <summary>
        /// Form closed.
        /// </summary>
        private void SheetScaleDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaching and disabling here stops the tool from sending measurements to a closed
            // dialog.
            mCustomScaleTool.CustomScaleCreated -= mCustomScaleTool_CustomScaleCreated;
            mCustomScaleTool.CustomScaleModified -= mCustomScaleTool_CustomScaleModified;
            mCustomScaleTool.Enable = false;
        }

        /// <summary>
        /// Form activated.
        /// </summary>
        private void SheetScaleDlg_Activated(object sender, EventArgs e)
        {
            // Re-enables the tool each time the dialog regains focus.
            mCustomScaleTool.Enable = true;
        }

        /// <summary>
        /// Tranlate index to Unit of messurement.
        /// </summary>
        private UnitOfMeasurement TranlateIndexToUOM(int index)
        {
            // Position n maps to enum value n + 1; an index whose successor is not a defined
            // UnitOfMeasurement value throws InvalidOperationException.
            if (Enum.IsDefined(typeof(UnitOfMeasurement), index + 1))
            {
                return (UnitOfMeasurement)index + 1;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Get unit system.
        /// </summary>
        private UnitSystem GetProjectSettingUnitSystem()
        {
            // Imperial is used when there is no active project, when the UNIT_SYSTEM setting is
            // not found, or when its value is negative.
            UnitSystem retUnitSystem = UnitSystem.Imperial;
            double val = 0;

            if (false == (mTakeoffCore.TakeoffInstance.ActiveProject == null) &&
                true == mTakeoffCore.TakeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting(
                            "UNIT_SYSTEM", ref val) &&
                0 <= val)
            {
                // The stored double is truncated to an int before the cast, e.g. 1.0 becomes enum
                // value 1.
                retUnitSystem = (UnitSystem)(int)val;
            }
            return retUnitSystem;
        }
        #endregion
    }
}
