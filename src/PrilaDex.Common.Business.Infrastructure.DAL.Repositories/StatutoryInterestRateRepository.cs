/*
 * Stores the statutory interest rates of each charging-interest subject in a company-database
 * table, which it creates on first use if it is absent. Every public method first calls Ensure,
 * which creates the schema and table when they are missing. Rates are read for one subject in date
 * order. Saving inserts the rates with id 0 and updates the others, and removal deletes rows one
 * id at a time.
 */
using System.Collections.Generic;
using System.Data;
using PrilaDex.Common.Business.Interfaces.ChargingInterest.Entity;
using PrilaDex.Common.Business.Interfaces.Metadata.Repositories;
using PrilaDex.Common.Business.Interfaces.Settings.Enums;
using Symfonia.Common.DAL;

namespace PrilaDex.Common.Business.Infrastructure.DAL.Repositories
{
    /// <summary>
    /// The statutory interest rates of each subject (companies, natural persons) in the company database:
    /// SSCommon.STStatutoryInterestRates, created at first use (no file of the first commit names their table), a row
    /// for each rate from its date, by date. A rate of no id (0) is added, the others are changed.
    /// </summary>
    public class StatutoryInterestRateRepository : IStatutoryInterestRateRepository
    {
        /// <summary>
        /// The schema-qualified table name is used both in the SQL and as the key passed to
        /// DALSql.Ensure.
        /// </summary>
        private const string Table = "SSCommon.STStatutoryInterestRates";

        public IEnumerable<StatutoryInterestRateEntity> GetStatutoryInterestRatetData(ChargingInterestSubject chargingInterestSubject)
        {
            Ensure();
            // Only the given subject's rows come back, ordered by date from oldest to newest; the
            // subject is passed as a short to match the smallint column.
            return DALSql.Query("SELECT Id, Date, Yearly, Daily, InterestPeriodType, InterestSubject FROM " + Table + " WHERE InterestSubject = @p0 ORDER BY Date",
                Read, (short)chargingInterestSubject);
        }

        public void UpdateStatutoryInterestRateData(ChargingInterestSubject chargingInterestSubject, List<StatutoryInterestRateEntity> interestRatesToUpdate)
        {
            Ensure();
            foreach (var rate in interestRatesToUpdate)
            {
                // The entity passed in is changed in place, so the caller's list ends up carrying
                // the subject it was saved under.
                rate.InterestSubject = (short)chargingInterestSubject;
                // Both statements receive the same argument list; @p0, the id, is read only by the
                // UPDATE, and the INSERT lets the identity column assign the id.
                DALSql.Execute(rate.Id == 0
                    ? "INSERT INTO " + Table + " (Date, Yearly, Daily, InterestPeriodType, InterestSubject) VALUES (@p1, @p2, @p3, @p4, @p5)"
                    : "UPDATE " + Table + " SET Date = @p1, Yearly = @p2, Daily = @p3, InterestPeriodType = @p4, InterestSubject = @p5 WHERE Id = @p0",
                    rate.Id, rate.Date, rate.Yearly, rate.Daily, rate.InterestPeriodType, rate.InterestSubject);
            }
        }

        public void RemoveStatutoryInterestRateData(List<int> ids)
        {
            Ensure();
            // Each id is deleted by its own statement; an empty list runs none, and an id with no
            // row deletes nothing.
            foreach (var id in ids)
                DALSql.Execute("DELETE FROM " + Table + " WHERE Id = @p0", id);
        }

        private static StatutoryInterestRateEntity Read(IDataRecord r) => new StatutoryInterestRateEntity
        {
            Id = r.Get<int>("Id"),
            Date = r.Get<System.DateTime>("Date"),
            Yearly = r.Get<decimal>("Yearly"),
            Daily = r.Get<decimal>("Daily"),
            InterestPeriodType = r.Get<short>("InterestPeriodType"),
            InterestSubject = r.Get<short>("InterestSubject"),
        };

        /// <summary>
        /// Creates the SSCommon schema and the table when they are missing; the rates are
        /// decimal(19,4) and the id is an identity primary key.
        /// </summary>
        private static void Ensure() => DALSql.Ensure(Table,
            "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
            "IF OBJECT_ID('" + Table + "') IS NULL CREATE TABLE " + Table + " (Id int IDENTITY PRIMARY KEY, Date datetime NOT NULL," +
            " Yearly decimal(19,4) NOT NULL, Daily decimal(19,4) NOT NULL, InterestPeriodType smallint NOT NULL, InterestSubject smallint NOT NULL)");
    }
}
