namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// The states of the program that IAppStateManager holds.
    /// </summary>
    public enum AppStates
    {
        UserLoggedOff,
        UserLoggedOn,
    }
}
