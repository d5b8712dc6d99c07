/*
 * Asks for network logon details in a fixed dialog that sizes itself to a two-column table. The
 * connection text spans row 0, rows 1 to 3 pair a label with a text box for user, password and
 * domain, and OK/cancel span row 4. Callers set ConnectionLabel before showing and build
 * Credential from the boxes after OK.
 */
using System.Net;
using System.Windows.Forms;

namespace PrilaDex.UI.Forms
{
    /// <summary>
    /// Asks for the user name, password and domain to log on to a server (a proxy asking for authentication);
    /// after OK, Credential holds them.
    /// </summary>
    public class NetAuthenticateForm : FormWithHelpCtrl
    {
        private readonly Label lblConnection;
        private readonly TextBox tbUser, tbPassword, tbDomain;

        public NetAuthenticateForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            // With GrowAndShrink the form follows the table's size in both directions.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            lblConnection = new Label { AutoSize = true };
            table.Controls.Add(lblConnection, 0, 0);
            table.SetColumnSpan(lblConnection, 2);
            tbUser = AddRow(table, "Użytkownik:", 1);
            tbPassword = AddRow(table, "Hasło:", 2);
            // The system password character masks what is typed.
            tbPassword.UseSystemPasswordChar = true;
            tbDomain = AddRow(table, "Domena:", 3);

            // Right-to-left flow places cancel, added first, rightmost, with OK to its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Anchor = AnchorStyles.Right };
            Button cancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            table.Controls.Add(buttons, 0, 4);
            table.SetColumnSpan(buttons, 2);

            Controls.Add(table);
            // Enter presses OK and Escape cancels, each closing with its button's DialogResult.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The text telling which server asks for the logon.</summary>
        public string ConnectionLabel
        {
            get { return lblConnection.Text; }
            set { lblConnection.Text = value; }
        }

        /// <summary>The user name, password and domain entered.</summary>
        public NetworkCredential Credential => new NetworkCredential(tbUser.Text, tbPassword.Text, tbDomain.Text);

        /// <summary>
        /// Puts the label in column 0 and a 220-wide box in column 1 of the given row, and returns
        /// the box so the caller keeps it.
        /// </summary>
        private static TextBox AddRow(TableLayoutPanel table, string label, int row)
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            TextBox box = new TextBox { Width = 220 };
            table.Controls.Add(box, 1, row);
            return box;
        }
    }
}
