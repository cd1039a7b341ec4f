/*
 * Implements a properties dialog for one content-browser tree node. Name and description sit on a
 * general tab, drawing units and sheet scale on a scale tab, and a section-properties control on
 * an advanced tab. Assigning BindingNode rebuilds the tabs for the node's section type, fills the
 * controls from the node and clears the change flags that the control handlers set. Apply and OK
 * run ValidateAll, then collect commands from every tab that is present into one
 * UndoableCommandBlock and hand it to the core. The plotting button hides the dialog, temporarily
 * overwrites the node's units and scale, locks the host window and opens SheetScaleDlg; closing
 * that dialog restores the node and reopens this one.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

using Autodesk.Takeoff.Core.Management;
using Autodesk.Takeoff.Core.Managers;

using Autodesk.Takeoff.ContentBrowser;

using Autodesk.Takeoff.Interop;

using Autodesk.Takeoff.Exceptions;

using Autodesk.Takeoff.ContentBrowser.UI.PropertyFactory;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.TakeoffImportExport;
using Autodesk.Takeoff.CustomMessageBox;
using Autodesk.Takeoff.ContentBrowser.Properties;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.ContentBrowser.UI.PropertiesDialogs
{
	public partial class PropertiesDlg : Form
	{
		/// <summary>
		/// The numeric values are assigned straight to the tab control's SelectedIndex, so they
		/// follow the order in which the tabs are added for Sheet and Raster nodes.
		/// </summary>
		public enum TabPageType
		{
			Properties = 0,
			UnitsScale = 1,
			Advanced = 2,
		}

		/// <summary>
		/// Holds the message that the tree list's ValidateTitle wrote through ValidateName;
		/// ValidateAll uses it as the body of the invalid-name warning.
		/// </summary>
		public string ErrorText
		{
			get
			{
				return mErrorMessage;
			}
		}

		/// <summary>
		/// The setter stores the value and selects that tab at once when the value is a defined
		/// member. InternalSetBindingNode selects it again after rebuilding the tabs, so this
		/// property may be set before or after BindingNode.
		/// </summary>
		public TabPageType InitialPage
		{
			get
			{
				return mInitialPage;
			}

			set
			{
				mInitialPage = value;

				if (Enum.IsDefined(typeof(TabPageType), InitialPage))
				{
					mPropertiesTabControl.SelectedIndex = (int)InitialPage;
				}
			}
		}

		/// <summary>
		/// The setter rebuilds the whole dialog through InternalSetBindingNode. FormClosing,
		/// OnShown, the plotting button and the apply path read the node without null checks, so it
		/// is expected to be assigned before the dialog is shown.
		/// </summary>
		public ContentBrowserTreeListNode BindingNode
		{
			get
			{
				return mBindingNode;
			}

			set
			{
				InternalSetBindingNode(value);
			}
		}

		/// <summary>
		/// True from a click on the plotting button until the next OnShown, so a caller can tell
		/// that the dialog was hidden for the plotting-scale step rather than closed.
		/// </summary>
		public bool CustomScaleState
		{
			get
			{
				return mCustomScaleState;
			}
		}

		/// <summary>
		/// The order matters: InitializeComponent creates the controls, InitializeFields fills the
		/// scale tab and wires the Apply handlers, and only then is the checkbox bound to project
		/// settings. The tree list's active project must be non-null at this point.
		/// </summary>
		public PropertiesDlg(ITakeoffCore takeoffCore, ContentBrowserTreeList treeList)
		{
			InitializeComponent();

			// Both custom-scale boxes accept up to 50 decimal digits, the same length the designer
			// assigns.
			mCustomScaleFromTextBox.DecimalPartLength = 50;
			mCustomScaleToTextBox.DecimalPartLength = 50;

			InitializeFields(takeoffCore, treeList);

			// Settings come from the tree list's active project, not from takeoffCore. When they
			// are null, the checkbox gets no binding and the setting field stays null.
			ITakeoffProjectSettings setting = treeList.TakeoffInstance.ActiveProject.ProjectSettings;
			if (setting != null)
			{
				ResetDrawingCheckBoxBinding(setting);
			}
		}



		/// <summary>
		/// Removes any existing Checked binding before adding a new one. WinForms rejects a second
		/// binding to the same property, so calling this again with another settings object would
		/// otherwise throw.
		/// </summary>
		public void ResetDrawingCheckBoxBinding(ITakeoffProjectSettings setting)
		{
			Binding drawingCheckBoxBinding = mDrawingUnitsDefaultCheckBox.DataBindings["Checked"];
			if (drawingCheckBoxBinding != null)
			{
				mDrawingUnitsDefaultCheckBox.DataBindings.Remove(drawingCheckBoxBinding);
			}

			// The value is copied in before the binding is added, so the snapshots taken just
			// below already reflect the settings object.
			mDrawingUnitsDefaultCheckBox.Checked = setting.DrawingUnitsDefaultCheckBoxChecked;

		    mDrawingUnitsDefaultCheckBox.DataBindings.Add("Checked", setting, "DrawingUnitsDefaultCheckBoxChecked");

			setting.DrawingUnitCheckBoxBinding = true;

		    // checkBoxOldState is the baseline that Apply, OK and FormClosing compare against to
		    // detect a toggle. beginingCheckStatus is the before-value handed to
		    // ModifyDrawingUnitBinding.
		    checkBoxOldState = mDrawingUnitsDefaultCheckBox.Checked;

            beginingCheckStatus = mDrawingUnitsDefaultCheckBox.Checked;
            // FormClosing uses this reference to roll back the checkbox, and ApplyUOMToNode uses
            // it for the binding command.
            this.setting = setting;

		}

		/// <summary>
		/// Disposes the designer container, which owns the image list and the tooltip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Private Method

		/// <summary>
		/// Gives OK and Cancel their dialog results and makes them the form's accept and cancel
		/// buttons. It then builds lookup tables, clears every change flag and fills the scale tab.
		/// ContentChanged is subscribed only after the scale tab is filled, so that filling does
		/// not reach it. The handlers wired in the designer still fire, and InternalSetBindingNode
		/// clears the flags they set.
		/// </summary>
		private void InitializeFields(ITakeoffCore takeoffCore, ContentBrowserTreeList treeList)
		{
			// With this result, a click on OK closes the dialog after mOKButton_Click runs, unless
			// FormClosing cancels the close through mInvalidateValues.
			mOKButton.DialogResult = DialogResult.OK;
			mCancelButton.DialogResult = DialogResult.Cancel;

			AcceptButton = mOKButton;
			CancelButton = mCancelButton;

			mTakeoffCore = takeoffCore;

			// Maps each SectionType to its display string from the resources.
			mTypeArray = new Hashtable();

			mTypeArray.Add(SectionType.Folder, Resources.STR_HCBFOLDER);
			mTypeArray.Add(SectionType.Model, Resources.STR_HCBMODEL);
			mTypeArray.Add(SectionType.Sheet, Resources.STR_HCBSHEET);
			mTypeArray.Add(SectionType.Report, Resources.STR_HCBREPORT);
			mTypeArray.Add(SectionType.Raster, Resources.STR_HCBRASTER);

			// Filled with the proportion of every parser scale by InitializeScaleArray.
			mEngineerScaleCollection = new Collection<double>();
			mArchitecturalScaleCollection = new Collection<double>();

			mPropertiesChanged = false;
			mNameChanged = false;
			mUOMChanged = false;
			mScaleChanged = false;
			mInvalidateValues = false;
			// FormClosing runs its rollback and tab checks only while this is true.
			mSetSuccess = true;

			// The last accepted custom-scale texts, restored on Escape or after a failed
			// validation.
			mPreviousFromCustomScale = string.Empty;
			mPreviousToCustomScale = string.Empty;

			InitializeScaleTab();

			SetApplyEventHandlers();

			mPlottingScaleDlg = null;

			mTreeList = treeList;

		    mSavedToolState = new Dictionary<string, bool>();
            // Records and restores host command states around the plotting-scale dialog; see
            // DisableCommands and RecoverCommands.
            mCommandsHelper = new CommandsStateHelperCollection(mTakeoffCore);

			mSavedScale = null;
		}

		/// <summary>
		/// Init when click scale button.
		/// </summary>
		private void InitializeScaleTab()
		{
			// Cleared first so that the style and scale handlers fired while the lists are
			// refilled skip translating a scale left over from a previous node.
			mCurrentScale = null;

			// Style first, then units, then the scale lists. Selecting the default scale items at
			// the end fires their handlers, which fill the custom boxes.
			InitializeScaleStyle();

			InitializeUOM();

			InitializeScale();

			// Set the engineering control to the same location as the architecture control
			mSheetScaleEngineeringComboBox.Location = mSheetScaleArchitecturalComboBox.Location;
		}

		/// <summary>
		/// Each list starts with Published and Custom, followed by the parser keys in dictionary
		/// enumeration order. The default item is the first key whose ProportionScale is exactly 1,
		/// or an empty string when none is.
		/// </summary>
		private void InitializeScale()
		{
			mSheetScaleArchitecturalComboBox.Items.Clear();
			mSheetScaleArchitecturalComboBox.Items.Add(Resources.STR_PUBLISHED);
			mSheetScaleArchitecturalComboBox.Items.Add(Resources.STR_CUSTOM);

			foreach (string key in SectionScaleParser.ArchitecturalScales.Keys)
			{
				mSheetScaleArchitecturalComboBox.Items.Add(key);
			}

			mSheetScaleEngineeringComboBox.Items.Clear();
			mSheetScaleEngineeringComboBox.Items.Add(Resources.STR_PUBLISHED);
			mSheetScaleEngineeringComboBox.Items.Add(Resources.STR_CUSTOM);
			foreach (string key in SectionScaleParser.EngineeringScales.Keys)
			{
				mSheetScaleEngineeringComboBox.Items.Add(key);
			}

			mDefaultEngineerItem = GetDefaultItem(SectionScaleParser.EngineeringScales);
			mDefaultArchitectureItem = GetDefaultItem(SectionScaleParser.ArchitecturalScales);

			// These assignments raise the SelectedIndexChanged handlers, which split the selected
			// text into the custom-scale boxes through ShowAnalyzedScale.
			mSheetScaleEngineeringComboBox.SelectedItem = mDefaultEngineerItem;
			mSheetScaleArchitecturalComboBox.SelectedItem = mDefaultArchitectureItem;

			InitializeScaleArray();
		}

		/// <summary>
		/// Stores the ProportionScale of every architectural and engineering parser entry, in the
		/// same enumeration order as the list items.
		/// </summary>
		private void InitializeScaleArray()
		{
			mArchitecturalScaleCollection.Clear();

			foreach (SectionScaleProperties sectioScale in SectionScaleParser.ArchitecturalScales.Values)
			{
				mArchitecturalScaleCollection.Add(sectioScale.ProportionScale);
			}

			mEngineerScaleCollection.Clear();
			foreach (SectionScaleProperties sectioScale in SectionScaleParser.EngineeringScales.Values)
			{
				mEngineerScaleCollection.Add(sectioScale.ProportionScale);
			}

		}

		/// <summary>
		/// The item order matters. ApplyUOMToNode and the plotting button convert SelectedIndex + 1
		/// to UnitOfMeasurement. Once Unknown is removed, Feet sits at index 1 and becomes
		/// (UnitOfMeasurement)2.
		/// </summary>
		private void InitializeUOM()
		{
			mDrawingUnitsComboBox.Items.Clear();
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_UNKNOWN);
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_INCHES);
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_FEET);
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_FEETANDINCHES);
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_YARDS);
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_MILES);
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_MILLIMETERS);
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_CENTIMETERS);
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_METERS);
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_KILOMETERS);
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_POINTS);
			mDrawingUnitsComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_TWIPS);

			// Unknown is shown until the node's units are loaded by UpdateUOM.
			mDrawingUnitsComboBox.Text = Resources.STR_PROPERTY_SCALE_UNKNOWN;

			// Stays disabled until mDrawingUnitsComboBox_SelectedIndexChanged sees a real unit
			// selection.
			mDrawingUnitsDefaultCheckBox.Enabled = false;
		}

		/// <summary>
		/// Index 0 is Architectural and index 1 is Engineering. The style handler, ApplyScaleToNode
		/// and SetCustomScaleEnable all test these indices.
		/// </summary>
		private void InitializeScaleStyle()
		{
			mScaleStyleComboBox.Items.Clear();
			mScaleStyleComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_ARCHI);
			mScaleStyleComboBox.Items.Add(Resources.STR_PROPERTY_SCALE_ENGINEER);

			mScaleStyleComboBox.SelectedItem = Resources.STR_PROPERTY_SCALE_ENGINEER;
		}

		/// <summary>
		/// A checkbox toggle since the last apply is recorded, and the project is marked dirty,
		/// before the node changes are applied. Apply is disabled only when ApplyChangesToNode
		/// reports success.
		/// </summary>
		private void mApplyButton_Click(object sender, EventArgs e)
		{
			if (checkBoxOldState != mDrawingUnitsDefaultCheckBox.Checked)
			{
				checkBoxOldState = mDrawingUnitsDefaultCheckBox.Checked;
				checkBoxStatuschanged = true;

				SetActiveProjectStateDirty(true);
			}
			// Passing false skips the per-part UpdateApplyButtonState calls; the result decides
			// the Apply state here instead.
			if (ApplyChangesToNode(false))
			{
				mApplyButton.Enabled = false;
			}
		}

		/// <summary>
		/// Same sequence as Apply. The OK button's DialogResult still starts a close, so a failed
		/// apply has to be turned into a cancelled close in FormClosing.
		/// </summary>
		private void mOKButton_Click(object sender, EventArgs e)
		{
			if (checkBoxOldState != mDrawingUnitsDefaultCheckBox.Checked)
			{
				checkBoxOldState = mDrawingUnitsDefaultCheckBox.Checked;
				checkBoxStatuschanged = true;
				SetActiveProjectStateDirty(true);
			}

			if (!ApplyChangesToNode(false))
			{
				// Invalidate the form close. Need to attach the validation event.
				mInvalidateValues = true;
			}
		}

		/// <summary>
		/// Shared by many controls through SetApplyEventHandlers and the first-change handlers; it
		/// only enables Apply and sets no flag.
		/// </summary>
		private void ContentChanged(object sender, EventArgs e)
		{
			mApplyButton.Enabled = true;
		}

		/// <summary>
		/// Character 13 is Enter. The designer sets AcceptsReturn on this box, so Enter reaches the
		/// box instead of the form's accept button, and the handler applies without closing.
		/// </summary>
		private void mNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13)
			{
				mApplyButton.PerformClick();
			}
		}

		/// <summary>
		/// Looks up the VIEWPROPERTIES command by identifier and runs it.
		/// </summary>
		private void mShowAdvanced_Click(object sender, EventArgs e)
		{
			ACommand command = mTakeoffCore.GetCommandByIdentifier("VIEWPROPERTIES");
			command.Execute();
		}

		/// <summary>
		/// Index 0 shows the architectural list, converts any working scale to architecture style
		/// and re-parses its proportion to refresh the on-page and actual parts. Resetting the
		/// engineering list fires its own handler with ":", so the ShowAnalyzedScale call after it
		/// must run last to leave the architectural split with "=" in the custom boxes.
		/// </summary>
		private void mScaleStyleComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (mScaleStyleComboBox.SelectedIndex == 0)
			{
				mSheetScaleArchitecturalComboBox.Visible = true;

				if (mCurrentScale != null)
				{
					mCurrentScale.TranslateToScaleStyle(ScaleStyle.Architecture);
					SectionScaleProperties analyzedScale = SectionScaleParser.Parse(mCurrentScale.ProportionScale);
					mCurrentScale.ActualScale = analyzedScale.ActualScale;
					mCurrentScale.OnPageScale = analyzedScale.OnPageScale;
				}

				mSheetScaleEngineeringComboBox.SelectedItem = mDefaultEngineerItem;
				ShowAnalyzedScale(mSheetScaleArchitecturalComboBox.Text, "=");

				mSheetScaleEngineeringComboBox.Visible = false;
			}
			else if (mScaleStyleComboBox.SelectedIndex == 1)
			{
				// Engineering mirrors the branch above with ":" as the separator. The
				// architectural list is hidden but keeps its selection.
				mSheetScaleEngineeringComboBox.Visible = true;

				if (mCurrentScale != null)
				{
					mCurrentScale.TranslateToScaleStyle(ScaleStyle.Engineering);
					SectionScaleProperties analyzedScale = SectionScaleParser.Parse(mCurrentScale.ProportionScale);
					mCurrentScale.ActualScale = analyzedScale.ActualScale;
					mCurrentScale.OnPageScale = analyzedScale.OnPageScale;
				}

				mSheetScaleEngineeringComboBox.SelectedItem = mDefaultEngineerItem;
				ShowAnalyzedScale(mSheetScaleEngineeringComboBox.Text, ":");

				mSheetScaleArchitecturalComboBox.Visible = false;
			}
		}

		/// <summary>
		/// Fills the custom boxes from the engineering text, then enables the scale controls unless
		/// Published is chosen.
		/// </summary>
		private void mSheetScaleEngineeringComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox scaleCombobox = sender as ComboBox;

			// Verify correctness of combobox 
			if (scaleCombobox != null)
			{
				ShowAnalyzedScale(scaleCombobox.Text, ":");
			}

			// Choosing Published calls SetScaleEnable(false), which disables the style combo and
			// the plotting button and clears the custom boxes.
			SetScaleEnable(scaleCombobox.Text != Resources.STR_PUBLISHED);
		}

		/// <summary>
		/// Architectural counterpart of the handler above, using "=" as the separator.
		/// </summary>
		private void mSheetScaleArchitecturalComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox scaleCombobox = sender as ComboBox;

			// Verify correctness of combobox 
			if (scaleCombobox != null)
			{
				ShowAnalyzedScale(scaleCombobox.Text, "=");
			}

			SetScaleEnable(scaleCombobox.Text != Resources.STR_PUBLISHED);
		}

		/// <summary>
		/// Escape puts back the last accepted values in both boxes. Handled keeps the box from
		/// processing the character itself.
		/// </summary>
		private void mNumberTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Escape)
			{
				e.Handled = true;
				mCustomScaleFromTextBox.Text = mPreviousFromCustomScale;
				mCustomScaleToTextBox.Text = mPreviousToCustomScale;
			}
		}

		/// <summary>
		/// Only the first edit sets the flag and calls ContentChanged. SetApplyEventHandlers also
		/// wires ContentChanged directly, so every later edit re-enables Apply as well.
		/// </summary>
		private void mNameTextBox_TextChanged(object sender, EventArgs e)
		{
			if (!mNameChanged)
			{
				mNameChanged = true;
				ContentChanged(sender, e);
			}
		}

		/// <summary>
		/// Raised by the property panel's ContentChanged; every change re-flags, because
		/// ApplyPropertiesToNode clears the flag.
		/// </summary>
		private void mPropertiesTextChanged(object sender, EventArgs e)
		{
			mPropertiesChanged = true;
			ContentChanged(sender, e);
		}

		/// <summary>
		/// Every change also tries to drop the Unknown item, and the default checkbox becomes
		/// usable once a real unit has been picked.
		/// </summary>
		private void mDrawingUnitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!mUOMChanged)
			{
				mUOMChanged = true;
				ContentChanged(sender, e);
			}

			RemoveUnknown(mDrawingUnitsComboBox);

			if (!mDrawingUnitsDefaultCheckBox.Enabled)
			{
				mDrawingUnitsDefaultCheckBox.Enabled = true;
			}
		}

		private void mDisplayUnitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Removes the Unknown item once another unit is selected. All later indices then shift
		/// down by one, which the SelectedIndex + 1 conversions expect. For example, Inches moves
		/// from index 1 to index 0 and converts to (UnitOfMeasurement)1.
		/// </summary>
		private void RemoveUnknown(ComboBox combo)
		{
			if (!combo.SelectedItem.Equals(Resources.STR_PROPERTY_SCALE_UNKNOWN))
			{
				// On Mono the removal first moves the selection, which raises SelectedIndexChanged and
				// comes back here; that inner call must not remove a second item.
				if (combo.Items.Contains(Resources.STR_PROPERTY_SCALE_UNKNOWN) && !mRemovingUnknown)
				{
					mRemovingUnknown = true;
					combo.Items.Remove(Resources.STR_PROPERTY_SCALE_UNKNOWN);
					// Cleared right after the removal so the guard affects only the nested event.
					mRemovingUnknown = false;
				}
			}
		}

		/// <summary>
		/// The designer wires this to TextChanged on the style list, both sheet-scale lists and
		/// both custom boxes. The first change sets mScaleChanged and enables Apply.
		/// </summary>
		private void mScaleControls_Changed(object sender, System.EventArgs e)
		{
			if (!mScaleChanged)
			{
				mScaleChanged = true;
				ContentChanged(sender, e);
			}
		}

		/// <summary>
		/// The order of the steps matters. First a checkbox toggle is rolled back unless the dialog
		/// closes with OK. Next a close that follows a failed OK is cancelled and the General tab
		/// is shown. Last, a sheet or raster node without known units gets its Scale tab selected,
		/// without cancelling the close.
		/// </summary>
		private void PropertiesDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			// if user open the Scale dialog and know change the CheckBox status, we will not force check 
			if (!mSetSuccess)
			{
				return;
			}

			// Closing with OK keeps the toggle for OK's click to apply, which Mono runs after this.
			if (checkBoxOldState != mDrawingUnitsDefaultCheckBox.Checked && DialogResult != DialogResult.OK)
			{
				// The control and the stored settings are both reset, so the two-way binding and
				// the settings object agree again, and no pending toggle is left for
				// ApplyUOMToNode.
				mDrawingUnitsDefaultCheckBox.Checked = checkBoxOldState;
				setting.DrawingUnitsDefaultCheckBoxChecked = checkBoxOldState;
				checkBoxStatuschanged = false;
			}

			if (mInvalidateValues)
			{
				// Consumes the flag that mOKButton_Click set. The flag is cleared so the next
				// close attempt is evaluated afresh.
				e.Cancel = true;
				mInvalidateValues = false;
				mPropertiesTabControl.SelectedTab = mGeneralTabPage;
				return;
			}

			if (BindingNode.SectionType == SectionType.Sheet || BindingNode.SectionType == SectionType.Raster)
			{
				if ((BindingNode.DisplayUnits == UnitOfMeasurement.UOMUnknown ||
					BindingNode.DisplayUnits == UnitOfMeasurement.UOMUnknown) ||

					(BindingNode.DrawingUnits == UnitOfMeasurement.UOMUnknown ||
					BindingNode.DrawingUnits == UnitOfMeasurement.UOMUnknown)
					)
				{
					// Only switches the visible tab; e.Cancel stays false, so the close goes
					// ahead.
					mPropertiesTabControl.SelectedTab = mScaleTabPage;
				}
			}
		}

		/// <summary>
		/// Mark the mark the active project as dirty. This is becasue the part values changed but not the appeareance.
		/// We need to manually mark dirty.
		/// </summary>
		private void SetActiveProjectStateDirty(bool value)
		{
			// Goes through the bound node's tree list, not mTreeList. Nothing happens when that
			// list is not a ContentBrowserTreeList or has no active project.
			ContentBrowserTreeList browser = mBindingNode.TreeList as ContentBrowserTreeList;

			if (browser != null &&
				browser.TakeoffInstance != null &&
				browser.TakeoffInstance.ActiveProject != null)
			{
				browser.TakeoffInstance.ActiveProject.IsDirty = value;
			}
		}

		/// <summary>
		/// Ignored until a node is bound, for example while the constructor sets Checked before
		/// BindingNode exists, and also when the node's list is not a ContentBrowserTreeList.
		/// Otherwise it marks a unit change so ApplyUOMToNode emits the binding command.
		/// </summary>
		private void mDrawingUnitsDefaultCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{

			if (mBindingNode == null)
			{
				return;
			}

			ContentBrowserTreeList treeList = mBindingNode.TreeList as ContentBrowserTreeList;

			if (treeList == null)
			{
				return;
			}

			mUOMChanged = true;
			ContentChanged(sender, e);
		}

		/// <summary>
		/// Selects all text on entry. InternalSetBindingNode also attaches this handler to the
		/// property panel's editable controls; senders that are not TextBox are ignored.
		/// </summary>
		private void mNameTextBox_Enter(object sender, EventArgs e)
		{
			TextBox textBoxCtrl = sender as TextBox;

			if (textBoxCtrl != null)
			{
				textBoxCtrl.SelectionStart = 0;
				textBoxCtrl.SelectionLength = textBoxCtrl.Text.Length;
			}
		}

		/// <summary>
		/// Records the text as the last good From value only when it parses in the current culture
		/// and lies between 1e-05 and 1e+06 inclusive. In a culture using "." as the decimal
		/// separator, "0.5" is kept, while "0" or "2000000" leave the previous value.
		/// </summary>
		private void mCustomScaleFromTextBox_TextChanged(object sender, EventArgs e)
		{
			bool isInRange = false;
			double scale = double.NaN;

			if (double.TryParse(mCustomScaleFromTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out scale))
			{
				if (1e-05 <= scale && scale <= 1e+06)
				{
					isInRange = true;
				}
			}

			if (isInRange == true)
			{
				mPreviousFromCustomScale = mCustomScaleFromTextBox.Text;
			}
		}

		/// <summary>
		/// Same range rule for the To box, updating mPreviousToCustomScale.
		/// </summary>
		private void mCustomScaleToTextBox_TextChanged(object sender, EventArgs e)
		{
			bool isInRange = false;
			double scale = double.NaN;

			if (double.TryParse(mCustomScaleToTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out scale))
			{
				if (1e-05 <= scale && scale <= 1e+06)
				{
					isInRange = true;
				}
			}

			if (isInRange == true)
			{
				mPreviousToCustomScale = mCustomScaleToTextBox.Text;
			}
		}

		/// <summary>
		/// Checks that the value lies between 1e-05 and 1e+06 and that neither ratio to the last
		/// accepted To value exceeds 1e+06. From 5 against To 0.0001 gives 50000 and passes; From
		/// 1000 against 0.0001 gives 1e+07 and fails with the proportion message. On failure the
		/// text is restored and focus is held.
		/// </summary>
		private void mCustomScaleFromTextBox_Validating(object sender, CancelEventArgs e)
		{
			bool isInRange = false;
			double scale = double.NaN;
			StringBuilder stringBuilder = new StringBuilder();

			if (double.TryParse(mCustomScaleFromTextBox.Text, out scale))
			{
				if (1e-05 <= scale && scale <= 1e+06)
				{
					double customToScale = double.NaN;

					// When the stored To text is not numeric, as after Published clears the boxes,
					// the method returns without storing or warning.
					if (double.TryParse(mPreviousToCustomScale, out customToScale))
					{
						if ((scale / customToScale <= 1e+06 && customToScale / scale <= 1e+06))
						{
							isInRange = true;
						}
						else
						{
							stringBuilder.AppendFormat(Resources.STR_PROPERTY_INVALIDPROPORTION, 1e+06, 1e+06);
						}
					}
					else
					{
						// NonNumberic input means I cannot valicate the data correctness.
						// Do not validate near the checkbox cases.
						return;
					}
				}
				else
				{
					stringBuilder.AppendFormat(Resources.STR_INVALID_SCALE_RANGE, 1e-05, 1e+06);
				}
			}
			else
			{
				stringBuilder.AppendFormat(Resources.STR_INVALID_SCALE_RANGE, 1e-05, 1e+06);
			}

			// Make sure current value is valid.
			if (isInRange == true)
			{
				mPreviousFromCustomScale = mCustomScaleFromTextBox.Text;
				// The accepted value goes straight into the working scale that ApplyScaleToNode
				// reads for custom scales.
				mCurrentScale.OnPageScale = scale;
			}
			else
			{
				MessageBox.Show(this, stringBuilder.ToString(),
					Resources.STR_INVALID_SCALE_CAPTION,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);

				// The previous text is restored before e.Cancel keeps focus in the box, so the
				// user sees the last good value.
				mCustomScaleFromTextBox.Text = mPreviousFromCustomScale;
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Mirror of the From validation, with the ratio tested against the last accepted From
		/// value and the result written to ActualScale.
		/// </summary>
		private void mCustomScaleToTextBox_Validating(object sender, CancelEventArgs e)
		{
			bool isInRange = false;
			double scale = double.NaN;
			StringBuilder stringBuilder = new StringBuilder();

			if (double.TryParse(mCustomScaleToTextBox.Text, out scale))
			{
				if (1e-05 <= scale && scale <= 1e+06)
				{
					double customFromScale = double.NaN;

					if (double.TryParse(mPreviousFromCustomScale, out customFromScale))
					{
						if ((customFromScale / scale <= 1e+06 && scale / customFromScale <= 1e+06))
						{
							isInRange = true;
						}
						else
						{
							stringBuilder.AppendFormat(Resources.STR_PROPERTY_INVALIDPROPORTION, 1e+06, 1e+06);
						}
					}
					else
					{
						// NonNumberic input means I cannot valicate the data correctness.
						// Do not validate near the checkbox cases.
						return;
					}
				}
				else
				{
					stringBuilder.AppendFormat(Resources.STR_INVALID_SCALE_RANGE, 1e-05, 1e+06);
				}
			}
			else
			{
				stringBuilder.AppendFormat(Resources.STR_INVALID_SCALE_RANGE, 1e-05, 1e+06);
			}

			// Make sure current value is valid.
			if (isInRange == true)
			{
				mPreviousToCustomScale = mCustomScaleToTextBox.Text;
				mCurrentScale.ActualScale = scale;
			}
			else
			{
				MessageBox.Show(this, stringBuilder.ToString(),
					Resources.STR_INVALID_SCALE_CAPTION,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);

				mCustomScaleToTextBox.Text = mPreviousToCustomScale;
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Saves the node's real units and scale, then sets temporary ones for SheetScaleDlg: the
		/// selected unit, or Inch while Unknown is selected, and SectionScaleProperties.Default.
		/// These writes go to the node directly, not through commands. The host window is then
		/// locked, the plotting dialog opens modeless over the main form and this dialog hides.
		/// mPlottingScaleDlg_FormClosed continues the flow.
		/// </summary>
		private void mPlottingButton_Click(object sender, EventArgs e)
		{
			mSavedRealDrawingUnits = BindingNode.DrawingUnits;

			UnitOfMeasurement sheetDrawingUnits = UnitOfMeasurement.InchIN;

			if (!mDrawingUnitsComboBox.SelectedItem.Equals(Resources.STR_PROPERTY_SCALE_UNKNOWN))
			{
				// Unknown is gone once a real unit is selected, so Feet at index 1 becomes
				// (UnitOfMeasurement)2, the same mapping that ApplyUOMToNode uses.
				sheetDrawingUnits = (UnitOfMeasurement)(mDrawingUnitsComboBox.SelectedIndex + 1);
			}

			BindingNode.DrawingUnits = sheetDrawingUnits;
			mTempSetUnits = true;

			mSavedScale = BindingNode.Scale;
			BindingNode.Scale = SectionScaleProperties.Default;

			EnableControls(false);
			DisableCommands();

			mPlottingScaleDlg = new SheetScaleDlg(mTakeoffCore);

			mPlottingScaleDlg.FormClosed += mPlottingScaleDlg_FormClosed;
			mPlottingScaleDlg.Show(mTakeoffCore.TakeoffInstance.TakeoffForm.Form);

			mCustomScaleState = true;
			// Hiding keeps all dialog state; the closed handler reopens the dialog modally when
			// the user closes the plotting dialog.
			Hide();
		}

		/// <summary>
		/// Reads the chosen scale from the plotting dialog's Tag and selects it in the lists. Any
		/// ScaleStyle other than the three handled throws. The node's saved scale and units are
		/// always restored and the host window unlocked. Only a close made by the user reopens this
		/// dialog.
		/// </summary>
		private void mPlottingScaleDlg_FormClosed(object sender, FormClosedEventArgs e)
		{
			mPlottingScaleDlg.Hide();

			SectionScaleProperties scale = mPlottingScaleDlg.Tag as SectionScaleProperties;

			if (scale != null)
			{

				if (scale.ScaleStyle == ScaleStyle.Architecture)
				{
					mScaleStyleComboBox.SelectedItem = Resources.STR_PROPERTY_SCALE_ARCHI;
					// Matches only when ToString(5) gives exactly the text of a parser key added
					// in InitializeScale.
					mSheetScaleArchitecturalComboBox.SelectedItem = scale.ToString(5);
					SetCustomScaleEnable(false);
				}
				else if (scale.ScaleStyle == ScaleStyle.Engineering)
				{
					mScaleStyleComboBox.SelectedItem = Resources.STR_PROPERTY_SCALE_ENGINEER;
					mSheetScaleEngineeringComboBox.SelectedItem = scale.ToString(5);
					SetCustomScaleEnable(false);
				}
				else if (scale.ScaleStyle == ScaleStyle.Default)
				{
					// A Default-style result is shown as Engineering with Custom, and the rounded
					// on-page and actual values go into the boxes.
					mScaleStyleComboBox.SelectedItem = Resources.STR_PROPERTY_SCALE_ENGINEER;
					mSheetScaleEngineeringComboBox.SelectedItem = Resources.STR_CUSTOM;

					SetCustomScaleEnable(true);

					UpdateCustomScaleUI(scale.OnPageScale, scale.ActualScale);

					// Stored as the last accepted texts so Escape or a failed validation returns
					// to the plotted values.
					mPreviousFromCustomScale = mCustomScaleFromTextBox.Text;
					mPreviousToCustomScale = mCustomScaleToTextBox.Text;
				}
				else
				{
					throw new InvalidEnumArgumentException();
				}


				// The plotted scale becomes the working scale. The list selections above have
				// raised the scale-change handlers, so Apply or OK can commit it.
				mCurrentScale = scale;

			}

			// Puts back the scale that the plotting button replaced with Default.
			if (mSavedScale != null)
			{
				BindingNode.Scale = mSavedScale;
			}

			if (mTempSetUnits)
			{
				BindingNode.DrawingUnits = mSavedRealDrawingUnits;
			}

			EnableControls(true);
			RecoverCommands();

			// Cleared so a later close does not restore a stale scale.
			mSavedScale = null;

			if (e.CloseReason == CloseReason.UserClosing)
			{
				ShowDialog(Owner);
			}
		}

		/// <summary>
		/// Runs on every show, including the reshow after plotting, so CustomScaleState is false
		/// whenever the dialog is visible. mPropertiesControl is created by InternalSetBindingNode,
		/// so a node must be bound first.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			mCustomScaleState = false;
			mPropertiesControl.DisplayProperties();

		}

		private void mCustomScaleFromTextBox_Enter(object sender, EventArgs e)
		{
		}

		private void mCustomScaleToTextBox_Enter(object sender, EventArgs e)
		{
		}

		private void mCustomScaleFromTextBox_Leave(object sender, System.EventArgs e)
		{
		}

		private void mCustomScaleToTextBox_Leave(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Properties on the Advanced tab are reloaded each time that tab is selected.
		/// </summary>
		private void mPropertiesTabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (mPropertiesTabControl.SelectedTab==mAdvancedPage)
			{
				mPropertiesControl.DisplayProperties();
			}
		}

		/// <summary>
		/// Must be called with false and then true. Disabling saves the contextual toolbar's
		/// visibility and hides it, and enabling restores the saved value rather than forcing it
		/// visible.
		/// </summary>
		private void EnableControls(bool enable)
		{
			if (mTakeoffCore != null)
			{
				mTakeoffCore.BookmarksControl.Enabled = enable;
				mTakeoffCore.TakeoffInstance.TakeoffForm.DocumentsControl.Enabled = enable;
				mTakeoffCore.LayersControl.Enabled = enable;
				mTakeoffCore.ModelControl.Enabled = enable;
				mTakeoffCore.NavigatorControl.Enabled = enable;
				mTakeoffCore.SearchControl.Enabled = enable;

				ITakeoffForm mainForm = mTakeoffCore.TakeoffInstance.TakeoffForm;

				if (mTakeoffCore.TakeoffInstance != null && mainForm != null)
				{
					if (!enable)
					{
						mSavedToolBarVisible = mainForm.ContextualToolbar.Visible;

						mainForm.ContextualToolbar.Visible = false;
					}
					else
					{
						mainForm.ContextualToolbar.Visible = mSavedToolBarVisible;
					}
				}
			}
		}

        /// <summary>
        /// Restores the states of the commands registered in DisableCommands.
        /// </summary>
        private void RecoverCommands()
        {
            mCommandsHelper.Recover();
        }

        /// <summary>
        /// The first call registers the host's tool, markup, report, edit, file, view and zone
        /// commands. Because Count is then non-zero, later calls sync the existing entries instead
        /// of adding them again. Every registered command is then disabled and locked until
        /// RecoverCommands.
        /// </summary>
        private void DisableCommands()
        {
            if (mCommandsHelper.Count == 0)
            {
                mCommandsHelper.Add("SELECT");

                mCommandsHelper.Add("ORBIT");
                mCommandsHelper.Add("TURNTABLE");

                mCommandsHelper.Add("ROTATE_270");
                mCommandsHelper.Add("ROTATE_90");
                mCommandsHelper.Add("ROTATE_180");

                mCommandsHelper.Add("TOKEN_TAKEOFFPOLYLINELINEAR");
                mCommandsHelper.Add("TOKEN_TAKEOFFPOLYLINEAREA");
                mCommandsHelper.Add("TOKEN_TAKEOFFPOLYLINEBACKOUT");

                mCommandsHelper.Add("TOKEN_TAKEOFFRECTANGLELINEAR");
                mCommandsHelper.Add("TOKEN_TAKEOFFRECTANGLEAREA");
                mCommandsHelper.Add("TOKEN_TAKEOFFRECTANGLEBACKOUT");

                mCommandsHelper.Add("TOKEN_TAKEOFFARCBACKOUT");

                mCommandsHelper.Add("TOKEN_TAKEOFFCIRCLELINEAR");
                mCommandsHelper.Add("TOKEN_TAKEOFFCIRCLEAREA");
                mCommandsHelper.Add("TOKEN_TAKEOFFCIRCLEBACKOUT");

                mCommandsHelper.Add("TAKEOFFCOUNT");
                mCommandsHelper.Add("TOKEN_TAKEOFFCOUNTBACKOUT");

                mCommandsHelper.Add("TOKEN_SEARCHTAKEOFF");

                mCommandsHelper.Add("TOKEN_SINGLECLICKAUTOTAKEOFF");

                mCommandsHelper.Add("TOKEN_TAKEOFFONECLICKLINEAR");

                mCommandsHelper.Add("SHAPELINE");
                mCommandsHelper.Add("SHAPEPOLYLINE");
                mCommandsHelper.Add("SHAPERECTANGLE");
                mCommandsHelper.Add("SHAPEELLIPSE");
                mCommandsHelper.Add("SHAPEFREEHAND");

                mCommandsHelper.Add("TEXTTOOL");

                mCommandsHelper.Add("CALLOUT1");
                mCommandsHelper.Add("CALLOUT2");
                mCommandsHelper.Add("CALLOUT3");
                mCommandsHelper.Add("CALLOUT4");
                mCommandsHelper.Add("CALLOUT5");
                mCommandsHelper.Add("CALLOUT6");
                mCommandsHelper.Add("CALLOUT7");
                mCommandsHelper.Add("CALLOUT8");
                mCommandsHelper.Add("CALLOUT9");

                mCommandsHelper.Add("STAMP1");
                mCommandsHelper.Add("STAMP2");
                mCommandsHelper.Add("STAMP3");
                mCommandsHelper.Add("STAMP4");
                mCommandsHelper.Add("STAMP5");
                mCommandsHelper.Add("STAMP6");
                mCommandsHelper.Add("STAMP7");

                // "Reports" menu
                mCommandsHelper.Add("CREATEREPORTS");
                mCommandsHelper.Add("RECENTREPORTS");

                mCommandsHelper.Add("SCALE");
                mCommandsHelper.Add("SHEETPROPERTIES");

                //////////////////////////////////////////////
                // "Edit" menu
                mCommandsHelper.Add("UNDO");
                mCommandsHelper.Add("REDO");

                mCommandsHelper.Add("CUT");
                mCommandsHelper.Add("COPYSELECTED");
                mCommandsHelper.Add("PASTE");

                mCommandsHelper.Add("DELETE");

                //////////////////////////////////////////////
                // "File" menu
                mCommandsHelper.Add("NEWPROJECT");
                mCommandsHelper.Add("OPEN");
                mCommandsHelper.Add("RECENTFILE");

                mCommandsHelper.Add("CLOSE");

                mCommandsHelper.Add("SAVE");
                mCommandsHelper.Add("SAVEAS");

                mCommandsHelper.Add("SAVEREPORT");
                mCommandsHelper.Add("SAVEPROJECTASTEMPLATE");
                mCommandsHelper.Add("PROJECTSETTING");

                mCommandsHelper.Add("EXPORT");

                mCommandsHelper.Add("IMPORT");
                mCommandsHelper.Add("IMPORTTEMPLATE");

                mCommandsHelper.Add("PUBLISHTODWF");

                mCommandsHelper.Add("PRINT");
                mCommandsHelper.Add("PRINTREPORT");
                mCommandsHelper.Add("PRINTWORKBOOK");

                //////////////////////////////////////////////
                // "View" menus
                mCommandsHelper.Add("VIEWDOCUMENTS");
                mCommandsHelper.Add("VIEWTOOLS");

                mCommandsHelper.Add("VIEWTOOLBAR");
                mCommandsHelper.Add("VIEWTLP");
                mCommandsHelper.Add("VIEWWORKBOOK");
                mCommandsHelper.Add("VIEWNAVIGATOR");
                mCommandsHelper.Add("VIEWPROPERTIES");
                mCommandsHelper.Add("VIEWBOOKMARKS");
                mCommandsHelper.Add("VIEWLAYERS");
                mCommandsHelper.Add("VIEWMODELS");
                mCommandsHelper.Add("VIEWMARKUP");
                mCommandsHelper.Add("VIEWSEARCH");
                mCommandsHelper.Add("VIEWRESETLAYOUT");


                mCommandsHelper.Add("TOKEN_POLYLINEZONE");
                mCommandsHelper.Add("TOKEN_RECTANGLEZONE");
            }
            else
            {
                // Refreshes the recorded states of the already registered commands before they are
                // disabled again.
                mCommandsHelper.SyncStates();
            }

            mCommandsHelper.EnableCommands(false);
            mCommandsHelper.LockCommands(true);
        }

		/// <summary>
		/// Read only properties.
		/// </summary>
		private void InternalSetBindingNode(ContentBrowserTreeListNode bindingNode)
		{
			// Tabs depend on the section type: Folder and Invalid get General only, Report and
			// Model get General and Advanced, Sheet and Raster get all three. Any other type
			// leaves no tabs. The change flags are cleared at the end, so the programmatic text
			// and list changes made here do not count as user edits.
			SuspendLayout();

			mBindingNode = bindingNode;

			// Setting Text raises TextChanged and sets mNameChanged; the flag is cleared again
			// near the end of this method.
			mNameTextBox.Text = mBindingNode.Title;

			// Remove by default, Add later if required.
			mPropertiesTabControl.Controls.Clear();

			// Tabs changes.
			switch (mBindingNode.SectionType)
			{
				case SectionType.Folder:
					{
						mPropertiesTabControl.Controls.AddRange(new Control[] { mGeneralTabPage });
						// Icon.
						mPictureBox.Image = Resources.HCB_Folder_Close_16;
						Text = Resources.STR_HCBFOLDERPROPERTIES;
					}

					break;

				case SectionType.Sheet:
					{
						mPropertiesTabControl.Controls.AddRange(
							new Control[] { 
								mGeneralTabPage, 
								mScaleTabPage ,
								mAdvancedPage
							});

						// Icon.
						mPictureBox.Image = Resources.HCB_File_2D_16;
						Text = Resources.STR_HCBDOCUMENTPROPERTIES;
					}

					break;

				case SectionType.Report:
					{
						mPropertiesTabControl.Controls.AddRange(
							new Control[] { mGeneralTabPage, 
								mAdvancedPage
							});

						// Icon.
						mPictureBox.Image = Resources.HCB_File_Report_16;
						Text = Resources.STR_HCBREPORTPROPERTIES;
					}

					break;

				case SectionType.Raster:
					{
						mPropertiesTabControl.Controls.AddRange(new Control[] { mGeneralTabPage, mScaleTabPage, mAdvancedPage });

						// Icon.
						mPictureBox.Image = Resources.HCB_File_2D_16;
						Text = Resources.STR_HCBDOCUMENTPROPERTIES;
					}

					break;

				case SectionType.Model:
					{
						mPropertiesTabControl.Controls.AddRange(new Control[] { mGeneralTabPage, 
							mAdvancedPage });

						// Icon.
						mPictureBox.Image = Resources.HCB_File_3D_16;
						Text = Resources.STR_HCBDOCUMENTPROPERTIES;
					}

					break;

				// Invalid sections reuse the sheet-properties caption and the no-image icon.
				case SectionType.Invalid:
					mPropertiesTabControl.Controls.AddRange(new Control[] { mGeneralTabPage });

					// Icon.
					mPictureBox.Image = Resources.HCB_File_NoImage_16;
					Text = Resources.STR_HCBSHEETPROPERTIES;

					break;
			}

			// Only Sheet and Raster add the Scale tab, so only those nodes get their units and
			// scale loaded.
			if (mPropertiesTabControl.Controls.Contains(mScaleTabPage))
			{
				InternalSetScaleTab(bindingNode);
			}

			// Advanced Tab
			/////////////////////////////////////////////
			mPropertyPanel.BindingObject = ContentBrowserPropertyFactory.Factory.CreateProperty(mBindingNode.SectionType, mBindingNode);
			// Each editable control of the panel selects all its text on focus, the same way the
			// name box does.
			foreach (Control ctrl in mPropertyPanel.EditableControls)
			{
				ctrl.Enter += new EventHandler(mNameTextBox_Enter);
			}

			// The previous properties control is disposed, and a new one is placed on the Advanced
			// page for every bound node. DisplayProperties is called later from OnShown and on tab
			// selection.
			if (mPropertiesControl != null)
			{
				mPropertiesControl.Dispose();
			}

			// Always try to reinitial the property control
			mAdvancedPage.Controls.Clear();
			mPropertiesControl = new SectionPropertiesControl();
			mPropertiesControl.ShowContextPanel = false;

			// The cast leaves CompositeViewer null when the core's viewer control is not a
			// CompositeViewer.
			mPropertiesControl.CompositeViewer = mTakeoffCore.ViewerControl as CompositeViewer;
			mPropertiesControl.Dock = DockStyle.Fill;
			mAdvancedPage.Controls.Add(mPropertiesControl);

			// Selected again because the tab collection was cleared and rebuilt above.
			if (Enum.IsDefined(typeof(TabPageType), InitialPage))
			{
				mPropertiesTabControl.SelectedIndex = (int)InitialPage;
			}

			// Apply starts disabled; the first user change enables it through ContentChanged.
			mApplyButton.Enabled = false;

			mNameChanged = false;
			mPropertiesChanged = false;
			mScaleChanged = false;
			mUOMChanged = false;
			mInvalidateValues = false;
			mSetSuccess = true;

			ResumeLayout();
		}

		/// <summary>
		/// Refills the lists and units, then selects the entries for the node's scale. NaN and
		/// Published leave the defaults from InitializeScale. Sheets with NaN or Published get the
		/// scale controls disabled and shown as Published; other sheets and all rasters get them
		/// enabled. The method ends by storing a copy of the scale as the working scale.
		/// </summary>
		private void InternalSetScaleTab(ContentBrowserTreeListNode bindingNode)
		{
			InitializeScaleTab();

			UpdateUOM(bindingNode);

			if (BindingNode.SectionType == SectionType.Raster)
			{
				// Rasters cannot choose Published. Every later index in both lists shifts down by
				// one.
				mSheetScaleArchitecturalComboBox.Items.Remove(Resources.STR_PUBLISHED);
				mSheetScaleEngineeringComboBox.Items.Remove(Resources.STR_PUBLISHED);
			}

			SectionScaleProperties scale = BindingNode.Scale;

			if (scale != SectionScaleProperties.NaN && scale != SectionScaleProperties.Published)
			{
				if (scale.ScaleStyle == ScaleStyle.Engineering)
				{
					mSheetScaleEngineeringComboBox.SelectedItem = scale.ToString(5);
					// InitializeScaleStyle already selected index 1, so this assignment raises no
					// SelectedIndexChanged and the engineering entry chosen above stays. Index 0
					// in the next branch does raise the style handler, which only resets the
					// engineering list.
					mScaleStyleComboBox.SelectedIndex = 1;
				}
				else if (scale.ScaleStyle == ScaleStyle.Architecture)
				{
					mSheetScaleArchitecturalComboBox.SelectedItem = scale.ToString(5);
					mScaleStyleComboBox.SelectedIndex = 0;
				}
				else
				{
					mScaleStyleComboBox.SelectedIndex = 1;
					// Selecting Custom runs ShowAnalyzedScale, which writes 1 and 1 into the
					// boxes; UpdateCustomScaleUI then overwrites them with the node's real on-page
					// and actual values.
					mSheetScaleEngineeringComboBox.SelectedItem = Resources.STR_CUSTOM;

					UpdateCustomScaleUI(scale.OnPageScale, scale.ActualScale);

					mPreviousFromCustomScale = mCustomScaleFromTextBox.Text;
					mPreviousToCustomScale = mCustomScaleToTextBox.Text;
				}
			}

			// inform related to scale layout.
			ContentBrowserTreeList browser = mBindingNode.TreeList as ContentBrowserTreeList;

			if (browser != null)
			{
				// Lets the tree list refresh its scale layout for this node.
				browser.UpdateScaleLayout(mBindingNode);
			}

			if (mBindingNode.SectionType == SectionType.Sheet)
			{
				if (scale == SectionScaleProperties.NaN || scale == SectionScaleProperties.Published)
				{
					SetScaleEnable(false);
				}
				else
				{
					SetScaleEnable(true);
				}
			}
			else
			{
				// Always true for rasters, which matters because their lists no longer contain
				// Published for SetScaleEnable(false) to select.
				SetScaleEnable(true);
			}

			mPreviousFromCustomScale = mCustomScaleFromTextBox.Text;
			mPreviousToCustomScale = mCustomScaleToTextBox.Text;

			// A new object is built so the handlers can edit the working scale without touching
			// the node's own scale.
			mCurrentScale = new SectionScaleProperties(scale.OnPageScale, scale.ActualScale, scale.ScaleStyle);
		}

		/// <summary>
		/// Takes the checkbox baseline from project settings. When the default checkbox is on and a
		/// default unit is known, that unit is written into the node directly. Then the before-unit
		/// is recorded for undo and the matching list item is selected. When the converted string
		/// is not in the list, Unknown stays selected and is not removed.
		/// </summary>
		private void UpdateUOM(ContentBrowserTreeListNode bindingNode)
		{
			if (bindingNode != null)
			{
				ITakeoffProjectSettings setting = mTreeList.TakeoffInstance.ActiveProject.ProjectSettings;
				if (setting != null)
				{
					checkBoxOldState = setting.DrawingUnitsDefaultCheckBoxChecked;

                    beginingCheckStatus = setting.DrawingUnitsDefaultCheckBoxChecked;
					// if client checkbox is checked and drawing displayunit != null
					// then bind with bindingnode
					if (setting.DrawingUnitsDefaultCheckBoxChecked)
					{
						if (setting.DefaultUnitOfDrawingUnit != UnitOfMeasurement.UOMUnknown)
						{
							// sheet : model should get client value
							// both of need
							bindingNode.DrawingUnits = setting.DefaultUnitOfDrawingUnit;
						}
					}
				}
                // The before-unit is captured after any default unit was copied in, so the binding
                // command receives the value actually shown.
                beginingDrawingUnit = bindingNode.DrawingUnits;

				UnitOfMeasurement documentUOM = bindingNode.DrawingUnits;

				string drawingUnit = DocumentUnitStringConverter.ConvertToString(documentUOM);

				if (mDrawingUnitsComboBox.Items.Contains(drawingUnit))
				{
					mDrawingUnitsComboBox.SelectedItem = drawingUnit;
				}

				RemoveUnknown(mDrawingUnitsComboBox);
			}
		}


		/// <summary>
		/// Validation comes first. Commands are then collected only from tabs currently in the tab
		/// control: units and scale, then properties and name. The block is sent only when it holds
		/// commands, so one undo step reverts them all. A false from any part makes the result
		/// false, but commands from the other parts are still sent.
		/// </summary>
		private bool ApplyChangesToNode(bool updateApply)
		{
			if (!ValidateAll())
			{
				return false;
			}

			bool applyOk = true;
			// Collects the commands from all parts so they undo together.
			UndoableCommandBlock groupCommand = new UndoableCommandBlock();

			/////////////////////////////////////////////
			// Scale tab.
			if (mScaleTabPage.Parent != null)
			{
				if (!ApplyUOMToNode(groupCommand, updateApply))
				{
					applyOk = false;
				}

				if (!ApplyScaleToNode(groupCommand, updateApply))
				{
					applyOk = false;
				}
			}

			/////////////////////////////////////////////
			// general tab.
			if (mGeneralTabPage.Parent != null)
			{
				if (!ApplyPropertiesToNode(groupCommand, updateApply))
				{
					applyOk = false;
				}

				if (!ApplyNameToNode(groupCommand, updateApply))
				{
					applyOk = false;
				}
			}

			if (groupCommand.CommandList.Count > 0)
			{
				mTakeoffCore.OnCommandEvent(groupCommand);
			}

			return applyOk;
		}

		/// <summary>
		/// Adds a rename command only when the flagged text differs from the node title and the
		/// node's Tag is an IDocumentElement. The flag is cleared in either case, and the method
		/// always returns true.
		/// </summary>
		private bool ApplyNameToNode(UndoableCommandBlock groupCommand, bool updateApply)
		{
			if (mNameChanged)
			{
				string newName = mNameTextBox.Text;
				if (mBindingNode.Title != newName)
				{
					IDocumentElement docElement = (mBindingNode.Tag as IDocumentElement);

					if (docElement != null)
					{
						ModifySectionNameCmd cmd = new ModifySectionNameCmd(mTakeoffCore.TakeoffInstance,
							docElement, docElement.Title, newName);
						groupCommand.AddCommand(cmd);
					}
				}

				mNameChanged = false;
			}

			if (updateApply)
			{
				UpdateApplyButtonState();
			}

			return true;
		}

		/// <summary>
		/// Indirect invoke of the section unit.
		/// </summary>
		private bool ApplyPropertiesToNode(UndoableCommandBlock groupCommand, bool updateApply)
		{
			// The old description is captured first. ApplyChanged pushes panel edits into the
			// bound object and UpdateProperties reads it back. A changed description is then
			// recorded as a command with the before and after values. The method always returns
			// true.
			string previousDescription = mBindingNode.Description;

			/////////////////////////////////////////////
			if (mPropertiesChanged)
			{
				mPropertyPanel.ApplyChanged();
				mPropertiesChanged = false;
			}

			// Retrieve the data back to me.
			// it will raise the refersh of the ui.
			mPropertyPanel.UpdateProperties();

			if (previousDescription != mBindingNode.Description)
			{
				IDocumentElement docElement = (mBindingNode.Tag as IDocumentElement);

				if (docElement != null)
				{
					ModifySectionDescriptionCmd cmd = new ModifySectionDescriptionCmd(mTakeoffCore.TakeoffInstance,
						docElement, previousDescription, docElement.Description);
					groupCommand.AddCommand(cmd);
				}
			}

			if (updateApply)
			{
				UpdateApplyButtonState();
			}

			return true;
		}

		/// <summary>
		/// Builds the scale to assign: style 0 gives Published or an architectural lookup by text,
		/// style 1 without Custom gives Published or an engineering lookup, anything else is
		/// custom. Returns true when the result equals the node's scale or after a confirmed
		/// change. Returns false when no scale change is flagged or the user declines.
		/// </summary>
		private bool ApplyScaleToNode(UndoableCommandBlock groupCommand, bool updateApply)
		{
			if (mScaleChanged)
			{
				// Now validated
				SectionScaleProperties assigningScale = null;

				if (mScaleStyleComboBox.SelectedIndex == 0)
				{
					if (mSheetScaleArchitecturalComboBox.SelectedItem.ToString() == Resources.STR_PUBLISHED)
					{
						assigningScale = SectionScaleProperties.Published;
					}
					else
					{
						assigningScale =
						   SectionScaleParser.ArchitecturalScales[mSheetScaleArchitecturalComboBox.SelectedItem.ToString()];
					}
				}
				else if (mScaleStyleComboBox.SelectedIndex == 1 && mSheetScaleEngineeringComboBox.SelectedItem.ToString() != Resources.STR_CUSTOM)
				{
					if (mSheetScaleEngineeringComboBox.SelectedItem.ToString() == Resources.STR_PUBLISHED)
					{
						assigningScale = SectionScaleProperties.Published;
					}
					else
					{
						assigningScale =
							SectionScaleParser.EngineeringScales[mSheetScaleEngineeringComboBox.SelectedItem.ToString()];
					}
				}
				else
				{
					// The working scale is used unless it is null or has a zero proportion, as
					// after Published. Box texts "1" and "48" then give a new (1, 48, Default)
					// scale, while a zero in either box gives SectionScaleProperties.Default.
					SectionScaleProperties tempScale = mCurrentScale;

					if (tempScale == null ||
						 tempScale.ProportionScale == 0)
					{
						double onpageScale = double.Parse(mCustomScaleFromTextBox.Text, CultureInfo.CurrentCulture);
						double actualScale = double.Parse(mCustomScaleToTextBox.Text, CultureInfo.CurrentCulture);

						if (onpageScale == 0 || actualScale == 0)
						{
							tempScale = SectionScaleProperties.Default;
						}
						else
						{
							tempScale = new SectionScaleProperties(onpageScale, actualScale, ScaleStyle.Default);
						}
					}

					// A copy is built so later edits to the working scale cannot alter the scale
					// held by the command.
					assigningScale = new SectionScaleProperties(tempScale.OnPageScale, tempScale.ActualScale, tempScale.ScaleStyle);
				}

				// At this point, we need to verify that if this switch
				// would change an existing published scale (ie if the original
				// scale was published).  If so, this is a special case.

				// If the assigningSale equals the original scale, there is no modification
				if (assigningScale.Equals(BindingNode.Scale))
				{
					// The flag is cleared because assigning an equal scale is a no-op.
					mScaleChanged = false;
					return true;
				}
				else if (!BindingNode.Scale.Equals(assigningScale) &&
					UserConfirmedChangingPublishedScale(BindingNode.Scale, assigningScale))
				{
					// A command is added, and the flag cleared, only when the node's Tag is an
					// ISheetSection; the scale layout is refreshed either way.
					ISheetSection sectionCtrl = BindingNode.Tag as ISheetSection;
					if (sectionCtrl != null)
					{
						ModifySectionScaleCommand cmd =
							new ModifySectionScaleCommand(mTakeoffCore.TakeoffInstance, sectionCtrl,
															assigningScale, false, true);
						groupCommand.AddCommand(cmd);
						mScaleChanged = false;
					}

					ContentBrowserTreeList browser = mBindingNode.TreeList as ContentBrowserTreeList;

					if (browser != null)
					{
						browser.UpdateScaleLayout(mBindingNode);
					}

					if (updateApply)
					{
						UpdateApplyButtonState();
					}

					// User confirmed changing the scale
					return true;
				}
				// else
				// User decided not to change the scale OR
				// an error occurred when changing the scale
			}

			return false;
		}

		/// <summary>
		/// Asks the user to confirm when a published scale is about to be replaced.
		/// </summary>
		/// <param name="sectionScale">Original scale of the section.</param>
		/// <param name="assigningScale">Scale that is going to be assigned.</param>
		/// <returns>True if the scale may be changed.</returns>
		private bool UserConfirmedChangingPublishedScale(SectionScaleProperties sectionScale, SectionScaleProperties assigningScale)
		{
			// Null input returns false and equal scales return true. Replacing Published asks
			// Yes/No with the application's product name as caption. Every other change returns
			// true without a prompt; for example, moving from one engineering scale to another is
			// never asked about.
			if (sectionScale == null || assigningScale == null)
			{
				return false;
			}

			if (sectionScale.Equals(assigningScale))
			{
				return true;
			}

			if (sectionScale.Equals(SectionScaleProperties.Published))
			{
				DialogResult result =
					MessageBox.Show(this,
									Resources.STR_CHANGINGPUBLISHEDSCALE,
									mTakeoffCore.TakeoffInstance.TakeoffApplication.ApplicationProductName,
									MessageBoxButtons.YesNo
									);

				if (result == DialogResult.Yes)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Two independent steps. A binding command is added when the checkbox was toggled, or when
		/// units changed while it is checked. Then a units change other than Unknown either sets
		/// the project-wide default and updates every section (checkbox on) or updates only this
		/// section when its units differ (checkbox off). The method always returns true.
		/// </summary>
		private bool ApplyUOMToNode(UndoableCommandBlock groupCommand, bool updateApply)
		{
			if (checkBoxStatuschanged || (mUOMChanged && mDrawingUnitsDefaultCheckBox.Checked))
			{
				// Uses the same index + 1 mapping, so Feet at index 1 records (UnitOfMeasurement)2
				// as the new unit.
				endingDrawingUnit = (UnitOfMeasurement)(mDrawingUnitsComboBox.SelectedIndex + 1);
				checkBoxStatuschanged = false;

				ModifyDrawingUnitBinding cmd = new ModifyDrawingUnitBinding(
					mTakeoffCore.TakeoffInstance,
					setting,
                    beginingCheckStatus,
					mDrawingUnitsDefaultCheckBox.Checked,
					beginingDrawingUnit,
					endingDrawingUnit
				);

				groupCommand.AddCommand(cmd);
			}

			if (mUOMChanged)
			{
				UnitOfMeasurement drawingUnits = (UnitOfMeasurement)(mDrawingUnitsComboBox.SelectedIndex + 1);

				if (!Equals(mDrawingUnitsComboBox.SelectedItem, Resources.STR_PROPERTY_SCALE_UNKNOWN))
				{
					if (mDrawingUnitsDefaultCheckBox.Checked)
					{
						ContentBrowserTreeList treeList = mBindingNode.TreeList as ContentBrowserTreeList;

						if (treeList != null)
						{
							ITakeoffProjectSettings setting = mTreeList.TakeoffInstance.ActiveProject.ProjectSettings;

							if (setting != null)
							{
								// The project default and the tree list's DefaultUnits are written
								// directly here; only the section units go through a command.
								setting.DefaultUnitOfDrawingUnit = drawingUnits;
							}

							treeList.DefaultUnits = drawingUnits;

							IList<ISheetSection> sections = treeList.GetSections();

							// No command is added when the tree list has no sections.
							if (sections.Count > 0)
							{
								ModifySectionUnitsCommand cmd = new ModifySectionUnitsCommand(mTakeoffCore.TakeoffInstance,
																								   sections,
																								   drawingUnits,
																								   false, true);

								groupCommand.AddCommand(cmd);
							}
						}
					}
					else
					{
						if (BindingNode.DrawingUnits != drawingUnits)
						{
							ISheetSection section = mBindingNode.Tag as ISheetSection;

							if (section != null)
							{
								ModifySectionUnitsCommand cmd = new ModifySectionUnitsCommand(mTakeoffCore.TakeoffInstance,
																								   section,
																								   drawingUnits,
																							false, true);

								groupCommand.AddCommand(cmd);
							}
						}
					}
				}

				mUOMChanged = false;
			}

			if (updateApply)
			{
				UpdateApplyButtonState();
			}

			return true;
		}

		/// <summary>
		/// Apply stays enabled while any change is still pending; for example, after a declined
		/// published-scale change mScaleChanged stays true.
		/// </summary>
		private void UpdateApplyButtonState()
		{
			bool enableApply = mNameChanged || mPropertiesChanged || mUOMChanged || mScaleChanged;
			mApplyButton.Enabled = enableApply;
		}

		/// <summary>
		/// A rejected name is warned about, reverted to the node title and selected for retyping.
		/// Custom-scale boxes are checked only when enabled, so a preset scale selection skips the
		/// numeric check.
		/// </summary>
		private bool ValidateAll()
		{
			if (mNameChanged)
			{
				if (!ValidateName(mNameTextBox.Text))
				{
					mNameTextBox.Select();
					mNameTextBox.SelectAll();

					MessageBox.Show(this,
						ErrorText,
						Resources.STR_PROPERTY_INVALIDNAME,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);

					mNameTextBox.Text = BindingNode.Title;
					mNameTextBox.Select();
					mNameTextBox.SelectAll();

					return false;
				}
			}

			if (mScaleChanged)
			{
				double doubleOutput = double.NaN;

				if (mCustomScaleFromTextBox.Enabled && !double.TryParse(mCustomScaleFromTextBox.Text, out doubleOutput))
				{
					MessageBox.Show(this,
						Resources.STR_PROPERTY_ONPAGESCALENOTSET,
						Application.ProductName,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);

					return false;
				}

				if (mCustomScaleToTextBox.Enabled && !double.TryParse(mCustomScaleToTextBox.Text, out doubleOutput))
				{
					MessageBox.Show(this,
						Resources.STR_PROPERTY_ACTUALSCALENOTSET,
						Application.ProductName,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);

					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Delegates to the tree list's ValidateTitle, which fills mErrorMessage. When the list is
		/// not a ContentBrowserTreeList the result is false and ErrorText keeps its previous
		/// content.
		/// </summary>
		private bool ValidateName(string titleName)
		{
			ContentBrowserTreeList treeList = mBindingNode.TreeList as ContentBrowserTreeList;

			if (treeList != null)
			{
				bool isValid = treeList.ValidateTitle(mBindingNode, titleName, out mErrorMessage);

				if (isValid)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Enabling also forces Engineering style, because a custom scale is always represented by
		/// the engineering list's Custom entry.
		/// </summary>
		private void SetCustomScaleEnable(bool enable)
		{
			mCustomScaleColonLabel.Enabled = enable;
			mCustomScaleLabel.Enabled = enable;

			mCustomScaleFromTextBox.Enabled = enable;
			mCustomScaleToTextBox.Enabled = enable;

			if (enable)
			{
				mScaleStyleComboBox.SelectedIndex = 1;
			}
		}

		/// <summary>
		/// The style combo and the plotting button follow the flag, and both sheet lists stay
		/// enabled. The custom boxes open only while the engineering list shows Custom. Disabling
		/// also forces Published and clears both boxes, which makes the next validation skip the
		/// ratio check.
		/// </summary>
		private void SetScaleEnable(bool enable)
		{
			mScaleStyleComboBox.Enabled
				= enable;

			mSheetScaleArchitecturalComboBox.Enabled = true;
			mSheetScaleEngineeringComboBox.Enabled = true;

			mPlottingButton.Enabled = enable;

			if (mSheetScaleEngineeringComboBox.Text == Resources.STR_CUSTOM && mSheetScaleEngineeringComboBox.Enabled)
			{
				SetCustomScaleEnable(true);
			}
			else
			{
				SetCustomScaleEnable(false);
			}

			if (!enable)
			{
				mSheetScaleArchitecturalComboBox.SelectedItem = Resources.STR_PUBLISHED;
				mSheetScaleEngineeringComboBox.SelectedItem = Resources.STR_PUBLISHED;

				mCustomScaleFromTextBox.Text = string.Empty;
				mCustomScaleToTextBox.Text = string.Empty;
			}
		}

		/// <summary>
		/// Analyze the selected scale text, if exist, apply to the Custom scale property
		/// </summary>
		/// <param name="currentScale">The selected scale text.</param>
		/// <param name="separator">The separator between the two parts of the scale.</param>
		private void ShowAnalyzedScale(string currentScale, string separator)
		{
			if (string.IsNullOrEmpty(currentScale))
			{
				return;
			}

			// Published is held as a zero scale; ApplyScaleToNode treats a zero proportion in the
			// custom path as a reason to read the boxes instead.
			if (currentScale == Resources.STR_PUBLISHED)
			{
				mCurrentScale = new SectionScaleProperties(0, 0, ScaleStyle.Default);
			}
			else if (currentScale == Resources.STR_CUSTOM)
			{
				// Custom is selected twice because switching the style to Engineering runs the
				// style handler, which resets the engineering list to its default; the second
				// assignment restores Custom.
				mSheetScaleEngineeringComboBox.SelectedItem = Resources.STR_CUSTOM;
				mScaleStyleComboBox.SelectedItem = Resources.STR_PROPERTY_SCALE_ENGINEER;
				mSheetScaleArchitecturalComboBox.SelectedItem = mDefaultArchitectureItem;
				mSheetScaleEngineeringComboBox.SelectedItem = Resources.STR_CUSTOM;

				// A new custom scale starts at 1 to 1 in the boxes and in the working scale.
				UpdateCustomScaleUI(1, 1);

				mPreviousFromCustomScale = mCustomScaleFromTextBox.Text;
				mPreviousToCustomScale = mCustomScaleToTextBox.Text;

				if (mCurrentScale == null)
				{
					mCurrentScale = new SectionScaleProperties(1, 1, ScaleStyle.Default);
				}
				else
				{
					mCurrentScale.ActualScale = 1;
					mCurrentScale.OnPageScale = 1;
					mCurrentScale.ScaleStyle = ScaleStyle.Default;
				}

				SetCustomScaleEnable(true);
			}
			else if (currentScale.Contains(separator))
			{
				// Text containing the separator is a preset, so the custom boxes are disabled and
				// show its two halves. "1:100" with ":" gives From "1" and To "100"; text without
				// the separator is ignored.
				SetCustomScaleEnable(false);

				string x = string.Empty;
				string y = string.Empty;


				try
				{
					// Get the substring first half and second half.
					x = currentScale.Substring(0, currentScale.IndexOf(separator));
					// Skipping IndexOf + 1 characters assumes a one-character separator, which
					// both callers pass.
					y = currentScale.Substring(currentScale.IndexOf(separator) + 1);
				}
				catch (ArgumentOutOfRangeException exception)
				{
					MessageBox.Show(exception.Message);
				}


				mCustomScaleFromTextBox.Text = x.Trim();
				mPreviousFromCustomScale = mCustomScaleFromTextBox.Text;

				mCustomScaleToTextBox.Text = y.Trim();
				mPreviousToCustomScale = mCustomScaleToTextBox.Text;

				// The label between the boxes shows the separator of the style in use.
				mCustomScaleColonLabel.Text = separator;

			}
		}

		/// <summary>
		/// Formats with the current culture, the same culture the TextChanged handlers and
		/// ApplyScaleToNode parse with, so the texts round-trip.
		/// </summary>
		private void UpdateCustomScaleUI(double fromScale, double toScale)
		{
			mCustomScaleFromTextBox.Text = MathUtilities.Round(fromScale, 5).ToString(CultureInfo.CurrentCulture);
			mCustomScaleToTextBox.Text = MathUtilities.Round(toScale, 5).ToString(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Runs once from InitializeFields. Every change enables Apply on top of the designer
		/// handlers, and property-panel edits flag mPropertiesChanged.
		/// </summary>
		private void SetApplyEventHandlers()
		{
			mSheetScaleArchitecturalComboBox.SelectedIndexChanged += ContentChanged;
			mSheetScaleEngineeringComboBox.SelectedIndexChanged += ContentChanged;
			mDrawingUnitsComboBox.SelectedIndexChanged += ContentChanged;
			mScaleStyleComboBox.SelectedIndexChanged += ContentChanged;
			mCustomScaleFromTextBox.TextChanged += ContentChanged;
			mCustomScaleToTextBox.TextChanged += ContentChanged;
			mNameTextBox.TextChanged += ContentChanged;
			mPropertyPanel.ContentChanged += mPropertiesTextChanged;
		}

		/// <summary>
		/// Returns the first key in enumeration order whose ProportionScale is exactly 1, or an
		/// empty string when no entry matches.
		/// </summary>
		private string GetDefaultItem(IDictionary<string, SectionScaleProperties> dic)
		{
			string defaultItem = string.Empty;

			SectionScaleProperties scale;

			foreach (KeyValuePair<string, SectionScaleProperties> pair in dic)
			{
				scale = pair.Value;
				if (scale.ProportionScale == 1)
				{
					defaultItem = pair.Key;
					break;
				}
			}

			return defaultItem;
		}


		#endregion

		#region Private Members

		/// <summary>
		/// The node being edited; set only through InternalSetBindingNode.
		/// </summary>
		private ContentBrowserTreeListNode mBindingNode;
		private string mErrorMessage;
		private ITakeoffCore mTakeoffCore;
		/// <summary>
		/// Section type to display-string table built in InitializeFields.
		/// </summary>
		private Hashtable mTypeArray;

		private Collection<double> mArchitecturalScaleCollection;
		private Collection<double> mEngineerScaleCollection;

		/// <summary>
		/// Backs CustomScaleState: set by the plotting button, cleared in OnShown.
		/// </summary>
		private bool mCustomScaleState;

		/// <summary>
		/// Pending-change flags: set by handlers, cleared on bind and by the apply parts;
		/// UpdateApplyButtonState ORs them.
		/// </summary>
		private bool mNameChanged;
		private bool mPropertiesChanged;
		private bool mUOMChanged;
		private bool mScaleChanged;

		private TabPageType mInitialPage;

		/// <summary>
		/// Set by a failed OK and consumed once by FormClosing to cancel that close.
		/// </summary>
		private bool mInvalidateValues;

		/// <summary>
		/// Last custom-scale texts that passed the range or ratio checks.
		/// </summary>
		private string mPreviousFromCustomScale;
		private string mPreviousToCustomScale;

		/// <summary>
		/// Created anew on each plotting click; its FormClosed resumes this dialog.
		/// </summary>
		private SheetScaleDlg mPlottingScaleDlg;

		/// <summary>
		/// Tree list from the constructor; UpdateUOM and ApplyUOMToNode reach project settings
		/// through it.
		/// </summary>
		ContentBrowserTreeList mTreeList = null;

		private Dictionary<string, bool> mSavedToolState;

		private CommandsStateHelperCollection mCommandsHelper;

		/// <summary>
		/// The node's scale while the plotting dialog is open, null otherwise.
		/// </summary>
		private SectionScaleProperties mSavedScale = null;

		private bool mSavedToolBarVisible = false;

		/// <summary>
		/// Working copy edited by style switches, validation and the plotting result; null until a
		/// scale tab is loaded.
		/// </summary>
		private SectionScaleProperties mCurrentScale = null;

		/// <summary>
		/// The node's real units, saved while the plotting dialog runs with temporary units.
		/// </summary>
		private UnitOfMeasurement mSavedRealDrawingUnits = UnitOfMeasurement.UOMUnknown;
		private bool mTempSetUnits = false;
		/// <summary>
		/// Guards RemoveUnknown against re-entry from the selection event raised by the removal.
		/// </summary>
		private bool mRemovingUnknown = false;

		/// <summary>
		/// Preset keys with proportion 1, used whenever a list is reset to its default.
		/// </summary>
		private string mDefaultEngineerItem;
		private string mDefaultArchitectureItem;

        /// <summary>
        /// Checkbox state at the last bind or apply; compared against the control to detect a
        /// toggle.
        /// </summary>
        private bool checkBoxOldState = false;

        /// <summary>
        /// Set when Apply or OK detects a toggle; consumed by ApplyUOMToNode and cleared by the
        /// FormClosing rollback.
        /// </summary>
        private bool checkBoxStatuschanged = false;

        /// <summary>
        /// Before and after units handed to ModifyDrawingUnitBinding.
        /// </summary>
        private UnitOfMeasurement beginingDrawingUnit;

        private UnitOfMeasurement endingDrawingUnit;

        /// <summary>
        /// Checkbox state captured at bind time, the before-value for ModifyDrawingUnitBinding.
        /// </summary>
        private bool beginingCheckStatus;

        /// <summary>
        /// Project settings bound to the checkbox; stays null when the constructor found no
        /// settings.
        /// </summary>
        private ITakeoffProjectSettings setting;

		private bool mSetSuccess = true;
		#endregion

	}
}
