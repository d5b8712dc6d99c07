/*
 * Builds lists of dates between a start and an end date for recurring invoice templates: weekly,
 * monthly, on the first or last day of each month, or yearly.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IInvoiceTemplateDatesService
    {
        List<DateTime> GetDatesEveryWeek(DateTime startDate, DateTime endDate);
        List<DateTime> GetDatesEveryMonth(DateTime startDate, DateTime endDate);
        List<DateTime> GetDatesFirstDayOfEveryMonth(DateTime startDate, DateTime endDate);
        List<DateTime> GetDatesLastDayOfEveryMonth(DateTime startDate, DateTime endDate);
        List<DateTime> GetDatesEveryYear(DateTime startDate, DateTime endDate);
        /// <summary>
        /// Returns a single date, not a list.
        /// </summary>
        DateTime GetDateLastDayOfPreviousMonth(DateTime date);
    }
}
