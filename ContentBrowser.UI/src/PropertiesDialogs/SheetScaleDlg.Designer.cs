namespace Autodesk.Takeoff.ContentBrowser.UI.PropertiesDialogs
{
    public partial class SheetScaleDlg
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ---- Component Designer generated code ----

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(SheetScaleDlg));
            this.mMessage = new System.Windows.Forms.Label();
            this.mBaselineSegmentLabel = new System.Windows.Forms.Label();
            this.mScaleLabel = new System.Windows.Forms.Label();
            this.mButtonOK = new System.Windows.Forms.Button();
            this.mButtonCancel = new System.Windows.Forms.Button();
            this.mMeasuredLengthLabel = new System.Windows.Forms.Label();
            this.mDrawingUnitsComboBox = new System.Windows.Forms.ComboBox();
            this.mScaleLabelText = new System.Windows.Forms.Label();
            this.mBaselineLabelText = new Autodesk.Takeoff.Utilities.Controls.DecimalTextBox();
            this.mMeasuredLengthLabelText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // mMessage
            //
            resources.ApplyResources(this.mMessage, "mMessage");
            this.mMessage.Name = "mMessage";
            //
            // mBaselineSegmentLabel
            //
            resources.ApplyResources(this.mBaselineSegmentLabel, "mBaselineSegmentLabel");
            this.mBaselineSegmentLabel.Name = "mBaselineSegmentLabel";
            //
            // mScaleLabel
            //
            resources.ApplyResources(this.mScaleLabel, "mScaleLabel");
            this.mScaleLabel.Name = "mScaleLabel";
            //
            // mButtonOK
            //
            this.mButtonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mButtonOK, "mButtonOK");
            this.mButtonOK.Name = "mButtonOK";
            this.mButtonOK.UseVisualStyleBackColor = true;
            this.mButtonOK.Click += new System.EventHandler(this.mButtonOK_Click);
            //
            // mButtonCancel
            //
            this.mButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mButtonCancel, "mButtonCancel");
            this.mButtonCancel.Name = "mButtonCancel";
            this.mButtonCancel.UseVisualStyleBackColor = true;
            this.mButtonCancel.Click += new System.EventHandler(this.mButtonCancel_Click);
            //
            // mMeasuredLengthLabel
            //
            resources.ApplyResources(this.mMeasuredLengthLabel, "mMeasuredLengthLabel");
            this.mMeasuredLengthLabel.Name = "mMeasuredLengthLabel";
            //
            // mDrawingUnitsComboBox
            //
            this.mDrawingUnitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mDrawingUnitsComboBox.FormattingEnabled = true;
            this.mDrawingUnitsComboBox.Items.AddRange(new object[]
            {
                resources.GetString("mDrawingUnitsComboBox.Items")
            });
            resources.ApplyResources(this.mDrawingUnitsComboBox, "mDrawingUnitsComboBox");
            this.mDrawingUnitsComboBox.Name = "mDrawingUnitsComboBox";
            this.mDrawingUnitsComboBox.SelectedIndexChanged +=
                new System.EventHandler(this.mDrawingUnitsComboBox_SelectedIndexChanged);
            //
            // mScaleLabelText
            //
            resources.ApplyResources(this.mScaleLabelText, "mScaleLabelText");
            this.mScaleLabelText.Name = "mScaleLabelText";
            //
            // mBaselineLabelText
            //
            this.mBaselineLabelText.DecimalPartLength = ((byte)(6));
            this.mBaselineLabelText.DefaultValue = 0;
            resources.ApplyResources(this.mBaselineLabelText, "mBaselineLabelText");
            this.mBaselineLabelText.Name = "mBaselineLabelText";
            this.mBaselineLabelText.TextChanged += new System.EventHandler(this.mBaselineText_TextChanged);
            //
            // mMeasuredLengthLabelText
            //
            resources.ApplyResources(this.mMeasuredLengthLabelText, "mMeasuredLengthLabelText");
            this.mMeasuredLengthLabelText.Name = "mMeasuredLengthLabelText";
            //
            // SheetScaleDlg
            //
            this.AcceptButton = this.mButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mButtonCancel;
            this.Controls.Add(this.mMeasuredLengthLabelText);
            this.Controls.Add(this.mButtonCancel);
            this.Controls.Add(this.mButtonOK);
            this.Controls.Add(this.mBaselineLabelText);
            this.Controls.Add(this.mDrawingUnitsComboBox);
            this.Controls.Add(this.mScaleLabelText);
            this.Controls.Add(this.mScaleLabel);
            this.Controls.Add(this.mBaselineSegmentLabel);
            this.Controls.Add(this.mMeasuredLengthLabel);
            this.Controls.Add(this.mMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SheetScaleDlg";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SheetScaleDlg_FormClosed);
            this.Shown += new System.EventHandler(this.SheetScaleDlg_Shown);
            this.Activated += new System.EventHandler(this.SheetScaleDlg_Activated);
            this.Load += new System.EventHandler(this.SheetScaleDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region ---- Private Members ----

        private Common.Interfaces.ICustomScaleTool mCustomScaleTool;
        private Common.Interfaces.ITakeoffCore mTakeoffCore;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label mMessage;
        private System.Windows.Forms.Label mBaselineSegmentLabel;
        private System.Windows.Forms.Label mScaleLabel;
        private Utilities.Controls.DecimalTextBox mBaselineLabelText;
        private System.Windows.Forms.Button mButtonOK;
        private System.Windows.Forms.Button mButtonCancel;
        private System.Windows.Forms.Label mMeasuredLengthLabel;
        private System.Windows.Forms.ComboBox mDrawingUnitsComboBox;
        private System.Windows.Forms.Label mScaleLabelText;
        private System.Windows.Forms.Label mMeasuredLengthLabelText;
        private Utilities.Parsers.SectionScaleProperties mSectionScale = Utilities.Parsers.SectionScaleProperties.NaN;
        private Utilities.Parsers.SectionScaleProperties mEquivalentScale;

        #endregion
    }
}
