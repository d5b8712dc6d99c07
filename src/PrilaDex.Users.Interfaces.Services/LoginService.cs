using System;
using PrilaDex.Users.Interfaces.DTO;

namespace PrilaDex.Users.Interfaces.Services
{
    /// <summary>
    /// The logged-on user of the program. The shell logs the user on once the company database is
    /// open (the launch flow's LoginToApplicationRequested) and off when the session ends.
    /// </summary>
    public class LoginService : ILoginService
    {
        public User CurrentUser { get; private set; }

        public event EventHandler UserLoggedOn;

        public event EventHandler UserLoggingOff;

        public event EventHandler UserLoggedOff;

        public bool IsUserLoggedOn() => CurrentUser != null;

        public void LogOn(User user)
        {
            if (IsUserLoggedOn())
                LogOff();
            CurrentUser = user ?? throw new ArgumentNullException(nameof(user));
            UserLoggedOn?.Invoke(this, EventArgs.Empty);
        }

        public void LogOff()
        {
            if (!IsUserLoggedOn())
                return;
            UserLoggingOff?.Invoke(this, EventArgs.Empty);
            CurrentUser = null;
            UserLoggedOff?.Invoke(this, EventArgs.Empty);
        }
    }
}
