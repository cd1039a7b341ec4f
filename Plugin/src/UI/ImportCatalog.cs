/*
 * A dialog that asks whether imported catalog data should be split on a user-typed separator.
 * Callers read bSeparate and separator after it closes. Yes sets true and the typed text, No sets
 * false and null, and closing any other way keeps the constructor's false and null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Plugin.UI
{
    public class ImportCatalog : Form
    {
        private System.ComponentModel.IContainer components;
        private Label mLabelText;
        private Label mLabelSeparator;
        private TextBox mTextBoxSeparator;
        private Button IDYES;
        private Button IDNO;

        public string separator;
        public bool bSeparate;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportCatalog));
            mLabelText = new Label();
            mLabelSeparator = new Label();
            mTextBoxSeparator = new TextBox();
            IDYES = new Button();
            IDNO = new Button();
            SuspendLayout();
            // 
            // mLabelText
            // 
            resources.ApplyResources(mLabelText, "mLabelText");
            mLabelText.Name = "mLabelText";
            // 
            // mLabelSeparator
            // 
            resources.ApplyResources(mLabelSeparator, "mLabelSeparator");
            mLabelSeparator.Name = "mLabelSeparator";
            // 
            // mTextBoxSeparator
            // 
            resources.ApplyResources(mTextBoxSeparator, "mTextBoxSeparator");
            mTextBoxSeparator.Name = "mTextBoxSeparator";
            mTextBoxSeparator.TextChanged += new EventHandler(mTextBoxSeparator_TextChanged);
            // 
            // IDYES
            // 
            resources.ApplyResources(IDYES, "IDYES");
            IDYES.Name = "IDYES";
            IDYES.UseVisualStyleBackColor = true;
            IDYES.Click += new EventHandler(IDYES_Click);
            // 
            // IDNO
            // 
            resources.ApplyResources(IDNO, "IDNO");
            IDNO.Name = "IDNO";
            IDNO.UseVisualStyleBackColor = true;
            IDNO.Click += new EventHandler(IDNO_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Controls.Add(IDNO);
            this.Controls.Add(IDYES);
            this.Controls.Add(mTextBoxSeparator);
            this.Controls.Add(mLabelSeparator);
            this.Controls.Add(mLabelText);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImportCatalog";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();

        }

        public ImportCatalog()
        {
            InitializeComponent();
            // Yes stays disabled until mTextBoxSeparator_TextChanged sees non-empty text.
            IDYES.Enabled = false;
            bSeparate = false;
            separator = null;
        }

        private void IDYES_Click(object sender, EventArgs e)
        {
            bSeparate = true;
            // The text is taken as typed, so it can be several characters long.
            separator = mTextBoxSeparator.Text;
            this.Close();
        }

        private void IDNO_Click(object sender, EventArgs e)
        {
            bSeparate = false;
            separator = null;
            this.Close();
        }

        private void mTextBoxSeparator_TextChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                // Only an empty string disables Yes, so a single space still enables it.
                if (tb.Text.Length == 0)
                    IDYES.Enabled = false;
                else
                    IDYES.Enabled = true;
            }
        }
    }
}
