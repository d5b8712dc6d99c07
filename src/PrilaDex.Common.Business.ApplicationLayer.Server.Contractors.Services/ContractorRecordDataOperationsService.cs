/*
 * Moves one contractor and its separate note between the engine's form data and the company
 * database's contractor object. ReadRecord loads the contractor by its integer id, copies its
 * fields, main person, kind, catalogue and marker elements, two postal addresses and phone
 * contacts into a metadata DTO, and returns that DTO's XML. StoreRecord reads the form's XML into
 * the same DTO shape, loads or creates the contractor, copies the values back, corrects and saves
 * it, then saves the note under the resulting id. Element, ToForm and FromForm convert element ids
 * and addresses in each direction.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using PrilaDex.Common.Business.Interfaces.Contractors.Repositiories;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.DataOperations;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Subjects.Contacts;
using Symfonia.Common.Subjects.Contractors;
using Symfonia.Common.Subjects.Persons;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Services
{
    /// <summary>
    /// The engine's record operations of the contractor's form: the common contractor of the company database
    /// (FContractors: SSCommon.STContractors with its addresses, telephones, main person, kind, catalogue and marker)
    /// and its note (the contractors' notes).
    /// Read gives it as the form's data; Create, Update and UpdateWithoutValidation keep the form's data in it.
    /// </summary>
    public class ContractorRecordDataOperationsService : RecordDataOperationsService
    {
        /// <summary>
        /// The root path of the data these records sit under; each read of the property builds a
        /// new array.
        /// </summary>
        public static IList<string> DataXPaths => new[] { "/Contractor" };

        /// <summary>
        /// The key under which the correspondence address sits among the contact's named postal
        /// addresses; both reading and writing use it.
        /// </summary>
        private const string CorrespondenceAddressName = "adres korespondencyjny";

        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IContractorsNotesRepository notes;

        public ContractorRecordDataOperationsService(Lazy<IMainDataOperationsService> engine, IMetadataDTOFactory metadataDTOFactory, IContractorsNotesRepository notes)
            : base(engine, CRUDOperations.Create, CRUDOperations.Update, Operations.UpdateWithoutValidation)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.notes = notes;
        }

        protected override XDocument ReadRecord(string dataName, int id)
        {
            CResult.Verify(FContractors.GetContractor(new CIdentifier(id), out IContractor c));
            // When the lookup finds no contractor, the caller gets null instead of a document.
            if (c == null)
                return null;
            var dto = metadataDTOFactory.Create<Contractor>(dataName, true);
            dto.Id.Value = c.Id.IntId;
            dto.Guid.Value = c.Id.GuidId;
            dto.Shortcut.Value = c.Shortcut;
            dto.Name.Value = c.Name;
            dto.Nip.Value = c.NIP;
            dto.NipUE.Value = c.NIP_UE;
            dto.Regon.Value = c.REGON;
            dto.Pesel.Value = c.PESEL;
            dto.Vies.Value = c.VIES;
            dto.VatPayerActive.Value = c.VATPayerActive;
            dto.LinkedUnit.Value = c.LinkedUnit;
            dto.PriceNegotiation.Value = c.Negotiation;
            dto.IsLimitActive.Value = c.Limit;
            // The limit is decimal on the contractor and double in the form, so it is converted
            // here and converted back in StoreRecord.
            dto.LimitValue.Value = (double)c.LimitAmount;
            dto.IsActive = c.Active;
            dto.FirstName.Value = c.MainPerson?.Firstname;
            dto.SurName.Value = c.MainPerson?.Surname;
            // A missing kind, catalogue or marker becomes 0, which Element in StoreRecord turns
            // back into null, so an empty choice survives a read and save.
            dto.ContractorKindId.Value = c.RodzajKh?.ElementId ?? 0;
            dto.CatalogId.Value = c.KatalogKh?.ElementId ?? 0;
            dto.MarkerId.Value = c.ZnacznikKh?.ElementId ?? 0;
            // The note is kept apart from the contractor object and is read by the same integer
            // id.
            dto.Note.Value = notes.GetElementNote(id);
            if (c.Contact != null)
            {
                ToForm(c.Contact.MainPostOfficeAddress, dto.MainAddress);
                // The correspondence address is optional; when none is stored under its name, the
                // form's correspondence fields stay unfilled.
                if (c.Contact.PostOfficeAddresses.TryGetValue(CorrespondenceAddressName, out var correspondence))
                    ToForm(correspondence, dto.CorespondenceAddress);
                // With no main tele/IT contact, the phone, fax, e-mail and website fields are all
                // null.
                var tele = c.Contact.MainTeleITContact;
                dto.ContactPerson.Telephone1.Value = tele?.Telephone1;
                dto.ContactPerson.Telephone2.Value = tele?.Telephone2;
                dto.ContactPerson.Fax.Value = tele?.Fax;
                dto.ContactPerson.Email.Value = tele?.Email1;
                dto.ContactPerson.Website.Value = tele?.WWW;
            }
            return XDocument.Parse(dto.Xml);
        }

        protected override int StoreRecord(string dataName, XDocument data)
        {
            // The incoming XML is read into the same Contractor DTO shape that ReadRecord fills.
            var dto = metadataDTOFactory.CreateFromData<Contractor>(data);
            IContractor c;
            // A positive id means an existing contractor, and one that is not found stops the save
            // with KeyNotFoundException; 0 or below creates a new contractor.
            if (dto.Id.Value > 0)
            {
                CResult.Verify(FContractors.GetContractor(new CIdentifier(dto.Id.Value), out c));
                if (c == null)
                    throw new KeyNotFoundException($"Nie ma kontrahenta o identyfikatorze {dto.Id.Value}.");
            }
            else
                CResult.Verify(FContractors.NewContractor(out c));
            c.Shortcut = dto.Shortcut.Value;
            c.Name = dto.Name.Value;
            c.NIP = dto.Nip.Value;
            c.NIP_UE = dto.NipUE.Value;
            c.REGON = dto.Regon.Value;
            c.PESEL = dto.Pesel.Value;
            c.VIES = dto.Vies.Value;
            c.VATPayerActive = dto.VatPayerActive.Value;
            c.LinkedUnit = dto.LinkedUnit.Value;
            c.Negotiation = dto.PriceNegotiation.Value;
            c.Limit = dto.IsLimitActive.Value;
            c.LimitAmount = (decimal)dto.LimitValue.Value;
            // An empty status counts as active, so a form that never sets a status saves an active
            // contractor; otherwise IsActive decides.
            c.Active = string.IsNullOrEmpty(dto.Status.Value) || dto.IsActive;
            // The main person is touched only when a first name or surname is given; with both
            // empty, an existing person keeps its names and none is created.
            if (!string.IsNullOrEmpty(dto.FirstName.Value) || !string.IsNullOrEmpty(dto.SurName.Value))
            {
                if (c.MainPerson == null)
                {
                    CResult.Verify(FPersons.NewPerson(out IPerson person));
                    c.MainPerson = person;
                }
                c.MainPerson.Firstname = dto.FirstName.Value;
                c.MainPerson.Surname = dto.SurName.Value;
            }
            // Ids of 0 or below clear the reference; other ids are looked up as elements.
            c.RodzajKh = Element(dto.ContractorKindId.Value);
            c.KatalogKh = Element(dto.CatalogId.Value);
            c.ZnacznikKh = Element(dto.MarkerId.Value);
            // A contractor without a contact gets an empty one before its addresses and phones are
            // written.
            c.Contact = c.Contact ?? new CContact();
            // The main address is always replaced from the form, even when all of its fields are
            // empty.
            c.Contact.MainPostOfficeAddress = FromForm(dto.MainAddress, CContact.MainAddressName);
            // The correspondence address is written only when a street or place is filled;
            // otherwise any stored one stays as it was and is not removed.
            if (!string.IsNullOrEmpty(dto.CorespondenceAddress.Street.Value) || !string.IsNullOrEmpty(dto.CorespondenceAddress.Place.Value))
                c.Contact.PostOfficeAddresses[CorrespondenceAddressName] = FromForm(dto.CorespondenceAddress, CorrespondenceAddressName);
            // A missing tele/IT contact is created and attached, then overwritten field by field.
            var tele = c.Contact.MainTeleITContact ?? (c.Contact.MainTeleITContact = new CTeleITContact());
            tele.Telephone1 = dto.ContactPerson.Telephone1.Value;
            tele.Telephone2 = dto.ContactPerson.Telephone2.Value;
            tele.Fax = dto.ContactPerson.Fax.Value;
            tele.Email1 = dto.ContactPerson.Email.Value;
            tele.WWW = dto.ContactPerson.Website.Value;
            // CorrectContractor runs on the contractor before SaveContractor, and each call's
            // result goes through CResult.Verify.
            CResult.Verify(FContractors.CorrectContractor(c));
            CResult.Verify(FContractors.SaveContractor(c));
            // The note is saved after the contractor so a new contractor's id is known; that same
            // id is the method's result.
            notes.SaveElementNote(c.Id.IntId, dto.Note.Value);
            return c.Id.IntId;
        }

        /// <summary>
        /// Turns a form's element id into an element; 0 or a negative id gives null, which clears
        /// the reference.
        /// </summary>
        private static IElement Element(int id)
        {
            if (id <= 0)
                return null;
            CResult.Verify(FElements.GetElement(new CIdentifier(id), out IElement element));
            return element;
        }

        /// <summary>
        /// Copies a postal address into the form's fields; a null address leaves those fields
        /// untouched.
        /// </summary>
        private static void ToForm(IPostOfficeAddress a, Address form)
        {
            if (a == null)
                return;
            form.Street.Value = a.Street;
            form.HouseNo.Value = a.HouseNo;
            form.ApartmentNo.Value = a.ApartmentNo;
            form.PostalCode.Value = a.PostCode;
            form.Place.Value = a.Place;
            form.Post.Value = a.PostOffice;
            form.Province.Value = a.Province;
            form.Country.Value = a.Country;
        }

        /// <summary>
        /// Builds a new address object under the given name from the form's fields, so the stored
        /// address is replaced rather than edited.
        /// </summary>
        private static IPostOfficeAddress FromForm(Address form, string name) => new CPostOfficeAddress
        {
            AddressName = name,
            Street = form.Street.Value,
            HouseNo = form.HouseNo.Value,
            ApartmentNo = form.ApartmentNo.Value,
            PostCode = form.PostalCode.Value,
            Place = form.Place.Value,
            PostOffice = form.Post.Value,
            Province = form.Province.Value,
            Country = form.Country.Value
        };
    }
}
