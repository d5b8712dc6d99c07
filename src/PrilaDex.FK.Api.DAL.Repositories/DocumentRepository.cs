/*
 * Reads and creates the headers of FK.dokumenty, computes the next free registration number and
 * formats evidence numbers. Reads select "id, " plus the shared column list and map through Read.
 * The insert lists the same columns, so the two stay aligned. GetMaxRegistrationNumber passes as
 * @p3 whether the type is numbered per period. When it is false the period filter is skipped and
 * the whole year counts. A negative maximum or no rows at all gives 0.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The accounting documents' headers (FK.dokumenty). A document's evidence number is its type's shortcut and its
    /// registration number within the period: "FVS 12/03".
    /// </summary>
    public class DocumentRepository : IDocumentRepository
    {
        /// <summary>The registration number kind that numbers the documents of a type within each period.</summary>
        private const int NumberedInPeriod = 1;

        private const string Columns = "rokId, guid, zrodlo, skrot, wzorzec, nazwa, numer, okres, dataokr, dataDok, dataOper, dataPlat, termin, flaga, bledy, automat, statusRep," +
            " kontrahent, daneKh, nip, ksefStatus, ksefNumer, ksefData, ksefKorekta";

        /// <summary>
        /// Year and id together identify a header; null when no row matches.
        /// </summary>
        public DocumentDTO ReadDocumentByIdAndYearId(short yearId, int documentId) =>
            FkSql.Query("SELECT id, " + Columns + " FROM FK.dokumenty WHERE rokId = @p0 AND id = @p1", Read, yearId, documentId).FirstOrDefault();

        public int CreateDocument(DocumentDTO d) => Convert.ToInt32(FkSql.Scalar(
            "INSERT INTO FK.dokumenty (" + Columns + ") VALUES (" + string.Join(", ", Enumerable.Range(0, 24).Select(i => "@p" + i)) + "); SELECT SCOPE_IDENTITY()",
            d.YearId, d.UniqueDocumentId, d.Source, d.Shortcut, (int)d.Pattern, d.Name, d.Number, d.Period, d.PeriodDate, d.DocumentDate, d.OperationDate, d.PayDate, d.PaymentTerm,
            d.Flag, d.Errors, d.Automatical, d.DocumentRepositoryStatus, d.ContractorId, d.ContractorDataId, d.Nip, d.KsefStatus, d.KsefNumber, d.KsefDate, d.KsefCorrectionNumber));

        /// <summary>The highest registration number of the type in the year, or in the period for the kind numbered per period; 0 when none.</summary>
        public int GetMaxRegistrationNumber(short yearId, string shortcut, short period, int registrationNumberKind) => Convert.ToInt32(FkSql.Scalar(
            "SELECT ISNULL(CASE WHEN MAX(numer) < 0 THEN 0 ELSE MAX(numer) END, 0) FROM FK.dokumenty WHERE rokId = @p0 AND skrot = @p1 AND (@p3 = 0 OR okres = @p2)",
            yearId, shortcut, period, registrationNumberKind == NumberedInPeriod));

        /// <summary>
        /// The type shortcut "FVS", number 12 and period 3 give "FVS 12/03"; the invariant culture
        /// keeps the digits the same everywhere. A null period formats as empty, giving "FVS 12/".
        /// The result is null when the document is not found.
        /// </summary>
        public string ReadFullEvidenceNumber(short yearId, int documentId) =>
            FkSql.Query("SELECT skrot, numer, okres FROM FK.dokumenty WHERE rokId = @p0 AND id = @p1",
                r => string.Format(CultureInfo.InvariantCulture, "{0} {1}/{2:00}", r.Get<string>("skrot"), r.Get<int>("numer"), r.Get<short?>("okres")), yearId, documentId).FirstOrDefault();

        /// <summary>
        /// Maps one header row. Pattern and the other enum columns are read straight into their
        /// types. Period, the dates, the payment term and the contractor links are nullable.
        /// </summary>
        private static DocumentDTO Read(IDataRecord r) => new DocumentDTO
        {
            Id = r.Get<int>("id"),
            YearId = r.Get<short>("rokId"),
            UniqueDocumentId = r.Get<Guid>("guid"),
            Source = r.Get<byte>("zrodlo"),
            Shortcut = r.Get<string>("skrot"),
            Pattern = r.Get<DocumentPattern>("wzorzec"),
            Name = r.Get<string>("nazwa"),
            Number = r.Get<int>("numer"),
            Period = r.Get<short?>("okres"),
            PeriodDate = r.Get<DateTime?>("dataokr"),
            DocumentDate = r.Get<DateTime?>("dataDok"),
            OperationDate = r.Get<DateTime?>("dataOper"),
            PayDate = r.Get<DateTime?>("dataPlat"),
            PaymentTerm = r.Get<int?>("termin"),
            Flag = r.Get<int>("flaga"),
            Errors = r.Get<int>("bledy"),
            Automatical = r.Get<int>("automat"),
            DocumentRepositoryStatus = r.Get<int>("statusRep"),
            ContractorId = r.Get<int?>("kontrahent"),
            ContractorDataId = r.Get<int?>("daneKh"),
            Nip = r.Get<string>("nip"),
            KsefStatus = r.Get<int>("ksefStatus"),
            KsefNumber = r.Get<string>("ksefNumer"),
            KsefDate = r.Get<DateTime?>("ksefData"),
            KsefCorrectionNumber = r.Get<string>("ksefKorekta"),
        };
    }
}
