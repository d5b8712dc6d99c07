using System.Xml.Serialization;

namespace Symfonia.Business.Cloud.Interfaces.DTO
{
    /// <summary>A country of a cloud document (XML element "kraj").</summary>
    public class Kraj
    {
        [XmlElement("symbol")]
        public string Symbol { get; set; }
    }

    /// <summary>The kind of an item of a cloud document (XML element "rodzaj"); the program reads none of its fields.</summary>
    public class Rodzaj
    {
    }

    /// <summary>The catalogue of an item of a cloud document (XML element "katalog"); the program reads none of its fields.</summary>
    public class Katalog
    {
    }

    /// <summary>A contractor of a cloud document (XML element "Kontrahent"); agents' documents extend it with their fields.</summary>
    public class Kontrahent
    {
    }

    /// <summary>The address of a contractor in a cloud document preview.</summary>
    public class Address
    {
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string PostalCode { get; set; }
        public string Place { get; set; }
        public string Country { get; set; }
    }

    /// <summary>A contractor (seller or receiver) in a cloud document preview.</summary>
    public class ContractorData
    {
        public string Name { get; set; }
        public string Nip { get; set; }
        public Address Address { get; set; } = new Address();
    }
}
