namespace PrilaDex.Administration.Interfaces.Messages
{
    /// <summary>
    /// Sent (through the messenger) when the log-on window closes: LoggedIn tells whether the user
    /// logged on (false: the window was cancelled).
    /// </summary>
    public class CloseWindowWithoutLogin
    {
        public CloseWindowWithoutLogin(bool loggedIn)
        {
            LoggedIn = loggedIn;
        }

        public bool LoggedIn { get; }
    }
}
