/*
 * Reads employees, each a row of SSCommon.STEmployees joined to its person in SSCommon.STPersons,
 * and counts them. Both queries first ensure the tables exist and build a WHERE clause from the
 * given conditions. They then rewrite the qualified table names in that clause to the join aliases
 * p and e. Failures are caught into the returned IResult, while the out values still receive a
 * list or a count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Persons;

namespace Symfonia.Common.Subjects.Employees
{
    /// <summary>An employee (a row of SSCommon.STEmployees): a person employed by the company.</summary>
    public interface IEmployee : IIdentifiable
    {
        new IIdentifier Id { get; set; }
        IPerson Person { get; set; }
    }

    public class CEmployee : IEmployee
    {
        public IIdentifier Id { get; set; } = CIdentifier.Empty;
        public IPerson Person { get; set; }
    }

    /// <summary>Employees, read with their persons; conditions are on the persons' columns.</summary>
    public static class FEmployees
    {
        public static class OperationsGuids
        {
            public static readonly Guid Access = new Guid("{5A1D7E10-0000-4000-8000-000000003001}");
        }

        private static void Ensure()
        {
            // The persons table is ensured first because both employee queries join it.
            FPersons.Ensure();
            DALSql.Ensure("Symfonia.Common.Subjects.Employees",
                "IF OBJECT_ID('SSCommon.STEmployees') IS NULL CREATE TABLE SSCommon.STEmployees (Id int IDENTITY PRIMARY KEY, Guid uniqueidentifier NOT NULL, PersonId int NOT NULL)");
        }

        /// <summary>
        /// JoinConditions is given the command as well as the conditions; a null sequence becomes
        /// an empty array.
        /// </summary>
        private static string Where(IEnumerable<ICondition> conditions, System.Data.SqlClient.SqlCommand cmd)
            => " WHERE " + DALMaker.JoinConditions(conditions ?? new ICondition[0], cmd);

        /// <summary>The employees whose persons meet the conditions, at most <paramref name="maxCount"/> when it is not negative.</summary>
        public static IResult GetEmployees(out DREnumerable<CEmployee> employees, int maxCount, IOrderedCol[] orderBy, IEnumerable<ICondition> conditions, CResultColumn[] columns)
        {
            var list = new List<CEmployee>();
            var result = new CResult("FEmployees.GetEmployees");
            try
            {
                Ensure();
                using (var connection = DALFInitialization.OpenConnection())
                using (var cmd = connection.CreateCommand())
                {
                    // A negative maxCount means no limit, while 0 gives TOP 0 and so no employees.
                    string top = maxCount >= 0 ? "TOP " + maxCount + " " : string.Empty;
                    // The Replace calls turn qualified table names in the generated conditions
                    // into the aliases, so that a reference such as [SSCommon].[STPersons].X
                    // becomes p.X.
                    cmd.CommandText = "SELECT " + top + "e.Id AS EmployeeId, e.Guid AS EmployeeGuid, p.* FROM SSCommon.STEmployees e JOIN SSCommon.STPersons p ON p.Id = e.PersonId" +
                                      Where(conditions, cmd).Replace("[SSCommon].[STPersons]", "p").Replace("[SSCommon].[STEmployees]", "e");
                    using (var r = cmd.ExecuteReader())
                        while (r.Read())
                            list.Add(new CEmployee { Id = new CIdentifier(Convert.ToInt32(r["EmployeeId"]), (Guid)r["EmployeeGuid"]), Person = FPersons.Read(r) });
                }
            }
            catch (Exception e) { result.Add(e); }
            // The list is wrapped even after a failure, so callers always get a non-null sequence,
            // which may be partial.
            employees = new DREnumerable<CEmployee>(list);
            return result;
        }

        public static IResult GetEmployeesCount(out int count, IEnumerable<ICondition> conditions, CJoinCriteria[] joins)
        {
            int n = 0;
            var result = new CResult("FEmployees.GetEmployeesCount");
            try
            {
                Ensure();
                using (var connection = DALFInitialization.OpenConnection())
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT COUNT(*) FROM SSCommon.STEmployees e JOIN SSCommon.STPersons p ON p.Id = e.PersonId" + Where(conditions, cmd).Replace("[SSCommon].[STPersons]", "p").Replace("[SSCommon].[STEmployees]", "e");
                    n = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            catch (Exception e) { result.Add(e); }
            // On failure the count stays 0 and the error is in the result.
            count = n;
            return result;
        }
    }
}
