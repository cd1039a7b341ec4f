/*
 * Builds a formula dialog with several parts: a one-line expression box at the top, four list
 * columns (operators, functions, values, properties), an error line and OK and Cancel buttons.
 * Double-clicking a list entry writes it into the expression box at the caret. OK passes the
 * trimmed text to a new Formula's SetExpression, along with the same value and property lists. The
 * dialog closes with OK only when that check succeeds; otherwise the first error is shown and the
 * dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Formula
{
    /// <summary>
    /// The dialog in which the user writes a quantity formula, picking operators, functions, values and
    /// properties from lists. OK is accepted only for a valid formula.
    /// </summary>
    public class FormulaEditor : Form
    {
        private readonly TextBox mExpressionBox = new TextBox();
        private readonly Label mErrorLabel = new Label();
        /// <summary>
        /// Kept for OkClick, which checks the formula against the same value and property lists
        /// that fill the third and fourth columns.
        /// </summary>
        private readonly ReadOnlyCollection<string> mValues;
        private readonly ReadOnlyCollection<string> mProperties;

        /// <summary>Creates the dialog for the formula of the named quantity of the named entity.</summary>
        public FormulaEditor(ReadOnlyCollection<string> operators, ReadOnlyCollection<string> functions,
            ReadOnlyCollection<string> values, ReadOnlyCollection<string> properties, string expression,
            string quantityName, string entityName)
        {
            mValues = values;
            mProperties = properties;
            Text = string.Format("{0} - {1}", entityName, quantityName);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ClientSize = new Size(560, 300);
            MinimizeBox = false;
            MaximizeBox = false;

            mExpressionBox.Text = expression ?? string.Empty;
            mExpressionBox.Dock = DockStyle.Top;
            mErrorLabel.Dock = DockStyle.Bottom;
            mErrorLabel.ForeColor = Color.Firebrick;
            mErrorLabel.Height = 20;

            TableLayoutPanel lists = new TableLayoutPanel();
            lists.Dock = DockStyle.Fill;
            lists.ColumnCount = 4;
            AddList(lists, operators, string.Empty, string.Empty, 0);
            // Function names get an opening parenthesis, so double-clicking SUM writes "SUM(" and
            // the user types the arguments; property names are wrapped in the calculator's quote
            // and prefix.
            AddList(lists, functions, string.Empty, "(", 1);
            AddList(lists, values, string.Empty, string.Empty, 2);
            string quote = FormulaCalculator.Instance.ObjectPropertiesQuote;
            AddList(lists, properties, quote + FormulaCalculator.Instance.ObjectPropertiesPrefix, quote, 3);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 32;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = new Button();
            ok.Text = "OK";
            // OK has no DialogResult of its own, so clicking it, or pressing Enter through
            // AcceptButton, closes the dialog only when OkClick sets one.
            ok.Click += OkClick;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            // Docked controls are laid out in reverse order of adding: the button bar takes the
            // bottom edge first and the error label sits above it. The expression box takes the
            // top, and the list panel, added first, fills what is left.
            Controls.Add(lists);
            Controls.Add(mExpressionBox);
            Controls.Add(mErrorLabel);
            Controls.Add(buttons);
        }

        /// <summary>The formula written, without a leading "=".</summary>
        public string Expression
        {
            get { return mExpressionBox.Text.Trim(); }
        }

        private void AddList(TableLayoutPanel panel, IEnumerable<string> items, string before, string after, int column)
        {
            ListBox list = new ListBox();
            list.Dock = DockStyle.Fill;
            list.IntegralHeight = false;
            if (items != null)
            {
                foreach (string item in items)
                {
                    list.Items.Add(item);
                }
            }
            list.DoubleClick += (sender, e) =>
            {
                if (list.SelectedItem != null)
                {
                    // Replaces any selected text, or inserts at the caret when nothing is
                    // selected; focus goes back to the box so typing can go on.
                    mExpressionBox.SelectedText = before + list.SelectedItem + after;
                    mExpressionBox.Focus();
                }
            };
            // Each call adds a 25 percent column, so the four lists share the width equally.
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            panel.Controls.Add(list, column, 0);
        }

        private void OkClick(object sender, EventArgs e)
        {
            Collection<string> errors = new Collection<string>();
            if (new Formula().SetExpression(Expression, mValues, mProperties, ref errors))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                mErrorLabel.Text = errors[0];
            }
        }
    }
}
