/*
 * Reads and copies the VAT register entries of one document, along with their service and
 * exchange-rate rows, lists the register definitions that are not blocked, and counts documents by
 * month and register type. Copies are made with INSERT ... SELECT from the row whose id is given.
 * The LEFT JOIN from the one-row derived table makes the insert happen even when no such row
 * exists; the NOT NULL values then fall back to 0 and the rest to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The documents' VAT register entries (FK.rejestry), their service and exchange-rate data (FK.rejestryKursy),
    /// the register definitions (FK.defRej) and the number of documents in the sales and purchase registers. An entry
    /// written from one read keeps what it does not carry (amounts, rates, OSS data) from the entry of its Id.
    /// </summary>
    public class VatRegisterRepository : IVatRegisterRepository, IVatRegisterServiceAndExchangeRateRepository, IVatRegisterDefinitionRepository, IDocumentGroupByRegisterTypeCountRepository
    {
        /// <summary>
        /// Entries are matched by year and document id and returned in id order, which is also the
        /// order they were inserted in.
        /// </summary>
        public IList<VatRegisterDTO> ReadVatRegisters(DocumentDTO document) => FkSql.Query(
            "SELECT id, rokId, dokument, kontrahent, daneKh, nadrzedny FROM FK.rejestry WHERE rokId = @p0 AND dokument = @p1 ORDER BY id",
            r => new VatRegisterDTO
            {
                Id = r.Get<int>("id"),
                DocumentYearId = r.Get<short>("rokId"),
                DocumentId = r.Get<int>("dokument"),
                ContractorId = r.Get<int?>("kontrahent"),
                ContractorDataId = r.Get<int?>("daneKh"),
                VatRegisterBreakdownParentId = r.Get<int?>("nadrzedny"),
            }, document.YearId, document.Id);

        public int CreateVatRegister(VatRegisterDTO v) => Convert.ToInt32(FkSql.Scalar(
            "INSERT INTO FK.rejestry (rokId, dokument, kontrahent, daneKh, nadrzedny, defRej, netto, vat, waluta, stawka, rodzajStawki, rodzajDostawy, oss, krajDostawy, krajWysylki," +
            " idVAT, idNIP, korektaRok, korektaKwartal)" +
            " SELECT @p1, @p2, @p3, @p4, @p5, ISNULL(r.defRej, 0), ISNULL(r.netto, 0), ISNULL(r.vat, 0), r.waluta, r.stawka, r.rodzajStawki, r.rodzajDostawy, ISNULL(r.oss, 0), r.krajDostawy, r.krajWysylki," +
            " r.idVAT, r.idNIP, r.korektaRok, r.korektaKwartal FROM (SELECT 1 AS jeden) n LEFT JOIN FK.rejestry r ON r.id = @p0; SELECT SCOPE_IDENTITY()",
            v.Id, v.DocumentYearId, v.DocumentId, v.ContractorId, v.ContractorDataId, v.VatRegisterBreakdownParentId));

        /// <summary>
        /// Only the keys are read. A later copy takes the service, rate, table and date from the
        /// stored row of that id.
        /// </summary>
        public IList<VatRegisterServiceAndExchangeRateDTO> ReadVatRegisterServicesAndExchangeRates(DocumentDTO document) => FkSql.Query(
            "SELECT id, rokId, dokument FROM FK.rejestryKursy WHERE rokId = @p0 AND dokument = @p1 ORDER BY id",
            r => new VatRegisterServiceAndExchangeRateDTO { Id = r.Get<int>("id"), YearId = r.Get<short>("rokId"), DocumentId = r.Get<int>("dokument") },
            document.YearId, document.Id);

        /// <summary>
        /// This works like CreateVatRegister, but returns no new id.
        /// </summary>
        public void CreateVatRegisterServiceAndExchangeRate(VatRegisterServiceAndExchangeRateDTO v) => FkSql.Execute(
            "INSERT INTO FK.rejestryKursy (rokId, dokument, usluga, kurs, tabela, dataKursu)" +
            " SELECT @p1, @p2, k.usluga, k.kurs, k.tabela, k.dataKursu FROM (SELECT 1 AS jeden) n LEFT JOIN FK.rejestryKursy k ON k.id = @p0",
            v.Id, v.YearId, v.DocumentId);

        /// <summary>
        /// Only definitions with blokada = 0 are listed, in id order.
        /// </summary>
        public IEnumerable<VatRegisterDefinitionDTO> ReadAllNonBlokcingVatRegisterDefinitions() => FkSql.Query(
            "SELECT id, nazwa FROM FK.defRej WHERE blokada = 0 ORDER BY id", r => new VatRegisterDefinitionDTO { Id = r.Get<int>("id"), Name = r.Get<string>("nazwa") });

        /// <summary>Documents with entries in a sales or purchase register, by month of their period date between the two dates.</summary>
        public List<DocumentGroupByRegisterTypeCountDTO> ReadDocumentsTypesCount(DateTime from, DateTime to) => FkSql.Query(
            "SELECT DATEFROMPARTS(YEAR(d.dataokr), MONTH(d.dataokr), 1) AS miesiac, dr.typ, COUNT(DISTINCT d.id) AS ile FROM FK.dokumenty d" +
            " JOIN FK.rejestry r ON r.rokId = d.rokId AND r.dokument = d.id JOIN FK.defRej dr ON dr.id = r.defRej" +
            " WHERE d.zrodlo <> @p2 AND d.dataokr BETWEEN @p0 AND @p1 GROUP BY DATEFROMPARTS(YEAR(d.dataokr), MONTH(d.dataokr), 1), dr.typ",
            r => new DocumentGroupByRegisterTypeCountDTO { ReportingPeriod = r.Get<DateTime>("miesiac"), RegisterType = r.Get<RegisterType>("typ"), Count = r.Get<int>("ile") },
            from.Date, to.Date, (byte)DocumentSource.Definitions);
    }
}
