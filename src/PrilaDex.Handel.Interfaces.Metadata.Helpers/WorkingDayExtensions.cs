// Part of the trade metadata helpers (PrilaDex.Handel.Interfaces.Metadata.Helpers) that no part of the
// first commit holds: the extension form of WorkAndHolidayDaysHelper that the product service calls.
using System;

namespace PrilaDex.Handel.Interfaces.Metadata.Helpers
{
    public static class WorkingDayExtensions
    {
        /// <summary>The last working day before the date (Polish public holidays and weekends skipped).</summary>
        public static DateTime GetLastWorkingDay(this DateTime date) => WorkAndHolidayDaysHelper.GetLastWorkingDay(date);
    }
}
