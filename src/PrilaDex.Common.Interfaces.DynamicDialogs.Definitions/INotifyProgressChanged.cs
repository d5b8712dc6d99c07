namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    /// <summary>
    /// Tells of the progress of a process.
    /// </summary>
    public interface INotifyProgressChanged
    {
        event ProgressChangedEventHandler ProgressChanged;
    }
}
