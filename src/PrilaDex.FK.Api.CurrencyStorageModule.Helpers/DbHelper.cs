/*
 * Every query runs through Read, which opens its own SqlConnection on SAConnectionString, so that
 * property must be set before any call. GetCurrencyDeliveries and GetCurrencyReleases both go to
 * GetCurrencyBatches and differ only in the side and sign filter. The transfer readers return
 * record ids in the form its recordsToSkip parameter takes. GetCurrencyBOBatches builds opening
 * lots either from an average rate or from ERPHelper's balance of the previous year. Both
 * correction readers share GetCorrections, which finds entries by an escaped description prefix.
 * RecordDate and RecordAccount keep date and account matching the same in all queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.Interfaces;
using AccountSide = PrilaDex.FK.Api.Interfaces.Constants.AccountSide;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Helpers
{
    /// <summary>
    /// Reads of the currency storage from the FK ledger (fk.zapisy with fk.dokumenty and FK.FROK)
    /// through the SA connection the module sets. A lot (BatchModel) is one currency entry of the
    /// storage account: a debit entry, or a reversed (negative) credit one, is a delivery; a credit
    /// entry, or a reversed debit one, is a release. Entries of document-less opening balances are BO.
    /// </summary>
    internal static class DbHelper
    {
        /// <summary>
        /// Must be set before any read, because Read builds every connection from it.
        /// </summary>
        public static string SAConnectionString { get; set; }

        /// <summary>Description prefixes of the rows the module writes: rate corrections and credit-lot corrections.</summary>
        private const string CorrectionPrefix = "rc__";
        private const string CreditBatchCorrectionPrefix = "bc__";
        /// <summary>
        /// The transfer query matches this prefix as tr[_][_]%, bracketing each underscore, because
        /// a bare _ in LIKE matches any one character.
        /// </summary>
        private const string TransferPrefix = "tr__";

        /// <summary>The automatic-document code of the module's correction documents.</summary>
        private const int CorrectionDocumentAutomat = 129;

        /// <summary>
        /// Uses the record's own date, else its KPKW date, else the document's operation date.
        /// Document-less BO rows have no d.dataOper, so the date filters also admit rows where d.id
        /// is null.
        /// </summary>
        private const string RecordDate = "ISNULL(z.dataZap,ISNULL(z.dataKPKW,d.dataOper))";
        private const string RecordAccount = "FK.fn_KontoToStr(z.synt,z.poz1,z.poz2,z.poz3,z.poz4,z.poz5)";

        /// <summary>
        /// An unknown year id gives an empty YearInfoModel (Id 0), which GetCurrencyBOBatches tests
        /// for. A null zamknieteMiesiace reads as 0 closed months.
        /// </summary>
        internal static YearInfoModel GetYearInfo(int yearId)
        {
            const string sql = "select r.rokId, r.katalog, r.poczatek, r.koniec, zamkniete=ISNULL(r.zamknieteMiesiace,0) from FK.FROK r where r.rokId=@yearId";
            var table = Read(sql, new SqlParameter("@yearId", yearId));
            if (table.Rows.Count == 0)
                return new YearInfoModel();
            var row = table.Rows[0];
            return new YearInfoModel
            {
                Id = Convert.ToInt32(row["rokId"]),
                Name = Convert.ToString(row["katalog"]),
                Begin = Convert.ToDateTime(row["poczatek"]),
                End = Convert.ToDateTime(row["koniec"]),
                ClosedMonths = Convert.ToInt32(row["zamkniete"])
            };
        }

        /// <summary>The currencies that entries of the ledger are kept in.</summary>
        internal static List<string> GetCurrenciesFromTable()
        {
            // Returns the distinct non-empty currencies across all years and accounts, in
            // ascending order.
            var table = Read("select distinct z.waluta from fk.zapisy z where z.waluta is not null and z.waluta<>'' order by z.waluta");
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["waluta"])).ToList();
        }

        /// <summary>
        /// Deliveries and releases differ only in BatchType, which selects the side and sign filter
        /// in GetCurrencyBatches.
        /// </summary>
        internal static List<BatchModel> GetCurrencyDeliveries(IFkEvidenceNumbers fkEvidenceNumbers, int yearId, AccountModel account, DateTime dateTo,
            string currency, List<int> recordsToSkip, DateTime? dateFrom, bool includeBuffer)
        {
            return GetCurrencyBatches(fkEvidenceNumbers, BatchType.Delivery, yearId, account, dateTo, currency, recordsToSkip, dateFrom, includeBuffer);
        }

        internal static List<BatchModel> GetCurrencyReleases(IFkEvidenceNumbers fkEvidenceNumbers, int yearId, AccountModel account, DateTime dateTo,
            string currency, List<int> recordsToSkip, DateTime? dateFrom, bool includeBuffer)
        {
            return GetCurrencyBatches(fkEvidenceNumbers, BatchType.Release, yearId, account, dateTo, currency, recordsToSkip, dateFrom, includeBuffer);
        }

        /// <summary>
        /// The lots of one kind on the account in the currency dated up to dateTo (and, given a
        /// dateFrom, from then on; opening-balance entries always), less the records to skip;
        /// buffer documents only with includeBuffer. Patterns (source 2) never count.
        /// </summary>
        internal static List<BatchModel> GetCurrencyBatches(IFkEvidenceNumbers fkEvidenceNumbers, BatchType type, int yearId, AccountModel account,
            DateTime dateTo, string currency, List<int> recordsToSkip, DateTime? dateFrom, bool includeBuffer)
        {
            // ADO.NET treats a parameter whose Value is null as not supplied, so a null currency
            // or account is sent as an empty string.
            var parameters = new List<SqlParameter>
            {
                new SqlParameter("@currency", currency ?? string.Empty),
                new SqlParameter("@yearId", yearId),
                new SqlParameter("@account", account?.Account ?? string.Empty),
                new SqlParameter("@dateTo", dateTo)
            };
            // strona 0 is debit and 1 is credit. A credit of -100.00 counts as a delivery and a
            // credit of 100.00 as a release; because of >=, a zero amount stays with its own
            // side's kind.
            string kindSql = type == BatchType.Delivery
                ? "and ((z.strona=0 and z.wkwota>=0) or (z.strona=1 and z.wkwota<0))"
                : "and ((z.strona=1 and z.wkwota>=0) or (z.strona=0 and z.wkwota<0))";
            string dateFromSql = string.Empty;
            // When dateFrom is given, document-less rows still pass, so opening balances are kept
            // however late the window starts; the parameter is added only together with its
            // clause.
            if (dateFrom.HasValue)
            {
                dateFromSql = $"and (d.id is null or {RecordDate}>=@dateFrom)";
                parameters.Add(new SqlParameter("@dateFrom", dateFrom.Value));
            }
            // Left joins keep document-less entries, and their ISNULL defaults give dokumentId 0,
            // source 0 and empty texts. Source 2 is always left out, and source 1 (buffer) is left
            // out unless includeBuffer is set. Amounts are rounded to two decimals in SQL.
            string sql = $@"
                select dokumentId=ISNULL(d.id,0), dokumentRokId=ISNULL(d.rokId,0), skrot=ISNULL(d.skrot,''), numer=ISNULL(d.numer,0),
                    nazwa=ISNULL(d.nazwa,''), tresc=ISNULL(d.tresc,''), zrodlo=ISNULL(d.zrodlo,0), dataOkr=d.dataokr,
                    z.id, z.strona, rok=r.katalog, z.rokId, opis=ISNULL(z.opis,''), numerDok=ISNULL(z.numerDok,''), data={RecordDate},
                    z.waluta, wkwota=ROUND(z.wkwota,2), kurs=ISNULL(z.kurs,0), tabela=ISNULL(z.tabela,0), typkursu=ISNULL(z.typkursu,0), kwota=ROUND(z.kwota,2)
                from fk.zapisy z
                left join fk.dokumenty d on d.id=z.dokument and d.rokId=z.rokId
                left join FK.FROK r on r.rokId=z.rokId
                where (d.zrodlo is null or d.zrodlo<>2)
                {(includeBuffer ? string.Empty : "and (d.zrodlo is null or d.zrodlo<>1)")}
                and z.waluta=@currency and z.rokId=@yearId and {RecordAccount}=@account
                and ({RecordDate}<=@dateTo or d.id is null)
                {dateFromSql}
                {kindSql}";

            // recordsToSkip may be null; skipping is done on the rows read back, not in SQL.
            var skip = new HashSet<int>(recordsToSkip ?? new List<int>());
            var result = new List<BatchModel>();
            foreach (DataRow row in Read(sql, parameters.ToArray()).Rows)
            {
                int recordId = Convert.ToInt32(row["id"]);
                if (skip.Contains(recordId))
                    continue;
                // dokumentId 0 comes only from the ISNULL default, so it marks an entry with no
                // document.
                bool isBO = Convert.ToInt32(row["dokumentId"]) == 0;
                // The period is the document's period date; when there is no document, or it has
                // no period date, the record date is used.
                var period = row["dataOkr"] == DBNull.Value ? Convert.ToDateTime(row["data"]) : Convert.ToDateTime(row["dataOkr"]);
                // Amounts are stored as absolute values, and the direction is carried by BatchSide
                // and Type. Example: a reversed credit entry with wkwota -50.00 and kwota -215.00
                // becomes a delivery with Amount 50.00, AmountPLN 215.00 and BatchSide credit.
                var batch = new BatchModel
                {
                    BatchSide = (AccountSide)Convert.ToInt32(row["strona"]),
                    Currency = Convert.ToString(row["waluta"]),
                    Date = Convert.ToDateTime(row["data"]),
                    Amount = Math.Abs(Convert.ToDecimal(row["wkwota"])),
                    AmountPLN = Math.Abs(Convert.ToDecimal(row["kwota"])),
                    Rate = Convert.ToDecimal(row["kurs"]),
                    RateId = Convert.ToInt32(row["tabela"]),
                    RateType = Convert.ToInt32(row["typkursu"]),
                    DocumentId = Convert.ToInt32(row["dokumentId"]),
                    DocumentShortcut = Convert.ToString(row["skrot"]),
                    DocumentNumber = Convert.ToInt32(row["numer"]),
                    DocumentName = Convert.ToString(row["nazwa"]),
                    DocumentSource = Convert.ToInt32(row["zrodlo"]),
                    Description = Convert.ToString(row["tresc"]),
                    RecordDescription = Convert.ToString(row["opis"]),
                    PositionDocNumber = Convert.ToString(row["numerDok"]),
                    RecordId = recordId,
                    RecordYear = Convert.ToString(row["rok"]),
                    // BO entries have no document, so no document year: RecordYearId 0 tells them apart.
                    RecordYearId = Convert.ToInt32(row["dokumentRokId"]),
                    Period = period,
                    PeriodString = ConvertMonthToRoman(period.Month),
                    IsBO = isBO
                };
                // Keeps the starting values next to Amount and AmountPLN, as GetCurrencyBOBatches
                // also does for its own lot.
                batch.AmountOriginal = batch.Amount;
                batch.AmountPLNByDeliveryRate = batch.AmountPLN;
                batch.Type = type;
                // BO lots get no evidence number. When fkEvidenceNumbers is null, or it returns
                // null, the number is an empty string.
                batch.DocumentEvNumber = isBO ? string.Empty : fkEvidenceNumbers?.GetFullEvidenceNumber(yearId, batch.DocumentId) ?? string.Empty;
                result.Add(batch);
            }
            return result;
        }

        /// <summary>
        /// The opening lots of a configured BO: when the storage starts at the year's begin, the lots
        /// still open at the end of the previous year (its own storage configuration), dated on the
        /// storage start; when it starts later, one lot of the BO amount at the average rate of the
        /// account's entries before the start. None when the previous year keeps no storage.
        /// </summary>
        internal static List<BatchModel> GetCurrencyBOBatches(decimal boValue, IFkEvidenceNumbers fkEvidenceNumbers, int yearId, DateTime dateFrom,
            AccountModel account, string currency)
        {
            var result = new List<BatchModel>();
            var yearInfo = GetYearInfo(yearId);
            // The sign of boValue picks side and type: 300 gives a debit delivery, while -300 and
            // also 0 give a credit release. Amount is always the absolute value.
            var side = boValue > 0 ? AccountSide.Debit : AccountSide.Credit;
            var type = boValue > 0 ? BatchType.Delivery : BatchType.Release;

            // When the storage starts after the year's first day, it gets one lot priced at the
            // average rate before the start. An unknown year (Id 0) skips this branch.
            if (yearInfo.Id > 0 && dateFrom.Date > yearInfo.Begin.Date)
            {
                var rate = GetAverageRate(yearId, account, currency, dateFrom);
                var lot = new BatchModel
                {
                    BatchSide = side, Currency = currency, Date = dateFrom, Period = dateFrom, PeriodString = ConvertMonthToRoman(dateFrom.Month),
                    Amount = Math.Abs(boValue), Rate = rate, RecordYear = yearInfo.Name, RecordYearId = yearId, IsBO = true
                };
                // Example: a BO of 1000 at rate 4.2667 gives AmountPLN 4266.70.
                lot.AmountPLN = Math.Round(lot.Amount * rate, 2);
                lot.AmountPLNByDeliveryRate = lot.AmountPLN;
                lot.AmountOriginal = lot.Amount;
                lot.Type = type;
                result.Add(lot);
                return result;
            }

            // When no year ends before this one begins, there are no opening lots.
            var previousYearId = GetPreviousYearId(yearId);
            if (previousYearId == 0)
                return result;
            var previousConfig = ERPHelper.GetWarehouseStorageConfig(previousYearId);
            // Continues only when the previous year's storage configuration lists the same account
            // number; otherwise no lots are returned.
            if (!previousConfig.StorageAccounts.Any(x => x.Account == account.Account))
                return result;
            var previousYear = GetYearInfo(previousYearId);
            // Uses the same account number with the previous year id, and takes the balance at
            // that year's end date.
            var previousAccount = new AccountModel { Account = account.Account, YearId = previousYearId };
            foreach (var balance in ERPHelper.GetCurrencyBalance(previousConfig, fkEvidenceNumbers, previousYearId, previousAccount, previousYear.End, currency))
            {
                foreach (var open in balance.Deliveries)
                {
                    // Each open delivery of the previous year becomes a BO lot built through the
                    // BatchModel(BatchModel) constructor, then moved to dateFrom and given
                    // boValue's side and type.
                    var lot = new BatchModel(open) { Date = dateFrom, IsBO = true, BatchSide = side };
                    lot.Type = type;
                    result.Add(lot);
                }
            }
            return result;
        }

        /// <summary>
        /// Ids of the incoming (debit) transfer rows on the account in the currency that were reversed
        /// (a negative "tr__" row); with withReversed, also the ids of the rows they reverse (same description).
        /// </summary>
        internal static List<int> GetIncomingTransferStornoRecordsToSkip(int yearId, string currency, AccountModel account, bool withReversed)
        {
            // With withReversed false, only the negative rows themselves are returned.
            return GetTransferStornoRecords(yearId, currency, account, AccountSide.Debit, withReversed);
        }

        /// <summary>Ids of the outgoing (credit) transfer rows that were reversed, and the rows they reverse.</summary>
        internal static List<int> GetOutgoingTransferStornoRecordsToSkip(int yearId, string currency, AccountModel account)
        {
            // Outgoing rows always come together with the rows they reverse.
            return GetTransferStornoRecords(yearId, currency, account, AccountSide.Credit, true);
        }

        private static List<int> GetTransferStornoRecords(int yearId, string currency, AccountModel account, AccountSide side, bool withReversed)
        {
            // s is a negative transfer row on the given side; o is a row on the same account,
            // year, side, currency and description with the opposite amount. Example: debit rows
            // tr__7 +100 and tr__7 -100 make s the -100 row and o the +100 one.
            string sql = $@"
                select s.id, odwrocony=ISNULL(o.id,0)
                from fk.zapisy s
                left join fk.zapisy o on o.rokId=s.rokId and o.opis=s.opis and o.strona=s.strona and o.waluta=s.waluta and o.wkwota=-s.wkwota
                    and FK.fn_KontoToStr(o.synt,o.poz1,o.poz2,o.poz3,o.poz4,o.poz5)=@account
                where s.rokId=@yearId and s.waluta=@currency and s.strona=@side and s.wkwota<0 and s.opis like @transfer
                and FK.fn_KontoToStr(s.synt,s.poz1,s.poz2,s.poz3,s.poz4,s.poz5)=@account";
            var result = new List<int>();
            foreach (DataRow row in Read(sql, new SqlParameter("@yearId", yearId), new SqlParameter("@currency", currency ?? string.Empty),
                         new SqlParameter("@side", (int)side), new SqlParameter("@account", account?.Account ?? string.Empty),
                         new SqlParameter("@transfer", "tr[_][_]%")).Rows)
            {
                result.Add(Convert.ToInt32(row["id"]));
                int reversed = Convert.ToInt32(row["odwrocony"]);
                // odwrocony is 0 when no opposite row was found, so only real ids are added.
                if (withReversed && reversed > 0)
                    result.Add(reversed);
            }
            // One reversed row can match several negative rows, so Distinct keeps each id only
            // once.
            return result.Distinct().ToList();
        }

        /// <summary>Rate-difference corrections of the account's lots in the currency: PLN entries of the module's documents described "rc__&lt;currency&gt;_&lt;account&gt;_...".</summary>
        internal static List<BatchCorrectionModel> GetCurrencyCorrections(IFkEvidenceNumbers fkEvidenceNumbers, int yearId, string currency, AccountModel account)
        {
            // Rate corrections are PLN entries, so the query asks for waluta is null; the currency
            // appears only in the description mask.
            return GetCorrections(fkEvidenceNumbers, yearId, account, CorrectionPrefix + currency + "_" + account?.Account + "_", false, currency);
        }

        /// <summary>Corrections of credit lots: entries described "bc__&lt;currency&gt;_&lt;account&gt;_..." with the rate they bring.</summary>
        internal static List<BatchCorrectionModel> GetCreditBatchCorrections(IFkEvidenceNumbers fkEvidenceNumbers, int yearId, string currency, AccountModel account)
        {
            // Credit-lot corrections are kept in the currency itself, so the query filters on
            // z.waluta=@currency.
            return GetCorrections(fkEvidenceNumbers, yearId, account, CreditBatchCorrectionPrefix + currency + "_" + account?.Account + "_", true, currency);
        }

        private static List<BatchCorrectionModel> GetCorrections(IFkEvidenceNumbers fkEvidenceNumbers, int yearId, AccountModel account, string descriptionPrefix,
            bool inCurrency, string currency)
        {
            // The inner join keeps only entries on documents with the CorrectionDocumentAutomat
            // code, and source 2 is never included. Period date and operation date each fall back
            // to the other.
            string sql = $@"
                select dokumentId=d.id, skrot=ISNULL(d.skrot,''), numer=ISNULL(d.numer,0), nazwa=ISNULL(d.nazwa,''), zrodlo=ISNULL(d.zrodlo,0),
                    dataOkr=ISNULL(d.dataokr,d.dataOper), dataOper=ISNULL(d.dataOper,d.dataokr), z.id, z.strona, rok=r.katalog, opis=ISNULL(z.opis,''),
                    kurs=ISNULL(z.kurs,0), kwota=ROUND(z.kwota,2)
                from fk.zapisy z
                inner join fk.dokumenty d on d.id=z.dokument and d.rokId=z.rokId
                left join FK.FROK r on r.rokId=z.rokId
                where d.zrodlo<>2 and d.automat=@automat and z.rokId=@yearId
                and {(inCurrency ? "z.waluta=@currency" : "z.waluta is null")}
                and {RecordAccount}=@account and z.opis like @mask";
            var result = new List<BatchCorrectionModel>();
            // The prefix is escaped so that its underscores are literal, and then % matches the
            // rest of the description.
            foreach (DataRow row in Read(sql, new SqlParameter("@automat", CorrectionDocumentAutomat), new SqlParameter("@yearId", yearId),
                         new SqlParameter("@currency", currency ?? string.Empty), new SqlParameter("@account", account?.Account ?? string.Empty),
                         new SqlParameter("@mask", EscapeLike(descriptionPrefix) + "%")).Rows)
            {
                int documentId = Convert.ToInt32(row["dokumentId"]);
                // CorrectionValue is the absolute PLN amount; Side carries its direction.
                result.Add(new BatchCorrectionModel
                {
                    DocumentId = documentId,
                    DocumentType = Convert.ToString(row["skrot"]),
                    DocumentNumber = Convert.ToInt32(row["numer"]),
                    DocumentName = Convert.ToString(row["nazwa"]),
                    DocumentSource = Convert.ToInt32(row["zrodlo"]),
                    DocumentPeriod = Convert.ToDateTime(row["dataOkr"]),
                    OperationDate = Convert.ToDateTime(row["dataOper"]),
                    DocumentEvNumber = fkEvidenceNumbers?.GetFullEvidenceNumber(yearId, documentId) ?? string.Empty,
                    RecordDescription = Convert.ToString(row["opis"]),
                    RecordId = Convert.ToInt32(row["id"]),
                    RecordYear = Convert.ToString(row["rok"]),
                    Side = (AccountSide)Convert.ToInt32(row["strona"]),
                    CorrectionValue = Math.Abs(Convert.ToDecimal(row["kwota"])),
                    Rate = Convert.ToDecimal(row["kurs"])
                });
            }
            return result;
        }

        /// <summary>The month (1-12) as a Roman numeral, as periods are written on documents (3 -> "III").</summary>
        internal static string ConvertMonthToRoman(int month)
        {
            string[] numerals = { "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X", "XI", "XII" };
            // Months outside 1-12 throw; DateTime.Month always falls inside that range.
            if (month < 1 || month > numerals.Length)
                throw new ArgumentOutOfRangeException(nameof(month));
            return numerals[month - 1];
        }

        /// <summary>True when the position is an element of the offices dictionary ("Urzędy"), as the other dictionary checks of ERPHelper.</summary>
        internal static bool OfficeExistsByPos(string position)
        {
            // A failed dictionary lookup, a failed element lookup or a missing element each give
            // false.
            IResult xRes = FDicts.GetDictByShortcut("Urzędy", out var dict);
            if (!xRes.Success)
                return false;
            // Looks the element up by the dictionary's GuidId, with the position as its account.
            xRes = FElements.GetElementByKindAndAccount(dict.Id.GuidId, position, false, out var element);
            return xRes.Success && element != null;
        }

        private static decimal GetAverageRate(int yearId, AccountModel account, string currency, DateTime before)
        {
            // (1-2*strona) is +1 for debit and -1 for credit, so both sums are net balances before
            // the date, and document-less entries always count. Example: a debit of 1000 EUR/4300
            // PLN and a credit of 400 EUR/1740 PLN give 600 and 2560, so the rate is 4.2667.
            string sql = $@"
                select wkwota=ISNULL(SUM((1-2*z.strona)*z.wkwota),0), kwota=ISNULL(SUM((1-2*z.strona)*z.kwota),0)
                from fk.zapisy z
                left join fk.dokumenty d on d.id=z.dokument and d.rokId=z.rokId
                where (d.zrodlo is null or d.zrodlo<>2) and z.rokId=@yearId and z.waluta=@currency
                and {RecordAccount}=@account and (d.id is null or {RecordDate}<@before)";
            var table = Read(sql, new SqlParameter("@yearId", yearId), new SqlParameter("@currency", currency ?? string.Empty),
                new SqlParameter("@account", account?.Account ?? string.Empty), new SqlParameter("@before", before));
            // An aggregate without GROUP BY returns one row even when there are no entries, so
            // Rows[0] exists.
            decimal amount = Convert.ToDecimal(table.Rows[0]["wkwota"]);
            // A zero net currency balance gives rate 0 instead of dividing by zero.
            return amount == 0 ? 0 : Math.Round(Convert.ToDecimal(table.Rows[0]["kwota"]) / amount, 4);
        }

        private static int GetPreviousYearId(int yearId)
        {
            // The previous year is the one that ends latest before this year begins; an unknown
            // yearId matches no r, which gives 0.
            const string sql = @"select top 1 p.rokId from FK.FROK p inner join FK.FROK r on r.rokId=@yearId
                where p.koniec<r.poczatek order by p.koniec desc";
            var table = Read(sql, new SqlParameter("@yearId", yearId));
            return table.Rows.Count == 0 ? 0 : Convert.ToInt32(table.Rows[0]["rokId"]);
        }

        private static string EscapeLike(string text)
        {
            // '[' must be escaped first, or the brackets added for % and _ would be escaped again.
            // Example: rc__EUR_131_ becomes rc[_][_]EUR[_]131[_].
            return (text ?? string.Empty).Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");
        }

        private static DataTable Read(string sql, params SqlParameter[] parameters)
        {
            var table = new DataTable();
            // Each call opens and disposes its own connection; SqlDataAdapter.Fill opens and
            // closes it itself, so no Open call is needed.
            using (var connection = new SqlConnection(SAConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                using (var adapter = new SqlDataAdapter(command))
                    adapter.Fill(table);
            }
            return table;
        }
    }
}
