using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.Models;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>Financial years and their periods.</summary>
    public interface IPeriodRepository
    {
        FinancialYear ReadFinancialYear(int yearId);
        FinancialYear ReadFinancialYearByDate(DateTime date);
        /// <summary>First and last day of the year's periods.</summary>
        Tuple<DateTime, DateTime> ReadPeriodsBordersForYear(int yearId);
        IEnumerable<int> ReadAllCalendarYears();
    }
}
