/*
 * Builds a fixed-size dialog with one radio button per row size and OK and Cancel buttons. RowSize
 * links each button's index to the enum value of the same number, so button i stands for
 * (RowSize)i. The buttons share one parent, so WinForms lets only one of them be checked at a
 * time. The dialog starts on Medium.
 */
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Takeoff.UI.Properties;
    using Autodesk.Takeoff.Utilities.Controls;

    /// <summary>Lets the user pick the row size of the takeoff list.</summary>
    public class DisplayOptionsDlg : Form
    {
        private RadioButton[] mRowSizeButtons;

        /// <summary>Creates the dialog with a choice per row size and OK and Cancel.</summary>
        public DisplayOptionsDlg()
        {
            Text = Resources.STR_DISPLAYOPTIONS;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(220, 130);
            mRowSizeButtons = new RadioButton[3];
            for (int i = 0; i < mRowSizeButtons.Length; i++)
            {
                mRowSizeButtons[i] = new RadioButton();
                // The caption is the enum name of value i, so the enum's first three values must
                // be 0, 1 and 2.
                mRowSizeButtons[i].Text = ((RowSize)i).ToString();
                // The buttons are stacked 26 pixels apart, at y = 10, 36 and 62, above the buttons
                // at y = 96.
                mRowSizeButtons[i].SetBounds(16, 10 + i * 26, 180, 22);
                Controls.Add(mRowSizeButtons[i]);
            }
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(56, 96, 75, 25);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(137, 96, 75, 25);
            Controls.Add(ok);
            Controls.Add(cancel);
            // Enter closes the dialog as OK and Esc closes it as Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
            // Checks a button from the start, so the getter always finds one; with none checked,
            // FindIndex would return -1.
            RowSize = RowSize.Medium;
        }

        /// <summary>The row size picked.</summary>
        public RowSize RowSize
        {
            get { return (RowSize)Array.FindIndex(mRowSizeButtons, b => b.Checked); }
            // Checking a radio button unchecks its siblings, so one setter call is enough to move
            // the choice.
            set { mRowSizeButtons[(int)value].Checked = true; }
        }
    }
}
