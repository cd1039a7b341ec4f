namespace Autodesk.Takeoff.ContentBrowser.UI.PropertiesDialogs
{
	partial class PropertiesDlg
	{
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesDlg));
			this.mPropertiesTabControl = new System.Windows.Forms.TabControl();
			this.mGeneralTabPage = new System.Windows.Forms.TabPage();
			this.mNameTextBox = new System.Windows.Forms.TextBox();
			this.mPictureBox = new System.Windows.Forms.PictureBox();
			this.mLineLabel = new System.Windows.Forms.Label();
			this.mPropertyPanel = new PropertyPanel();
			this.mScaleTabPage = new System.Windows.Forms.TabPage();
			this.mDrawingUnitsDefaultCheckBox = new System.Windows.Forms.CheckBox();
			this.mSheetScaleEngineeringComboBox = new System.Windows.Forms.ComboBox();
			this.mSheetGroupBox = new System.Windows.Forms.GroupBox();
			this.mPlottingButton = new System.Windows.Forms.Button();
			this.mCustomScaleToTextBox = new Autodesk.Takeoff.Utilities.Controls.DecimalTextBox();
			this.mCustomScaleFromTextBox = new Autodesk.Takeoff.Utilities.Controls.DecimalTextBox();
			this.mCustomScaleLabel = new System.Windows.Forms.Label();
			this.mCustomScaleColonLabel = new System.Windows.Forms.Label();
			this.mDrawingUnitsLabel = new System.Windows.Forms.Label();
			this.mScaleStyleLabel = new System.Windows.Forms.Label();
			this.mScaleStyleComboBox = new System.Windows.Forms.ComboBox();
			this.mSheetScaleLabel = new System.Windows.Forms.Label();
			this.mSheetScaleArchitecturalComboBox = new System.Windows.Forms.ComboBox();
			this.mDrawingUnitsComboBox = new System.Windows.Forms.ComboBox();
			this.mAdvancedPage = new System.Windows.Forms.TabPage();
			this.mOKButton = new System.Windows.Forms.Button();
			this.mCancelButton = new System.Windows.Forms.Button();
			this.mApplyButton = new System.Windows.Forms.Button();
			this.mSelectImageList = new System.Windows.Forms.ImageList(this.components);
			this.mGlobalToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mPropertiesTabControl.SuspendLayout();
			this.mGeneralTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
			this.mScaleTabPage.SuspendLayout();
			this.mSheetGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// mPropertiesTabControl
			// 
			resources.ApplyResources(this.mPropertiesTabControl, "mPropertiesTabControl");
			this.mPropertiesTabControl.Controls.Add(this.mGeneralTabPage);
			this.mPropertiesTabControl.Controls.Add(this.mScaleTabPage);
			this.mPropertiesTabControl.Controls.Add(this.mAdvancedPage);
			this.mPropertiesTabControl.Name = "mPropertiesTabControl";
			this.mPropertiesTabControl.SelectedIndex = 0;
			this.mPropertiesTabControl.SelectedIndexChanged += new System.EventHandler(this.mPropertiesTabControl_SelectedIndexChanged);
			// 
			// mGeneralTabPage
			// 
			this.mGeneralTabPage.Controls.Add(this.mNameTextBox);
			this.mGeneralTabPage.Controls.Add(this.mPictureBox);
			this.mGeneralTabPage.Controls.Add(this.mLineLabel);
			this.mGeneralTabPage.Controls.Add(this.mPropertyPanel);
			resources.ApplyResources(this.mGeneralTabPage, "mGeneralTabPage");
			this.mGeneralTabPage.Name = "mGeneralTabPage";
			this.mGeneralTabPage.UseVisualStyleBackColor = true;
			// 
			// mNameTextBox
			// 
			this.mNameTextBox.AcceptsReturn = true;
			resources.ApplyResources(this.mNameTextBox, "mNameTextBox");
			this.mNameTextBox.Name = "mNameTextBox";
			this.mNameTextBox.TextChanged += new System.EventHandler(this.mNameTextBox_TextChanged);
			this.mNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mNameTextBox_KeyPress);
			this.mNameTextBox.Enter += new System.EventHandler(this.mNameTextBox_Enter);
			// 
			// mPictureBox
			// 
			resources.ApplyResources(this.mPictureBox, "mPictureBox");
			this.mPictureBox.InitialImage = null;
			this.mPictureBox.Name = "mPictureBox";
			this.mPictureBox.TabStop = false;
			// 
			// mLineLabel
			// 
			resources.ApplyResources(this.mLineLabel, "mLineLabel");
			this.mLineLabel.Name = "mLineLabel";
			// 
			// mPropertyPanel
			// 
			this.mPropertyPanel.AbstractValueIndent = int.MinValue;
			resources.ApplyResources(this.mPropertyPanel, "mPropertyPanel");
			this.mPropertyPanel.BindingObject = null;
			this.mPropertyPanel.MiddleIndent = 20;
			this.mPropertyPanel.Name = "mPropertyPanel";
			this.mPropertyPanel.SectionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.mPropertyPanel.TopIndent = 0;
			// 
			// mScaleTabPage
			// 
			this.mScaleTabPage.Controls.Add(this.mDrawingUnitsDefaultCheckBox);
			this.mScaleTabPage.Controls.Add(this.mSheetScaleEngineeringComboBox);
			this.mScaleTabPage.Controls.Add(this.mSheetGroupBox);
			this.mScaleTabPage.Controls.Add(this.mDrawingUnitsLabel);
			this.mScaleTabPage.Controls.Add(this.mScaleStyleLabel);
			this.mScaleTabPage.Controls.Add(this.mScaleStyleComboBox);
			this.mScaleTabPage.Controls.Add(this.mSheetScaleLabel);
			this.mScaleTabPage.Controls.Add(this.mSheetScaleArchitecturalComboBox);
			this.mScaleTabPage.Controls.Add(this.mDrawingUnitsComboBox);
			resources.ApplyResources(this.mScaleTabPage, "mScaleTabPage");
			this.mScaleTabPage.Name = "mScaleTabPage";
			this.mScaleTabPage.UseVisualStyleBackColor = true;
			// 
			// mDrawingUnitsDefaultCheckBox
			// 
			resources.ApplyResources(this.mDrawingUnitsDefaultCheckBox, "mDrawingUnitsDefaultCheckBox");
			this.mDrawingUnitsDefaultCheckBox.Name = "mDrawingUnitsDefaultCheckBox";
			this.mGlobalToolTip.SetToolTip(this.mDrawingUnitsDefaultCheckBox, resources.GetString("mDrawingUnitsDefaultCheckBox.ToolTip"));
			this.mDrawingUnitsDefaultCheckBox.UseVisualStyleBackColor = true;
			this.mDrawingUnitsDefaultCheckBox.CheckedChanged += new System.EventHandler(this.mDrawingUnitsDefaultCheckBox_CheckedChanged);
			// 
			// mSheetScaleEngineeringComboBox
			// 
			this.mSheetScaleEngineeringComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mSheetScaleEngineeringComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.mSheetScaleEngineeringComboBox, "mSheetScaleEngineeringComboBox");
			this.mSheetScaleEngineeringComboBox.Name = "mSheetScaleEngineeringComboBox";
			this.mSheetScaleEngineeringComboBox.SelectedIndexChanged += new System.EventHandler(this.mSheetScaleEngineeringComboBox_SelectedIndexChanged);
			this.mSheetScaleEngineeringComboBox.TextChanged += new System.EventHandler(this.mScaleControls_Changed);
			// 
			// mSheetGroupBox
			// 
			resources.ApplyResources(this.mSheetGroupBox, "mSheetGroupBox");
			this.mSheetGroupBox.Controls.Add(this.mPlottingButton);
			this.mSheetGroupBox.Controls.Add(this.mCustomScaleToTextBox);
			this.mSheetGroupBox.Controls.Add(this.mCustomScaleFromTextBox);
			this.mSheetGroupBox.Controls.Add(this.mCustomScaleLabel);
			this.mSheetGroupBox.Controls.Add(this.mCustomScaleColonLabel);
			this.mSheetGroupBox.Name = "mSheetGroupBox";
			this.mSheetGroupBox.TabStop = false;
			// 
			// mPlottingButton
			// 
			resources.ApplyResources(this.mPlottingButton, "mPlottingButton");
			this.mPlottingButton.Name = "mPlottingButton";
			this.mPlottingButton.UseVisualStyleBackColor = true;
			this.mPlottingButton.Click += new System.EventHandler(this.mPlottingButton_Click);
			// 
			// mCustomScaleToTextBox
			// 
			this.mCustomScaleToTextBox.CanInputDoc = true;
			this.mCustomScaleToTextBox.CanShowEmpty = false;
			this.mCustomScaleToTextBox.CanShowNegative = false;
			this.mCustomScaleToTextBox.CurrentFormat = false;
			this.mCustomScaleToTextBox.DecimalPartLength = ((byte)(50));
			this.mCustomScaleToTextBox.DefaultValue = 0D;
			resources.ApplyResources(this.mCustomScaleToTextBox, "mCustomScaleToTextBox");
			this.mCustomScaleToTextBox.ErrorMsg = null;
			this.mCustomScaleToTextBox.ExtraSymbol = Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_NEEDONESECTIONSHOW_SOLUTION;
			this.mCustomScaleToTextBox.MaxValue = double.MaxValue;
			this.mCustomScaleToTextBox.MinValue = double.MinValue;
			this.mCustomScaleToTextBox.Name = "mCustomScaleToTextBox";
			this.mCustomScaleToTextBox.Value = 0D;
			this.mCustomScaleToTextBox.TextChanged += new System.EventHandler(this.mScaleControls_Changed);
			this.mCustomScaleToTextBox.Leave += new System.EventHandler(this.mCustomScaleToTextBox_Leave);
			this.mCustomScaleToTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mNumberTextBox_KeyPress);
			this.mCustomScaleToTextBox.Enter += new System.EventHandler(this.mCustomScaleToTextBox_Enter);
			this.mCustomScaleToTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.mCustomScaleToTextBox_Validating);
			// 
			// mCustomScaleFromTextBox
			// 
			this.mCustomScaleFromTextBox.CanInputDoc = true;
			this.mCustomScaleFromTextBox.CanShowEmpty = false;
			this.mCustomScaleFromTextBox.CanShowNegative = false;
			this.mCustomScaleFromTextBox.CurrentFormat = false;
			this.mCustomScaleFromTextBox.DecimalPartLength = ((byte)(50));
			this.mCustomScaleFromTextBox.DefaultValue = 0D;
			resources.ApplyResources(this.mCustomScaleFromTextBox, "mCustomScaleFromTextBox");
			this.mCustomScaleFromTextBox.ErrorMsg = null;
			this.mCustomScaleFromTextBox.ExtraSymbol = Autodesk.Takeoff.ContentBrowser.Properties.Resources.STR_NEEDONESECTIONSHOW_SOLUTION;
			this.mCustomScaleFromTextBox.MaxValue = double.MaxValue;
			this.mCustomScaleFromTextBox.MinValue = double.MinValue;
			this.mCustomScaleFromTextBox.Name = "mCustomScaleFromTextBox";
			this.mGlobalToolTip.SetToolTip(this.mCustomScaleFromTextBox, resources.GetString("mCustomScaleFromTextBox.ToolTip"));
			this.mCustomScaleFromTextBox.Value = 0D;
			this.mCustomScaleFromTextBox.TextChanged += new System.EventHandler(this.mScaleControls_Changed);
			this.mCustomScaleFromTextBox.Leave += new System.EventHandler(this.mCustomScaleFromTextBox_Leave);
			this.mCustomScaleFromTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mNumberTextBox_KeyPress);
			this.mCustomScaleFromTextBox.Enter += new System.EventHandler(this.mCustomScaleFromTextBox_Enter);
			this.mCustomScaleFromTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.mCustomScaleFromTextBox_Validating);
			// 
			// mCustomScaleLabel
			// 
			resources.ApplyResources(this.mCustomScaleLabel, "mCustomScaleLabel");
			this.mCustomScaleLabel.Name = "mCustomScaleLabel";
			// 
			// mCustomScaleColonLabel
			// 
			resources.ApplyResources(this.mCustomScaleColonLabel, "mCustomScaleColonLabel");
			this.mCustomScaleColonLabel.Name = "mCustomScaleColonLabel";
			// 
			// mDrawingUnitsLabel
			// 
			resources.ApplyResources(this.mDrawingUnitsLabel, "mDrawingUnitsLabel");
			this.mDrawingUnitsLabel.Name = "mDrawingUnitsLabel";
			// 
			// mScaleStyleLabel
			// 
			resources.ApplyResources(this.mScaleStyleLabel, "mScaleStyleLabel");
			this.mScaleStyleLabel.Name = "mScaleStyleLabel";
			// 
			// mScaleStyleComboBox
			// 
			this.mScaleStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mScaleStyleComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.mScaleStyleComboBox, "mScaleStyleComboBox");
			this.mScaleStyleComboBox.Name = "mScaleStyleComboBox";
			this.mScaleStyleComboBox.SelectedIndexChanged += new System.EventHandler(this.mScaleStyleComboBox_SelectedIndexChanged);
			this.mScaleStyleComboBox.TextChanged += new System.EventHandler(this.mScaleControls_Changed);
			// 
			// mSheetScaleLabel
			// 
			resources.ApplyResources(this.mSheetScaleLabel, "mSheetScaleLabel");
			this.mSheetScaleLabel.Name = "mSheetScaleLabel";
			// 
			// mSheetScaleArchitecturalComboBox
			// 
			this.mSheetScaleArchitecturalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mSheetScaleArchitecturalComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.mSheetScaleArchitecturalComboBox, "mSheetScaleArchitecturalComboBox");
			this.mSheetScaleArchitecturalComboBox.Name = "mSheetScaleArchitecturalComboBox";
			this.mSheetScaleArchitecturalComboBox.SelectedIndexChanged += new System.EventHandler(this.mSheetScaleArchitecturalComboBox_SelectedIndexChanged);
			this.mSheetScaleArchitecturalComboBox.TextChanged += new System.EventHandler(this.mScaleControls_Changed);
			// 
			// mDrawingUnitsComboBox
			// 
			this.mDrawingUnitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mDrawingUnitsComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.mDrawingUnitsComboBox, "mDrawingUnitsComboBox");
			this.mDrawingUnitsComboBox.Name = "mDrawingUnitsComboBox";
			this.mDrawingUnitsComboBox.SelectedIndexChanged += new System.EventHandler(this.mDrawingUnitsComboBox_SelectedIndexChanged);
			// 
			// mAdvancedPage
			// 
			resources.ApplyResources(this.mAdvancedPage, "mAdvancedPage");
			this.mAdvancedPage.Name = "mAdvancedPage";
			this.mAdvancedPage.UseVisualStyleBackColor = true;
			// 
			// mOKButton
			// 
			resources.ApplyResources(this.mOKButton, "mOKButton");
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.UseVisualStyleBackColor = true;
			this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
			// 
			// mCancelButton
			// 
			resources.ApplyResources(this.mCancelButton, "mCancelButton");
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.UseVisualStyleBackColor = true;
			// 
			// mApplyButton
			// 
			resources.ApplyResources(this.mApplyButton, "mApplyButton");
			this.mApplyButton.Name = "mApplyButton";
			this.mApplyButton.UseVisualStyleBackColor = true;
			this.mApplyButton.Click += new System.EventHandler(this.mApplyButton_Click);
			// 
			// mSelectImageList
			// 
			this.mSelectImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.mSelectImageList, "mSelectImageList");
			this.mSelectImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// PropertiesDlg
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CausesValidation = false;
			this.Controls.Add(this.mApplyButton);
			this.Controls.Add(this.mCancelButton);
			this.Controls.Add(this.mOKButton);
			this.Controls.Add(this.mPropertiesTabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PropertiesDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PropertiesDlg_FormClosing);
			this.mPropertiesTabControl.ResumeLayout(false);
			this.mGeneralTabPage.ResumeLayout(false);
			this.mGeneralTabPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
			this.mScaleTabPage.ResumeLayout(false);
			this.mScaleTabPage.PerformLayout();
			this.mSheetGroupBox.ResumeLayout(false);
			this.mSheetGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl mPropertiesTabControl;
		private System.Windows.Forms.TabPage mGeneralTabPage;
		private System.Windows.Forms.TextBox mNameTextBox;
		private System.Windows.Forms.PictureBox mPictureBox;
		private System.Windows.Forms.Button mOKButton;
		private System.Windows.Forms.Button mCancelButton;
		private System.Windows.Forms.Button mApplyButton;
		private System.Windows.Forms.Label mLineLabel;
		private System.Windows.Forms.TabPage mScaleTabPage;
		private System.Windows.Forms.GroupBox mSheetGroupBox;
		private System.Windows.Forms.ComboBox mDrawingUnitsComboBox;
		private System.Windows.Forms.Label mSheetScaleLabel;
		private System.Windows.Forms.Label mDrawingUnitsLabel;
		private System.Windows.Forms.ComboBox mSheetScaleArchitecturalComboBox;
		private System.Windows.Forms.ImageList mSelectImageList;
		private PropertyPanel mPropertyPanel;
		private Autodesk.Takeoff.Interop.SectionPropertiesControl mPropertiesControl;
		private System.Windows.Forms.TabPage mAdvancedPage;
		private System.Windows.Forms.Label mCustomScaleLabel;
		private System.Windows.Forms.Label mCustomScaleColonLabel;
		private Autodesk.Takeoff.Utilities.Controls.DecimalTextBox mCustomScaleFromTextBox;
		private Autodesk.Takeoff.Utilities.Controls.DecimalTextBox mCustomScaleToTextBox;
		private System.Windows.Forms.ToolTip mGlobalToolTip;
		private System.Windows.Forms.Label mScaleStyleLabel;
		private System.Windows.Forms.ComboBox mScaleStyleComboBox;
		private System.Windows.Forms.ComboBox mSheetScaleEngineeringComboBox;
		private System.Windows.Forms.CheckBox mDrawingUnitsDefaultCheckBox;
		private System.Windows.Forms.Button mPlottingButton;
	}
}
