/*
 * Builds the DevExpress bar items of a contextual toolbar, stores each under a
 * ContextualToolbarControlIdentify key in one static dictionary, and connects them to the model in
 * both directions. The constructor fills the dictionary, and toolbar layouts fetch items through
 * GetBarItem. Model values come in through the static SetValue, which writes into the controls
 * while the shared mLock flag is raised. User edits go out through event handlers that return
 * early while mLock is raised; otherwise they raise ItemValueChanged with the key and a converted
 * value, so values set from code are not echoed back. Editable fields also switch the instance's
 * global keyboard blocking on and off as they gain and lose focus.
 */
using Autodesk.Takeoff.Calculate;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.UI.Controls;
using Autodesk.Takeoff.UI.Properties;
using Autodesk.Takeoff.Utilities;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.Takeoff.UI.Forms.Toolbar
{
    /// <summary>
    /// The pool and the lock are static, so SetValue runs without an instance. Every handler wired
    /// during setup belongs to the instance that built the pool, so the events raised are that
    /// instance's ItemValueChanged and RequestChangeTitle.
    /// </summary>
    internal class ControlPool
    {
        #region inner

        /// <summary>
        /// Maps each toolbar key to its single bar item. It is filled with Dictionary.Add, which
        /// throws on a duplicate key, so each key is added once and the static pool can be built
        /// only once per process. Lookups through the indexer throw KeyNotFoundException for a key
        /// that was never added; GetBarItem returns null instead.
        /// </summary>
        private static Dictionary<ContextualToolbarControlIdentify, BarItem> mToolbarItemPool = new Dictionary<ContextualToolbarControlIdentify, BarItem>();

        /// <summary>
        /// Raised while SetValue or setup code writes into controls. Every handler that reports a
        /// value checks it first and returns, so changes made from code never reach
        /// ItemValueChanged. It is static, so it covers the handlers of any instance.
        /// </summary>
        private static bool mLock = false;

        /// <summary>
        /// When false, SetValue returns at once without raising mLock or touching any control. It
        /// starts true.
        /// </summary>
        private static bool mReceiveADRSetValue = true;

        /// <summary>
        /// Owner of the BlockGlobalKeyboardEvents switch. EditableControl_Enter and
        /// EditableControl_Leave turn that switch on and off around focus.
        /// </summary>
        private ITakeoffInstance mTakeoffInstance;

        /// <summary>
        /// Set when global keyboard events were already blocked as an editable control gained
        /// focus, so the matching Leave keeps the block. One flag is shared by all editable
        /// controls of this instance.
        /// </summary>
        private bool mGlobalEventLockedOutSide;

        /// <summary>
        /// Occurs when [item value changed].
        /// </summary>
        public event EventHandler<ItemValueChangeEventArgs> ItemValueChanged;

        /// <summary>
        /// Occurs when [request change title].
        /// </summary>
        public event EventHandler<RequestChangeTitleEventArgs> RequestChangeTitle;

        #endregion inner

        #region

        /// <summary>
        /// Stores the instance before the controls are built, because the focus handlers wired
        /// during setup read it. The pool is filled from this constructor rather than a static one,
        /// so the handlers bind to this instance.
        /// </summary>
        public ControlPool(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
            initializeControlPool();
        }

        #endregion

        /// <summary>
        /// set value for action data results object.
        /// </summary>
        /// <param name="identify"></param>
        /// <param name="value"></param>
        internal static void SetValue(ContextualToolbarControlIdentify identify, object value)
        {
            // The check comes before mLock is raised, so a disabled receiver leaves the lock and
            // all controls exactly as they were.
            if (!mReceiveADRSetValue)
            {
                return;
            }
            // Raised for the whole switch so that each change event fired by the writes below
            // returns early instead of reporting. Keys with no case, such as OffsetX, the cutout
            // buttons or the two-point and three-point pairs, pass through without any write.
            mLock = true;
            switch (identify)
            {
                // Convert.ToInt32 accepts any numeric box. A size below 1 shows the NOVALUE text.
                // Otherwise the number is written with invariant digits, without the font-size
                // suffix that the list entries carry; for example, 12 becomes "12". If the pooled
                // item is not a NumericBarItem, nothing is written.
                case ContextualToolbarControlIdentify.CalloutTextSize:
                    {
                        if (mToolbarItemPool[identify] is NumericBarItem button)
                        {
                            int size = Convert.ToInt32(value);
                            if (size < 1)
                            {
                                button.EditValue = "NOVALUE";
                            }
                            else
                            {
                                button.EditValue = size.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    break;

                // Null is the one value that is not cast. It paints the swatch with
                // SystemColors.Control. Any other value must be a boxed Color, or the unboxing
                // throws InvalidCastException.
                case ContextualToolbarControlIdentify.TextColor:
                    {
                        ColorBarItem button = mToolbarItemPool[identify] as ColorBarItem;
                        if (value != null)
                        {
                            button.Color = (Color)value;
                        }
                        else
                        {
                            button.Color = System.Drawing.SystemColors.Control;
                        }
                    }
                    break;

                // The value is unboxed straight to Color, so the caller must pass a boxed Color.
                case ContextualToolbarControlIdentify.LineColor:
                    {
                        ColorBarItem button = mToolbarItemPool[identify] as ColorBarItem;
                        button.Color = (Color)value;
                    }
                    break;

                // Only the swatch is updated here. The fill opacity field is set separately
                // through the FillColorOpacity case, and the two are only combined again when the
                // user edits one of them.
                case ContextualToolbarControlIdentify.FillColor:
                    {
                        ColorBarItem button = mToolbarItemPool[identify] as ColorBarItem;
                        button.Color = (Color)value;
                    }
                    break;

                // The incoming number is an alpha byte. OpacityConvertor.AlphaToOpacity turns it
                // into the opacity that UpdateOpacityBarItem shows with a percent sign.
                // Convert.ToByte throws OverflowException below 0 or above 255, so callers must
                // stay in that range.
                case ContextualToolbarControlIdentify.FillColorOpacity:
                    {
                        long value64 = Convert.ToInt64(value);
                        UpdateOpacityBarItem(identify, Autodesk.Takeoff.Utilities.Color.OpacityConvertor.AlphaToOpacity(Convert.ToByte(value64)));
                    }
                    break;

                // Selects the combo entry whose Index equals the value. The cast needs a boxed
                // int, and an index that matches no entry leaves the previous selection in place.
                case ContextualToolbarControlIdentify.StrokeWidth:
                    {
                        SetCheckItemValueByIndex(identify, (int)value);
                    }
                    break;

                // The check box and the value are inverted: true unchecks the box and false checks
                // it. Fill_EditValueChanged inverts again when reporting, so a value set here and
                // then re-reported by the user comes back unchanged.
                case ContextualToolbarControlIdentify.FillColorEnabled:
                    {
                        bool isChecked = !Convert.ToBoolean(value);
                        BarEditItem item = mToolbarItemPool[identify] as BarEditItem;
                        item.EditValue = isChecked;
                    }
                    break;

                // Uses the same inversion as FillColorEnabled. Border_CheckedChanged undoes it
                // when the user clicks the box.
                case ContextualToolbarControlIdentify.BorderColorEnabled:
                    {
                        bool isChecked = !Convert.ToBoolean(value);
                        BarEditItem item = mToolbarItemPool[identify] as BarEditItem;
                        item.EditValue = isChecked;
                    }
                    break;

                // Assigned as given. The image combo shows the item whose Value equals it, so the
                // value must be one of the shape values 0 to 4 built in initializeControlPool.
                case ContextualToolbarControlIdentify.ShapeLineKind:
                    {
                        BarEditItem item = mToolbarItemPool[identify] as BarEditItem;
                        item.EditValue = value;
                    }
                    break;

                // The combo is reconfigured on every call before the value is applied. Its text
                // box is made read-only, hot tracking is turned on, and null is allowed with empty
                // null text, so an unmatched value shows a blank field.
                case ContextualToolbarControlIdentify.AutoTakeoffLabelPosition:
                    {
                        BarEditItem item = mToolbarItemPool[identify] as BarEditItem;
                        RepositoryItemComboBox combboxRepositoryItem = item.Edit as RepositoryItemComboBox;
                        if (combboxRepositoryItem != null)
                        {
                            combboxRepositoryItem.TextEditStyle = TextEditStyles.DisableTextEditor;
                            combboxRepositoryItem.HotTrackItems = true;
                            combboxRepositoryItem.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
                            combboxRepositoryItem.NullText = string.Empty;

                            // Subtracts 60001, the inverse of LabelPos_HiddenEditor. For example,
                            // 60001 selects the first entry and 60005 the fifth. A value of 60000
                            // or 60006 gives an index outside 0 to 4 and clears the selection to
                            // null. The cast needs a boxed int.
                            int selectIndex = (int)value;
                            selectIndex -= 60001;
                            if (selectIndex >= 0 && selectIndex < combboxRepositoryItem.Items.Count)
                            {
                                item.EditValue = combboxRepositoryItem.Items[selectIndex];
                            }
                            else
                            {
                                item.EditValue = null;
                            }
                        }
                    }
                    break;

                // Uses the same index lookup as StrokeWidth. LegendLabelStyle_EditValueChanged
                // reports the entry's Value rather than its Index.
                case ContextualToolbarControlIdentify.LegendLabelStyle:
                    {
                        SetCheckItemValueByIndex(identify, (int)value);
                    }
                    break;

                // Quantity type entries are found by Index in the same way. A value with no
                // matching entry keeps the current selection.
                case ContextualToolbarControlIdentify.LegendShowQtyType:
                    {
                        SetCheckItemValueByIndex(identify, (int)value);
                    }
                    break;

                // Assigned directly. The radio group checks the item whose value equals it, so
                // callers pass a SingleClickAutoTakeoffOption member like those used when the
                // group was built.
                case ContextualToolbarControlIdentify.SingleClickOption:
                    {
                        BarEditItem item = mToolbarItemPool[identify] as BarEditItem;
                        item.EditValue = value;
                    }
                    break;

                // StrokeStyle is the key of the stamp combo, whose entries are numbered 1 to 7.
                // Stamp_EditValueChanged reports the same Index, so the value round-trips between
                // this case and that handler.
                case ContextualToolbarControlIdentify.StrokeStyle:
                    {
                        SetCheckItemValueByIndex(identify, (int)value);
                    }
                    break;

                // CalloutLabelPosition is the key of the callout symbol image combo, whose item
                // values run from 0 to 8. Symbol_EditValueChanged reports SelectedIndex, which
                // equals those values because the items were added in value order.
                case ContextualToolbarControlIdentify.CalloutLabelPosition:
                    {
                        BarEditItem item = mToolbarItemPool[identify] as BarEditItem;
                        item.EditValue = value;
                    }
                    break;

                // Only the swatch changes. The item color opacity has its own case, and both are
                // merged into one Color only when the user edits either of them.
                case ContextualToolbarControlIdentify.ItemColor:
                    {
                        ColorBarItem button = mToolbarItemPool[identify] as ColorBarItem;
                        button.Color = (Color)value;
                    }
                    break;

                // Unlike FillColorOpacity, this value is already a percentage and is shown without
                // alpha conversion. The cast needs exactly a boxed long, so a boxed int throws
                // InvalidCastException. A negative value shows the NOVALUE text, and a value above
                // 255 makes Convert.ToByte throw.
                case ContextualToolbarControlIdentify.ItemColorOpacity:
                    {
                        long value64 = (long)value;
                        if (value64 < 0)
                        {
                            BarEditItem item = mToolbarItemPool[identify] as BarEditItem;
                            item.EditValue = "NOVALUE";
                        }
                        else
                        {
                            UpdateOpacityBarItem(identify, Convert.ToByte(value64));
                        }
                    }
                    break;

                // Each mode case sets its own button to the value and its partner to the opposite.
                // For example, LinearLineMode with false releases the line button and presses
                // LinearArcMode. Both keys must hold BarButtonItems.
                case ContextualToolbarControlIdentify.LinearLineMode:
                    {
                        SetButtonToggleState(identify, ContextualToolbarControlIdentify.LinearArcMode, (bool)value);
                    }
                    break;

                case ContextualToolbarControlIdentify.LinearArcMode:
                    {
                        SetButtonToggleState(identify, ContextualToolbarControlIdentify.LinearLineMode, (bool)value);
                    }
                    break;

                // Single and multiple segment buttons form another exclusive pair. They are
                // handled the same way, so exactly one of the two is down afterwards.
                case ContextualToolbarControlIdentify.LinearSingleSegment:
                    {
                        SetButtonToggleState(identify, ContextualToolbarControlIdentify.LinearMultipleSegment, (bool)value);
                    }
                    break;

                case ContextualToolbarControlIdentify.LinearMultipleSegment:
                    {
                        SetButtonToggleState(identify, ContextualToolbarControlIdentify.LinearSingleSegment, (bool)value);
                    }
                    break;

                // The area pair follows the same rule: its own button takes the value and the arc
                // partner takes the opposite.
                case ContextualToolbarControlIdentify.AreaLineMode:
                    {
                        SetButtonToggleState(identify, ContextualToolbarControlIdentify.AreaArcMode, (bool)value);
                    }
                    break;

                case ContextualToolbarControlIdentify.AreaArcMode:
                    {
                        SetButtonToggleState(identify, ContextualToolbarControlIdentify.AreaLineMode, (bool)value);
                    }
                    break;

                // The polyline backout pair follows the same rule. The four pairs have independent
                // state, so setting one never moves another.
                case ContextualToolbarControlIdentify.PolylineBackoutLineMode:
                    {
                        SetButtonToggleState(identify, ContextualToolbarControlIdentify.PolylineBackoutArcMode, (bool)value);
                    }
                    break;

                case ContextualToolbarControlIdentify.PolylineBackoutArcMode:
                    {
                        SetButtonToggleState(identify, ContextualToolbarControlIdentify.PolylineBackoutLineMode, (bool)value);
                    }
                    break;

                // Assigned directly. Count symbol items carry values 0 to 21, the same as their
                // image positions, so the value picks the symbol with that image.
                case ContextualToolbarControlIdentify.CountSymbol:
                    {
                        BarEditItem item = mToolbarItemPool[identify] as BarEditItem;
                        item.EditValue = value;
                    }
                    break;

                // A negative size shows NOVALUE, but 0 is written as "0", whereas CalloutTextSize
                // blanks anything below 1. The cast needs exactly a boxed int.
                case ContextualToolbarControlIdentify.CountSymbolSize:
                    {
                        NumericBarItem button = mToolbarItemPool[identify] as NumericBarItem;
                        int size = (int)value;
                        if (size < 0)
                        {
                            button.EditValue = "NOVALUE";
                        }
                        else
                        {
                            button.EditValue = size.ToString();
                        }
                    }
                    break;

                // double.MinValue acts as a sentinel: instead of assigning an angle, the item's
                // UnifiedAngle is called. Any other double is assigned as the angle. The value
                // must be a boxed double.
                case ContextualToolbarControlIdentify.Angle:
                    {
                        if (mToolbarItemPool[ContextualToolbarControlIdentify.Angle] is AngleBarItem angleItem)
                        {
                            double angleValue = (double)value;
                            if (angleValue == double.MinValue)
                            {
                                angleItem.UnifiedAngle();
                            }
                            else
                            {
                                angleItem.Angle = (double)value;
                            }
                        }
                    }
                    break;

                // The reference is cast to ITakeoffHatchData and assigned. A null value passes the
                // cast and is assigned as null.
                case ContextualToolbarControlIdentify.Hatch:
                    {
                        if (mToolbarItemPool[ContextualToolbarControlIdentify.Hatch] is HatchBarItem hatchItem)
                        {
                            hatchItem.HatchData = (ITakeoffHatchData)value;
                        }
                    }
                    break;

                // A negative factor shows NOVALUE. Otherwise the number is written as given in the
                // current culture, so 150 appears as "150". No division is done here, whereas
                // scaleItem_ScaleChanged divides what the user types by 100 before reporting.
                case ContextualToolbarControlIdentify.Scale:
                    {
                        if (mToolbarItemPool[ContextualToolbarControlIdentify.Scale] is NumericBarItem scaleItem)
                        {
                            double scaleFactor = (double)value;
                            if (scaleFactor < 0)
                            {
                                scaleItem.EditValue = "NOVALUE";
                            }
                            else
                            {
                                scaleItem.EditValue = scaleFactor.ToString(CultureInfo.CurrentCulture);
                            }
                        }
                    }
                    break;
            }
            // Cleared only after every write, because the setters above can raise change events
            // synchronously, and those handlers must still see the lock.
            mLock = false;
        }

        /// <summary>
        /// Gets the bar item.
        /// </summary>
        /// <param name="identify">The identify.</param>
        /// <returns></returns>
        public BarItem GetBarItem(ContextualToolbarControlIdentify identify)
        {
            // Returns null for a key that was never added, where the indexer would throw. For
            // example, any key outside the set built in initializeControlPool gives null.
            BarItem result = null;
            bool returnValue = mToolbarItemPool.TryGetValue(identify, out result);
            if (returnValue == false)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Initializes the control pool.
        /// </summary>
        private void initializeControlPool()
        {
            // Each color swatch is created with Color.Red until SetValue assigns a model color.
            // The order of registration does not matter, but each key may be added only once.
            ColorBarItem colorBarItem = new ColorBarItem(Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_FILL_COLOR_CAPTION, System.Drawing.Color.Red);
            colorBarItem.ColorChanged += FillColor_ColorChanged;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.FillColor, colorBarItem);

            // The stroke swatch is stored under LineColor. Its handler reports the color with full
            // alpha instead of combining it with an opacity field, as the fill swatch does.
            colorBarItem = new ColorBarItem(Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_STROKE_CAPTION, System.Drawing.Color.Red);
            colorBarItem.ColorChanged += LineColor_ColorChanged;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.LineColor, colorBarItem);

            #region Stroke

            //Stroke:= {1,2,3,4,6,10}
            BarEditItem barEditItemStrokeWidth = new BarEditItem();
            // The combo below uses DisableTextEditor, so the user can only pick one of the listed
            // widths and cannot type a free value.
            barEditItemStrokeWidth.Width = 80;

            // Labels are built from these sizes with InvariantCulture, so the decimal separator is
            // always a dot. For example, the first label is "0.25" followed by the STR_LINEPT
            // text.
            float[] strokeSizes = new float[] { 0.25f, 0.5f, 0.75f, 1f, 2.25f, 10f };
            RepositoryItemComboBox comboBoxStroke = new RepositoryItemComboBox();
            comboBoxStroke.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Each ComboBoxItem carries an Index, which SetValue matches, and a Value, which
            // Stroke2_EditValueChanged reports. These are separate numbers, so a new width needs
            // both chosen to fit what callers send and expect.
            comboBoxStroke.Items.AddRange(new Object[] {
                new ComboBoxItem(1, strokeSizes[0].ToString(CultureInfo.InvariantCulture) + Autodesk.Takeoff.UI.Properties.Resources.STR_LINEPT, 10011),
                new ComboBoxItem(2, strokeSizes[1].ToString(CultureInfo.InvariantCulture) + Autodesk.Takeoff.UI.Properties.Resources.STR_LINEPT, 10012),
                new ComboBoxItem(3, strokeSizes[2].ToString(CultureInfo.InvariantCulture) + Autodesk.Takeoff.UI.Properties.Resources.STR_LINEPT, 10013),
                new ComboBoxItem(4, strokeSizes[3].ToString(CultureInfo.InvariantCulture) + Autodesk.Takeoff.UI.Properties.Resources.STR_LINEPT, 10014),
                new ComboBoxItem(6, strokeSizes[4].ToString(CultureInfo.InvariantCulture) + Autodesk.Takeoff.UI.Properties.Resources.STR_LINEPT, 10016),
                new ComboBoxItem(10, strokeSizes[5].ToString(CultureInfo.InvariantCulture) + Autodesk.Takeoff.UI.Properties.Resources.STR_LINEPT, 10020)
            });
            barEditItemStrokeWidth.Edit = comboBoxStroke;
            // This is the bar item's own EditValueChanged, so the handler reads the selection from
            // the pooled item rather than from the sender.
            barEditItemStrokeWidth.EditValueChanged += Stroke2_EditValueChanged;

            mToolbarItemPool.Add(ContextualToolbarControlIdentify.StrokeWidth, barEditItemStrokeWidth);
            #endregion Stroke

            #region fillColorCheck
            // The fill check shows only its caption and a 16-pixel editor. Its checked and
            // unchecked values are plain true and false, so the bool that SetValue assigns maps
            // straight to the box.
            BarEditItem barEditItemFillColorCheck = new BarEditItem();
            barEditItemFillColorCheck.Caption = Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_FILL_CAPTION;
            barEditItemFillColorCheck.PaintStyle = BarItemPaintStyle.Caption;
            barEditItemFillColorCheck.Width = 16;

            RepositoryItemCheckEdit repositoryItemCheckEditFill = new RepositoryItemCheckEdit();
            repositoryItemCheckEditFill.Appearance.BackColor = Color.Transparent;
            repositoryItemCheckEditFill.ValueChecked = true;
            repositoryItemCheckEditFill.ValueUnchecked = false;

            barEditItemFillColorCheck.Edit = repositoryItemCheckEditFill;
            // Wired on the repository item, so each in-place CheckEdit it creates raises the
            // handler with itself as sender. That is why the handler casts the sender to
            // CheckEdit.
            repositoryItemCheckEditFill.CheckStateChanged += Fill_EditValueChanged;
            // Enter resets the live editor's background to transparent each time it takes focus,
            // in addition to the repository appearance set above.
            repositoryItemCheckEditFill.Enter += Fill_Enter;

            mToolbarItemPool.Add(ContextualToolbarControlIdentify.FillColorEnabled, barEditItemFillColorCheck);
            #endregion

            #region borderColorCheck

            // The border check mirrors the fill check, except that it listens to CheckedChanged
            // rather than CheckStateChanged.
            BarEditItem barEditItemBorderColorCheck = new BarEditItem();
            barEditItemBorderColorCheck.Caption = Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_BORDER_CAPTION;
            barEditItemBorderColorCheck.PaintStyle = BarItemPaintStyle.Caption;
            barEditItemBorderColorCheck.Width = 16;
            RepositoryItemCheckEdit repositoryItemCheckEditBorder = new RepositoryItemCheckEdit();
            repositoryItemCheckEditBorder.Appearance.BackColor = Color.Transparent;
            repositoryItemCheckEditBorder.ValueChecked = true;
            repositoryItemCheckEditBorder.ValueUnchecked = false;
            barEditItemBorderColorCheck.Edit = repositoryItemCheckEditBorder;
            repositoryItemCheckEditBorder.CheckedChanged += Border_CheckedChanged;
            repositoryItemCheckEditBorder.Enter += Border_Enter;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.BorderColorEnabled, barEditItemBorderColorCheck);

            #endregion

            #region fillOpacity

            // Fill opacity uses a NumericBarItem with the current culture's percent sign, ten
            // preset entries from resources and its own error text. Unlike the item color opacity
            // below, it sets no MinValue.
            NumericBarItem BarItemOpacity = new NumericBarItem(Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_CAPTION);
            BarItemOpacity.DefaultValue = Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM3;
            BarItemOpacity.ErrorMsg = Autodesk.Takeoff.UI.Properties.Resources.STR_ADROPACITY_ERRMSG;
            BarItemOpacity.Sign = CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
            BarItemOpacity.items.AddRange(new object[] {
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM1,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM2,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM3,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM4,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM5,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM6,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM7,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM8,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM9,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM10});
            BarItemOpacity.EditValueChanged += FillColorOpacity_EditValueChanged;
            // Enter and Leave work as a pair: they turn the instance's global keyboard blocking on
            // while the field has focus and restore it afterwards. Every editable field in the
            // pool is wired the same way.
            BarItemOpacity.Edit.Enter += EditableControl_Enter;
            BarItemOpacity.Edit.Leave += EditableControl_Leave;

            mToolbarItemPool.Add(ContextualToolbarControlIdentify.FillColorOpacity, BarItemOpacity);

            #endregion fillOpacity

            #region foreColor
            // Text color is the one swatch for which SetValue accepts null, showing the system
            // control color in that case.
            colorBarItem = new ColorBarItem(Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_TEXTCOLOR_CAPTION, System.Drawing.Color.Red);
            colorBarItem.ColorChanged += TextColor_ColorChanged;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.TextColor, colorBarItem);
            #endregion

            #region text size
            // Callout text size is limited to 1 through 72. The STR_FONTSIZE text is appended to
            // the default and to each preset entry, and it is also used as the Sign.
            NumericBarItem barItemTextSize = new NumericBarItem(Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_TEXTSIZE_CAPTION);

            barItemTextSize.MinValue = 1;
            barItemTextSize.MaxValue = 72;

            string tailofFont = Autodesk.Takeoff.UI.Properties.Resources.STR_FONTSIZE;
            // The default is the smallest preset, "4" with the same suffix, so it matches the
            // first list entry exactly.
            barItemTextSize.DefaultValue = "4" + tailofFont;
            barItemTextSize.ErrorMsg = Autodesk.Takeoff.UI.Properties.Resources.STR_FONT_SIZE_ERRMSG;
            barItemTextSize.Sign = tailofFont;
            barItemTextSize.items.AddRange(new object[] {
                "4"+tailofFont,
                "8"+tailofFont,
                "9"+tailofFont,
                "10"+tailofFont,
                "11"+tailofFont,
                "12"+tailofFont,
                "14"+tailofFont,
                "15"+tailofFont,
                "18"+tailofFont,
                "20"+tailofFont,
                "22"+tailofFont,
                "24"+tailofFont,
                "26"+tailofFont,
                "28"+tailofFont,
                "36"+tailofFont,
                "48"+tailofFont,
                "72"+tailofFont});
            // Reported on HiddenEditor, which fires when the in-place editor closes, rather than
            // on each value change. The handler takes ItemClickEventArgs and does not use them.
            barItemTextSize.HiddenEditor += SizeEdit_EditValueChanged;

            barItemTextSize.Edit.Enter += EditableControl_Enter;
            barItemTextSize.Edit.Leave += EditableControl_Leave;

            mToolbarItemPool.Add(ContextualToolbarControlIdentify.CalloutTextSize, barItemTextSize);

            #endregion text size
            #region stampSelect
            // The stamp list is stored under the StrokeStyle key, and both SetValue and
            // Stamp_EditValueChanged use that key for it.
            BarEditItem barEditItemStamp = new BarEditItem();

            barEditItemStamp.Caption = Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_STAMP_CAPTION;
            barEditItemStamp.Width = 130;
            barEditItemStamp.PaintStyle = BarItemPaintStyle.Caption;

            RepositoryItemComboBox repositoryItemComboBoxStamp = new RepositoryItemComboBox();
            // The first entry is kept in a variable so that it can become the initial selection
            // below without searching the list.
            ComboBoxItem comboBoxItemStamp1 = new ComboBoxItem(1, Autodesk.Takeoff.UI.Properties.Resources.STR1_STAMP1);
            // Indexes run 1 to 7 in list order, while the resource names appear in a different
            // order. SetValue and the handler both use Index, so an entry keeps its number if the
            // list is rearranged.
            repositoryItemComboBoxStamp.Items.AddRange(new object[] {
                comboBoxItemStamp1,
                new ComboBoxItem(2, Autodesk.Takeoff.UI.Properties.Resources.STR1_STAMP7),
                new ComboBoxItem(3, Autodesk.Takeoff.UI.Properties.Resources.STR1_STAMP6),
                new ComboBoxItem(4, Autodesk.Takeoff.UI.Properties.Resources.STR1_STAMP3),
                new ComboBoxItem(5, Autodesk.Takeoff.UI.Properties.Resources.STR1_STAMP4),
                new ComboBoxItem(6, Autodesk.Takeoff.UI.Properties.Resources.STR1_STAMP5),
                new ComboBoxItem(7, Autodesk.Takeoff.UI.Properties.Resources.STR1_STAMP2)});
            barEditItemStamp.Edit = repositoryItemComboBoxStamp;
            barEditItemStamp.EditValueChanged += Stamp_EditValueChanged;
            // The lock around the initial selection keeps Stamp_EditValueChanged from running its
            // report. That handler invokes ItemValueChanged without a null check, and nothing can
            // have subscribed during construction.
            mLock = true;
            barEditItemStamp.EditValue = comboBoxItemStamp1;
            mLock = false;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.StrokeStyle, barEditItemStamp);

            #endregion stampSelect

            #region symbolSelect
            // The callout symbol list is stored under the CalloutLabelPosition key. Its nine
            // images are fetched by the names Callout1 to Callout9, and ResourceManager.GetObject
            // yields null for a name it does not find.
            BarEditItem barEditItemSymbol = new BarEditItem();

            barEditItemSymbol.Caption = Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_SYMBOL_CAPTION;
            barEditItemSymbol.Width = 35;
            barEditItemSymbol.PaintStyle = BarItemPaintStyle.Caption;

            System.Drawing.Image image1 = Autodesk.Takeoff.UI.Properties.Resources.ResourceManager.GetObject("Callout1") as System.Drawing.Image;
            System.Drawing.Image image2 = Autodesk.Takeoff.UI.Properties.Resources.ResourceManager.GetObject("Callout2") as System.Drawing.Image;
            System.Drawing.Image image3 = Autodesk.Takeoff.UI.Properties.Resources.ResourceManager.GetObject("Callout3") as System.Drawing.Image;
            System.Drawing.Image image4 = Autodesk.Takeoff.UI.Properties.Resources.ResourceManager.GetObject("Callout4") as System.Drawing.Image;
            System.Drawing.Image image5 = Autodesk.Takeoff.UI.Properties.Resources.ResourceManager.GetObject("Callout5") as System.Drawing.Image;
            System.Drawing.Image image6 = Autodesk.Takeoff.UI.Properties.Resources.ResourceManager.GetObject("Callout6") as System.Drawing.Image;
            System.Drawing.Image image7 = Autodesk.Takeoff.UI.Properties.Resources.ResourceManager.GetObject("Callout7") as System.Drawing.Image;
            System.Drawing.Image image8 = Autodesk.Takeoff.UI.Properties.Resources.ResourceManager.GetObject("Callout8") as System.Drawing.Image;
            System.Drawing.Image image9 = Autodesk.Takeoff.UI.Properties.Resources.ResourceManager.GetObject("Callout9") as System.Drawing.Image;

            // The list uses 16-bit colour at 16 by 16 pixels. Images of another size are stored
            // scaled to that size when added.
            ImageList callout = new ImageList();
            callout.ColorDepth = ColorDepth.Depth16Bit;
            callout.ImageSize = new System.Drawing.Size(16, 16);
            callout.Images.Add(image1);
            callout.Images.Add(image2);
            callout.Images.Add(image3);
            callout.Images.Add(image4);
            callout.Images.Add(image5);
            callout.Images.Add(image6);
            callout.Images.Add(image7);
            callout.Images.Add(image8);
            callout.Images.Add(image9);

            RepositoryItemImageComboBox repositoryItemComboBoxSymbol = new RepositoryItemImageComboBox();

            // Large and small images share one list, so the drop-down and the closed editor show
            // the same icon for a value.
            repositoryItemComboBoxSymbol.LargeImages = callout;
            repositoryItemComboBoxSymbol.SmallImages = callout;

            ImageComboBoxItem imageComboBoxItem1 = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxItem2 = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxItem3 = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxItem4 = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxItem5 = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxItem6 = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxItem7 = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxItem8 = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxItem9 = new ImageComboBoxItem();

            // Each item's ImageIndex and Value equal its position, 0 to 8, so SelectedIndex, Value
            // and picture agree. SetValue relies on this when it assigns a position as EditValue.
            repositoryItemComboBoxSymbol.Items.Add(imageComboBoxItem1);
            imageComboBoxItem1.ImageIndex = 0;
            imageComboBoxItem1.Value = 0;
            repositoryItemComboBoxSymbol.Items.Add(imageComboBoxItem2);
            imageComboBoxItem2.ImageIndex = 1;
            imageComboBoxItem2.Value = 1;
            repositoryItemComboBoxSymbol.Items.Add(imageComboBoxItem3);
            imageComboBoxItem3.ImageIndex = 2;
            imageComboBoxItem3.Value = 2;
            repositoryItemComboBoxSymbol.Items.Add(imageComboBoxItem4);
            imageComboBoxItem4.ImageIndex = 3;
            imageComboBoxItem4.Value = 3;
            repositoryItemComboBoxSymbol.Items.Add(imageComboBoxItem5);
            imageComboBoxItem5.ImageIndex = 4;
            imageComboBoxItem5.Value = 4;
            repositoryItemComboBoxSymbol.Items.Add(imageComboBoxItem6);
            imageComboBoxItem6.ImageIndex = 5;
            imageComboBoxItem6.Value = 5;
            repositoryItemComboBoxSymbol.Items.Add(imageComboBoxItem7);
            imageComboBoxItem7.ImageIndex = 6;
            imageComboBoxItem7.Value = 6;
            repositoryItemComboBoxSymbol.Items.Add(imageComboBoxItem8);
            imageComboBoxItem8.ImageIndex = 7;
            imageComboBoxItem8.Value = 7;
            repositoryItemComboBoxSymbol.Items.Add(imageComboBoxItem9);
            imageComboBoxItem9.ImageIndex = 8;
            imageComboBoxItem9.Value = 8;

            barEditItemSymbol.Edit = repositoryItemComboBoxSymbol;
            // Set under the lock and before the handler is attached, so the initial selection of
            // value 0 is not reported.
            mLock = true;
            barEditItemSymbol.EditValue = 0;
            mLock = false;
            repositoryItemComboBoxSymbol.EditValueChanged += Symbol_EditValueChanged;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.CalloutLabelPosition, barEditItemSymbol);

            #endregion symbolSelect

            #region Quantity Show Type
            // The quantity type list is a read-only combo. The chosen entry's Value is reported,
            // unboxed as int, by LegendShowQtyType_EditValueChanged.
            BarEditItem barEditItemLegendShowQtyType = new BarEditItem();

            barEditItemLegendShowQtyType.Caption = Autodesk.Takeoff.UI.Properties.Resources.STR_LEGENDQUNANTITY_CAPTION;
            barEditItemLegendShowQtyType.Width = 80;
            barEditItemLegendShowQtyType.PaintStyle = BarItemPaintStyle.Caption;

            RepositoryItemComboBox repositoryItemLegendShowQtyType = new RepositoryItemComboBox();
            repositoryItemLegendShowQtyType.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Every entry repeats its number in the first and last constructor argument, and the
            // numbers run from 1 to 3 in list order.
            repositoryItemLegendShowQtyType.Items.AddRange(new object[] {
                new ComboBoxItem(1,Autodesk.Takeoff.UI.Properties.Resources.STR_LEGENDSHOWQTYTYPE_OPACITY_ITEM1, 1 ),
                new ComboBoxItem(2,Autodesk.Takeoff.UI.Properties.Resources.STR_LEGENDSHOWQTYTYPE_OPACITY_ITEM2, 2 ),
                new ComboBoxItem(3,Autodesk.Takeoff.UI.Properties.Resources.STR_LEGENDSHOWQTYTYPE_OPACITY_ITEM3, 3 )});
            barEditItemLegendShowQtyType.Edit = repositoryItemLegendShowQtyType;
            barEditItemLegendShowQtyType.EditValueChanged += LegendShowQtyType_EditValueChanged;

            mToolbarItemPool.Add(ContextualToolbarControlIdentify.LegendShowQtyType, barEditItemLegendShowQtyType);

            #endregion Quantity Show Type

            #region LegendLabelStyle

            // The label style list is built the same way: three read-only entries numbered 1 to 3,
            // reported through LegendLabelStyle_EditValueChanged.
            BarEditItem barEditLegendLabelStyle = new BarEditItem();

            barEditLegendLabelStyle.Caption = Autodesk.Takeoff.UI.Properties.Resources.STR_LEGENDLABELSTYLE_CAPTION;
            barEditLegendLabelStyle.Width = 120;
            barEditLegendLabelStyle.PaintStyle = BarItemPaintStyle.Caption;

            RepositoryItemComboBox repositoryItem = new RepositoryItemComboBox();
            repositoryItem.TextEditStyle = TextEditStyles.DisableTextEditor;
            repositoryItem.Items.AddRange(new object[] {
                new ComboBoxItem(1,Autodesk.Takeoff.UI.Properties.Resources.STR_LEGENDLABELSTYLE_OPACITY_ITEM1, 1),
                new ComboBoxItem(2,Autodesk.Takeoff.UI.Properties.Resources.STR_LEGENDLABELSTYLE_WBS_ID, 2),
                new ComboBoxItem(3,Autodesk.Takeoff.UI.Properties.Resources.STR_LEGENDLABELSTYLE_WBSID_DESCRIPTION, 3) });

            barEditLegendLabelStyle.Edit = repositoryItem;

            barEditLegendLabelStyle.EditValueChanged += LegendLabelStyle_EditValueChanged;

            mToolbarItemPool.Add(ContextualToolbarControlIdentify.LegendLabelStyle, barEditLegendLabelStyle);

            #endregion LegendLabelStyle

            #region 直线形状

            // The shape kind for lines offers five 16-pixel images whose list position, ImageIndex
            // and Value all match, from 0 to 4. ShapeLine_EditValueChanged maps the same positions
            // to the title texts it raises through RequestChangeTitle.
            BarEditItem barEditItemShapeLineKind = new BarEditItem();
            barEditItemShapeLineKind.Caption = Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_LINE_CAPTION;
            barEditItemShapeLineKind.Width = 45;
            barEditItemShapeLineKind.PaintStyle = BarItemPaintStyle.Caption;

            System.Drawing.Image imageLine = Autodesk.Takeoff.UI.Properties.Resources.Line;
            System.Drawing.Image imagePolyline = Autodesk.Takeoff.UI.Properties.Resources.Polyline;
            System.Drawing.Image imageFreehand = Autodesk.Takeoff.UI.Properties.Resources.Freehand;
            System.Drawing.Image imageRectangle = Autodesk.Takeoff.UI.Properties.Resources.Rectangle;
            System.Drawing.Image imageEllipse = Autodesk.Takeoff.UI.Properties.Resources.Ellipse;

            ImageList lineShape = new ImageList();
            lineShape.ColorDepth = ColorDepth.Depth16Bit;
            lineShape.ImageSize = new System.Drawing.Size(16, 16);
            lineShape.Images.Add(imageLine);
            lineShape.Images.Add(imagePolyline);
            lineShape.Images.Add(imageFreehand);
            lineShape.Images.Add(imageRectangle);
            lineShape.Images.Add(imageEllipse);

            RepositoryItemImageComboBox repositoryItemImageCombobox = new RepositoryItemImageComboBox();
            repositoryItemImageCombobox.LargeImages = lineShape;
            repositoryItemImageCombobox.SmallImages = lineShape;

            ImageComboBoxItem imageComboBoxLine = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxPolyline = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxFreehand = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxRectangle = new ImageComboBoxItem();
            ImageComboBoxItem imageComboBoxEllipse = new ImageComboBoxItem();

            repositoryItemImageCombobox.Items.Add(imageComboBoxLine);
            imageComboBoxLine.ImageIndex = 0;
            imageComboBoxLine.Value = 0;
            repositoryItemImageCombobox.Items.Add(imageComboBoxPolyline);
            imageComboBoxPolyline.ImageIndex = 1;
            imageComboBoxPolyline.Value = 1;
            repositoryItemImageCombobox.Items.Add(imageComboBoxFreehand);
            imageComboBoxFreehand.ImageIndex = 2;
            imageComboBoxFreehand.Value = 2;
            repositoryItemImageCombobox.Items.Add(imageComboBoxRectangle);
            imageComboBoxRectangle.ImageIndex = 3;
            imageComboBoxRectangle.Value = 3;
            repositoryItemImageCombobox.Items.Add(imageComboBoxEllipse);
            imageComboBoxEllipse.ImageIndex = 4;
            imageComboBoxEllipse.Value = 4;

            barEditItemShapeLineKind.Edit = repositoryItemImageCombobox;
            // Attached to the repository item, so the sender is the ImageComboBoxEdit, and its
            // SelectedIndex is what gets reported.
            repositoryItemImageCombobox.EditValueChanged += ShapeLine_EditValueChanged;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.ShapeLineKind, barEditItemShapeLineKind);

            #endregion 直线形状

            #region AutoTakeoffLabelPosition

            // The auto takeoff label position has five plain strings whose resource names read
            // top, bottom, left, right and center. Their positions 0 to 4 are sent as 60001 to
            // 60005.
            BarEditItem barEditItemAutoTakeoffLabelPosition = new BarEditItem();

            barEditItemAutoTakeoffLabelPosition.Caption = Resources.STR_AUTOTAKEOFFLABELPOSITION;
            barEditItemAutoTakeoffLabelPosition.Width = 100;
            barEditItemAutoTakeoffLabelPosition.PaintStyle = BarItemPaintStyle.Caption;

            string[] comboString = new string[] {
                Resources.STR_AUROTAKEOFFLABELPOS_TOP,
                Resources.STR_AUROTAKEOFFLABELPOS_BOTTOM,
                Resources.STR_AUROTAKEOFFLABELPOS_LEFT,
                Resources.STR_AUROTAKEOFFLABELPOS_RIGHT,
                Resources.STR_AUROTAKEOFFLABELPOS_CENTER };

            RepositoryItemComboBox repositoryItemAutoTakeoffLabelPosition = new RepositoryItemComboBox();
            repositoryItemAutoTakeoffLabelPosition.TextEditStyle = TextEditStyles.DisableTextEditor;
            // The entries are plain strings, not ComboBoxItems, so SetValue and
            // LabelPos_HiddenEditor work with list positions through Items rather than with Index
            // or Value.
            repositoryItemAutoTakeoffLabelPosition.Items.AddRange(comboString);
            barEditItemAutoTakeoffLabelPosition.Edit = repositoryItemAutoTakeoffLabelPosition;
            // Reported on HiddenEditor, when the editor closes, so moving through the list without
            // closing it sends nothing.
            barEditItemAutoTakeoffLabelPosition.HiddenEditor += LabelPos_HiddenEditor;

            mToolbarItemPool.Add(ContextualToolbarControlIdentify.AutoTakeoffLabelPosition, barEditItemAutoTakeoffLabelPosition);

            #endregion AutoTakeoffLabelPosition

            #region singleClickOption
            BarEditItem barEditItemSingleClickOption = new BarEditItem();
            barEditItemSingleClickOption.Caption = Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_SINGLECLICKOPTION_CAPTION;
            barEditItemSingleClickOption.Width = 130;
            barEditItemSingleClickOption.PaintStyle = BarItemPaintStyle.Caption;

            // The radio group is configured between BeginInit and EndInit, so its property changes
            // are applied together when EndInit is called.
            RepositoryItemRadioGroup repositoryItemRadioGroup = new RepositoryItemRadioGroup();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemRadioGroup)).BeginInit();
            // Each radio item's value is a SingleClickAutoTakeoffOption member. That member is
            // what the handler reports and what SetValue must pass.
            repositoryItemRadioGroup.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(SingleClickAutoTakeoffOption.TAKEOFFBYFAMILY, Autodesk.Takeoff.UI.Properties.Resources.STR_SINGLECLICKOPTION_BYFAMILY),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(SingleClickAutoTakeoffOption.TAKEOFFBYSELECTION, Autodesk.Takeoff.UI.Properties.Resources.STR_SINGLECLICKOPTION_BYSELECTION)});

            // Two columns put both options side by side with no border. UseBackColor makes the
            // transparent background take effect, and the Enter handler repeats the transparency
            // on the live control.
            repositoryItemRadioGroup.Columns = 2;
            repositoryItemRadioGroup.BorderStyle = BorderStyles.NoBorder;
            repositoryItemRadioGroup.Appearance.BackColor = Color.Transparent;
            repositoryItemRadioGroup.Appearance.Options.UseBackColor = true;
            repositoryItemRadioGroup.Enter += SingleClickAutoTakeoffOptionGroup_Enter;

            barEditItemSingleClickOption.Edit = repositoryItemRadioGroup;
            // Hooked on the repository item, so the sender in SingleClickOption_EditValueChanged
            // is the RadioGroup editor itself.
            barEditItemSingleClickOption.Edit.EditValueChanged += SingleClickOption_EditValueChanged;
            ((System.ComponentModel.ISupportInitialize)(repositoryItemRadioGroup)).EndInit();
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.SingleClickOption, barEditItemSingleClickOption);

            // This is the item color swatch. ItemColor_ColorChanged combines it with
            // ItemColorOpacity into one Color carrying an alpha.
            colorBarItem = new ColorBarItem(Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_COLOR_CAPTION, System.Drawing.Color.Red);
            colorBarItem.ColorChanged += ItemColor_ColorChanged;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.ItemColor, colorBarItem);

            #endregion singleClickOption

            #region
            // Item color opacity works like fill opacity, but it has a minimum of 10 and its own
            // error text.
            NumericBarItem BarItemItemColorOpacity = new NumericBarItem(Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_CAPTION);
            BarItemItemColorOpacity.DefaultValue = Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM3;
            BarItemItemColorOpacity.ErrorMsg = Autodesk.Takeoff.UI.Properties.Resources.STR_OPACITY_ERRMSG;
            BarItemItemColorOpacity.MinValue = 10;
            BarItemItemColorOpacity.Sign = CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
            BarItemItemColorOpacity.items.AddRange(new object[] {
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM1,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM2,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM3,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM4,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM5,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM6,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM7,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM8,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM9,
                Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_OPACITY_ITEM10
            });
            BarItemItemColorOpacity.EditValueChanged += ItemColorOpacity_EditValueChanged;
            BarItemItemColorOpacity.Edit.Enter += EditableControl_Enter;
            BarItemItemColorOpacity.Edit.Leave += EditableControl_Leave;

            mToolbarItemPool.Add(ContextualToolbarControlIdentify.ItemColorOpacity, BarItemItemColorOpacity);
            #endregion
            #region hatch

            // The hatch picker. hatchItem_HatchChanged reports its HatchData as the event value.
            HatchBarItem barItemHatch = new HatchBarItem(Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_HATCH_CAPTION);
            barItemHatch.HatchChanged += hatchItem_HatchChanged;

            mToolbarItemPool.Add(ContextualToolbarControlIdentify.Hatch, barItemHatch);

            #endregion hatch
            #region angle

            // The angle editor starts at "0", and its editor is wired for keyboard blocking like
            // the numeric fields.
            AngleBarItem barItemAngle = new AngleBarItem(Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_HATCH_ANGLE_CAPTION, "0");
            barItemAngle.AngleChanged += angleItem_AngleChanged;
            barItemAngle.Edit.Enter += EditableControl_Enter;
            barItemAngle.Edit.Leave += EditableControl_Leave;

            mToolbarItemPool.Add(ContextualToolbarControlIdentify.Angle, barItemAngle);

            #endregion angle

            #region scale
            // For hatch scale, the range and default come from TakeoffUISettings.HatchScale in
            // percent.
            NumericBarItem barItemScale = new NumericBarItem(Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_HATCH_SCALE_CAPTION);
            barItemScale.Sign = CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
            barItemScale.ErrorMsg = Autodesk.Takeoff.UI.Properties.Resources.STR_HATCH_OUTOFRANGE;
            barItemScale.MinValue = Autodesk.Takeoff.Utilities.Common.TakeoffUISettings.HatchScale.MinScaleInPercentage;
            barItemScale.MaxValue = Autodesk.Takeoff.Utilities.Common.TakeoffUISettings.HatchScale.MaxScaleInPercentage;
            // The current culture's percent sign is appended to the default number, so where that
            // sign is "%", a default of 100 becomes "100%".
            barItemScale.DefaultValue = Autodesk.Takeoff.Utilities.Common.TakeoffUISettings.HatchScale.DefaultScaleInPercentage + barItemScale.Sign;
            barItemScale.items.AddRange(new object[] {
                                    Autodesk.Takeoff.UI.Properties.Resources.STR_CONTEXTTOOLBAR_HATCHSCALE_200,
                                    Autodesk.Takeoff.UI.Properties.Resources.STR_CONTEXTTOOLBAR_HATCHSCALE_180,
                                    Autodesk.Takeoff.UI.Properties.Resources.STR_CONTEXTTOOLBAR_HATCHSCALE_160,
                                    Autodesk.Takeoff.UI.Properties.Resources.STR_CONTEXTTOOLBAR_HATCHSCALE_140,
                                    Autodesk.Takeoff.UI.Properties.Resources.STR_CONTEXTTOOLBAR_HATCHSCALE_120,
                                    Autodesk.Takeoff.UI.Properties.Resources.STR_CONTEXTTOOLBAR_HATCHSCALE_100,
                                    Autodesk.Takeoff.UI.Properties.Resources.STR_CONTEXTTOOLBAR_HATCHSCALE_80,
                                    Autodesk.Takeoff.UI.Properties.Resources.STR_CONTEXTTOOLBAR_HATCHSCALE_60,
                                    Autodesk.Takeoff.UI.Properties.Resources.STR_CONTEXTTOOLBAR_HATCHSCALE_40,
                                    Autodesk.Takeoff.UI.Properties.Resources.STR_CONTEXTTOOLBAR_HATCHSCALE_20
                                });

            // Reported on each value change, divided by 100, so a typed 150% is sent as 1.5.
            barItemScale.EditValueChanged += scaleItem_ScaleChanged;
            barItemScale.Edit.Enter += EditableControl_Enter;
            barItemScale.Edit.Leave += EditableControl_Leave;

            mToolbarItemPool.Add(ContextualToolbarControlIdentify.Scale, barItemScale);

            #endregion scale

            # region button
            // These are check-style buttons in four exclusive pairs: linear line and arc, linear
            // single and multiple segment, area line and arc, and polyline backout line and arc.
            // None starts pressed. SetValue sets both buttons of a pair together, and a click
            // presses the clicked one and releases its partner through ToggleButton.
            DevExpress.XtraBars.BarButtonItem linearLINEButtonItem = new DevExpress.XtraBars.BarButtonItem();
            linearLINEButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            linearLINEButtonItem.Hint = Autodesk.Takeoff.UI.Properties.Resources.STR_LINE_MODE;
            linearLINEButtonItem.Glyph = Autodesk.Takeoff.UI.Properties.Resources.LineMode;
            linearLINEButtonItem.ItemClick += LinearLineModeButtonItem_ItemClick;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.LinearLineMode, linearLINEButtonItem);

            DevExpress.XtraBars.BarButtonItem linearArcButtonItem = new DevExpress.XtraBars.BarButtonItem();
            linearArcButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            linearArcButtonItem.Hint = Autodesk.Takeoff.UI.Properties.Resources.STR_ARC_MODE;
            linearArcButtonItem.Glyph = Autodesk.Takeoff.UI.Properties.Resources.ArcMode;
            linearArcButtonItem.ItemClick += LinearArcModeButtonItem_ItemClick;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.LinearArcMode, linearArcButtonItem);

            DevExpress.XtraBars.BarButtonItem linearSingleSegmentButtonItem = new DevExpress.XtraBars.BarButtonItem();
            linearSingleSegmentButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            linearSingleSegmentButtonItem.Hint = Autodesk.Takeoff.UI.Properties.Resources.STR_SINGLE_SEGMENT_MODE;
            linearSingleSegmentButtonItem.Glyph = Autodesk.Takeoff.UI.Properties.Resources.SingleSegmentMode;
            linearSingleSegmentButtonItem.ItemClick += SingleSegmentButtonItem_ItemClick;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.LinearSingleSegment, linearSingleSegmentButtonItem);

            DevExpress.XtraBars.BarButtonItem linearMultipleSegmentButtonItem = new DevExpress.XtraBars.BarButtonItem();
            linearMultipleSegmentButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            linearMultipleSegmentButtonItem.Hint = Autodesk.Takeoff.UI.Properties.Resources.STR_MULTI_SEGMENT_MODE;
            linearMultipleSegmentButtonItem.Glyph = Autodesk.Takeoff.UI.Properties.Resources.MultiSegmentMode;
            linearMultipleSegmentButtonItem.ItemClick += MultipleSegmentButtonItem_ItemClick;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.LinearMultipleSegment, linearMultipleSegmentButtonItem);

            DevExpress.XtraBars.BarButtonItem areaLINEButtonItem = new DevExpress.XtraBars.BarButtonItem();
            areaLINEButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            areaLINEButtonItem.Hint = Autodesk.Takeoff.UI.Properties.Resources.STR_LINE_MODE;
            areaLINEButtonItem.Glyph = Autodesk.Takeoff.UI.Properties.Resources.LineMode;
            areaLINEButtonItem.ItemClick += AreaLineModeButtonItem_ItemClick;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.AreaLineMode, areaLINEButtonItem);

            DevExpress.XtraBars.BarButtonItem areaArcButtonItem = new DevExpress.XtraBars.BarButtonItem();
            areaArcButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            areaArcButtonItem.Hint = Autodesk.Takeoff.UI.Properties.Resources.STR_ARC_MODE;
            areaArcButtonItem.Glyph = Autodesk.Takeoff.UI.Properties.Resources.ArcMode;
            areaArcButtonItem.ItemClick += AreaArcModeButtonItem_ItemClick;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.AreaArcMode, areaArcButtonItem);

            DevExpress.XtraBars.BarButtonItem polylineBackoutLineButtonItem = new DevExpress.XtraBars.BarButtonItem();
            polylineBackoutLineButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            polylineBackoutLineButtonItem.Hint = Autodesk.Takeoff.UI.Properties.Resources.STR_LINE_MODE;
            polylineBackoutLineButtonItem.Glyph = Autodesk.Takeoff.UI.Properties.Resources.LineMode;
            polylineBackoutLineButtonItem.ItemClick += PolylineBackoutLineModeButtonItem_ItemClick;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.PolylineBackoutLineMode, polylineBackoutLineButtonItem);

            DevExpress.XtraBars.BarButtonItem polylineBackoutArcButtonItem = new DevExpress.XtraBars.BarButtonItem();
            polylineBackoutArcButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            polylineBackoutArcButtonItem.Hint = Autodesk.Takeoff.UI.Properties.Resources.STR_ARC_MODE;
            polylineBackoutArcButtonItem.Glyph = Autodesk.Takeoff.UI.Properties.Resources.ArcMode;
            polylineBackoutArcButtonItem.ItemClick += PolylineBackoutArcModeButtonItem_ItemClick;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.PolylineBackoutArcMode, polylineBackoutArcButtonItem);
            #endregion button
            #region CountSymbol
            // The count symbol picker has 22 images. Item positions, ImageIndex and Value all run
            // from 0 to 21, and the drop-down rows are drawn by
            // repositoryItemImageComboBoxCountSymbol_DrawItem.
            BarEditItem barEditItemCountSymbol = new BarEditItem();

            barEditItemCountSymbol.Caption = Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_SYMBOL_CAPTION;
            barEditItemCountSymbol.Width = 45;
            barEditItemCountSymbol.PaintStyle = BarItemPaintStyle.Caption;

            ImageList countSymbolImageList = new ImageList();
            countSymbolImageList.ColorDepth = ColorDepth.Depth16Bit;
            countSymbolImageList.ImageSize = new System.Drawing.Size(16, 16);
            System.Drawing.Image image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_0_Circle_temp;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_1_Hexagon_Symbol_hexigon;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_2_Square_temp;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_3_Star;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_4_Triangle;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_5_Ellipse_oval;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_6_ReverseTriangle;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_7_TriangleWithRightAngleInLeft_left_triangle;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_8_TriangleWithRightAngleInRight_right_triangle;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_9_Trapezoid_temp;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_10_ObliqueSquare_diamond;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_11_RegularPentagon;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_12_rectangle;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_13_Cross;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_14_Parallelogram;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_15_ObliqueHalfCircle_half_circle;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_16_Diamond;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_17_Cloud;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_18_FlashLightning_bolt;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_19_RectangleWithTwoArcEdges_page;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_20_ReserveTrapezoid_half_page;
            countSymbolImageList.Images.Add(image);
            image = Autodesk.Takeoff.UI.Properties.Resources.Symbol_21_RectangleWithChamferingRightTopVertex_rounded_rec;
            countSymbolImageList.Images.Add(image);

            RepositoryItemImageComboBox repositoryItemCountSymbol = new RepositoryItemImageComboBox();
            // A row height of 22 leaves a margin around the 16-pixel icon that the DrawItem
            // handler centres in each row.
            repositoryItemCountSymbol.HotTrackItems = true;
            repositoryItemCountSymbol.DropDownItemHeight = 22;
            repositoryItemCountSymbol.LargeImages = countSymbolImageList;
            repositoryItemCountSymbol.SmallImages = countSymbolImageList;
            repositoryItemCountSymbol.DrawItem += repositoryItemImageComboBoxCountSymbol_DrawItem;

            ImageComboBoxItem imageComboboxItemCountSymbol = null;
            // Items are generated from the image list, so adding one image adds one selectable
            // symbol with the next number as its value.
            for (int i = 0; i < countSymbolImageList.Images.Count; i++)
            {
                imageComboboxItemCountSymbol = new ImageComboBoxItem();
                imageComboboxItemCountSymbol.ImageIndex = i;
                imageComboboxItemCountSymbol.Value = i;
                repositoryItemCountSymbol.Items.Add(imageComboboxItemCountSymbol);
            }

            barEditItemCountSymbol.Edit = repositoryItemCountSymbol;
            repositoryItemCountSymbol.EditValueChanged += CountSymbol_EditValueChanged;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.CountSymbol, barEditItemCountSymbol);

            #endregion CountSymbol
            #region symbolSize
            // Count symbol size ranges from 1 to 72 and its preset entries carry no unit. The
            // braces only group the setup and do not change its meaning.
            NumericBarItem barItemSymbolSize = new NumericBarItem(Autodesk.Takeoff.UI.Properties.Resources.STR_TOOLBARDISPLAY_SYMBOLSIZE_CAPTION);
            {
                barItemSymbolSize.DefaultValue = "4";

                barItemSymbolSize.MinValue = 1;
                barItemSymbolSize.MaxValue = 72;
                barItemSymbolSize.ErrorMsg = Autodesk.Takeoff.UI.Properties.Resources.STR_COUNTSYMBOLSIZE_ERRMSG;
                barItemSymbolSize.items.AddRange(new object[] {
                "4",
                "8",
                "9",
                "10",
                "11",
                "12",
                "14",
                "15",
                "18",
                "20",
                "22",
                "24",
                "26",
                "28",
                "36",
                "48",
                "72"});
                // Reported on every value change, without the positive-value check that
                // SizeEdit_EditValueChanged applies to the text size.
                barItemSymbolSize.EditValueChanged += CountSymbolSize_EditValueChanged;
                barItemSymbolSize.Edit.Enter += EditableControl_Enter;
                barItemSymbolSize.Edit.Leave += EditableControl_Leave;

                mToolbarItemPool.Add(ContextualToolbarControlIdentify.CountSymbolSize, barItemSymbolSize);
            }
            #endregion symbolSize
            #region layout items
            // The layouts of ToolbarHandler also ask for these controls: number and text edits,
            // checks, buttons, pairs of buttons of which one is down, and the start angle of lines.
            // Each change is reported through ItemValueChanged like the controls above.
            foreach (ContextualToolbarControlIdentify identify in new ContextualToolbarControlIdentify[] {
                ContextualToolbarControlIdentify.OffsetX, ContextualToolbarControlIdentify.OffsetY, ContextualToolbarControlIdentify.OffsetZ,
                ContextualToolbarControlIdentify.Height, ContextualToolbarControlIdentify.Depth, ContextualToolbarControlIdentify.Width,
                ContextualToolbarControlIdentify.TakeoffHeight })
            {
                // The offsets, sizes and takeoff height are numeric fields. Their edits report a
                // double parsed from the typed text and send nothing when the text does not parse.
                AddEditItem(identify, true);
            }
            foreach (ContextualToolbarControlIdentify identify in new ContextualToolbarControlIdentify[] {
                ContextualToolbarControlIdentify.MemberLayers, ContextualToolbarControlIdentify.SlaveLayers, ContextualToolbarControlIdentify.PlanLayers,
                ContextualToolbarControlIdentify.CalculationContext, ContextualToolbarControlIdentify.SelectedItemText,
                ContextualToolbarControlIdentify.CalloutText, ContextualToolbarControlIdentify.TakeoffTool })
            {
                // These are text fields: the layer lists, calculation context, selected item text,
                // callout text and takeoff tool report their raw string, or an empty string when
                // the edit holds no string.
                AddEditItem(identify, false);
            }
            foreach (ContextualToolbarControlIdentify identify in new ContextualToolbarControlIdentify[] {
                ContextualToolbarControlIdentify.IgnoreAboveFFL, ContextualToolbarControlIdentify.IgnoreBelowFFL, ContextualToolbarControlIdentify.IntersectWholeMember })
            {
                // Each check starts false, and its EditValue is set before the handler is
                // attached, so setup reports nothing. A foreach variable is new on every pass, so
                // each lambda captures that pass's identify and barEditItemCheck and reports its
                // own key.
                BarEditItem barEditItemCheck = new BarEditItem();
                barEditItemCheck.Caption = GetCaption(identify);
                barEditItemCheck.PaintStyle = BarItemPaintStyle.Caption;
                barEditItemCheck.Width = 24;
                RepositoryItemCheckEdit repositoryItemCheck = new RepositoryItemCheckEdit();
                repositoryItemCheck.ValueChecked = true;
                repositoryItemCheck.ValueUnchecked = false;
                barEditItemCheck.Edit = repositoryItemCheck;
                barEditItemCheck.EditValue = false;
                // Goes through ReportValue, so a value written while mLock is raised is dropped,
                // and nothing happens when there are no subscribers.
                barEditItemCheck.EditValueChanged += (sender, e) => ReportValue(identify, barEditItemCheck.EditValue);
                mToolbarItemPool.Add(identify, barEditItemCheck);
            }
            foreach (ContextualToolbarControlIdentify identify in new ContextualToolbarControlIdentify[] {
                ContextualToolbarControlIdentify.SetCutout, ContextualToolbarControlIdentify.AddCutout, ContextualToolbarControlIdentify.RemoveCutout })
            {
                // The cutout buttons are plain buttons with no Down state. A click reports true
                // under its own key through ReportValue.
                DevExpress.XtraBars.BarButtonItem cutoutButtonItem = new DevExpress.XtraBars.BarButtonItem();
                cutoutButtonItem.Caption = GetCaption(identify);
                cutoutButtonItem.ItemClick += (sender, e) => ReportValue(identify, true);
                mToolbarItemPool.Add(identify, cutoutButtonItem);
            }
            // Each pair starts with its first button pressed. For example, TwoPointPolyline is
            // down and ThreePointPolyline is up.
            AddTogglePair(ContextualToolbarControlIdentify.TwoPointPolyline, ContextualToolbarControlIdentify.ThreePointPolyline);
            AddTogglePair(ContextualToolbarControlIdentify.TwoPointRectangle, ContextualToolbarControlIdentify.ThreePointRectangle);
            AddTogglePair(ContextualToolbarControlIdentify.TwoPointAreaPolyline, ContextualToolbarControlIdentify.ThreePointAreaPolyline);
            AddTogglePair(ContextualToolbarControlIdentify.LineBackOut, ContextualToolbarControlIdentify.PointBackOut);

            // The line start angle reports the item's Angle on each AngleChanged through
            // ReportValue instead of a named handler, so it obeys mLock in the same way.
            AngleBarItem barItemLineStartAngle = new AngleBarItem(GetCaption(ContextualToolbarControlIdentify.LineStartAngle), "0");
            barItemLineStartAngle.AngleChanged += (sender, e) => ReportValue(ContextualToolbarControlIdentify.LineStartAngle, barItemLineStartAngle.Angle);
            barItemLineStartAngle.Edit.Enter += EditableControl_Enter;
            barItemLineStartAngle.Edit.Leave += EditableControl_Leave;
            mToolbarItemPool.Add(ContextualToolbarControlIdentify.LineStartAngle, barItemLineStartAngle);
            #endregion layout items
        }

        /// <summary>
        /// Gets the caption of a layout item from the resources.
        /// </summary>
        /// <param name="identify">The identify.</param>
        /// <returns></returns>
        private static string GetCaption(ContextualToolbarControlIdentify identify)
        {
            // Builds the resource key from the enum name in upper case; for example, OffsetX gives
            // STR_TOOLBARDISPLAY_OFFSETX_CAPTION. ResourceManager.GetString returns null when no
            // such key exists, which leaves the item without a caption.
            return Autodesk.Takeoff.UI.Properties.Resources.ResourceManager.GetString("STR_TOOLBARDISPLAY_" + identify.ToString().ToUpperInvariant() + "_CAPTION");
        }

        /// <summary>
        /// Adds an edit that reports its text, or the number it holds.
        /// </summary>
        /// <param name="identify">The identify.</param>
        /// <param name="number">if set to <c>true</c> only numbers are reported, as double.</param>
        private void AddEditItem(ContextualToolbarControlIdentify identify, bool number)
        {
            // Numeric fields are 60 pixels wide and text fields 100. Both use a plain text edit,
            // so no typing is rejected at input time.
            BarEditItem barEditItem = new BarEditItem();
            barEditItem.Caption = GetCaption(identify);
            barEditItem.PaintStyle = BarItemPaintStyle.Caption;
            barEditItem.Width = number ? 60 : 100;
            barEditItem.Edit = new RepositoryItemTextEdit();
            barEditItem.EditValueChanged += (sender, e) =>
            {
                // EditValue is read as a string, so any other type, including null, becomes null
                // here. Text fields then report an empty string, while numeric fields report
                // nothing.
                string text = barEditItem.EditValue as string;
                double value;
                if (!number)
                {
                    ReportValue(identify, text ?? string.Empty);
                }
                else if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                {
                    // Parsing uses NumberStyles.Float in the current culture, so decimals, signs
                    // and exponents are accepted but group separators are not. In an English
                    // culture, "2.5" and "1e3" report 2.5 and 1000, while "1,000" and "abc" report
                    // nothing.
                    ReportValue(identify, value);
                }
            };
            // Focus handling is the same as for the other editable fields, so typing in a layout
            // edit also switches global keyboard blocking.
            barEditItem.Edit.Enter += EditableControl_Enter;
            barEditItem.Edit.Leave += EditableControl_Leave;
            mToolbarItemPool.Add(identify, barEditItem);
        }

        /// <summary>
        /// Adds two check buttons of which one is down, the first at the start.
        /// </summary>
        /// <param name="first">The first button.</param>
        /// <param name="second">The second button.</param>
        private void AddTogglePair(ContextualToolbarControlIdentify first, ContextualToolbarControlIdentify second)
        {
            // Both buttons are created in one loop. Only the first gets Down, and each click
            // handler is bound to a fixed partner.
            foreach (ContextualToolbarControlIdentify identify in new ContextualToolbarControlIdentify[] { first, second })
            {
                DevExpress.XtraBars.BarButtonItem toggleButtonItem = new DevExpress.XtraBars.BarButtonItem();
                toggleButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
                toggleButtonItem.Caption = GetCaption(identify);
                toggleButtonItem.Down = identify == first;
                // The partner is fixed per button here, so a click on either button releases the
                // other one.
                ContextualToolbarControlIdentify partner = identify == first ? second : first;
                toggleButtonItem.ItemClick += (sender, e) =>
                {
                    // The lock is checked here because ToggleButton raises ItemValueChanged
                    // directly rather than through ReportValue.
                    if (!mLock)
                    {
                        ToggleButton(identify, partner);
                    }
                };
                mToolbarItemPool.Add(identify, toggleButtonItem);
            }
        }

        /// <summary>
        /// Reports a value given by the user, unless the controls are being set from code.
        /// </summary>
        /// <param name="identify">The identify.</param>
        /// <param name="value">The value.</param>
        private void ReportValue(ContextualToolbarControlIdentify identify, object value)
        {
            // Also returns when there are no subscribers, so the layout items never invoke a null
            // event.
            if (!mLock && this.ItemValueChanged != null)
            {
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(identify, value));
            }
        }

        /// <summary>
        /// Blocks global keyboard events while an editable toolbar control has focus,
        /// so that tabbing into a combo box does not lock the keyboard.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void EditableControl_Enter(object sender, EventArgs e)
        {
            // If blocking was already on when the field gained focus, the flag is set and the
            // block is left alone; the matching Leave then clears the flag and keeps the block. If
            // blocking was off, Enter turns it on and Leave turns it off again. The flag is a
            // single bool, so it reflects only the most recent Enter.
            if (mTakeoffInstance.BlockGlobalKeyboardEvents)
            {
                mGlobalEventLockedOutSide = true;
            }
            else
            {
                mTakeoffInstance.BlockGlobalKeyboardEvents = true;
            }
        }

        /// <summary>
        /// Releases the global keyboard events when an editable toolbar control loses focus,
        /// unless they were blocked from outside.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void EditableControl_Leave(object sender, EventArgs e)
        {
            // Clears the flag set by the matching Enter and keeps the outside block; otherwise it
            // releases the block this instance set. Enter and Leave have to alternate for this
            // pairing to hold.
            if (mGlobalEventLockedOutSide)
            {
                mGlobalEventLockedOutSide = false;
            }
            else
            {
                mTakeoffInstance.BlockGlobalKeyboardEvents = false;
            }
        }

        /// <summary>
        /// Gets the state of the check.
        /// </summary>
        /// <param name="edit">The edit.</param>
        /// <returns></returns>
        private bool GetCheckState(CheckEdit edit)
        {
            bool bChecked = false;
            // Only Checked counts as true. Unchecked and Indeterminate both return false, so an
            // indeterminate box reports the same as an unchecked one.
            switch (edit.CheckState)
            {
                case System.Windows.Forms.CheckState.Checked:
                    {
                        bChecked = true;
                    }
                    break;

                default:
                    {
                        bChecked = false;
                    }
                    break;
            }
            return bChecked;
        }

        /// <summary>
        /// Sets the check item value by value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="identify">The identify.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static bool SetCheckItemValueByValue<T>(ContextualToolbarControlIdentify identify, object value)
        {
            // Both value and each entry's Value are unboxed to T, so they must box exactly T. For
            // example, with T as int, a boxed long throws InvalidCastException.
            T expectedValue = (T)value;
            if (mToolbarItemPool[identify] is BarEditItem item)
            {
                RepositoryItemComboBox repositoryItemComboBox = item.Edit as RepositoryItemComboBox;
                if (repositoryItemComboBox != null)
                {
                    // The selection is cleared first, so when no entry matches, the combo ends up
                    // empty and the method returns false. SetCheckItemValueByIndex instead keeps
                    // the old selection when nothing matches.
                    item.EditValue = null;
                    foreach (object obj in repositoryItemComboBox.Items)
                    {
                        ComboBoxItem comboItem = obj as ComboBoxItem;
                        if (comboItem != null)
                        {
                            T itemValue = (T)comboItem.Value;

                            // Equals on T compares by value, so the first entry with an equal
                            // Value is selected and later equal entries are not reached.
                            if (itemValue.Equals(expectedValue))
                            {
                                item.EditValue = comboItem;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the check item value by index.
        /// </summary>
        /// <param name="identify">The identify.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        private static bool SetCheckItemValueByIndex(ContextualToolbarControlIdentify identify, int index)
        {
            // A key whose item is not a BarEditItem with a RepositoryItemComboBox returns false
            // with no change. Entries that are not ComboBoxItems, such as plain strings, are
            // skipped.
            if (mToolbarItemPool[identify] is BarEditItem item)
            {
                RepositoryItemComboBox repositoryItemComboBox = item.Edit as RepositoryItemComboBox;
                if (repositoryItemComboBox != null)
                {
                    foreach (var obj in repositoryItemComboBox.Items)
                    {
                        // The first entry with the same Index is selected. An index present twice
                        // in the list always resolves to the earlier entry.
                        if (obj is ComboBoxItem comboItem && comboItem.Index == index)
                        {
                            item.EditValue = comboItem;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles the button.
        /// </summary>
        /// <param name="toggleButtonIdentify">The toggle button identify.</param>
        /// <param name="unToggleButtonIdentify">The un toggle button identify.</param>
        private void ToggleButton(ContextualToolbarControlIdentify toggleButtonIdentify, ContextualToolbarControlIdentify unToggleButtonIdentify)
        {
            // For example, with Line down and Arc up, clicking Arc leaves Arc down, releases Line
            // and reports LinearArcMode with true. Clicking Arc again finds Line already up, so
            // nothing is reported.
            if (mToolbarItemPool[toggleButtonIdentify] is DevExpress.XtraBars.BarButtonItem toggleButton)
            {
                // Presses the clicked button if the click left it up, so one button of the pair
                // stays down even when the pressed one is clicked again.
                if (!toggleButton.Down)
                {
                    toggleButton.Down = true;
                }

                if (mToolbarItemPool[unToggleButtonIdentify] is BarButtonItem unToggleButton)
                {
                    if (unToggleButton.Down)
                    {
                        unToggleButton.Down = false;
                        // Only a real switch is reported, and always as true under the newly
                        // pressed key. The released partner raises no event of its own.
                        this.ItemValueChanged?.Invoke(this, new ItemValueChangeEventArgs(toggleButtonIdentify, true));
                    }
                }
            }
        }

        /// <summary>
        /// Sets the state of the button toggle.
        /// </summary>
        /// <param name="targetButtonIdentify">The target button identify.</param>
        /// <param name="relatedButtonIdentify">The related button identify.</param>
        /// <param name="isToggle">if set to <c>true</c> [is toggle].</param>
        private static void SetButtonToggleState(ContextualToolbarControlIdentify targetButtonIdentify, ContextualToolbarControlIdentify relatedButtonIdentify, bool isToggle)
        {
            // Both keys must hold BarButtonItems; otherwise the as-cast gives null and the
            // assignments below throw. No handler listens to Down changes, so nothing is reported
            // from here.
            DevExpress.XtraBars.BarButtonItem target = mToolbarItemPool[targetButtonIdentify] as DevExpress.XtraBars.BarButtonItem;
            DevExpress.XtraBars.BarButtonItem related = mToolbarItemPool[relatedButtonIdentify] as DevExpress.XtraBars.BarButtonItem;

            // With isToggle false, the target is released and the partner pressed, so exactly one
            // of the two is down after any call.
            target.Down = isToggle;
            related.Down = !isToggle;
        }

        /// <summary>
        /// Changes the color.
        /// </summary>
        /// <param name="baseColorIdentify">The base color identify.</param>
        /// <param name="opacityIdentify">The opacity identify.</param>
        /// <param name="toArgb">if set to <c>true</c> [to argb].</param>
        /// <param name="resultColor">Color of the result.</param>
        /// <returns></returns>
        private bool ChangeColor(ContextualToolbarControlIdentify baseColorIdentify, ContextualToolbarControlIdentify opacityIdentify, bool toArgb, ref long resultColor)
        {
            // Returns false only when the opacity key does not hold a NumericBarItem. The color
            // key must hold a ColorBarItem.
            bool bResult = false;

            ColorBarItem colorItem = mToolbarItemPool[baseColorIdentify] as ColorBarItem;
            NumericBarItem opacityItem = mToolbarItemPool[opacityIdentify] as NumericBarItem;
            if (opacityItem != null)
            {
                System.Drawing.Color color = colorItem.Color;
                // The opacity shown in the field is cast to byte and turned into an alpha by
                // OpacityConvertor.OpacityToAlpha. The color comes from the swatch, not from any
                // event argument.
                byte alpha = Autodesk.Takeoff.Utilities.Color.OpacityConvertor.OpacityToAlpha((byte)opacityItem.Value);

                // With toArgb set, the computed alpha replaces the color's own alpha, and the ARGB
                // int is stored sign-extended. For example, red with alpha 0x80 gives 0x80FF0000
                // as a negative long.
                if (toArgb)
                {
                    color = System.Drawing.Color.FromArgb(alpha, color);
                    resultColor = (System.Int64)color.ToArgb();
                }
                else
                {
                    // Without toArgb, the RGB bytes move up one byte and the alpha goes last. For
                    // example, red (0xFFFF0000) with alpha 0x80 becomes 0xFF000080, which callers
                    // cast to int as -16777088.
                    resultColor = (System.Int64)color.ToArgb();
                    long result = resultColor & 0xffffff;
                    resultColor = (result << 8 & 0xffffff00) | alpha;
                }
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Updates the opacity bar item.
        /// </summary>
        /// <param name="opacityIdentify">The opacity identify.</param>
        /// <param name="opacity">The opacity.</param>
        private static void UpdateOpacityBarItem(ContextualToolbarControlIdentify opacityIdentify, byte opacity)
        {
            // The number is written with invariant digits followed by the current culture's
            // percent sign; for example, 50 becomes "50%" where that sign is "%". The key must
            // hold a BarEditItem.
            string opacityString = opacity.ToString(CultureInfo.InvariantCulture) + CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
            BarEditItem barEditOpacity = mToolbarItemPool[opacityIdentify] as BarEditItem;
            barEditOpacity.EditValue = opacityString;
        }

        /// <summary>
        /// Handles the DrawItem event of the repositoryItemImageComboBoxCountSymbol control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraEditors.ListBoxDrawItemEventArgs"/> instance containing the event data.</param>
        private void repositoryItemImageComboBoxCountSymbol_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            ImageComboBoxEdit edit = sender as ImageComboBoxEdit;
            // Returns without setting Handled when the editor is missing or the index is outside
            // the items, so the default drawing takes over for those rows.
            if (edit == null || e.Index < 0 || e.Index > edit.Properties.Items.Count - 1)
            {
                return;
            }
            // The picture is taken by row position. That matches ImageIndex only because the count
            // symbol items were numbered in image-list order.
            System.Windows.Forms.ImageList list = edit.Properties.Items[e.Index].Images as System.Windows.Forms.ImageList;
            if (list == null || e.Index > list.Images.Count - 1)
            {
                return;
            }
            Bitmap bmp = list.Images[e.Index] as Bitmap;
            if (bmp == null)
            {
                return;
            }
            //垂直水平居中
            int x = e.Bounds.X + e.Bounds.Width / 2 - 8;
            // Centres the 16-pixel image in the row. For example, with bounds X 0, Y 0, width 100
            // and height 22, the image is drawn at x 42, y 3.
            int y = e.Bounds.Y + e.Bounds.Height / 2 - 8;
            Rectangle rect = new Rectangle(x, y, 16, 16);
            Color clr = SystemColors.Window;
            // Only a state exactly equal to Selected gets the highlight colour. The whole row is
            // filled first, and the image is then drawn over it.
            if (e.State == DrawItemState.Selected)
            {
                clr = SystemColors.Highlight;
            }
            e.Graphics.FillRectangle(new SolidBrush(clr), e.Bounds);
            e.Graphics.DrawImage(bmp, rect);
            // Marks the row as drawn so that the editor skips its own painting of this item.
            e.Handled = true;
        }

        /// <summary>
        /// Borders the enter.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Border_Enter(object sender, EventArgs e)
        {
            // The sender is the in-place CheckEdit, and its background is reset to transparent
            // each time it takes focus.
            CheckEdit edit = sender as CheckEdit;
            if (edit != null)
            {
                edit.BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Borders the checked changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Border_CheckedChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            CheckEdit checkBox = sender as CheckEdit;
            if (checkBox != null)
            {
                // Reports the inverse of the check, matching the inversion in SetValue, so an
                // unchecked border box reports true under BorderColorEnabled.
                this.ItemValueChanged.Invoke(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.BorderColorEnabled, !GetCheckState(checkBox)));
            }
        }

        /// <summary>
        /// Fills the enter.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Fill_Enter(object sender, EventArgs e)
        {
            // Applies the same transparency reset as Border_Enter, for the fill check's live
            // editor.
            CheckEdit edit = sender as CheckEdit;
            if (edit != null)
            {
                edit.BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Fills the edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Fill_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            CheckEdit checkBox = sender as CheckEdit;
            if (checkBox != null)
            {
                // Sends the inverse of the check state under FillColorEnabled, so true means the
                // box is unchecked, and Checked alone maps to false.
                this.ItemValueChanged.Invoke(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.FillColorEnabled, !GetCheckState(checkBox)));
            }
        }

        /// <summary>
        /// Hatches the item_ hatch changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void hatchItem_HatchChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            HatchBarItem barItem = sender as HatchBarItem;
            if (barItem != null)
            {
                // Only a HatchBarItem sender reports; any other sender is ignored. The value sent
                // is the item's current HatchData.
                this.ItemValueChanged.Invoke(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.Hatch, barItem.HatchData));
            }
        }

        /// <summary>
        /// Angles the item_ angle changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void angleItem_AngleChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            AngleBarItem barItem = sender as AngleBarItem;
            if (barItem != null)
            {
                // Sends the item's Angle. A SetValue of double.MinValue takes the UnifiedAngle
                // path under mLock and reports nothing.
                this.ItemValueChanged.Invoke(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.Angle, barItem.Angle));
            }
        }

        /// <summary>
        /// Scales the item_ scale changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void scaleItem_ScaleChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            // Reads the pooled Scale item rather than the sender, so the text comes from the bar
            // item's EditValue.
            BarEditItem barEditItem = mToolbarItemPool[ContextualToolbarControlIdentify.Scale] as BarEditItem;
            if (barEditItem != null)
            {
                string strScale = barEditItem.EditValue as string;
                if (!String.IsNullOrEmpty(strScale))
                {
                    strScale = strScale.Trim();
                    //To remove the possible percentage sign.
                    string strPercentageSign = CultureInfo.InvariantCulture.NumberFormat.PercentSymbol;
                    if (strScale.EndsWith(strPercentageSign))
                    {
                        strScale = strScale.Substring(0, strScale.Length - strPercentageSign.Length);
                    }

                    double dScale = 1;
                    // The parse uses the current culture. Text that does not parse sends nothing,
                    // and so does an empty field, which never reaches this line.
                    if (Double.TryParse(strScale, out dScale))
                    {
                        this.ItemValueChanged.Invoke(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.Scale, dScale / 100));
                    }
                }
            }
        }

        /// <summary>
        /// Labels the pos_ hidden editor.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void LabelPos_HiddenEditor(object sender, ItemClickEventArgs e)
        {
            if (mLock)
            {
                return;
            }

            BarEditItem item = mToolbarItemPool[ContextualToolbarControlIdentify.AutoTakeoffLabelPosition] as BarEditItem;
            if (item != null)
            {
                RepositoryItemComboBox repositoryItemComboBox = item.Edit as RepositoryItemComboBox;
                if (repositoryItemComboBox != null)
                {
                    // Finds the position of the chosen string in the list. An EditValue that is
                    // not found, including null, gives -1, and nothing is sent.
                    int selectIndex = repositoryItemComboBox.Items.IndexOf(item.EditValue);
                    if (selectIndex >= 0 && selectIndex < repositoryItemComboBox.Items.Count)
                    {
                        // Applies the offset that SetValue expects: the first entry sends 60001
                        // and the fifth sends 60005.
                        selectIndex += 60001;

                        if (this.ItemValueChanged != null)
                        {
                            this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.AutoTakeoffLabelPosition, selectIndex));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lines the color_ color changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ColorChangedEventArgs"/> instance containing the event data.</param>
        private void LineColor_ColorChanged(object sender, ColorChangedEventArgs e)
        {
            if (mLock)
            {
                return;
            }
            //argb<-> rgb
            if (this.ItemValueChanged != null)
            {
                // Packs the color as RGBA with full alpha; for example, blue (0xFF0000FF) becomes
                // 0x0000FFFF. The cast to int keeps all 32 bits, so red reports 0xFF0000FF as a
                // negative int.
                long resultColor = e.Color.ToArgb();
                // Because ToArgb is sign-extended into the long, the shift and the mask drop the
                // incoming alpha and every higher bit, and 0xff then fills the low byte.
                resultColor = (resultColor << 8 & 0xffffff00) | 0xff;
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.LineColor, (int)resultColor));
            }
        }

        /// <summary>
        /// Texts the color_ color changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ColorChangedEventArgs"/> instance containing the event data.</param>
        private void TextColor_ColorChanged(object sender, Autodesk.Takeoff.UI.Controls.ColorChangedEventArgs e)
        {
            if (mLock)
            {
                return;
            }
            //argb<-> rgb
            if (this.ItemValueChanged != null)
            {
                // Uses the same RGBA packing with full alpha as LineColor, reported under
                // TextColor. The alpha of the chosen color is not used.
                long resultColor = e.Color.ToArgb();
                resultColor = (resultColor << 8 & 0xffffff00) | 0xff;
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.TextColor, (int)resultColor));
            }
        }

        /// <summary>
        /// Fills the color_ color changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Autodesk.Takeoff.UI.Controls.ColorChangedEventArgs"/> instance containing the event data.</param>
        private void FillColor_ColorChanged(object sender, Autodesk.Takeoff.UI.Controls.ColorChangedEventArgs e)
        {
            if (mLock)
            {
                return;
            }

            // Ignores e.Color and reads the swatch from the pool, combined with the fill opacity
            // into RGBA. The same packed value is sent whether the color or the opacity changed;
            // only the key differs.
            long resultColor = 0;
            bool bResult = ChangeColor(ContextualToolbarControlIdentify.FillColor, ContextualToolbarControlIdentify.FillColorOpacity, false, ref resultColor);
            if (bResult && this.ItemValueChanged != null)
            {
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.FillColor, (int)resultColor));
            }
        }

        /// <summary>
        /// Fills the color opacity_ edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FillColorOpacity_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            long resultColor = 0;
            // Recomputes the packed fill color from both fields and sends it under
            // FillColorOpacity, so the receiver gets color and alpha together rather than the
            // percentage alone.
            bool bResult = ChangeColor(ContextualToolbarControlIdentify.FillColor, ContextualToolbarControlIdentify.FillColorOpacity, false, ref resultColor);
            if (bResult && this.ItemValueChanged != null)
            {
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.FillColorOpacity, (int)resultColor));
            }
        }

        /// <summary>
        /// Singles the click auto takeoff option group_ enter.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SingleClickAutoTakeoffOptionGroup_Enter(object sender, EventArgs e)
        {
            // Resets the live radio group's background to transparent on focus, matching the
            // repository appearance set during setup.
            RadioGroup group = sender as RadioGroup;
            if (group != null)
            {
                group.BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Singles the click option_ edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SingleClickOption_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            RadioGroup group = sender as RadioGroup;
            if (group == null)
            {
                return;
            }

            // Sends the group's EditValue, which is the SingleClickAutoTakeoffOption member stored
            // on the checked radio item.
            this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.SingleClickOption, group.EditValue));
        }

        /// <summary>
        /// Stamps the edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Stamp_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            // Reports the Index of the chosen entry, the same number that SetValue looks up under
            // StrokeStyle.
            if (mToolbarItemPool[ContextualToolbarControlIdentify.StrokeStyle] is BarEditItem barEditItem)
            {
                ComboBoxItem item = barEditItem.EditValue as ComboBoxItem;
                if (item != null)
                {
                    this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.StrokeStyle, item.Index));
                }
            }
        }

        /// <summary>
        /// Strokes the2_ edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Stroke2_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }
            if (mToolbarItemPool[ContextualToolbarControlIdentify.StrokeWidth] is BarEditItem barEditItem)
            {
                ComboBoxItem item = barEditItem.EditValue as ComboBoxItem;
                if (item != null)
                {
                    // Reports the entry's Value rather than its Index, so the number sent can
                    // differ from the one SetValue receives for the same entry.
                    this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.StrokeWidth, item.Value));
                }
            }
        }

        /// <summary>
        /// Sizes the edit_ edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void SizeEdit_EditValueChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (mLock)
            {
                return;
            }
            if (mToolbarItemPool[ContextualToolbarControlIdentify.CalloutTextSize] is NumericBarItem item)
            {
                // Only positive sizes are sent, so a value of 0 or less reports nothing.
                if (item.Value > 0 && this.ItemValueChanged != null)
                {
                    this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.CalloutTextSize, item.Value));
                }
            }
        }

        /// <summary>
        /// Symbols the edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Symbol_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            ImageComboBoxEdit edit = sender as ImageComboBoxEdit;
            if (edit != null)
            {
                // Sends SelectedIndex, which equals the item value because the callout items were
                // numbered in list order. With nothing selected, SelectedIndex is -1.
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.CalloutLabelPosition, edit.SelectedIndex));
            }
        }

        /// <summary>
        /// Quantities the edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void LegendShowQtyType_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }
            BarEditItem barEditItem = mToolbarItemPool[ContextualToolbarControlIdentify.LegendShowQtyType] as BarEditItem;
            if (barEditItem != null)
            {
                ComboBoxItem item = barEditItem.EditValue as ComboBoxItem;
                if (item == null)
                {
                    return;
                }
                // The entry's Value is unboxed as int, so each quantity type entry must hold an
                // int Value.
                int lengendType = (int)item.Value;
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.LegendShowQtyType, lengendType));
            }
        }

        /// <summary>
        /// Labels the style_ edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void LegendLabelStyle_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            BarEditItem barEditItem = mToolbarItemPool[ContextualToolbarControlIdentify.LegendLabelStyle] as BarEditItem;
            if (barEditItem != null)
            {
                ComboBoxItem item = barEditItem.EditValue as ComboBoxItem;
                if (item == null)
                {
                    return;
                }
                // Sends the chosen label style's Value, unboxed as int in the same way as the
                // quantity type.
                int eLabelStyle = (int)item.Value;
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.LegendLabelStyle, eLabelStyle));
            }
        }

        /// <summary>
        /// Shapes the line_ edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ShapeLine_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            ImageComboBoxEdit edit = sender as ImageComboBoxEdit;
            if (edit != null && this.ItemValueChanged != null)
            {
                // Sends SelectedIndex from 0 to 4, which matches the item values built for the
                // shape list.
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.ShapeLineKind, edit.SelectedIndex));
            }

            // Then raises a title matching the chosen shape. An index outside 0 to 4, such as -1
            // with nothing selected, returns before RequestChangeTitle is raised.
            if (this.RequestChangeTitle != null)
            {
                RequestChangeTitleEventArgs args;
                if (edit.SelectedIndex == 0)
                {
                    args = new RequestChangeTitleEventArgs(Autodesk.Takeoff.UI.Properties.Resources.STR_SHAPELINE);
                }
                else if (edit.SelectedIndex == 1)
                {
                    args = new RequestChangeTitleEventArgs(Autodesk.Takeoff.UI.Properties.Resources.STR_SHAPEPOLYLINE);
                }
                else if (edit.SelectedIndex == 2)
                {
                    args = new RequestChangeTitleEventArgs(Autodesk.Takeoff.UI.Properties.Resources.STR_SHAPEFREEHAND);
                }
                else if (edit.SelectedIndex == 3)
                {
                    args = new RequestChangeTitleEventArgs(Autodesk.Takeoff.UI.Properties.Resources.STR_SHAPERECTANGLE);
                }
                else if (edit.SelectedIndex == 4)
                {
                    args = new RequestChangeTitleEventArgs(Autodesk.Takeoff.UI.Properties.Resources.STR_SHAPEELLIPSE);
                }
                else
                {
                    return;
                }
                this.RequestChangeTitle(this, args);
            }
        }

        /// <summary>
        /// Handles the ColorChanged event of the allItemColor control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Autodesk.Takeoff.UI.Controls.ColorChangedEventArgs"/> instance containing the event data.</param>
        private void ItemColor_ColorChanged(object sender, Autodesk.Takeoff.UI.Controls.ColorChangedEventArgs e)
        {
            if (mLock)
            {
                return;
            }

            long resultColor = 0;
            // Uses the ARGB form, so the swatch and the opacity field travel as one Color with the
            // computed alpha.
            bool bResult = ChangeColor(ContextualToolbarControlIdentify.ItemColor, ContextualToolbarControlIdentify.ItemColorOpacity, true, ref resultColor);
            if (bResult && this.ItemValueChanged != null)
            {
                // Color.FromArgb rebuilds the color from the low 32 bits; for example, 0x80FF0000
                // gives red at alpha 0x80.
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.ItemColor, Color.FromArgb((int)resultColor)));
            }
        }

        /// <summary>
        /// Handles the EditValueChanged event of the allItemColorOpacity control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ItemColorOpacity_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            long resultColor = 0;
            // Sends the same combined Color as ItemColor_ColorChanged, under the opacity key
            // instead of the color key.
            bool bResult = ChangeColor(ContextualToolbarControlIdentify.ItemColor, ContextualToolbarControlIdentify.ItemColorOpacity, true, ref resultColor);
            if (bResult && this.ItemValueChanged != null)
            {
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.ItemColorOpacity, Color.FromArgb((int)resultColor)));
            }
        }

        /// <summary>
        /// Handles the ItemClick event of the LinearLineModeButtonItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void LinearLineModeButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (mLock)
            {
                return;
            }

            // Presses linear line mode and releases linear arc mode. ToggleButton reports only if
            // arc mode was down.
            ToggleButton(ContextualToolbarControlIdentify.LinearLineMode, ContextualToolbarControlIdentify.LinearArcMode);
        }

        /// <summary>
        /// Handles the ItemClick event of the LinearArcModeButtonItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void LinearArcModeButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (mLock)
            {
                return;
            }

            // Mirrors the line handler with the roles swapped: arc is pressed and line released.
            ToggleButton(ContextualToolbarControlIdentify.LinearArcMode, ContextualToolbarControlIdentify.LinearLineMode);
        }

        /// <summary>
        /// Handles the ItemClick event of the PolylineBackoutLineMode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void PolylineBackoutLineModeButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (mLock)
            {
                return;
            }

            // The polyline backout line button follows the same pattern, with its arc partner
            // released and a report only on a real switch.
            ToggleButton(ContextualToolbarControlIdentify.PolylineBackoutLineMode, ContextualToolbarControlIdentify.PolylineBackoutArcMode);
        }

        /// <summary>
        /// Handles the ItemClick event of the PolylineBackoutArcMode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void PolylineBackoutArcModeButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (mLock)
            {
                return;
            }

            // Mirrors the polyline backout line handler, with the arc button pressed and the line
            // button released.
            ToggleButton(ContextualToolbarControlIdentify.PolylineBackoutArcMode, ContextualToolbarControlIdentify.PolylineBackoutLineMode);
        }

        /// <summary>
        /// Handles the ItemClick event of the SingleSegmentButtonItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void SingleSegmentButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (mLock)
            {
                return;
            }

            // Presses single segment and releases multiple segment, reporting LinearSingleSegment
            // with true if multiple segment was down.
            ToggleButton(ContextualToolbarControlIdentify.LinearSingleSegment, ContextualToolbarControlIdentify.LinearMultipleSegment);
        }

        /// <summary>
        /// Handles the ItemClick event of the MultipleSegmentButtonItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void MultipleSegmentButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (mLock)
            {
                return;
            }

            // Mirrors the single segment handler, so the segment pair keeps exactly one button
            // down.
            ToggleButton(ContextualToolbarControlIdentify.LinearMultipleSegment, ContextualToolbarControlIdentify.LinearSingleSegment);
        }

        /// <summary>
        /// Handles the ItemClick event of the AreaLineModeButtonItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void AreaLineModeButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (mLock)
            {
                return;
            }

            // The area pair is independent of the linear pair. Pressing area line releases only
            // area arc.
            ToggleButton(ContextualToolbarControlIdentify.AreaLineMode, ContextualToolbarControlIdentify.AreaArcMode);
        }

        /// <summary>
        /// Handles the ItemClick event of the AreaArcModeButtonItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void AreaArcModeButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (mLock)
            {
                return;
            }

            // Mirrors the area line handler, pressing area arc and releasing area line.
            ToggleButton(ContextualToolbarControlIdentify.AreaArcMode, ContextualToolbarControlIdentify.AreaLineMode);
        }

        /// <summary>
        /// Counts the symbol_ edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CountSymbol_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }

            ImageComboBoxEdit edit = sender as ImageComboBoxEdit;
            if (edit != null && this.ItemValueChanged != null)
            {
                // Sends SelectedIndex, which equals the symbol's image index from 0 to 21, or -1
                // when nothing is selected.
                this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.CountSymbol, edit.SelectedIndex));
            }
        }

        /// <summary>
        /// Counts the symbol size_ edit value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CountSymbolSize_EditValueChanged(object sender, EventArgs e)
        {
            if (mLock)
            {
                return;
            }
            if (mToolbarItemPool[ContextualToolbarControlIdentify.CountSymbolSize] is NumericBarItem item)
            {
                if (item != null && this.ItemValueChanged != null)
                {
                    // Sends item.Value as it stands, with no sign or range check here. The limits
                    // of 1 to 72 are set on the item itself.
                    this.ItemValueChanged(this, new ItemValueChangeEventArgs(ContextualToolbarControlIdentify.CountSymbolSize, item.Value));
                }
            }
        }
    }
}
