using System;
using PrilaDex.Users.Interfaces.DTO;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// Logs the user of a company change on to the company it opened (through the host's log-on to
    /// that company), and asks for a log-on when one is needed.
    /// </summary>
    public interface ILoginService2
    {
        /// <summary>The logged-on user; null when nobody is logged on.</summary>
        User CurrentUser { get; }

        /// <summary>Logs the user on by login; token names the company change it belongs to.</summary>
        void AuthenticateUser(string login, bool activeDirectory, string token);

        /// <summary>Logs the current user off.</summary>
        void ResetAuthenticatedUser();

        /// <summary>Raised when a log-on is needed and nobody is logged on.</summary>
        event EventHandler LoginRequired;
    }
}
