using System;
using System.Collections.Generic;
using System.Transactions;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The non-tax accounts set for a year (FK.kontaNiepodatkowe: account and kind), each with its debit and credit
    /// turnovers (its own records and its analytic accounts', FK.zapisy) in the period of the date or, increasing,
    /// from the year's start to that period's end; the buffer's records and those transferring the financial result
    /// only when asked for, the templates' never.
    /// </summary>
    public class NonTaxAccountsRepository : INonTaxAccountsRepository
    {
        private const string RecordAccount = "z.synt + ISNULL('-' + z.poz1, '') + ISNULL('-' + z.poz2, '') + ISNULL('-' + z.poz3, '') + ISNULL('-' + z.poz4, '') + ISNULL('-' + z.poz5, '')";

        public IEnumerable<NonTaxAccountDTO> ReadMainAccounts(short yearId, bool includeBuffer, bool includeFinancialResults, bool periodIncreasing, DateTime periodDate, int userId)
        {
            var periodEnd = new DateTime(periodDate.Year, periodDate.Month, 1).AddMonths(1).AddDays(-1);
            var periodStart = periodIncreasing ? (DateTime?)null : new DateTime(periodDate.Year, periodDate.Month, 1);
            return FkSql.Query(
                "SELECT n.konto, n.rodzaj," +
                " ISNULL(SUM(CASE WHEN z.strona = 0 THEN z.kwota END), 0) AS winien, ISNULL(SUM(CASE WHEN z.strona = 1 THEN z.kwota END), 0) AS ma" +
                " FROM FK.kontaNiepodatkowe n LEFT JOIN (FK.zapisy z JOIN FK.dokumenty d ON d.id = z.dokument AND d.rokId = z.rokId" +
                " AND (d.zrodlo = @p1 OR d.zrodlo = @p2 AND @p3 = 1) AND (z.wynikFin = 0 OR @p4 = 1) AND (@p5 IS NULL OR d.dataokr >= @p5) AND d.dataokr <= @p6)" +
                " ON z.rokId = n.rokId AND (" + RecordAccount + " = n.konto OR " + RecordAccount + " LIKE n.konto + '-%')" +
                " WHERE n.rokId = @p0 GROUP BY n.konto, n.rodzaj ORDER BY n.konto",
                r => new NonTaxAccountDTO
                {
                    Account = r.Get<string>("konto"),
                    Kind = r.Get<NonTaxAccountsTypes>("rodzaj"),
                    DebitBalance = r.Get<decimal>("winien"),
                    CreditBalance = r.Get<decimal>("ma"),
                }, yearId, (byte)DocumentSource.Journal, (byte)DocumentSource.Buffer, includeBuffer, includeFinancialResults, periodStart, periodEnd);
        }

        /// <summary>The year's setting replaced by the accounts and kinds given.</summary>
        public void UpdateAccountsMainSettings(NonTaxAccountsSettings settings, short yearId)
        {
            using (var scope = new TransactionScope())
            {
                FkSql.Execute("DELETE FROM FK.kontaNiepodatkowe WHERE rokId = @p0", yearId);
                foreach (var account in settings.Accounts)
                    FkSql.Execute("INSERT INTO FK.kontaNiepodatkowe (rokId, konto, rodzaj) VALUES (@p0, @p1, @p2)", yearId, account.Account, (int)account.Kind);
                scope.Complete();
            }
        }
    }
}
