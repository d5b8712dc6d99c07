namespace PrilaDex.Common.Interfaces
{
    /// <summary>The session of the desktop shell, which runs with its windows.</summary>
    public class SessionWithGUI : ISessionWithGUI
    {
        public bool WithGUI => true;
    }
}
