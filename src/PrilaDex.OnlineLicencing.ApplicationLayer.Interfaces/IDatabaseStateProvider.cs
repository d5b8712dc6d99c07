using System;

namespace PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces
{
    /// <summary>
    /// Whether the company database is open or busy, and when it opens and closes.
    /// </summary>
    public interface IDatabaseStateProvider
    {
        bool IsDatabaseOpened { get; }

        bool DatabaseProcessing { get; }

        event EventHandler DatabaseClosed;

        event EventHandler DatabaseOpened;
    }
}
