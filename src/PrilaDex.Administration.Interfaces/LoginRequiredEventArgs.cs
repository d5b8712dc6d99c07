using System;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// The server, database and credentials with which the host opens the company.
    /// </summary>
    public class LoginRequiredEventArgs : EventArgs
    {
        public string Server { get; set; }

        public string Database { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool IntegratedLogin { get; set; }
    }
}
