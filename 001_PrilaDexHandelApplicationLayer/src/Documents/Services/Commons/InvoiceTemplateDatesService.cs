/*
 * Builds lists of schedule dates between two bounds, both inclusive: monthly, weekly, yearly,
 * first day of month and last day of month. Each method steps from the previous date, and each
 * returns an empty list when the start is after the end.
 */
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;

public class InvoiceTemplateDatesService : IInvoiceTemplateDatesService
{
    public InvoiceTemplateDatesService()
    {
    }

    /// <summary>
    /// AddMonths clamps to the month's length, and the clamped day carries forward. For example, 31
    /// January 2023 gives 28 February, then 28 March.
    /// </summary>
    public List<DateTime> GetDatesEveryMonth(DateTime startDate, DateTime endDate)
    {
        List<DateTime> result = new List<DateTime>();
        DateTime currentDate = startDate;

        while(currentDate <= endDate)
        {
            result.Add(currentDate);
            currentDate = currentDate.AddMonths(1);
        }

        return result;
    }

    /// <summary>
    /// The time of day from startDate is kept on every generated date.
    /// </summary>
    public List<DateTime> GetDatesEveryWeek(DateTime startDate, DateTime endDate)
    {
        List<DateTime> result = new List<DateTime>();
        DateTime currentDate = startDate;

        while (currentDate <= endDate)
        {
            result.Add(currentDate);
            currentDate = currentDate.AddDays(7.0);
        }

        return result;
    }

    /// <summary>
    /// Starts from the first day of startDate's month and drops it if it falls before startDate.
    /// For example, start 15 January gives 1 February first.
    /// </summary>
    public List<DateTime> GetDatesFirstDayOfEveryMonth(DateTime startDate, DateTime endDate)
    {
        List<DateTime> result = new List<DateTime>();
        DateTime currentDate = new DateTime(startDate.Year, startDate.Month, 1);

        while (currentDate <= endDate)
        {
            if(currentDate >= startDate)
                result.Add(currentDate);          

            currentDate = currentDate.AddMonths(1);
        }

        return result;
    }

    /// <summary>
    /// Each month's last day, at midnight, is added only if it is not after endDate. For example,
    /// with an end of 20 March, March is left out.
    /// </summary>
    public List<DateTime> GetDatesLastDayOfEveryMonth(DateTime startDate, DateTime endDate)
    {
        List<DateTime> result = new List<DateTime>();
        DateTime currentDate = new DateTime(startDate.Year, startDate.Month, 1);

        while (currentDate <= endDate)
        {
            var lastDayOfMonth = new DateTime(currentDate.Year, currentDate.Month, DateTime.DaysInMonth(currentDate.Year, currentDate.Month));
            if (lastDayOfMonth <= endDate)
                result.Add(lastDayOfMonth);

            currentDate = currentDate.AddMonths(1);      
        }

        return result;
    }

    public List<DateTime> GetDatesEveryYear(DateTime startDate, DateTime endDate)
    {
        List<DateTime> result = new List<DateTime>();
        DateTime currentDate = startDate;

        while(currentDate <= endDate)
        {
            result.Add(currentDate);
            // A 29 February start becomes 28 February in the following years.
            currentDate = currentDate.AddYears(1);
        }

        return result;
    }

    public DateTime GetDateLastDayOfPreviousMonth(DateTime date)
    {
        // Subtracting the day number lands on the previous month's last day, keeping the time. For
        // example, 15 March 2024 gives 29 February 2024.
        return date.AddDays(-date.Day);
    }
}
