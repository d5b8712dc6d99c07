/*
 * An editor bound to one IPersonalizedUser. Every change in a box or the check box writes all five
 * fields back to the user and raises PropertyChanged with the name of the property behind that
 * control. Setting User fills the controls under the filling flag, so loading a user neither
 * writes back nor raises events. ValidateControl checks only that a login is given and marks the
 * login box when it is not.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// The data of a documents-system user: login (editable only where CanEditLogin allows), first name, last
    /// name, PESEL and, where ShowActivity allows, whether the account is active. An edit is written to the
    /// user at once and reported by PropertyChanged with the property's name.
    /// </summary>
    public class UserDetails : UserControl, INotifyPropertyChanged
    {
        private readonly TextBox login, userName, lastName, pesel;
        private readonly CheckBox active;
        private readonly Label activeCaption;
        private readonly ErrorProvider errors = new ErrorProvider();
        private IPersonalizedUser user;
        /// <summary>
        /// True only while the User setter fills the controls; Edited returns at once during that
        /// time.
        /// </summary>
        private bool filling;

        public UserDetails()
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            // Each Row call takes the next table row, so the order of these calls is the order on
            // screen, with activity last in row 4.
            login = Row(table, "Login", nameof(Login));
            userName = Row(table, "Imię", nameof(UserName));
            lastName = Row(table, "Nazwisko", nameof(LastName));
            pesel = Row(table, "PESEL", nameof(Pesel));
            activeCaption = new Label { Text = "Aktywny", AutoSize = true, Anchor = AnchorStyles.Left };
            active = new CheckBox { AutoSize = true };
            active.CheckedChanged += (s, e) => Edited(nameof(Active));
            table.Controls.Add(activeCaption, 0, table.RowCount);
            table.Controls.Add(active, 1, table.RowCount++);
            Controls.Add(table);
            MinimumSize = new Size(350, 150);
        }

        /// <summary>
        /// Adds a caption and a text box in the row at the current RowCount, then grows the count.
        /// RowCount++ yields the old value, so both land in the same row. The box reports its edits
        /// under the given property name.
        /// </summary>
        private TextBox Row(TableLayoutPanel table, string caption, string property)
        {
            TextBox box = new TextBox { Dock = DockStyle.Fill };
            box.TextChanged += (s, e) => Edited(property);
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount);
            table.Controls.Add(box, 1, table.RowCount++);
            return box;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The user edited; the fields show its data.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPersonalizedUser User
        {
            get { return user; }
            set
            {
                // The field is set and the flag raised before the boxes change. Otherwise setting
                // Login would run Edited, which would copy the old first name, last name, PESEL
                // and activity still in the boxes onto the new user.
                user = value;
                filling = true;
                try
                {
                    // A null user clears every box and unchecks activity.
                    Login = value?.Login ?? string.Empty;
                    UserName = value?.UserName ?? string.Empty;
                    LastName = value?.LastName ?? string.Empty;
                    Pesel = value?.Pesel ?? string.Empty;
                    Active = value != null && value.Active;
                    // Drops a validation mark left over from the previous user.
                    errors.Clear();
                }
                finally
                {
                    // The flag is reset even if a setter throws, so later edits are not ignored.
                    filling = false;
                }
            }
        }

        public string Login { get { return login.Text; } set { login.Text = value; } }
        public string UserName { get { return userName.Text; } set { userName.Text = value; } }
        public string LastName { get { return lastName.Text; } set { lastName.Text = value; } }
        public string Pesel { get { return pesel.Text; } set { pesel.Text = value; } }
        public bool Active { get { return active.Checked; } set { active.Checked = value; } }

        public bool CanEditLogin { get { return !login.ReadOnly; } set { login.ReadOnly = !value; } }

        public bool ShowActivity
        {
            get { return active.Visible; }
            // The caption hides together with the check box. The getter reads Visible, which is
            // also false while the control itself is not shown.
            set { active.Visible = activeCaption.Visible = value; }
        }

        /// <summary>Whether the data can be saved: a user needs a login.</summary>
        public bool ValidateControl()
        {
            // A login made only of spaces counts as missing. On success, the empty text removes
            // the error mark.
            bool valid = !string.IsNullOrWhiteSpace(Login);
            errors.SetError(login, valid ? string.Empty : "Podaj login użytkownika.");
            return valid;
        }

        private void Edited(string property)
        {
            if (filling)
                return;
            // Every field is copied, not only the edited one, so after each edit the user matches
            // all the controls. Without a user, only the event is raised.
            if (user != null)
            {
                user.Login = Login;
                user.UserName = UserName;
                user.LastName = LastName;
                user.Pesel = Pesel;
                user.Active = Active;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
