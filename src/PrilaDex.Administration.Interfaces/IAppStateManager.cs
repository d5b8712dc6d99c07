namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// Holds the state of the program that the host acts on (a user logged on or off).
    /// </summary>
    public interface IAppStateManager
    {
        AppStates AppState { get; set; }
    }
}
