/*
 * Reads and writes the accounting records of FK.zapisy through FkSql. The two readers share the
 * Select column list and the Read mapper. The create copies the columns the DTO lacks from the row
 * whose id the DTO carries. It selects from a one-row derived table left-joined to that row, so it
 * inserts exactly one row even when no record has that id; side and financial result then become
 * 0, and the currency, rate, number and date columns NULL. The new row's id is not returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>The documents' accounting records (FK.zapisy).</summary>
    public class AccountingRecordsRepository : IAccountingRecordsRepository
    {
        /// <summary>
        /// Read looks up every column named here by name, so a column added to one must be added to
        /// the other.
        /// </summary>
        private const string Select = "SELECT id, rokId, dokument, guid, synt, poz1, poz2, poz3, poz4, poz5, kwota, opis, dataokr, rozrachunek FROM FK.zapisy";

        /// <summary>
        /// Both year and id must match, because ids are looked up within a year; no match gives
        /// null.
        /// </summary>
        public AccountingRecordDTO ReadAccountingRecord(int yearId, int accountingRecordId) =>
            FkSql.Query(Select + " WHERE rokId = @p0 AND id = @p1", Read, yearId, accountingRecordId).FirstOrDefault();

        public IList<AccountingRecordDTO> ReadDocumentAccountingRecords(DocumentDTO document) =>
            FkSql.Query(Select + " WHERE rokId = @p0 AND dokument = @p1 ORDER BY id", Read, document.YearId, document.Id);

        /// <summary>
        /// Writes the record with the values it carries; what it does not carry (side, currency, rate, dates of the
        /// ledger) is taken from the record of its Id, the one it was read as (a copy keeps them).
        /// </summary>
        public void CreateAccountingRecord(AccountingRecordDTO a) => FkSql.Execute(
            "INSERT INTO FK.zapisy (rokId, dokument, guid, synt, poz1, poz2, poz3, poz4, poz5, kwota, opis, dataokr, rozrachunek," +
            " strona, waluta, wkwota, kurs, tabela, typkursu, numerDok, dataZap, dataKPKW, wynikFin)" +
            " SELECT @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13," +
            " ISNULL(z.strona, 0), z.waluta, z.wkwota, z.kurs, z.tabela, z.typkursu, z.numerDok, z.dataZap, z.dataKPKW, ISNULL(z.wynikFin, 0)" +
            " FROM (SELECT 1 AS jeden) n LEFT JOIN FK.zapisy z ON z.id = @p0",
            a.Id, a.YearId, a.DocumentId, a.UniqueDocumentId, a.Synthetic, a.Position1, a.Position2, a.Position3, a.Position4, a.Position5,
            a.Amount, a.Description, a.PeriodDate, a.SettlementId);

        /// <summary>
        /// Period date and settlement are nullable, so a record without a period date or a
        /// settlement reads them as null.
        /// </summary>
        private static AccountingRecordDTO Read(IDataRecord r) => new AccountingRecordDTO
        {
            Id = r.Get<int>("id"),
            YearId = r.Get<short>("rokId"),
            DocumentId = r.Get<int>("dokument"),
            UniqueDocumentId = r.Get<Guid>("guid"),
            Synthetic = r.Get<string>("synt"),
            Position1 = r.Get<string>("poz1"),
            Position2 = r.Get<string>("poz2"),
            Position3 = r.Get<string>("poz3"),
            Position4 = r.Get<string>("poz4"),
            Position5 = r.Get<string>("poz5"),
            Amount = r.Get<decimal>("kwota"),
            Description = r.Get<string>("opis"),
            PeriodDate = r.Get<DateTime?>("dataokr"),
            SettlementId = r.Get<int?>("rozrachunek"),
        };
    }
}
