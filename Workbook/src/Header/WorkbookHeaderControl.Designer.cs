namespace Autodesk.Takeoff.Workbook.Header
{
    partial class WorkbookHeaderControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkbookHeaderControl));
            this.headerPanel = new System.Windows.Forms.Panel();
            this.currentSelectedNamePanel = new System.Windows.Forms.Panel();
            this.mTakeoffToolStrip = new Autodesk.Takeoff.Utilities.Controls.TakeoffToolStrip();
            this.sheetNameLabel = new System.Windows.Forms.Label();
            this.splitterPictureBox = new System.Windows.Forms.PictureBox();
            this.navigationPanel = new System.Windows.Forms.Panel();
            this.nextNavigationBtn = new Autodesk.Takeoff.Utilities.Controls.NavigationButton();
            this.preNavigationBtn = new Autodesk.Takeoff.Utilities.Controls.NavigationButton();
            this.footerPanel = new Autodesk.Takeoff.Workbook.Header.WorkbookPanel();
            this.formulaSplitContainer = new System.Windows.Forms.SplitContainer();
            this.selectionPanel = new Autodesk.Takeoff.Workbook.Header.WorkbookPanel();
            this.mFormulaButton = new DevExpress.XtraEditors.SimpleButton();
            this.mDeleteButton = new DevExpress.XtraEditors.SimpleButton();
            this.mEnterButton = new DevExpress.XtraEditors.SimpleButton();
            this.formulaPanel = new Autodesk.Takeoff.Workbook.Header.WorkbookPanel();
            this.headerPanel.SuspendLayout();
            this.currentSelectedNamePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitterPictureBox)).BeginInit();
            this.navigationPanel.SuspendLayout();
            this.footerPanel.SuspendLayout();
            this.formulaSplitContainer.Panel1.SuspendLayout();
            this.formulaSplitContainer.Panel2.SuspendLayout();
            this.formulaSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerPanel
            // 
            this.headerPanel.Controls.Add(this.currentSelectedNamePanel);
            this.headerPanel.Controls.Add(this.navigationPanel);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Location = new System.Drawing.Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(275, 24);
            this.headerPanel.TabIndex = 0;
            // 
            // currentSelectedNamePanel
            // 
            this.currentSelectedNamePanel.Controls.Add(this.mTakeoffToolStrip);
            this.currentSelectedNamePanel.Controls.Add(this.sheetNameLabel);
            this.currentSelectedNamePanel.Controls.Add(this.splitterPictureBox);
            this.currentSelectedNamePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.currentSelectedNamePanel.Location = new System.Drawing.Point(46, 0);
            this.currentSelectedNamePanel.Name = "currentSelectedNamePanel";
            this.currentSelectedNamePanel.Size = new System.Drawing.Size(229, 24);
            this.currentSelectedNamePanel.TabIndex = 1;
            // 
            // mTakeoffToolStrip
            // 
            this.mTakeoffToolStrip.BackColor = System.Drawing.Color.Transparent;
            this.mTakeoffToolStrip.Dock = System.Windows.Forms.DockStyle.Right;
            this.mTakeoffToolStrip.Location = new System.Drawing.Point(193, 0);
            this.mTakeoffToolStrip.Name = "mTakeoffToolStrip";
            this.mTakeoffToolStrip.ShowCloseTool = false;
            this.mTakeoffToolStrip.Size = new System.Drawing.Size(36, 24);
            this.mTakeoffToolStrip.TabIndex = 3;
            this.mTakeoffToolStrip.OptionsClicked += new System.EventHandler(this.mTakeoffToolStrip_OptionsClicked);
            // 
            // sheetNameLabel
            // 
            this.sheetNameLabel.AutoSize = true;
            this.sheetNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sheetNameLabel.Location = new System.Drawing.Point(23, 4);
            this.sheetNameLabel.Name = "sheetNameLabel";
            this.sheetNameLabel.Size = new System.Drawing.Size(0, 15);
            this.sheetNameLabel.TabIndex = 2;
            // 
            // splitterPictureBox
            // 
            this.splitterPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("splitterPictureBox.Image")));
            this.splitterPictureBox.Location = new System.Drawing.Point(1, 4);
            this.splitterPictureBox.Name = "splitterPictureBox";
            this.splitterPictureBox.Size = new System.Drawing.Size(16, 16);
            this.splitterPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.splitterPictureBox.TabIndex = 1;
            this.splitterPictureBox.TabStop = false;
            // 
            // navigationPanel
            // 
            this.navigationPanel.Controls.Add(this.nextNavigationBtn);
            this.navigationPanel.Controls.Add(this.preNavigationBtn);
            this.navigationPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.navigationPanel.Location = new System.Drawing.Point(0, 0);
            this.navigationPanel.Name = "navigationPanel";
            this.navigationPanel.Size = new System.Drawing.Size(46, 24);
            this.navigationPanel.TabIndex = 0;
            // 
            // nextNavigationBtn
            // 
            this.nextNavigationBtn.Location = new System.Drawing.Point(24, 2);
            this.nextNavigationBtn.Name = "nextNavigationBtn";
            this.nextNavigationBtn.Size = new System.Drawing.Size(20, 20);
            this.nextNavigationBtn.State = Autodesk.Takeoff.Utilities.Controls.NavigationState.Next;
            this.nextNavigationBtn.TabIndex = 1;
            this.nextNavigationBtn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nextNavigationBtn_MouseClick);
            // 
            // preNavigationBtn
            // 
            this.preNavigationBtn.Location = new System.Drawing.Point(2, 2);
            this.preNavigationBtn.Name = "preNavigationBtn";
            this.preNavigationBtn.Size = new System.Drawing.Size(20, 20);
            this.preNavigationBtn.State = Autodesk.Takeoff.Utilities.Controls.NavigationState.Prev;
            this.preNavigationBtn.TabIndex = 0;
            this.preNavigationBtn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.preNavigationBtn_MouseClick);
            // 
            // footerPanel
            // 
            this.footerPanel.BorderColor = System.Drawing.Color.FromArgb(192, 192, 192);
            this.footerPanel.Controls.Add(this.formulaSplitContainer);
            this.footerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.footerPanel.Location = new System.Drawing.Point(0, 24);
            this.footerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.footerPanel.Name = "footerPanel";
            this.footerPanel.Size = new System.Drawing.Size(275, 24);
            this.footerPanel.TabIndex = 2;
            // 
            // formulaSplitContainer
            // 
            this.formulaSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.formulaSplitContainer.Location = new System.Drawing.Point(1, 1);
            this.formulaSplitContainer.Margin = new System.Windows.Forms.Padding(0);
            this.formulaSplitContainer.Name = "formulaSplitContainer";
            // 
            // formulaSplitContainer.Panel1
            // 
            this.formulaSplitContainer.Panel1.Controls.Add(this.selectionPanel);
            // 
            // formulaSplitContainer.Panel2
            // 
            this.formulaSplitContainer.Panel2.Controls.Add(this.mFormulaButton);
            this.formulaSplitContainer.Panel2.Controls.Add(this.mDeleteButton);
            this.formulaSplitContainer.Panel2.Controls.Add(this.mEnterButton);
            this.formulaSplitContainer.Panel2.Controls.Add(this.formulaPanel);
            this.formulaSplitContainer.Size = new System.Drawing.Size(273, 22);
            this.formulaSplitContainer.SplitterDistance = 25;
            this.formulaSplitContainer.TabIndex = 1;
            // 
            // selectionPanel
            // 
            this.selectionPanel.BorderBottom = false;
            this.selectionPanel.BorderColor = System.Drawing.Color.FromArgb(192, 192, 192);
            this.selectionPanel.BorderLeft = false;
            this.selectionPanel.BorderTop = false;
            this.selectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectionPanel.Location = new System.Drawing.Point(0, 0);
            this.selectionPanel.Margin = new System.Windows.Forms.Padding(0);
            this.selectionPanel.Name = "selectionPanel";
            this.selectionPanel.Size = new System.Drawing.Size(25, 22);
            this.selectionPanel.TabIndex = 0;
            // 
            // mFormulaButton
            // 
            this.mFormulaButton.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.mFormulaButton.Image = Autodesk.Takeoff.Workbook.Properties.Resources.IMG_WB_InsertFunction;
            this.mFormulaButton.ImageAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.mFormulaButton.Location = new System.Drawing.Point(56, 0);
            this.mFormulaButton.Name = "mFormulaButton";
            this.mFormulaButton.Size = new System.Drawing.Size(22, 22);
            this.mFormulaButton.TabIndex = 3;
            this.mFormulaButton.TabStop = false;
            this.mFormulaButton.Text = "Formula";
            this.mFormulaButton.Click += new System.EventHandler(this.mFormulaButton_Click);
            // 
            // mDeleteButton
            // 
            this.mDeleteButton.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.mDeleteButton.Image = Autodesk.Takeoff.Workbook.Properties.Resources.IMG_WB_Delete_Formula;
            this.mDeleteButton.ImageAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.mDeleteButton.Location = new System.Drawing.Point(8, 0);
            this.mDeleteButton.Name = "mDeleteButton";
            this.mDeleteButton.Size = new System.Drawing.Size(22, 22);
            this.mDeleteButton.TabIndex = 2;
            this.mDeleteButton.TabStop = false;
            this.mDeleteButton.Text = "Cancel";
            this.mDeleteButton.Click += new System.EventHandler(this.mCancelButton_Click);
            // 
            // mEnterButton
            // 
            this.mEnterButton.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.mEnterButton.Image = Autodesk.Takeoff.Workbook.Properties.Resources.IMG_WB_Enter_Formula;
            this.mEnterButton.ImageAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.mEnterButton.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.mEnterButton.Location = new System.Drawing.Point(32, 0);
            this.mEnterButton.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.mEnterButton.Name = "mEnterButton";
            this.mEnterButton.Size = new System.Drawing.Size(22, 22);
            this.mEnterButton.TabIndex = 1;
            this.mEnterButton.TabStop = false;
            this.mEnterButton.Text = "Apply";
            this.mEnterButton.Click += new System.EventHandler(this.mApplyButton_Click);
            // 
            // formulaPanel
            // 
            this.formulaPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.formulaPanel.BorderBottom = false;
            this.formulaPanel.BorderColor = System.Drawing.Color.FromArgb(192, 192, 192);
            this.formulaPanel.BorderRight = false;
            this.formulaPanel.BorderTop = false;
            this.formulaPanel.Location = new System.Drawing.Point(80, 0);
            this.formulaPanel.Margin = new System.Windows.Forms.Padding(0);
            this.formulaPanel.Name = "formulaPanel";
            this.formulaPanel.Size = new System.Drawing.Size(164, 22);
            this.formulaPanel.TabIndex = 0;
            // 
            // WorkbookHeaderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.footerPanel);
            this.Controls.Add(this.headerPanel);
            this.Name = "WorkbookHeaderControl";
            this.Size = new System.Drawing.Size(275, 48);
            this.headerPanel.ResumeLayout(false);
            this.currentSelectedNamePanel.ResumeLayout(false);
            this.currentSelectedNamePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitterPictureBox)).EndInit();
            this.navigationPanel.ResumeLayout(false);
            this.footerPanel.ResumeLayout(false);
            this.formulaSplitContainer.Panel1.ResumeLayout(false);
            this.formulaSplitContainer.Panel2.ResumeLayout(false);
            this.formulaSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel headerPanel;
        private System.Windows.Forms.Panel currentSelectedNamePanel;
        private System.Windows.Forms.PictureBox splitterPictureBox;
        private System.Windows.Forms.Panel navigationPanel;
        private System.Windows.Forms.Label sheetNameLabel;
        private Autodesk.Takeoff.Utilities.Controls.TakeoffToolStrip mTakeoffToolStrip;
        private Autodesk.Takeoff.Utilities.Controls.NavigationButton preNavigationBtn;
        private Autodesk.Takeoff.Utilities.Controls.NavigationButton nextNavigationBtn;
        private System.Windows.Forms.SplitContainer formulaSplitContainer;
        private Autodesk.Takeoff.Workbook.Header.WorkbookPanel selectionPanel;
        private Autodesk.Takeoff.Workbook.Header.WorkbookPanel formulaPanel;
        private Autodesk.Takeoff.Workbook.Header.WorkbookPanel footerPanel;
        private DevExpress.XtraEditors.SimpleButton mEnterButton;
        private DevExpress.XtraEditors.SimpleButton mDeleteButton;
        private DevExpress.XtraEditors.SimpleButton mFormulaButton;
    }
}
