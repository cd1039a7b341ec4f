namespace Autodesk.Takeoff.ContentBrowser.UI.AsyncVisiting
{
    public partial class AsyncProgressWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region --- Component Designer generated code ---

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(AsyncProgressWindow));
            this.mLoaderText = new System.Windows.Forms.Label();
            this.mProgressBar = new System.Windows.Forms.ProgressBar();
            this.mPublishPercentText = new System.Windows.Forms.Label();
            this.mStepText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // mLoaderText
            //
            resources.ApplyResources(this.mLoaderText, "mLoaderText");
            this.mLoaderText.Name = "mLoaderText";
            //
            // mProgressBar
            //
            resources.ApplyResources(this.mProgressBar, "mProgressBar");
            this.mProgressBar.Name = "mProgressBar";
            this.mProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            //
            // mPublishPercentText
            //
            resources.ApplyResources(this.mPublishPercentText, "mPublishPercentText");
            this.mPublishPercentText.Name = "mPublishPercentText";
            //
            // mStepText
            //
            resources.ApplyResources(this.mStepText, "mStepText");
            this.mStepText.Name = "mStepText";
            //
            // AsyncProgressWindow
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mStepText);
            this.Controls.Add(this.mPublishPercentText);
            this.Controls.Add(this.mProgressBar);
            this.Controls.Add(this.mLoaderText);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AsyncProgressWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing +=
                new System.Windows.Forms.FormClosingEventHandler(this.AsyncProgressWindow_FormClosing);
            this.Load += new System.EventHandler(this.AsyncProgressWindow_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar mProgressBar;
        private System.Windows.Forms.Label mLoaderText;
        private System.Windows.Forms.Label mPublishPercentText;
        private System.Windows.Forms.Label mStepText;
        #endregion
    }
}
