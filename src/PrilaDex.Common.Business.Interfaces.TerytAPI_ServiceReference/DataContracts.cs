// Stand-in for the data contracts of the public TERYT web service (GUS territorial register,
// TerytWs1) that the generated client names and its proxy generation left out. No first-commit
// file reads their members, so each keeps what the service sends as extension data.
using System.Runtime.Serialization;

namespace PrilaDex.Common.Business.Interfaces.TerytAPI_ServiceReference
{
    /// <summary>
    /// Name and Namespace are set explicitly, so they fix the XML name the serializer matches and
    /// renaming the class leaves the wire name unchanged; AdresBudynkow returns an array of these.
    /// </summary>
    [DataContract(Name = "AdresoBudynki", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class AdresoBudynki : IExtensibleDataObject
    {
        /// <summary>
        /// The class declares no DataMember, so DataContractSerializer stores every element it
        /// reads for this type here and writes them back unchanged when the object is serialized
        /// again; setting it to null drops that content.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of the array that AdresBudynkowMieszkania returns; like its neighbours it exposes
    /// nothing beyond ExtensionData.
    /// </summary>
    [DataContract(Name = "AdresoBudynkiMieszkania", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class AdresoBudynkiMieszkania : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Single result of both PobierzGeoTerytPlikPelny and PobierzGeoTerytPlikRoznicowy.
    /// </summary>
    [DataContract(Name = "GeoTeryt", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class GeoTeryt : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type for WyszukajJPT, WyszukajJednostkeWRejestrze and WyszukajJednostkeWRejestrzeWebLS.
    /// </summary>
    [DataContract(Name = "JednostkaPodzialuTerytorialnego", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class JednostkaPodzialuTerytorialnego : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Only WyszukajJednostkeWRejestrzeWebLSZSortowaniem returns this type, as an array.
    /// </summary>
    [DataContract(Name = "JednostkaPodzialuTerytorialnegoDoSortowania", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class JednostkaPodzialuTerytorialnegoDoSortowania : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of PobierzListeWojewodztw, PobierzListePowiatow, PobierzListeGmin and
    /// PobierzGminyiPowDlaWoj.
    /// </summary>
    [DataContract(Name = "JednostkaTerytorialna", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class JednostkaTerytorialna : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Single result of the parameterless LicznoscJednostek.
    /// </summary>
    [DataContract(Name = "Licznosc", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class Licznosc : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of the ObiektyZZ operation, which has the same name as this type.
    /// </summary>
    [DataContract(Name = "ObiektyZZ", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class ObiektyZZ : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Reply of AktualizujPlacUlice; whatever it holds can be reached only through ExtensionData.
    /// </summary>
    [DataContract(Name = "OdpowiedzTeryt", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class OdpowiedzTeryt : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Sent as the first argument of AktualizujPlacUlice; an instance created with new has null
    /// ExtensionData and so goes out with no content.
    /// </summary>
    [DataContract(Name = "PlacUlica", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class PlacUlica : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Single result of ZbiorObiektowZZ and of the five AdresyBudynkow operations.
    /// </summary>
    [DataContract(Name = "PlikZbioryNOBC", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class PlikZbioryNOBC : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Second argument of AktualizujPlacUlice; as with PlacUlica, only content received earlier
    /// into ExtensionData is sent.
    /// </summary>
    [DataContract(Name = "PunktAdresowy", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class PunktAdresowy : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of RaportPorownanieTercNoweJednostki and RaportPorownanieTercUsunieteJednostki.
    /// </summary>
    [DataContract(Name = "RJednostkiTerc", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class RJednostkiTerc : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of RaportLiczbaJednostekTerc.
    /// </summary>
    [DataContract(Name = "RLiczbaJednostkiTerc", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class RLiczbaJednostkiTerc : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of RaportLiczbaMiejscowosciWiejskich.
    /// </summary>
    [DataContract(Name = "RMiejscowosciWiejskie", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class RMiejscowosciWiejskie : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Shared item type of the three RaportPorownanieTercZmienione operations.
    /// </summary>
    [DataContract(Name = "RZmianyTerc", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class RZmianyTerc : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Single result of TerytWLiczbach.
    /// </summary>
    [DataContract(Name = "Statystki", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class Statystki : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of WyszukajUlice.
    /// </summary>
    [DataContract(Name = "Ulica", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class Ulica : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of WyszukajMiejscowoscWRejestrze and WyszukajMiejscowoscWeb.
    /// </summary>
    [DataContract(Name = "WyszukanaMiejscowosc", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class WyszukanaMiejscowosc : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of WyszukajMiejscowoscWebLS only.
    /// </summary>
    [DataContract(Name = "WyszukanaMiejscowoscZPodstawowa", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class WyszukanaMiejscowoscZPodstawowa : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of WyszukajUliceWRejestrze and WyszukajUliceWeb.
    /// </summary>
    [DataContract(Name = "WyszukanaUlica", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class WyszukanaUlica : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of WyszukajUliceWebLS only.
    /// </summary>
    [DataContract(Name = "WyszukanaUlicaZPodstawowa", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class WyszukanaUlicaZPodstawowa : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of WeryfikujAdresDlaUlic, WeryfikujNazwaAdresUlic and their Adresowy variants.
    /// </summary>
    [DataContract(Name = "ZweryfikowanyAdres", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class ZweryfikowanyAdres : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Item type of WeryfikujAdresDlaMiejscowosci, WeryfikujAdresWmiejscowosci and their Adresowy
    /// variants.
    /// </summary>
    [DataContract(Name = "ZweryfikowanyAdresBezUlic", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class ZweryfikowanyAdresBezUlic : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// No ITerytWs1 operation returns this type; it is only sent, as the identyfikatory array
    /// argument of the register and web searches. Its lower-case class name matches the Name in the
    /// attribute exactly.
    /// </summary>
    [DataContract(Name = "identyfikatory", Namespace = "http://schemas.datacontract.org/2004/07/TerytUslugaWs1")]
    public class identyfikatory : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
