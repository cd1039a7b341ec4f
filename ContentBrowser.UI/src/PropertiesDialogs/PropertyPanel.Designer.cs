namespace Autodesk.Takeoff.ContentBrowser.UI.PropertiesDialogs
{
    public partial class PropertyPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel mMainPanel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyPanel));
            this.mMainPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mMainPanel
            // 
            resources.ApplyResources(this.mMainPanel, "mMainPanel");
            this.mMainPanel.Name = "mMainPanel";
            // 
            // PropertyPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mMainPanel);
            this.Name = "PropertyPanel";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
