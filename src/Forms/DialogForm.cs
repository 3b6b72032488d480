/*
 * Base for the add-in's dialogs: a fixed-size window, centred on screen, filled by a two-column
 * table. The first column fits its labels and the second takes the rest of the width. A subclass
 * constructor calls AddField once per row and AddButtons last, because the table fills its cells
 * in the order controls are added.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RedmineToolBar.Forms
{
    // A dialog of labelled fields, one a row, above OK and Cancel.
    public class DialogForm : Form
    {
        private readonly TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };

        protected DialogForm(string title, int height)
        {
            Text = title;
            ClientSize = new Size(420, height);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Controls.Add(layout);
        }

        protected void AddField(string label, Control field)
        {
            field.Dock = DockStyle.Fill;
            // The label and then the field fill the two cells of one row, because the table has
            // two columns.
            layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(field);
        }

        protected void AddButtons()
        {
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            // With right-to-left flow, the first control added, Cancel, sits at the right edge and
            // OK goes to its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            layout.Controls.Add(buttons);
            layout.SetColumnSpan(buttons, 2);
            // Enter presses OK and Escape presses Cancel, and each button's DialogResult closes
            // the dialog with that result.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
