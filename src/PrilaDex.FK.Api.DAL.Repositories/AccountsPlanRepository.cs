/*
 * Fetches, in one query, the requested accounts of a year together with all their analytic
 * sub-accounts. Each row carries the account's level numbers and its position texts in two
 * arrangements. It also carries its markers, and is mapped straight into a DTO. The year and both
 * arrangement ids take the first three parameters and the account ids follow them.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The chart of accounts (FK.konta: the account's number and its level numbers, remark flags) with each account's
    /// position in the balance and P&amp;L arrangements (FK.ukladyKonta) and its markers (FK.znacznikiKont).
    /// </summary>
    public class AccountsPlanRepository : IAccountsPlanRepository
    {
        /// <summary>Each account of the ids with its branch (the analytic accounts below it), in the order of their numbers.</summary>
        public List<AccountWithArrangementsDTO> GetAccountsWithBranches(IList<int> accountsIds, int yearId, int balanceArrangementId, int profitAndLossArrangementId)
        {
            // With no ids the IN list would be empty, "IN ()", which is not valid SQL, so an empty
            // request returns an empty list without a query.
            if (accountsIds.Count == 0)
                return new List<AccountWithArrangementsDTO>();
            // @p0 to @p2 are the year and the two arrangements, so the ids start at @p3. For ids
            // [7, 9] this gives "@p3, @p4", and the arguments are built as [year, balance, P&L, 7,
            // 9] to match.
            var ids = string.Join(", ", accountsIds.Select((id, i) => "@p" + (3 + i)));
            // An account is kept when its number equals a requested account's number, or starts
            // with it and a '-'. For "201" this keeps "201" and "201-2-15" but not "2010". EXISTS
            // keeps each account once, however many ids match it. The left joins keep accounts
            // that lack an arrangement position (null descriptions) or markers (MarkersExist
            // false, marker fields null).
            return FkSql.Query(
                "SELECT k.id, k.rokId, k.l0, k.l1, k.l2, k.l3, k.l4, k.l5, k.uwagi, b.pozycja AS pozycja1, w.pozycja AS pozycja2," +
                " CASE WHEN z.kontoId IS NULL THEN 0 ELSE 1 END AS zZnacznikami, z.kr1, z.kr2, z.pd, z.waznaNotatka, z.notatka" +
                " FROM FK.konta k LEFT JOIN FK.ukladyKonta b ON b.rokId = k.rokId AND b.uklad = @p1 AND b.kontoId = k.id" +
                " LEFT JOIN FK.ukladyKonta w ON w.rokId = k.rokId AND w.uklad = @p2 AND w.kontoId = k.id" +
                " LEFT JOIN FK.znacznikiKont z ON z.rokId = k.rokId AND z.kontoId = k.id" +
                " WHERE k.rokId = @p0 AND EXISTS (SELECT 1 FROM FK.konta g WHERE g.rokId = k.rokId AND g.id IN (" + ids + ") AND (k.konto = g.konto OR k.konto LIKE g.konto + '-%'))" +
                " ORDER BY k.konto",
                r => new AccountWithArrangementsDTO
                {
                    AccountId = r.Get<int>("id"),
                    YearId = r.Get<int>("rokId"),
                    Level0 = r.Get<int>("l0"),
                    Level1 = r.Get<int>("l1"),
                    Level2 = r.Get<int>("l2"),
                    Level3 = r.Get<int>("l3"),
                    Level4 = r.Get<int>("l4"),
                    Level5 = r.Get<int>("l5"),
                    RemarksFlags = r.Get<int>("uwagi"),
                    Position1Description = r.Get<string>("pozycja1"),
                    Position2Description = r.Get<string>("pozycja2"),
                    MarkersExist = r.Get<int>("zZnacznikami") == 1,
                    JpkMarkerKR1 = r.Get<string>("kr1"),
                    JpkMarkerKR2 = r.Get<string>("kr2"),
                    JpkMarkerPD = r.Get<string>("pd"),
                    IsImportantNote = r.Get<bool?>("waznaNotatka"),
                    Note = r.Get<string>("notatka"),
                }, new object[] { yearId, balanceArrangementId, profitAndLossArrangementId }.Concat(accountsIds.Cast<object>()).ToArray());
        }
    }
}
