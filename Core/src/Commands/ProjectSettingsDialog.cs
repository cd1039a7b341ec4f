using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>The settings of a project that the program reads: its units, its currency and its password.</summary>
    internal class ProjectSettingsDialog : Form
    {
        private readonly ComboBox mUnits = new ComboBox();
        private readonly TextBox mCurrency = new TextBox();
        private readonly TextBox mPassword = new TextBox();

        /// <summary>Creates the dialog with the title, showing the settings given.</summary>
        internal ProjectSettingsDialog(string title, bool isMetric, string currency, string password)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 140);
            mUnits.Name = "Units";
            mUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            mUnits.Items.AddRange(new object[] { "Imperial", "Metric" });
            mUnits.SelectedIndex = isMetric ? 1 : 0;
            mCurrency.Name = "Currency";
            mCurrency.Text = currency;
            mPassword.Name = "Password";
            mPassword.Text = password;
            mPassword.UseSystemPasswordChar = true;
            Control[] fields = { mUnits, mCurrency, mPassword };
            string[] labels = { "Units:", "Currency:", "Password:" };
            for (int i = 0; i < fields.Length; i++)
            {
                Label label = new Label();
                label.Text = labels[i];
                label.SetBounds(12, 15 + i * 30, 80, 20);
                fields[i].SetBounds(100, 12 + i * 30, 168, 20);
                Controls.Add(label);
                Controls.Add(fields[i]);
            }
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(112, 105, 75, 24);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(193, 105, 75, 24);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Whether the project measures in metric units.</summary>
        internal bool IsMetric
        {
            get { return mUnits.SelectedIndex == 1; }
        }

        /// <summary>The currency symbol of the costs.</summary>
        internal string Currency
        {
            get { return mCurrency.Text; }
        }

        /// <summary>The password of the project file; empty for none.</summary>
        internal string Password
        {
            get { return mPassword.Text; }
        }
    }
}
