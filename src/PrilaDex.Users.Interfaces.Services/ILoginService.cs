using System;
using PrilaDex.Users.Interfaces.DTO;

namespace PrilaDex.Users.Interfaces.Services
{
    /// <summary>
    /// The logged-on user of the program and the log-on and log-off events.
    /// </summary>
    public interface ILoginService
    {
        /// <summary>The logged-on user; null when nobody is logged on.</summary>
        User CurrentUser { get; }

        bool IsUserLoggedOn();

        event EventHandler UserLoggedOn;

        event EventHandler UserLoggingOff;

        event EventHandler UserLoggedOff;
    }
}
