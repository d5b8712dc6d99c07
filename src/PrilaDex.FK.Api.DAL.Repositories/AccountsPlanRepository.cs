using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;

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
            if (accountsIds.Count == 0)
                return new List<AccountWithArrangementsDTO>();
            var ids = string.Join(", ", accountsIds.Select((id, i) => "@p" + (3 + i)));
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
                    AccountId = r.Value<int>("id"),
                    YearId = r.Value<int>("rokId"),
                    Level0 = r.Value<int>("l0"),
                    Level1 = r.Value<int>("l1"),
                    Level2 = r.Value<int>("l2"),
                    Level3 = r.Value<int>("l3"),
                    Level4 = r.Value<int>("l4"),
                    Level5 = r.Value<int>("l5"),
                    RemarksFlags = r.Value<int>("uwagi"),
                    Position1Description = r.Value<string>("pozycja1"),
                    Position2Description = r.Value<string>("pozycja2"),
                    MarkersExist = r.Value<int>("zZnacznikami") == 1,
                    JpkMarkerKR1 = r.Value<string>("kr1"),
                    JpkMarkerKR2 = r.Value<string>("kr2"),
                    JpkMarkerPD = r.Value<string>("pd"),
                    IsImportantNote = r.Value<bool?>("waznaNotatka"),
                    Note = r.Value<string>("notatka"),
                }, new object[] { yearId, balanceArrangementId, profitAndLossArrangementId }.Concat(accountsIds.Cast<object>()).ToArray());
        }
    }
}
