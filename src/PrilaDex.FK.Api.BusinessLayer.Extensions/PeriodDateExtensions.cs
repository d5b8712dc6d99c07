using System;

namespace PrilaDex.FK.Api.BusinessLayer.Extensions
{
    public static class PeriodDateExtensions
    {
        /// <summary>The period (first day of the month) that the date falls in; null stays null.</summary>
        public static DateTime? GetNullablePeriodDate(this DateTime? date)
        {
            return date.HasValue ? new DateTime(date.Value.Year, date.Value.Month, 1) : (DateTime?)null;
        }
    }
}
