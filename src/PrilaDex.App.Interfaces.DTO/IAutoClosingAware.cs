namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// A view that its link would close, bury or minimize when the link ends, unless the lock is
    /// set.
    /// </summary>
    public interface IAutoClosingAware
    {
        bool AutoCloseLock { get; set; }
    }
}
