using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>A plain dialog of the menus: its fields one under another, then OK and Cancel.</summary>
    internal class MenuDialog : Form
    {
        private int mTop = 12;

        /// <summary>Creates the dialog with the title and no fields.</summary>
        internal MenuDialog(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>Adds a check box with the text, checked as given.</summary>
        internal CheckBox AddCheck(string text, bool isChecked)
        {
            CheckBox check = new CheckBox();
            check.Text = text;
            check.Checked = isChecked;
            return Add(check, 24);
        }

        /// <summary>Adds a text box with its label, holding the text given.</summary>
        internal TextBox AddText(string label, string text)
        {
            AddLabel(label);
            TextBox box = new TextBox();
            box.Text = text;
            return Add(box, 24);
        }

        /// <summary>Adds a drop-down list with its label, holding the items with the one at the index chosen.</summary>
        internal ComboBox AddChoice(string label, object[] items, int selectedIndex)
        {
            AddLabel(label);
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Items.AddRange(items);
            box.SelectedIndex = selectedIndex;
            return Add(box, 24);
        }

        /// <summary>Adds a button with its label, running the action when clicked.</summary>
        internal Button AddButton(string label, string text, EventHandler click)
        {
            AddLabel(label);
            Button button = new Button();
            button.Text = text;
            button.Click += click;
            return Add(button, 28);
        }

        /// <summary>Adds OK and Cancel under the fields and shows the dialog; true when the user pressed OK.</summary>
        internal bool Ask(IWin32Window owner)
        {
            ClientSize = new Size(360, mTop + 40);
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(192, mTop + 4, 75, 24);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(273, mTop + 4, 75, 24);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            return ShowDialog(owner) == DialogResult.OK;
        }

        private void AddLabel(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(12, mTop + 3, 120, 20);
            Controls.Add(label);
        }

        private T Add<T>(T control, int height) where T : Control
        {
            int left = control is CheckBox ? 12 : 140;
            control.SetBounds(left, mTop, 348 - left, height - 4);
            Controls.Add(control);
            mTop += height;
            return control;
        }
    }
}
