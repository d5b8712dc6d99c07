/*
 * Describes, for XmlSerializer, an XML document whose root element is named root and which holds a
 * header, contractors, a country, VAT rates, goods and a document. The XML reads and writes by the
 * element names in the attributes, not by the property names, so renaming a property keeps the
 * format but changing an attribute string breaks reading existing files. KontrahentHm extends the
 * imported Kontrahent type with extra fields, and Info nests one more KontrahentHm of its own.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Symfonia.Business.Cloud.Interfaces.DTO;

// Ignore Spelling: Kraj

namespace PrilaDex.Handel.Dal.Entities
{
    [XmlRoot("root")]
    public class AgentPurchaseDocumentEntity
    {
        [XmlElement("INFO")]
        public Info Info { get; set; }

        /// <summary>
        /// Because XmlElement sits on a List, each Kontrahent element appears directly under root
        /// with no wrapping element; StawkaVAT and towar work the same way.
        /// </summary>
        [XmlElement("Kontrahent")]
        public List<KontrahentHm> Kontrahent { get; set; }

        [XmlElement("Kraj")]
        public Kraj Kraj { get; set; }

        [XmlElement("StawkaVAT")]
        public List<StawkaVat> StawkaVAT { get; set; }

        [XmlElement("towar")]
        public List<Towar> Towar { get; set; }

        [XmlElement("DokumentZk")]
        public DokumentZk DokumentZk { get; set; }
    }

    public class Info
    {
        [XmlElement("Nazwa_programu")]
        public string NazwaProgramu { get; set; }

        [XmlElement("wersjaWewn")]
        public string WersjaWewn { get; set; }

        [XmlElement("Wersja_szablonu")]
        public string WersjaSzablonu { get; set; }

        [XmlElement("Kontrahent")]
        public KontrahentHm Kontrahent { get; set; }
    }

    public class KontrahentHm : Kontrahent
    {
        /// <summary>
        /// These int and decimal fields stay zero when their element is missing from the XML, so a
        /// missing value and a real zero cannot be told apart.
        /// </summary>
        [XmlElement("numerWew")]
        public int NumerWew { get; set; }

        [XmlElement("typCeny")]
        public int TypCeny { get; set; }

        [XmlElement("rodzajCeny")]
        public int RodzajCeny { get; set; }

        [XmlElement("rabat")]
        public decimal Rabat { get; set; }

        [XmlElement("negocjacjaCen")]
        public int NegocjacjaCen { get; set; }

        [XmlElement("limit")]
        public int Limit { get; set; }

        [XmlElement("kwota")]
        public decimal Kwota { get; set; }

        [XmlElement("parametrFK")]
        public string ParametrFk { get; set; }

        [XmlElement("rejestr")]
        public Rejestr Rejestr { get; set; }

        [XmlElement("formaPl")]
        public FormaPl FormaPl { get; set; }
    }

    public class Rejestr
    {
        [XmlElement("kod")]
        public string Kod { get; set; }
    }

    public class FormaPl
    {
        [XmlElement("nazwa")]
        public string Nazwa { get; set; }

        [XmlElement("termin")]
        public string Termin { get; set; }
    }
}
