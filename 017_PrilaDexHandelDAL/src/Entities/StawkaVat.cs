/*
 * Holds one VAT rate that XmlSerializer fills from child elements such as stawka, wartosc and the
 * dataod/datado pair; Towar and PozycjaDokumentu both reference it through their stVAT element.
 */
using System.Xml.Serialization;

namespace PrilaDex.Handel.Dal.Entities
{
    /// <summary>
    /// Representuje stawkę VAT
    /// </summary>
    public class StawkaVat
    {
        [XmlElement("aktywny")]
        public int Aktywny { get; set; }
        [XmlElement("typ")]
        public int Typ { get; set; }
        [XmlElement("wartosc")]
        public decimal Wartosc { get; set; }
        [XmlElement("nazwa")]
        public string Nazwa { get; set; }
        [XmlElement("opis")]
        public string Opis { get; set; }
        [XmlElement("stawka")]
        public decimal Stawka { get; set; }
        /// <summary>
        /// Validity bounds stay raw strings; no date parsing happens here.
        /// </summary>
        [XmlElement("dataod")]
        public string Dataod { get; set; }
        [XmlElement("datado")]
        public string Datado { get; set; }
        [XmlElement("czyRR")]
        public int CzyRr { get; set; }
        [XmlElement("kolejnosc")]
        public int Kolejnosc { get; set; }
    }
}
