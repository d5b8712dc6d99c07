/*
 * Reads financial years from FK.FROK and maps each row through one shared reader. Looking a year
 * up by id or by a date it contains returns null when no row matches, and the borders lookup
 * passes that null on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaDex.FK.Api.Interfaces.Models;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>The financial years (FK.FROK: id, name, first and last day, closed periods).</summary>
    public class PeriodRepository : IPeriodRepository
    {
        private const string Select = "SELECT rokId, katalog, poczatek, koniec, zamknietyOkres FROM FK.FROK";

        public FinancialYear ReadFinancialYear(int yearId) =>
            FkSql.Query(Select + " WHERE rokId = @p0", Read, yearId).FirstOrDefault();

        /// <summary>
        /// date.Date drops the time of day, so a timestamp on a year's last day still falls within
        /// the inclusive BETWEEN. If years overlap, the first row returned is used.
        /// </summary>
        public FinancialYear ReadFinancialYearByDate(DateTime date) =>
            FkSql.Query(Select + " WHERE @p0 BETWEEN poczatek AND koniec", Read, date.Date).FirstOrDefault();

        public Tuple<DateTime, DateTime> ReadPeriodsBordersForYear(int yearId)
        {
            var year = ReadFinancialYear(yearId);
            // Returns null when there is no year with that id.
            return year == null ? null : Tuple.Create(year.BeginDate, year.EndDate);
        }

        /// <summary>The calendar years the financial years cover, in order.</summary>
        public IEnumerable<int> ReadAllCalendarYears() =>
            FkSql.Query("SELECT YEAR(poczatek) AS rok FROM FK.FROK UNION SELECT YEAR(koniec) FROM FK.FROK ORDER BY rok", r => r.Get<int>("rok"));

        /// <summary>
        /// zamknietyOkres is NOT NULL DEFAULT 0, so every row yields a ClosedPeriod.
        /// </summary>
        private static FinancialYear Read(IDataRecord r) => new FinancialYear
        {
            Id = r.Get<int>("rokId"),
            Name = r.Get<string>("katalog"),
            BeginDate = r.Get<DateTime>("poczatek"),
            EndDate = r.Get<DateTime>("koniec"),
            ClosedPeriod = r.Get<int>("zamknietyOkres"),
        };
    }
}
