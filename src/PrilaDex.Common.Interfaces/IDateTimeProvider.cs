using System;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The current time (so that it can be replaced).
    /// </summary>
    public interface IDateTimeProvider
    {
        DateTime Now { get; }
    }
}
