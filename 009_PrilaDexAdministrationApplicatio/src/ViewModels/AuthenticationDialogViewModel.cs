/*
 * Holds the login and password typed into an authentication dialog. DialogResult reports the
 * user's choice: true on send, false on cancel or close.
 */
using System.ComponentModel;
using PrilaDex.Common.Application;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    public class AuthenticationDialogViewModel
    {
        string login;
        string password;
        /// <summary>
        /// A null or empty backing field reads back as an empty string, so callers never get null.
        /// </summary>
        public string Login { get{ if (!string.IsNullOrEmpty(this.login)) { return this.login; } else return "";} set { this.login = value;}}
        public string Password { get { if (!string.IsNullOrEmpty(this.password)) { return this.password; } else return ""; } set { this.password = value; } }
        public virtual bool? DialogResult { get; set; }        

        public void CloseWindow()
        {
            DialogResult = false;
        }

        public void Closing(CancelEventArgs e)
        {
            // Closing is never vetoed, whatever the dialog state.
            e.Cancel = false;             
        }

        public void SendLoginData()
        {
            DialogResult = true;
        }

        public void Cancel()
        {
            DialogResult = false;
        }
    }
}
