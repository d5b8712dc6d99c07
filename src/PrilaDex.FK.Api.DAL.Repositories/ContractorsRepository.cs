using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Repositories.Contractors;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The FK contractors' register (FK.kontrahenci, by position), the one-time (incidental) contractors of each year
    /// (FK.kontrahenciInc, ids from 1000000 on) and the contractor data kept with documents (FK.daneKh, under the base
    /// code of the year they were copied for).
    /// </summary>
    public class ContractorsRepository : IContractorRepository, IOneTimeContractorRepository, IDocumentContractorDataRepository
    {
        public ContractorDTO ReadContractorByPosition(int position) => FkSql.Query("SELECT id, pozycja, skrot, nazwa, nip FROM FK.kontrahenci WHERE pozycja = @p0",
            r => new ContractorDTO { Id = r.Value<int>("id"), Position = r.Value<int>("pozycja"), Shortcut = r.Value<string>("skrot"), Name = r.Value<string>("nazwa"), Nip = r.Value<string>("nip") },
            position).FirstOrDefault();

        public OneTimeContractorDTO ReadOneTimeContractor(string nip, short yearId) => FkSql.Query(
            "SELECT TOP 1 id, nazwa, nip, miejscowosc, ulica, dom, lokal, kod FROM FK.kontrahenciInc WHERE nip = @p0 AND rokId = @p1 ORDER BY id",
            r => new OneTimeContractorDTO
            {
                Id = r.Value<int>("id"),
                Name = r.Value<string>("nazwa"),
                Nip = r.Value<string>("nip"),
                Place = r.Value<string>("miejscowosc"),
                Street = r.Value<string>("ulica"),
                HouseNo = r.Value<string>("dom"),
                ApartmentNo = r.Value<string>("lokal"),
                ZipCode = r.Value<string>("kod"),
            }, nip, yearId).FirstOrDefault();

        public bool OneTimeContractorForPeriodExists(string nip, short yearId) => ReadOneTimeContractor(nip, yearId) != null;

        public IEnumerable<DocumentContractorDataDTO> ReadContractorDataFromMultipleYears(string nip) => FkSql.Query(
            "SELECT id, kontrahent, kodBazy, nazwa, nip, kraj, miejscowosc, ulica, dom, lokal, kod FROM FK.daneKh WHERE nip = @p0 ORDER BY id", Read, nip);

        public int CreateContractorData(DocumentContractorDataDTO d) => System.Convert.ToInt32(FkSql.Scalar(
            "INSERT INTO FK.daneKh (kontrahent, kodBazy, nazwa, nip, kraj, miejscowosc, ulica, dom, lokal, kod) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9); SELECT SCOPE_IDENTITY()",
            d.ContractorId, d.BaseCode, d.Name, d.Nip, d.CoutryCode, d.Place, d.Street, d.HouseNo, d.ApartamenNo, d.PostCode));

        private static DocumentContractorDataDTO Read(IDataRecord r) => new DocumentContractorDataDTO
        {
            Id = r.Value<int>("id"),
            ContractorId = r.Value<int?>("kontrahent"),
            BaseCode = r.Value<short>("kodBazy"),
            Name = r.Value<string>("nazwa"),
            Nip = r.Value<string>("nip"),
            CoutryCode = r.Value<string>("kraj"),
            Place = r.Value<string>("miejscowosc"),
            Street = r.Value<string>("ulica"),
            HouseNo = r.Value<string>("dom"),
            ApartamenNo = r.Value<string>("lokal"),
            PostCode = r.Value<string>("kod"),
        };
    }
}
