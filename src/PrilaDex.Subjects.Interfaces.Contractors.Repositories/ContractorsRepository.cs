/*
 * Maps contractors of the common subjects layer into Contractor objects. Both id lookups go
 * through Read with addresses, and the list lookup drops ids that yield no contractor. The NIP
 * lookup first queries the table for matching ids and then reads only the lowest one. Read takes
 * names, tax numbers, flags and the limit from IContractor, trade ids from extended attributes,
 * and contact details and addresses from its contact data.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.Enum;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Subjects.Contacts;
using Symfonia.Common.Subjects.Contractors;

namespace PrilaDex.Subjects.Interfaces.Contractors.Repositories
{
    /// <summary>
    /// The contractors of the common subjects layer (SSCommon.STContractors through FContractors, as
    /// the trade contractor repository reads them), with their main person, contact, addresses and
    /// the trade settings their element's extended attributes hold (idFK, formaPlatnosci, rejestr,
    /// typCeny, rodzajCeny, the names the trade contractor map writes). It changes no contractor,
    /// so ContractorDataChanged is not raised.
    /// </summary>
    public class ContractorsRepository : IContractorsRepository
    {
        public event Action<ContractorChangedEventArgs> ContractorDataChanged;

        public Contractor GetContractor(int id) => Read(id, true);

        /// <summary>
        /// Ids without a contractor are skipped, so the list can be shorter than ids while keeping
        /// their order.
        /// </summary>
        public IList<Contractor> GetContractors(IList<int> ids) => ids.Select(id => Read(id, true)).Where(c => c != null).ToList();

        /// <summary>The first contractor (lowest id) whose NIP is the one given.</summary>
        public Contractor GetContractor(string nip, bool activeOnly, bool withAddresses = false)
        {
            List<int> ids;
            // A null NIP is sent as an empty string; when activeOnly is false the @activeOnly = 0
            // test passes every row, and when it is true only rows with Active = 1 match.
            using (var db = new BaseDbContext())
                ids = db.Database.SqlQuery<int>("SELECT Id FROM SSCommon.STContractors WHERE NIP = @nip AND (@activeOnly = 0 OR Active = 1) ORDER BY Id",
                    new SqlParameter("nip", nip ?? string.Empty), new SqlParameter("activeOnly", activeOnly)).ToList();
            // Only the first id is read; withAddresses defaults to false here, while the id
            // lookups always load addresses.
            return ids.Count == 0 ? null : Read(ids[0], withAddresses);
        }

        private static Contractor Read(int id, bool withAddresses)
        {
            // The lookup's result goes to CResult.Verify before c is used, and a null c gives a
            // null contractor.
            CResult.Verify(FContractors.GetContractor(new CIdentifier(id), out IContractor c));
            if (c == null)
                return null;

            // Without an element the attribute list is empty, so every attribute-based field comes
            // out null.
            var attributes = c.Element?.ExtendedAttributes ?? new IExAttribute[0];
            string Attribute(string name) => attributes.FirstOrDefault(a => a.Name == name)?.Value?.ToString();
            // Missing or non-numeric values give null: "12" becomes 12, and "abc" becomes null.
            int? Number(string name) => int.TryParse(Attribute(name), out int n) ? n : (int?)null;
            var tele = c.Contact?.MainTeleITContact;

            // ContractorKindId falls back to 0 when there is no kind; IDWew, Person, JST, VATGroup
            // and LimitCurrency are not set here.
            var contractor = new Contractor
            {
                Id = c.Id.IntId,
                Shortcut = c.Shortcut,
                Name = c.Name,
                FirstName = c.MainPerson?.Firstname,
                Surname = c.MainPerson?.Surname,
                NIP = c.NIP,
                NIP_UE = c.NIP_UE,
                PESEL = c.PESEL,
                VIES = c.VIES,
                PersonKind = c.NaturalPerson ? ContractorPersonKind.PhysicalPerson : ContractorPersonKind.Company,
                Status = c.Active ? ContractorStatus.Active : ContractorStatus.Inactive,
                ContractorKindId = c.RodzajKh?.Id.IntId ?? 0,
                IsLimitActive = c.Limit,
                LimitValue = (double)c.LimitAmount,
                IdFk = Attribute("idFK"),
                PaymentFormId = Number("formaPlatnosci"),
                PayRegistryId = Number("rejestr"),
                PriceTypeId = Number("typCeny"),
                SaleKindId = Number("rodzajCeny"),
                Contact = tele == null ? null : new ContractorContact { Email = tele.Email1, Telephone1 = tele.Telephone1, Telephone2 = tele.Telephone2, WWW = tele.WWW },
                DefaultAddress = ToAddress(c.Contact?.MainPostOfficeAddress)
            };
            // Addresses stays the empty list when it was not requested or when there is no
            // contact.
            if (withAddresses && c.Contact != null)
                contractor.Addresses.AddRange(c.Contact.PostOfficeAddresses.Values.Select(ToAddress));
            return contractor;
        }

        /// <summary>
        /// Id is not set, so every mapped address keeps 0.
        /// </summary>
        private static Address ToAddress(IPostOfficeAddress a) => a == null ? null : new Address
        {
            Name = a.AddressName,
            Country = a.Country,
            Place = a.Place,
            PostalCode = a.PostCode,
            PostOffice = a.PostOffice,
            Province = a.Province,
            Street = a.Street,
            HouseNo = a.HouseNo,
            ApartmentNo = a.ApartmentNo
        };
    }
}
