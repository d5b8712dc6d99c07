/*
 * Computes per-account balances of one currency, up to a given date in the current accounting
 * year, both in the foreign currency and in PLN. GetCurrencyBalanceValuation reads the matching
 * ledger entries in one query, groups them by account string, and adds each entry's amounts with a
 * sign taken from its side. The first time an account appears, getCorrectionsAmount runs a second
 * query, and its summed PLN amount seeds that account's PLN balance. Both queries take the year
 * from the date provider and apply the same buffer and date filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.FK.Api.CurrencyStorageModule.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Data.SqlClient;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Services
{
    public class CurrencyBalanceValuationService : ICurrencyStorageBalanceValuationService
    {
        private IDateProvider dateProvider;
        public CurrencyBalanceValuationService(IDateProvider dateProvider)
        {
            this.dateProvider = dateProvider;
        }

        public ICollection<CurrencyCumulativeBalanceDTO> GetCurrencyBalanceValuation(string currency, DateTime periodEndDate, bool includeBuffer, ICollection<string> fullAccountList)
        {
            ICollection<CurrencyCumulativeBalanceDTO> ret = new List<CurrencyCumulativeBalanceDTO>();

            DataTable dt = new DataTable();

            // When includeBuffer is false, entries of documents with zrodlo 1 are dropped; entries
            // with no joined document (zrodlo null) are kept either way.
            string includeBufferForSQL = string.Empty;
            if(!includeBuffer)
                includeBufferForSQL= "and (d.zrodlo is null or d.zrodlo<>1)";

            string fullAccountListSQL = string.Empty;
            // An empty list adds no account filter, so every account with entries in the currency
            // is read. Otherwise the list becomes one placeholder per item: three accounts give
            // "in(@account0,@account1,@account2)", and the loop below binds a value to each of
            // these.
            if(fullAccountList.Any())
            {
                fullAccountListSQL = "and FK.fn_KontoToStr(z.synt,z.poz1,z.poz2,z.poz3,z.poz4,z.poz5) in(@accounts)";
                fullAccountListSQL = fullAccountListSQL.Replace("@accounts", string.Join(",", fullAccountList.Select((a, idx) => "@account" + idx)));
            }

            //nieczytająć numeru i nazwy dokumentu dla bufora i OR w FK.dokumenty są nulle
            string sql = $@"
                select
                dokumentId=ISNULL(d.id,0),
                skrot=ISNULL(d.skrot,''),
				numer=ISNULL(d.numer,''),
				nazwa=ISNULL(d.nazwa,''),
                dataOkr=d.dataokr,
                z.id,
				z.strona,
                rok=r.katalog,
                rokId=z.rokId,
				z.opis,
                numerDok=ISNULL(z.numerDok,''),
                data=ISNULL(z.dataZap,ISNULL(z.dataKPKW,d.dataOper)),
				konto=FK.fn_KontoToStr(z.synt,z.poz1,z.poz2,z.poz3,z.poz4,z.poz5),
                z.waluta,
                wkwota=ROUND(z.wkwota,2),
                z.kurs,
                tabela=ISNULL(z.tabela,0),
                typkursu=ISNULL(z.typkursu,0),
                kwota=ROUND(z.kwota,2)
                from fk.zapisy z
                left join fk.dokumenty d on d.id=z.dokument and d.rokId=z.rokId
                left join fk.FROK r on r.rokId=z.rokId
                where 1=1
                and (d.zrodlo is null or d.zrodlo<>2) --bez wzorcow, null to BO
                {includeBufferForSQL}
				and z.waluta=@currency
                and z.rokId=@yearId
                {fullAccountListSQL}
                and ISNULL(z.dataZap,ISNULL(z.dataKPKW,d.dataOper))<=@periodEnd
            ";

            using(var cn=new SqlConnection(ConnectionStringSupplier.ConnectionString))
            {
                using(var cm=new SqlCommand(sql, cn))
                {
                    cn.Open();

                    cm.Parameters.AddWithValue("@currency", currency);
                    cm.Parameters.AddWithValue("@yearId", dateProvider.GetCurrentYearId());
                    cm.Parameters.AddWithValue("@periodEnd", periodEndDate);
                    // The counter follows the same order as the Select above, so each placeholder
                    // gets its own account; a null item is sent as an empty string.
                    int accountIndex = 0;
                    foreach(string fullAccount in fullAccountList)
                        cm.Parameters.AddWithValue("@account" + accountIndex++, fullAccount ?? string.Empty);
                    using(var da = new SqlDataAdapter(cm))
                    {
                        da.Fill(dt);
                    }

                    // The connection is closed before the rows are processed, so the separate
                    // connection each getCorrectionsAmount call opens does not run alongside it.
                    cn.Close();
                }

                if(dt.Rows.Count > 0)
                {
                    foreach(DataRow r in dt.Rows)
                    {
                        string account = r["konto"].ToString();
                        int side = Convert.ToInt32(r["strona"]);
                        // Rows are grouped by account. Every row already has the requested
                        // currency, so the Currency test always holds, and the lookup is a linear
                        // scan over the accounts collected so far.
                        CurrencyCumulativeBalanceDTO balance = ret.FirstOrDefault(x => x.Currency == currency && x.FullAccount == account);
                        if(balance is null)
                        {
                            balance = new CurrencyCumulativeBalanceDTO { Currency = currency, FullAccount = account };
                            // The correction total is fetched only once per account, at its first
                            // row, and becomes the starting PLN balance that the row amounts then
                            // adjust.
                            balance.BalanceInPLN = getCorrectionsAmount(currency, periodEndDate, account, includeBuffer);

                            ret.Add(balance);
                        }

                        balance.BalanceSide = AccountingRecordSide.Debit;
                        // The factor 2*side-1 is -1 for side 0 and +1 for side 1, so side 0
                        // entries add and side 1 entries subtract. For example, side 0 with 100.00
                        // and then side 1 with 40.00 leaves 60.00. Amounts arrive already rounded
                        // to 2 places by the query.
                        balance.CurrencyBalance = balance.CurrencyBalance - ((2*side - 1) * Convert.ToDecimal(r["wkwota"]));
                        balance.BalanceInPLN = balance.BalanceInPLN - (2 * side - 1) * Convert.ToDecimal(r["kwota"]);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Sums the PLN amounts of entries without a currency, on documents with automat 129, for
        /// one account up to periodEndDate, when the description matches the mask. It uses the same
        /// sign convention as the main loop. Unlike the main query it uses inner joins, so entries
        /// without a document are not counted.
        /// </summary>
        private decimal getCorrectionsAmount(string currency, DateTime periodEndDate, string account, bool includeBuffer)
        {
            decimal ret = 0;

            string includeBufferForSQL = string.Empty;
            if(!includeBuffer)
                includeBufferForSQL= "and (d.zrodlo is null or d.zrodlo<>1)";

            string sql = $@"
                select
                kwota=ISNULL(ROUND(sum(-(z.strona*2-1)*z.kwota),2),0)
                from fk.zapisy z
                inner join fk.dokumenty d on d.id=z.dokument and d.rokId=z.rokId
                inner join fk.FROK r on r.rokId=z.rokId
                where 1=1
                and (d.zrodlo is null or d.zrodlo<>2) --bez wzorcow, null to BO
                {includeBufferForSQL}
				and z.waluta is null --nie waluta
				and d.automat=129
                and z.rokId=@yearId
                and ISNULL(z.dataZap,ISNULL(z.dataKPKW,d.dataOper))<=@periodEnd
				and FK.fn_KontoToStr(z.synt,z.poz1,z.poz2,z.poz3,z.poz4,z.poz5)=@account
				and z.opis like @descriptionMask
            ";

            using(var cn=new SqlConnection(ConnectionStringSupplier.ConnectionString))
            {
                using(var cm=new SqlCommand(sql, cn))
                {
                    cn.Open();

                    cm.Parameters.AddWithValue("@yearId", dateProvider.GetCurrentYearId());
                    cm.Parameters.AddWithValue("@account", account);
                    cm.Parameters.AddWithValue("@periodEnd", periodEndDate);
                    // In LIKE each underscore matches any single character. Currency "EUR" and
                    // account "201-1" give "rc__EUR_201-1%", which matches "rc", any two
                    // characters, "EUR", any one character, the account and any remainder.
                    cm.Parameters.AddWithValue("@descriptionMask", "rc__"+currency+"_"+account+"%");
                    // An aggregate without grouping always returns one row, and ISNULL turns an
                    // empty sum into 0, so the conversion gets a number even when nothing matches.
                    ret = Convert.ToDecimal(cm.ExecuteScalar());

                    cn.Close();
                }
            }

            return ret;
        }
    }
}
