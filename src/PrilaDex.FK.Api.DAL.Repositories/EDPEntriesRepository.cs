/*
 * Creates, reads and updates EDP entries in FK.TABEXC, and reads the EDP category dictionary.
 * Insert and update both use the shared Columns list and the Values array, pairing the i-th column
 * with the i-th value as @pi. The update adds the id as the last parameter. Read maps the full row
 * back, while the declaration query reads only the few columns it needs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The EDP (tax-difference) entries (FK.TABEXC, the table whose changes EDPEntriesService publishes) and the EDP
    /// categories' dictionary (FK.kategorieEDP: the category each element stands for and the declaration its entries
    /// go to).
    /// </summary>
    public class EDPEntriesRepository : IEDPEntriesRepository, IEDPCategoriesRepository
    {
        private const string Columns = "rokId, dokument, numerDok, dataDok, dataOper, deklaracja, poleDeklaracji, rozrachunek, idRozrachunku, kategoria, status, dataokr, dataUtw," +
            " opis, kwota, kwotaAuto, konto, kontrahent, nazwaKh, nipKh, uzytkownik";

        /// <summary>
        /// Null when no entry has the id.
        /// </summary>
        public EDPEntryDTO Get(int edpEntryId) => FkSql.Query("SELECT id, " + Columns + " FROM FK.TABEXC WHERE id = @p0", Read, edpEntryId).FirstOrDefault();

        /// <summary>
        /// Writes the new identity back into the passed DTO's Id, so the caller's object changes.
        /// </summary>
        public void Create(EDPEntryDTO dto) => dto.Id = Convert.ToInt32(FkSql.Scalar(
            "INSERT INTO FK.TABEXC (" + Columns + ") VALUES (" + string.Join(", ", Enumerable.Range(0, 21).Select(i => "@p" + i)) + "); SELECT SCOPE_IDENTITY()", Values(dto)));

        /// <summary>
        /// Inserts one by one in list order, each item getting its own Id. Items inserted before a
        /// failing one stay inserted by this code.
        /// </summary>
        public void Create(List<EDPEntryDTO> dtos) => dtos.ForEach(Create);

        public void Update(EDPEntryDTO dto) => FkSql.Execute("UPDATE FK.TABEXC SET " + string.Join(", ", Columns.Split(',').Select((c, i) => c.Trim() + " = @p" + i)) +
            " WHERE id = @p21", Values(dto).Concat(new object[] { dto.Id }).ToArray());

        /// <summary>
        /// kwota is stored as a double and converted to decimal here. BETWEEN includes both dates.
        /// The category is passed as its int value to match the stored column.
        /// </summary>
        public IEnumerable<EDPEntryForDeclaration> ReadEDPEntriesForCategoryInPeriod(EDPCategory category, DateTime dateFrom, DateTime dateTo) => FkSql.Query(
            "SELECT id, dokument, rokId, kwota, rozlPoRoku FROM FK.TABEXC WHERE kategoria = @p0 AND dataokr BETWEEN @p1 AND @p2 ORDER BY id",
            r => new EDPEntryForDeclaration
            {
                Id = r.Get<int>("id"),
                DocumentID = r.Get<int>("dokument"),
                DocumentYearID = r.Get<int>("rokId"),
                Amount = (decimal)r.Get<double>("kwota"),
                SettledAfterAccYear = r.Get<int>("rozlPoRoku"),
            }, (int)category, dateFrom, dateTo);

        /// <summary>
        /// When no row matches, FirstOrDefault gives the enum's default value, not null.
        /// </summary>
        public EDPCategory ReadEDPCategoryFromValue(int categoryId) =>
            FkSql.Query("SELECT kategoria FROM FK.kategorieEDP WHERE id = @p0", r => r.Get<EDPCategory>("kategoria"), categoryId).FirstOrDefault();

        /// <summary>
        /// Null when the category id is not in the dictionary.
        /// </summary>
        public string ReadDeclarationTypeCategory(int categoryId) =>
            FkSql.Query("SELECT deklaracja FROM FK.kategorieEDP WHERE id = @p0", r => r.Get<string>("deklaracja"), categoryId).FirstOrDefault();

        /// <summary>
        /// The position in this array is the parameter number. The enums are cast to int? and int
        /// so they are stored as numbers, and a missing category stays null.
        /// </summary>
        private static object[] Values(EDPEntryDTO e) => new object[]
        {
            e.YearId, e.DocumentId, e.DocumentNumber, e.DocumentDate, e.OperationDate, e.DeclarationId, e.DeclarationField, e.SettlementId,
            e.IdForSettlement, (int?)e.CategoryId, (int)e.StatusId, e.PeriodDate, e.CreationDate, e.Description, e.Amount, e.AutomaticallyCalculatedAmount, e.Account,
            e.ContractorId, e.ContractorName, e.ContractorNIP, e.UserId,
        };

        /// <summary>
        /// Status and creation date are read as non-nullable. Category, year, document and the
        /// automatic amount may be null.
        /// </summary>
        private static EDPEntryDTO Read(IDataRecord r) => new EDPEntryDTO
        {
            Id = r.Get<int>("id"),
            YearId = r.Get<int?>("rokId"),
            DocumentId = r.Get<int?>("dokument"),
            DocumentNumber = r.Get<string>("numerDok"),
            DocumentDate = r.Get<DateTime?>("dataDok"),
            OperationDate = r.Get<DateTime?>("dataOper"),
            DeclarationId = r.Get<int?>("deklaracja"),
            DeclarationField = r.Get<int?>("poleDeklaracji"),
            SettlementId = r.Get<int?>("rozrachunek"),
            IdForSettlement = r.Get<int?>("idRozrachunku"),
            CategoryId = r.Get<EDPCategory?>("kategoria"),
            StatusId = r.Get<EDPStatus>("status"),
            PeriodDate = r.Get<DateTime?>("dataokr"),
            CreationDate = r.Get<DateTime>("dataUtw"),
            Description = r.Get<string>("opis"),
            Amount = r.Get<double>("kwota"),
            AutomaticallyCalculatedAmount = r.Get<double?>("kwotaAuto"),
            Account = r.Get<string>("konto"),
            ContractorId = r.Get<int?>("kontrahent"),
            ContractorName = r.Get<string>("nazwaKh"),
            ContractorNIP = r.Get<string>("nipKh"),
            UserId = r.Get<int>("uzytkownik"),
        };
    }
}
