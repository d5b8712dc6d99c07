/*
 * Defines the object graph that XmlSerializer turns into the VIU-DO e-declaration document. The
 * graph holds a header, the taxpayer, and detailed items: the period, per-country supplies,
 * corrections and balances, and the total VAT due. Constructors create nested objects and lists up
 * front, so a data plugin can assign values without null checks. The root constructor also sets
 * the fixed form code, variant and notice texts. Optional values are modelled as null references
 * or DateTime.MinValue, and both are left out of the output. Elements in the shared
 * type-definitions namespace get the dto prefix through GetDeclarationModelNamespaces.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.VIU_DO
{
    /// <summary>
    /// Order is set on every element because XmlSerializer requires it on all members of a type
    /// once any member uses it. The output follows these numbers.
    /// </summary>
    [XmlRoot(ElementName = "Naglowek")]
    public class TNaglowek
    {
        [XmlElement(Order = 1)]
        public TNaglowekKodFormularza KodFormularza;

        [XmlElement(Order = 2)]
        public string WariantFormularza;

        /// <summary>
        /// DataType date writes only the calendar date and drops the time part.
        /// </summary>
        [XmlElement(Order = 3, DataType = "date")]
        public DateTime DataWypelnienia;

        [XmlElement(Order = 4)]
        public string NazwaSystemu;

        [XmlElement(Order = 5)]
        public string CelZlozenia;

        [XmlElement(Order = 6)]
        public string Rok;

        [XmlElement(Order = 7)]
        public string Kwartal;

        [XmlElement(Order = 8)]
        public string KodUrzedu;

        /// <summary>
        /// KodFormularza is created here so that the root constructor can set its attributes
        /// directly.
        /// </summary>
        public TNaglowek()
        {
            this.KodFormularza = new TNaglowekKodFormularza();
        }
    }

    public class TIdentyfikatorOsobyNiefizycznejMoss
    {
        [XmlElement(Order = 1)]
        public string NIP;

        [XmlElement(Order = 2)]
        public string PelnaNazwa;
    }

    public class TIdentyfikatorOsobyFizycznejMoss
    {
        [XmlElement]
        public string NIP;

        [XmlElement]
        public string ImiePierwsze;

        [XmlElement]
        public string Nazwisko;
    }

    public class TPodmiot
    {
        /// <summary>
        /// A null identifier is not written, so leaving one of these two unset emits only the
        /// other.
        /// </summary>
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public TIdentyfikatorOsobyFizycznejMoss OsobaFizyczna;

        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public TIdentyfikatorOsobyNiefizycznejMoss OsobaNiefizyczna;

        /// <summary>
        /// Written as an attribute that defaults to Podatnik unless a caller assigns another value.
        /// </summary>
        [XmlAttribute]
        public string rola = "Podatnik";
    }

    [XmlRoot(ElementName = "Period")]
    public class TPeriod
    {
        /// <summary>
        /// The serializer ignores this DateTime; it reaches the XML only through StartDate_Value.
        /// </summary>
        [XmlIgnore]
        public DateTime StartDate;

        [XmlElement(ElementName = "StartDate", IsNullable = false, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public string StartDate_Value
        {
            get
            {
                // DateTime.MinValue, the default of an unassigned field, means no date. In that
                // case the getter returns null and, because IsNullable is false, no StartDate
                // element is written. Any other value becomes year-month-day text.
                return this.StartDate != DateTime.MinValue ?
                    this.StartDate.ToString("yyyy-MM-dd") :
                    null;
            }
            // XmlSerializer serializes only public read/write properties, so this empty setter is
            // needed for the value to be written. A value read back from XML is discarded.
            set
            {
            }
        }

        [XmlIgnore]
        public DateTime EndDate;

        [XmlElement(ElementName = "EndDate", IsNullable = false, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public string EndDate_Value
        {
            get
            {
                // Same rule as StartDate_Value: an unset EndDate produces no element.
                return this.EndDate != DateTime.MinValue ?
                    this.EndDate.ToString("yyyy-MM-dd") :
                    null;
            }
            set
            {
            }
        }
    }

    public class TVATRate
    {
        [XmlAttribute]
        public string type;

        /// <summary>
        /// XmlText writes the number as element content, with type as an attribute. XmlSerializer
        /// formats doubles independent of culture.
        /// </summary>
        [XmlText]
        public double Value;
    }

    public class TAmount
    {
        /// <summary>
        /// Every amount defaults to currency EUR and value 0, so amounts that are never filled
        /// still serialize as zero EUR.
        /// </summary>
        [XmlAttribute]
        public string currency = "EUR";

        [XmlText]
        public double Value = 0;
    }

    [XmlRoot(ElementName = "OSSVATReturnDetail")]
    public class TOSSVATReturnDetail
    {
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public string SupplyType;

        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public TVATRate VATRate;

        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public TAmount TaxableAmount;

        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public TAmount VATAmount;

        /// <summary>
        /// The nested objects are created up front so a caller can assign, for example,
        /// VATAmount.Value directly.
        /// </summary>
        public TOSSVATReturnDetail()
        {
            this.VATRate = new TVATRate();
            this.TaxableAmount = new TAmount();
            this.VATAmount = new TAmount();
        }
    }

    public class TMSIDSupplies
    {
        [XmlElement]
        public string MSCONCountryCode;

        /// <summary>
        /// Without XmlElement, this list is written as one MSIDSupply wrapper element holding
        /// OSSVATReturnDetail items in the type-definitions namespace. Lists marked XmlElement
        /// elsewhere in this file are written as repeated elements with no wrapper.
        /// </summary>
        [XmlArrayItem("OSSVATReturnDetail", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public List<TOSSVATReturnDetail> MSIDSupply;

        public TMSIDSupplies()
        {
            this.MSIDSupply = new List<TOSSVATReturnDetail>();
        }
    }

    public class TVATIdentificationNumber
    {
        [XmlAttribute]
        public string issuedBy;
        [XmlText]
        public string Value;
    }

    public class TTaxReferenceNumber
    {
        [XmlAttribute]
        public string issuedBy;

        [XmlText]
        public string Value;
    }

    public class TEUTraderID
    {
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public TVATIdentificationNumber VATIdentificationNumber;

        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public TTaxReferenceNumber TaxReferenceNumber;
    }

    public class TVATReturnDetails
    {
        [XmlElement]
        public TEUTraderID EUTraderID;

        [XmlElement]
        public string CountryCode;

        [XmlElement]
        public TOSSVATReturnDetail OSSVATReturnDetail;

        public TVATReturnDetails()
        {
            this.OSSVATReturnDetail = new TOSSVATReturnDetail();
            // A null string is not written, so CountryCode appears only once it is set. EUTraderID
            // is never created here and likewise stays absent until assigned.
            this.CountryCode = null;
        }
    }

    public class TMSESTSupply
    {
        [XmlElement]
        public TVATReturnDetails VATReturnDetails;
    }

    public class TMSESTSupplies
    {
        [XmlElement]
        public string MSCONCountryCode;

        [XmlElement]
        public List<TMSESTSupply> MSESTSupply;

        public TMSESTSupplies()
        {
            this.MSESTSupply = new List<TMSESTSupply>();
        }
    }


    public class TSupplies
    {
        [XmlElement]
        public List<TMSIDSupplies> MSIDSupplies;

        [XmlElement]
        public TAmount GrandTotalMSIDServices;

        [XmlElement]
        public TAmount GrandTotalMSIDGoods;

        [XmlElement]
        public List<TMSESTSupplies> MSESTSupplies;

        [XmlElement]
        public TAmount GrandTotalMSESTServices;

        [XmlElement]
        public TAmount GrandTotalMSESTGoods;

        [XmlElement]
        public TAmount GrandTotal;

        /// <summary>
        /// All totals are created at construction, so supplies with nothing filled still yield
        /// zero-valued total elements. An empty list writes nothing.
        /// </summary>
        public TSupplies()
        {
            MSIDSupplies = new List<TMSIDSupplies>();
            GrandTotalMSIDServices = new TAmount();
            GrandTotalMSIDGoods = new TAmount();

            MSESTSupplies = new List<TMSESTSupplies>();
            GrandTotalMSESTServices = new TAmount();
            GrandTotalMSESTGoods = new TAmount();
            GrandTotal = new TAmount();
        }
    }

    public class TCorrectionPeriod
    {
        /// <summary>
        /// Year and Quarter are value types, so they are always written, as 0 when unset.
        /// </summary>
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public int Year;
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public int Quarter;
    }

    public class TCorrection
    {
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public TCorrectionPeriod Period;

        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public TAmount TotalVATAmountCorrection;

        public TCorrection()
        {
            this.Period = new TCorrectionPeriod();
            this.TotalVATAmountCorrection = new TAmount();
        }
    }

    public class TMSCONCorrections
    {
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/")]
        public List<TCorrection> Correction;

        public TMSCONCorrections()
        {
            this.Correction = new List<TCorrection>();
        }
    }

    public class TCorrections
    {
        [XmlElement]
        public string MSCONCountryCode;

        [XmlElement]
        public TMSCONCorrections MSCONCorrections;

        public TCorrections()
        {
            this.MSCONCorrections = new TMSCONCorrections();
        }
    }

    public class TVATReturnMSCON
    {
        [XmlElement]
        public TSupplies Supplies;

        [XmlElement]
        public List<TCorrections> Corrections;

        public TVATReturnMSCON()
        {
            this.Supplies = new TSupplies();
            this.Corrections = new List<TCorrections>();
        }
    }

    public class TMSCONBalance
    {
        [XmlElement]
        public string MSCONCountryCode;

        [XmlElement]
        public TAmount BalanceOfVATDue;

        public TMSCONBalance()
        {
            this.BalanceOfVATDue = new TAmount();
        }
    }


    public class TPozycjeSzczegolowe
    {
        /// <summary>
        /// The serializer ignores Period itself; Period_Value decides whether the element appears.
        /// </summary>
        [XmlIgnore]
        public TPeriod Period;

        [XmlElement(ElementName = "Period", IsNullable = false, Order = 1)]
        public TPeriod Period_Value
        {
            // The Period element is written when at least one of its dates is set. When both dates
            // are DateTime.MinValue, the getter returns null and the element is omitted.
            get { return this.Period.StartDate != DateTime.MinValue || this.Period.EndDate != DateTime.MinValue ? this.Period : null; }
            set
            {
            }
        }

        [XmlElement(Order = 2)]
        public TVATReturnMSCON VATReturnMSCON;

        [XmlElement(Order = 3)]
        public List<TMSCONBalance> MSCONBalance;

        [XmlElement(Order = 4)]
        public TAmount TotalAmountOfVATDue;

        public TPozycjeSzczegolowe()
        {
            this.Period = new TPeriod();
            this.VATReturnMSCON = new TVATReturnMSCON();
            this.MSCONBalance = new List<TMSCONBalance>();
            this.TotalAmountOfVATDue = new TAmount();
        }
    }

    /// <summary>
    /// The root element carries the form's namespace. Members that belong to the type-definitions
    /// namespace declare it on their own attributes.
    /// </summary>
    [XmlRoot(ElementName = "Deklaracja", Namespace = "http://crd.gov.pl/wzor/2024/05/14/13428/")]
    public class VIU_DO_Declaration : IDeclarationModel
    {
        [XmlElement]
        public TNaglowek Naglowek;

        [XmlElement(ElementName = "Podmiot1")]
        public TPodmiot Podmiot;

        [XmlElement]
        public TPozycjeSzczegolowe PozycjeSzczegolowe;

        [XmlElement]
        public string Pouczenie1;

        [XmlElement]
        public string Pouczenie2;

        public VIU_DO_Declaration()
        {
            this.Naglowek = new TNaglowek();
            this.Podmiot = new TPodmiot();
            this.PozycjeSzczegolowe = new TPozycjeSzczegolowe();

            // These form identification values are the same for every instance. The remaining
            // header fields are left for the caller to fill.
            this.Naglowek.KodFormularza.kodPodatku = "VIU";
            this.Naglowek.KodFormularza.kodSystemowy = "VIU-DO (2)";
            this.Naglowek.KodFormularza.rodzajZobowiazania = "Z";
            this.Naglowek.KodFormularza.wersjaSchemy = "1-0E";
            this.Naglowek.KodFormularza.Value = "VIU-DO";
            this.Naglowek.WariantFormularza = "2";

            // Both notice texts are fixed and are written after the detailed items, following
            // member order.
            this.Pouczenie1 = "Za podanie nieprawdy lub zatajenie prawdy i przez to narażenie podatku na uszczuplenie grozi odpowiedzialność przewidziana w Kodeksie karnym skarbowym.";
            this.Pouczenie2 = "W przypadku niewpłacenia w obowiązującym terminie kwoty podatku VAT należnej Rzeczpospolitej Polskiej lub wpłacenia jej w niepełnej wysokości, niniejsza deklaracja stanowi podstawę do wystawienia tytułu wykonawczego zgodnie z przepisami ustawy z dnia 17 czerwca 1966 r. o postępowaniu egzekucyjnym w administracji (Dz. U. z 2022 r. poz. 479, z późn. zm.).";
        }

        /// <summary>
        /// Returns a new namespace map on each call, binding the dto prefix to the type-definitions
        /// namespace. When passed to XmlSerializer.Serialize, it makes elements in that namespace
        /// use the dto prefix.
        /// </summary>
        public XmlSerializerNamespaces GetDeclarationModelNamespaces()
        {
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add("dto", "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2021/03/12/eD/DefinicjeTypyOss/");
            return namespaces;
        }
    }
}
