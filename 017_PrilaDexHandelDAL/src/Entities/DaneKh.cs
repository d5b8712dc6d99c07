using System.Xml.Serialization;
using Symfonia.Business.Cloud.Interfaces.DTO;

namespace PrilaDex.Handel.Dal.Entities
{
    /// <summary>
    /// daneKH Kategoria opisuje dane kontrahenta i jest wypełniana na podstawie danych pobranych z głównej karty kontrahenta.
    /// </summary>
    public class DaneKh
    {
        /// <summary>
        /// These names use a Kh prefix in PascalCase, while nazwaAdresu and kraj are lower camel
        /// case. Both must match the service exactly because XML names are case-sensitive.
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
        /// The element is KhNIP in capitals while the property is KhNip. Renaming the property does
        /// not change the XML.
        /// </summary>
        [XmlElement("KhNIP")]
        public string KhNip { get; set; }

        /// <summary>
        /// daneKH/nazwaAdresu NazwaAdresu
        /// Nazwa adresu kontrahenta - może określić adres korespondencyjny
        /// </summary>
        [XmlElement("nazwaAdresu")]
        public string NazwaAdresu { get; set; }


        /// <summary>
        /// daneKH/kraj Kraj
        /// Wskazanie kraju
        /// </summary>
        [XmlElement("kraj")]
        public  Kraj Kraj { get; set; }
    }
}
