/*
 * Shows a modal list of catalog items, displayed by their Name, and returns the one selected once
 * the user confirms. Choose skips the form for an empty catalog and builds it with a fixed layout.
 * It reads the list's selection only when the dialog result is OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>Lets the user pick the catalog item that the objects of model items are assigned to.</summary>
    internal class AssignItemDialog : Form
    {
        private readonly ListBox mItems = new ListBox();

        private AssignItemDialog(IList<ITakeoffItem> catalog)
        {
            Text = "Assign to Item";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 240);
            mItems.SetBounds(8, 8, 264, 190);
            mItems.DisplayMember = "Name";
            foreach (ITakeoffItem item in catalog)
            {
                mItems.Items.Add(item);
            }
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(116, 206, 75, 25);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(197, 206, 75, 25);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { mItems, ok, cancel });
            // Setting DialogResult on a modal form closes it, so a double click confirms like OK;
            // with no row selected, Choose then returns null.
            mItems.DoubleClick += delegate { DialogResult = DialogResult.OK; };
        }

        /// <summary>The catalog item the user picks; null when none is picked or there is none to pick.</summary>
        internal static ITakeoffItem Choose(IList<ITakeoffItem> catalog)
        {
            if (catalog.Count == 0)
            {
                return null;
            }
            // The using block disposes the form, which closing a dialog shown with ShowDialog does
            // not do.
            using (AssignItemDialog dialog = new AssignItemDialog(catalog))
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.mItems.SelectedItem as ITakeoffItem : null;
            }
        }
    }
}
