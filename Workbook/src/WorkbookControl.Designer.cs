namespace Autodesk.Takeoff.Workbook
{
    public partial class WorkbookControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.workbookTabControl1 = new Autodesk.Takeoff.Workbook.TabControl.WorkbookTabControl();
            this.workbookHeaderControl1 = new Autodesk.Takeoff.Workbook.Header.WorkbookHeaderControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.workbookTabControl1);
            this.panel1.Controls.Add(this.workbookHeaderControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(365, 270);
            this.panel1.TabIndex = 2;
            // 
            // workbookTabControl1
            // 
            this.workbookTabControl1.BackColor = System.Drawing.SystemColors.Control;
            this.workbookTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.workbookTabControl1.Location = new System.Drawing.Point(0, 48);
            this.workbookTabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.workbookTabControl1.Name = "workbookTabControl1";
            this.workbookTabControl1.SelectedPageIndex = -1;
            this.workbookTabControl1.SelectedTabPage = null;
            this.workbookTabControl1.Size = new System.Drawing.Size(365, 222);
            this.workbookTabControl1.TabIndex = 1;
            // 
            // workbookHeaderControl1
            // 
            this.workbookHeaderControl1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.workbookHeaderControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.workbookHeaderControl1.Location = new System.Drawing.Point(0, 0);
            this.workbookHeaderControl1.Name = "workbookHeaderControl1";
            this.workbookHeaderControl1.Size = new System.Drawing.Size(365, 48);
            this.workbookHeaderControl1.TabIndex = 0;
            // 
            // WorkbookControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "WorkbookControl";
            this.Size = new System.Drawing.Size(365, 270);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private Autodesk.Takeoff.Workbook.Header.WorkbookHeaderControl workbookHeaderControl1;
        private Autodesk.Takeoff.Workbook.TabControl.WorkbookTabControl workbookTabControl1;
    }
}
