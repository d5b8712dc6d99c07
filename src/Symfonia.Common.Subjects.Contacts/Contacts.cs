namespace Symfonia.Common.Subjects.Contacts
{
    /// <summary>A postal address.</summary>
    public interface IPostOfficeAddress
    {
        string Street { get; set; }
        string HouseNo { get; set; }
        string ApartmentNo { get; set; }
        string PostCode { get; set; }
        string Place { get; set; }
        string PostOffice { get; set; }
        string PostOfficeBox { get; set; }
        string Province { get; set; }
        string District { get; set; }
        string Country { get; set; }
    }

    public class CPostOfficeAddress : IPostOfficeAddress
    {
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string PostCode { get; set; }
        public string Place { get; set; }
        public string PostOffice { get; set; }
        public string PostOfficeBox { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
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

    /// <summary>The contact data of a subject: its main address and main tele/IT contact.</summary>
    public interface IContact
    {
        IPostOfficeAddress MainPostOfficeAddress { get; set; }
        ITeleITContact MainTeleITContact { get; set; }
    }

    public class CContact : IContact
    {
        public IPostOfficeAddress MainPostOfficeAddress { get; set; } = new CPostOfficeAddress();
        public ITeleITContact MainTeleITContact { get; set; } = new CTeleITContact();
    }
}
