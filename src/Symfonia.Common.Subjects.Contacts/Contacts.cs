/*
 * Holds the contact data of a subject. CContact keeps its addresses and tele/IT contacts in
 * dictionaries keyed by name; the main address is the entry under MainAddressName and the main
 * tele/IT contact the entry under the empty string. The constructor puts both entries in, which
 * the Main properties rely on. FContacts.NewContact hands out such a seeded contact together with
 * a result.
 */
using System.Collections.Generic;

namespace Symfonia.Common.Subjects.Contacts
{
    /// <summary>A postal address.</summary>
    public interface IPostOfficeAddress
    {
        /// <summary>The name the subject's addresses are told apart by ("adres domyślny", "adres korespondencyjny" ...).</summary>
        string AddressName { get; set; }
        string Street { get; set; }
        string HouseNo { get; set; }
        string ApartmentNo { get; set; }
        string PostCode { get; set; }
        string Place { get; set; }
        string PostOffice { get; set; }
        string PostOfficeBox { get; set; }
        string Province { get; set; }
        string District { get; set; }
        string Commune { get; set; }
        string Country { get; set; }
    }

    public class CPostOfficeAddress : IPostOfficeAddress
    {
        public string AddressName { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string PostCode { get; set; }
        public string Place { get; set; }
        public string PostOffice { get; set; }
        public string PostOfficeBox { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
        public string Commune { get; set; }
        public string Country { get; set; }
    }

    /// <summary>Telephone, fax, e-mail and web contact.</summary>
    public interface ITeleITContact
    {
        string Name { get; set; }
        string Description { get; set; }
        string Telephone1 { get; set; }
        string Telephone2 { get; set; }
        string Fax { get; set; }
        string Fax2 { get; set; }
        string Email1 { get; set; }
        string WWW { get; set; }
    }

    public class CTeleITContact : ITeleITContact
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Telephone1 { get; set; }
        public string Telephone2 { get; set; }
        public string Fax { get; set; }
        public string Fax2 { get; set; }
        public string Email1 { get; set; }
        public string WWW { get; set; }
    }

    /// <summary>The contact data of a subject: its named addresses and tele/IT contacts, and the main ones.</summary>
    public interface IContact
    {
        IPostOfficeAddress MainPostOfficeAddress { get; set; }
        ITeleITContact MainTeleITContact { get; set; }
        Dictionary<string, IPostOfficeAddress> PostOfficeAddresses { get; }
        Dictionary<string, ITeleITContact> TeleITContacts { get; }

        /// <summary>Adds the address under its name; false when one of that name is there.</summary>
        bool AddPostOfficeAddress(IPostOfficeAddress address);
    }

    public class CContact : IContact
    {
        /// <summary>
        /// The key of the main address; the constructor and the MainPostOfficeAddress setter both
        /// use it.
        /// </summary>
        public const string MainAddressName = "adres domyślny";

        public CContact()
        {
            // Without these two entries the Main getters would throw KeyNotFoundException from the
            // dictionary indexer.
            PostOfficeAddresses[MainAddressName] = new CPostOfficeAddress { AddressName = MainAddressName };
            TeleITContacts[string.Empty] = new CTeleITContact();
        }

        public IPostOfficeAddress MainPostOfficeAddress
        {
            get => PostOfficeAddresses[MainAddressName];
            // The given address is renamed to the main name, overwriting its own AddressName,
            // before it replaces the entry; a null value throws when its AddressName is set.
            set { value.AddressName = MainAddressName; PostOfficeAddresses[MainAddressName] = value; }
        }

        public ITeleITContact MainTeleITContact
        {
            // The main tele/IT contact is the one stored under the empty string key.
            get => TeleITContacts[string.Empty];
            set => TeleITContacts[string.Empty] = value;
        }

        public Dictionary<string, IPostOfficeAddress> PostOfficeAddresses { get; } = new Dictionary<string, IPostOfficeAddress>();
        public Dictionary<string, ITeleITContact> TeleITContacts { get; } = new Dictionary<string, ITeleITContact>();

        public bool AddPostOfficeAddress(IPostOfficeAddress address)
        {
            // A null AddressName is stored under the empty string.
            string name = address?.AddressName ?? string.Empty;
            // Example: an address named "adres domyślny" gives false on a new CContact, because
            // the constructor already put the main address under that name.
            if (address == null || PostOfficeAddresses.ContainsKey(name)) return false;
            PostOfficeAddresses[name] = address;
            return true;
        }
    }
}

namespace Symfonia.Common.Subjects.Contacts
{
    public static class FContacts
    {
        /// <summary>
        /// Always succeeds: the result carries no error.
        /// </summary>
        public static Symfonia.Common.Defs.IResult NewContact(out IContact contact)
        {
            contact = new CContact();
            return new Symfonia.Common.Defs.CResult("FContacts.NewContact");
        }
    }
}
