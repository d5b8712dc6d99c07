using System.Xml.Serialization;

namespace PrilaDex.Handel.Dal.Entities
{
    /// <summary>
    /// cenaBaz/cenaSp Cena bazowa. Kategoria dotyczy cen przypisanych towarowi. Zawiera szczegółowe informacje na temat ceny towaru.
    /// </summary>
    public class CenaBase
    {
        /// <summary>
        /// CenaBase is used for both cenaBaz and cenaZak. The outer element name comes from the
        /// referencing property, not from this class.
        /// </summary>
        [XmlElement("typ")]
        public int Typ { get; set; }

        [XmlElement("typParam")]
        public int TypParam { get; set; }

        [XmlElement("parametr")]
        public decimal Parametr { get; set; }

        [XmlElement("typCeny")]
        public int TypCeny { get; set; }

        [XmlElement("cena")]
        public decimal Cena { get; set; }

        [XmlElement("pln")]
        public decimal Pln { get; set; }

        [XmlElement("waluta")]
        public string Waluta { get; set; }

        /// <summary>
        /// Data is a string, so no date format is enforced here.
        /// </summary>
        [XmlElement("data")]
        public string Data { get; set; }
    }
}
