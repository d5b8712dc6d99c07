namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Whether the program runs with a user interface (false for a service or a batch run).
    /// </summary>
    public interface ISessionWithGUI
    {
        bool WithGUI { get; }
    }
}
