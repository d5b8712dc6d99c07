namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// The state of the program (a user logged on or off), one for the program; a company change
    /// sets it as it logs the user off the old company and on to the new one.
    /// </summary>
    public class AppStateManager : IAppStateManager
    {
        public AppStates AppState { get; set; }
    }
}
