/*
 * Maps one product record to and from XML through XmlSerializer, each property bound to the child
 * element named in its XmlElement attribute. Scalar fields sit beside nested objects: a VAT rate,
 * base and purchase prices that share the CenaBase shape, a price kind and catalog, a fund code
 * and an alternate-language name. Dates such as dataKursWal are held as strings, so
 * deserialization does no format check on them. A numeric element missing from the input leaves
 * its property at zero.
 */
using System.Xml;
using System.Xml.Serialization;


namespace PrilaDex.Handel.Dal.Entities
{
    /// <summary>
    /// Reprezentuje towar w systemie Handel Cloud.
    /// </summary>
    public class Towar
    {
        [XmlElement("nazwa")]
        public string Nazwa { get; set; }

        [XmlElement("id")]
        public int Id { get; set; }

        [XmlElement("kod")]
        public string Kod { get; set; }

        [XmlElement("typ")]
        public int Typ { get; set; }

        [XmlElement("typext")]
        public int Typext { get; set; }

        [XmlElement("kodPaskowy")]
        public string KodPaskowy { get; set; }

        [XmlElement("PKWiU")]
        public string Pkwiu { get; set; }

        [XmlElement("PCN")]
        public string Pcn { get; set; }

        [XmlElement("nazwaFiskal")]
        public string NazwaFiskal { get; set; }

        [XmlElement("aktywny")]
        public int Aktywny { get; set; }

        [XmlElement("znacznik")]
        public int Znacznik { get; set; }

        [XmlElement("stVAT")]
        public StawkaVat StawkaVat { get; set; }

        [XmlElement("zaokrCen")]
        public int ZaokrCen { get; set; }

        [XmlElement("negocjacjaCen")]
        public int NegocjacjaCen { get; set; }

        [XmlElement("przeliczCenSp")]
        public int PrzeliczCenSp { get; set; }

        [XmlElement("metodaRoz")]
        public int MetodaRoz { get; set; }

        [XmlElement("typParamCen")]
        public int TypParamCen { get; set; }

        [XmlElement("idFK")]
        public string IdFk { get; set; }

        [XmlElement("parametrFK")]
        public string ParametrFk { get; set; }

        [XmlElement("jm")]
        public string Jm { get; set; }

        [XmlElement("jmDomyslna")]
        public int JmDomyslna { get; set; }

        [XmlElement("jmDod1")]
        public string JmDod1 { get; set; }

        /// <summary>
        /// Decimal factor paired by name with JmDod1, as przelJmDod2 is with JmDod2.
        /// </summary>
        [XmlElement("przelJmDod1")]
        public decimal PrzelJmDod1 { get; set; }

        [XmlElement("jmDod2")]
        public string JmDod2 { get; set; }

        [XmlElement("przelJmDod2")]
        public decimal PrzelJmDod2 { get; set; }

        [XmlElement("przelMasa")]
        public decimal PrzelMasa { get; set; }

        [XmlElement("przelJednUz")]
        public decimal PrzelJednUz { get; set; }

        [XmlElement("szablonDost")]
        public string SzablonDost { get; set; }

        [XmlElement("stanMin")]
        public decimal StanMin { get; set; }

        [XmlElement("stanMax")]
        public decimal StanMax { get; set; }

        [XmlElement("trybWalutowy")]
        public int TrybWalutowy { get; set; }

        /// <summary>
        /// Exchange rate is a decimal, while its date in dataKursWal stays a string.
        /// </summary>
        [XmlElement("kursWal")]
        public decimal KursWal { get; set; }

        [XmlElement("dataKursWal")]
        public string DataKursWal { get; set; }

        [XmlElement("przelicznikWal")]
        public decimal PrzelicznikWal { get; set; }

        [XmlElement("odwrotneObc")]
        public int OdwrotneObc { get; set; }

        [XmlElement("mpp")]
        public int Mpp { get; set; }

        [XmlElement("vat50")]
        public int Vat50 { get; set; }

        /// <summary>
        /// The property keeps the element's underscore spelling, unlike the other members.
        /// </summary>
        [XmlElement("JPK_V7")]
        public string JPK_V7 { get; set; }

        /// <summary>
        /// cenaBaz and cenaZak both deserialize into CenaBase, so one class carries the fields of
        /// both the base and the purchase price.
        /// </summary>
        [XmlElement("cenaBaz")]
        public CenaBase CenaBaz { get; set; }

        [XmlElement("cenaZak")]
        public CenaBase CenaZak { get; set; }

        /// <summary>
        /// Rodzaj and Katalog are written fully qualified because this file has no using directive
        /// for the Symfonia DTO namespace.
        /// </summary>
        [XmlElement("rodzaj")]
        public Symfonia.Business.Cloud.Interfaces.DTO.Rodzaj Rodzaj { get; set; }

        [XmlElement("katalog")]
        public Symfonia.Business.Cloud.Interfaces.DTO.Katalog Katalog { get; set; }

        [XmlElement("funduszPR")]
        public FunduszPr FunduszPr { get; set; }

        /// <summary>
        /// A freshly built Towar starts with an empty NazwaDl, so the property is not null when
        /// Nazwa_DL is absent from the input, and serializing still writes an empty Nazwa_DL
        /// element when no name was set.
        /// </summary>
        [XmlElement("Nazwa_DL")]
        public NazwaDl NazwaDl { get; set; } = new NazwaDl();
    }
}
