/*
 * Contract mapping a date to its quarter's first day or its start-to-end range.
 */
using System;

namespace PrilaDex.FK.Api.Interfaces
{
    public interface IQuarterOfTheYearService
    {
        DateTime GetQuarterBeginDate(DateTime date);
        (DateTime StartDate, DateTime EndDate) GetQuarterDateRange(DateTime period);
    }
}
