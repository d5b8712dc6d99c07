using System;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The current time of the computer's clock.
    /// </summary>
    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTime Now => DateTime.Now;
    }
}
