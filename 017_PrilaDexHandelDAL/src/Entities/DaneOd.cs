using Symfonia.Business.Cloud.Interfaces.DTO;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Dal.Entities
{
    /// <summary>
    /// daneOd (DaneOd) Kategoria opisuje dane wystawcy dokumentu i jest pobierana z danych synchronizacji. Część pól jest generowana (uzupełniana) w momencie zapisu dokumentu.
    /// </summary>
    public class DaneOd
    {
        /// <summary>
        /// DaneOd has the same element layout as DaneKh but is a separate class, so a change to one
        /// is not reflected in the other.
        /// </summary>
        [XmlElement("KhKod")]
        public string KhKod { get; set; }

        [XmlElement("KhNazwa")]
        public string KhNazwa { get; set; }

        [XmlElement("KhUlica")]
        public string KhUlica { get; set; }

        [XmlElement("KhDomu")]
        public string KhDomu { get; set; }

        [XmlElement("KhLokal")]
        public string KhLokal { get; set; }

        [XmlElement("KhMiasto")]
        public string KhMiasto { get; set; }

        [XmlElement("KhPoczta")]
        public string KhPoczta { get; set; }

        [XmlElement("KhKodPocz")]
        public string KhKodPocz { get; set; } 

        /// <summary>
        /// The element is KhNIP, as in DaneKh. All the address fields are strings and are omitted
        /// when null.
        /// </summary>
        [XmlElement("KhNIP")]
        public string KhNip { get; set; }
        /// <summary>
        /// daneOd/nazwaAdresu NazwaAdresu
        /// Nazwa adresu kontrahenta - może określić adres korespondencyjny
        /// </summary>
        [XmlElement("nazwaAdresu")]
        public string NazwaAdresu { get; set; }


        /// <summary>
        /// daneOd/kraj Kraj
        /// Wskazanie kraju
        /// </summary>
        [XmlElement("kraj")]
        public Kraj Kraj { get; set; }
    }
}
