using System;
using PrilaDex.Users.Interfaces.DTO;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// Logs a user on to the open company without asking for the password again (a company
    /// change), and asks for a log-on when one is needed.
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
