/*
 * A radio button kept in step with an ACommand. Command_PropertyChanged copies the command's
 * Enabled and Checked values onto the control, and raises EnabledStateChanged only when Enabled
 * actually changes. DoClick works the other way: it clears the form's command state and then sets
 * the command's Checked. Command and TakeoffFrom can only be set, and both must be assigned before
 * DoClick is called. SetIdentify stores an identify string that is also shown as the tooltip.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.UI.Forms;
using DevExpress.Utils;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Takeoff.UI.Controls
{
    class UIRadioButton : RadioButton
    {
        private string mIdentify;
        private ACommand mCommand;
        private TakeoffForm mTakeoffForm;

        public void SetIdentify(ToolTipController toolTipController, string identify)
        {
            this.mIdentify = identify;
            toolTipController.SetToolTip(this, mIdentify);
        }

        public event EventHandler EnabledStateChanged;

        /// <summary>
        /// Meant to handle a command's PropertyChanged event. Senders that are not an ACommand are
        /// ignored, and property names other than "Enabled" and "Checked" change nothing.
        /// </summary>
        public void Command_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ACommand command = sender as ACommand;
            if (command == null)
            {
                return;
            }
            if (e.PropertyName == "Enabled")
            {
                // Values are compared first, so EnabledStateChanged fires only on a real change
                // and not on every notification.
                if (this.Enabled != command.Enabled)
                {
                    this.Enabled = (command.Enabled);
                    if (EnabledStateChanged != null)
                    {
                        EnabledStateChanged(this, EventArgs.Empty);
                    }
                }
            }
            if (e.PropertyName == "Checked")
            {
                if (this.Checked != command.Checked)
                {
                    this.Checked = (command.Checked);
                }
            }
        }
        public string Identify
        {
            get
            {
                return mIdentify;
            }
        }
        public ACommand Command
        {
            set
            {
                this.mCommand = value;
            }
        }

        public TakeoffForm TakeoffFrom
        {
            set
            {
                this.mTakeoffForm = value;
            }
        }


        public void DoClick()
        {
            // Throws NullReferenceException if TakeoffFrom or Command was never set. The form's
            // state is cleared before this command is checked.
            mTakeoffForm.ClearCommandState();
            mCommand.Checked = true;
        }
    }
}
