/*
 * Implements three repository interfaces on one class: register contractors, one-time contractors
 * and the contractor data kept with documents. Each method runs a single parameterized statement
 * through FkSql. Lookups return null when nothing matches. The two contractor-data methods share
 * the Read mapper. The insert returns the identity the database assigns.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Repositories.Contractors;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The FK contractors' register (FK.kontrahenci, by position), the one-time (incidental) contractors of each year
    /// (FK.kontrahenciInc, ids from 1000000 on) and the contractor data kept with documents (FK.daneKh, under the base
    /// code of the year they were copied for).
    /// </summary>
    public class ContractorsRepository : IContractorRepository, IOneTimeContractorRepository, IDocumentContractorDataRepository
    {
        /// <summary>
        /// Looks a register contractor up by its position, not its id; null when no contractor has
        /// that position.
        /// </summary>
        public ContractorDTO ReadContractorByPosition(int position) => FkSql.Query("SELECT id, pozycja, skrot, nazwa, nip FROM FK.kontrahenci WHERE pozycja = @p0",
            r => new ContractorDTO { Id = r.Get<int>("id"), Position = r.Get<int>("pozycja"), Shortcut = r.Get<string>("skrot"), Name = r.Get<string>("nazwa"), Nip = r.Get<string>("nip") },
            position).FirstOrDefault();

        /// <summary>
        /// Several one-time contractors may share a NIP within a year. TOP 1 with ORDER BY id picks
        /// the lowest id, so the same one is found every time; null when none.
        /// </summary>
        public OneTimeContractorDTO ReadOneTimeContractor(string nip, short yearId) => FkSql.Query(
            "SELECT TOP 1 id, nazwa, nip, miejscowosc, ulica, dom, lokal, kod FROM FK.kontrahenciInc WHERE nip = @p0 AND rokId = @p1 ORDER BY id",
            r => new OneTimeContractorDTO
            {
                Id = r.Get<int>("id"),
                Name = r.Get<string>("nazwa"),
                Nip = r.Get<string>("nip"),
                Place = r.Get<string>("miejscowosc"),
                Street = r.Get<string>("ulica"),
                HouseNo = r.Get<string>("dom"),
                ApartmentNo = r.Get<string>("lokal"),
                ZipCode = r.Get<string>("kod"),
            }, nip, yearId).FirstOrDefault();

        /// <summary>
        /// Runs the full read and tests for null, so it costs the same query as reading the
        /// contractor.
        /// </summary>
        public bool OneTimeContractorForPeriodExists(string nip, short yearId) => ReadOneTimeContractor(nip, yearId) != null;

        /// <summary>
        /// No year filter: rows copied for every year's base come back, in ascending id. Each row's
        /// kodBazy tells which base it was copied for.
        /// </summary>
        public IEnumerable<DocumentContractorDataDTO> ReadContractorDataFromMultipleYears(string nip) => FkSql.Query(
            "SELECT id, kontrahent, kodBazy, nazwa, nip, kraj, miejscowosc, ulica, dom, lokal, kod FROM FK.daneKh WHERE nip = @p0 ORDER BY id", Read, nip);

        public int CreateContractorData(DocumentContractorDataDTO d) => System.Convert.ToInt32(FkSql.Scalar(
            "INSERT INTO FK.daneKh (kontrahent, kodBazy, nazwa, nip, kraj, miejscowosc, ulica, dom, lokal, kod) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9); SELECT SCOPE_IDENTITY()",
            d.ContractorId, d.BaseCode, d.Name, d.Nip, d.CoutryCode, d.Place, d.Street, d.HouseNo, d.ApartamenNo, d.PostCode));

        /// <summary>
        /// The kontrahent column is nullable, so data not tied to a register contractor reads with
        /// a null ContractorId.
        /// </summary>
        private static DocumentContractorDataDTO Read(IDataRecord r) => new DocumentContractorDataDTO
        {
            Id = r.Get<int>("id"),
            ContractorId = r.Get<int?>("kontrahent"),
            BaseCode = r.Get<short>("kodBazy"),
            Name = r.Get<string>("nazwa"),
            Nip = r.Get<string>("nip"),
            CoutryCode = r.Get<string>("kraj"),
            Place = r.Get<string>("miejscowosc"),
            Street = r.Get<string>("ulica"),
            HouseNo = r.Get<string>("dom"),
            ApartamenNo = r.Get<string>("lokal"),
            PostCode = r.Get<string>("kod"),
        };
    }
}
