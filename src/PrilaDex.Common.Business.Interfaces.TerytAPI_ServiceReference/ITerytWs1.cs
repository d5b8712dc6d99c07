// Stand-in for the service contract of the generated WCF client of the public TERYT web service
// (GUS territorial register, TerytWs1): the operations TerytWs1Client calls through its channel.
// The client's proxy generation left out this contract and the data contracts below; the service
// itself is an outside host, reached through the endpoint configuration the start supplies.
using System.ServiceModel;

namespace PrilaDex.Common.Business.Interfaces.TerytAPI_ServiceReference
{
    /// <summary>
    /// Namespace sets the XML namespace of every request and response wrapper element.
    /// ConfigurationName is the string an endpoint's contract attribute in configuration must
    /// match, not the CLR name of this interface. Each operation appears twice, as a blocking
    /// method and as a Task-returning method with the Async suffix, and WCF merges each pair into
    /// one operation. That is why each pair repeats the same Action and ReplyAction; if they
    /// differ, loading the contract fails. Parameter names become element names in the request
    /// body, so renaming a parameter changes the message the service receives.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "TerytAPI_ServiceReference.ITerytWs1")]
    public interface ITerytWs1
    {
        /// <summary>
        /// Sends a request with an empty body and reads a single bool from the reply, whose action
        /// is this Action with Response appended, as for every operation here.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/CzyZalogowany", ReplyAction = "http://tempuri.org/ITerytWs1/CzyZalogowanyResponse")]
        bool CzyZalogowany();

        /// <summary>
        /// Task form of CzyZalogowany; the Task completes with the bool, or faults when the reply
        /// is a SOAP fault or the channel fails.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/CzyZalogowany", ReplyAction = "http://tempuri.org/ITerytWs1/CzyZalogowanyResponse")]
        System.Threading.Tasks.Task<bool> CzyZalogowanyAsync();

        /// <summary>
        /// Same shape as CzyZalogowany, with no arguments and a bool result, but its own Action, so
        /// the service dispatches it as a separate operation.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/Zweryfikowany", ReplyAction = "http://tempuri.org/ITerytWs1/ZweryfikowanyResponse")]
        bool Zweryfikowany();

        /// <summary>
        /// Awaiting this yields the same bool as Zweryfikowany; there is no cancellation parameter,
        /// so only the binding's timeouts end a call that hangs.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/Zweryfikowany", ReplyAction = "http://tempuri.org/ITerytWs1/ZweryfikowanyResponse")]
        System.Threading.Tasks.Task<bool> ZweryfikowanyAsync();

        /// <summary>
        /// Sends two data-contract objects; both types keep only ExtensionData, so an instance
        /// built with new carries no content and only data read earlier from the service goes out.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AktualizujPlacUlice", ReplyAction = "http://tempuri.org/ITerytWs1/AktualizujPlacUliceResponse")]
        OdpowiedzTeryt AktualizujPlacUlice(PlacUlica placUlica, PunktAdresowy punktAdresowy);

        /// <summary>
        /// Task form of AktualizujPlacUlice; the OdpowiedzTeryt it yields again holds only
        /// extension data, so callers cannot read named fields from it.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AktualizujPlacUlice", ReplyAction = "http://tempuri.org/ITerytWs1/AktualizujPlacUliceResponse")]
        System.Threading.Tasks.Task<OdpowiedzTeryt> AktualizujPlacUliceAsync(PlacUlica placUlica, PunktAdresowy punktAdresowy);

        /// <summary>
        /// Takes dataStanu as a string, whereas most later operations take a DateTime DataStanu;
        /// the string is sent verbatim, with no formatting by the serializer.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportLiczbaMiejscowosciWiejskich", ReplyAction = "http://tempuri.org/ITerytWs1/RaportLiczbaMiejscowosciWiejskichResponse")]
        RMiejscowosciWiejskie[] RaportLiczbaMiejscowosciWiejskich(string dataStanu);

        /// <summary>
        /// Task form of RaportLiczbaMiejscowosciWiejskich; an array result can come back null as
        /// well as empty, depending on the reply element.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportLiczbaMiejscowosciWiejskich", ReplyAction = "http://tempuri.org/ITerytWs1/RaportLiczbaMiejscowosciWiejskichResponse")]
        System.Threading.Tasks.Task<RMiejscowosciWiejskie[]> RaportLiczbaMiejscowosciWiejskichAsync(string dataStanu);

        /// <summary>
        /// Same single string argument as RaportLiczbaMiejscowosciWiejskich, but returns
        /// RLiczbaJednostkiTerc items under its own Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportLiczbaJednostekTerc", ReplyAction = "http://tempuri.org/ITerytWs1/RaportLiczbaJednostekTercResponse")]
        RLiczbaJednostkiTerc[] RaportLiczbaJednostekTerc(string dataStanu);

        /// <summary>
        /// Task form of RaportLiczbaJednostekTerc; it shares that operation's Action and the
        /// dataStanu element name.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportLiczbaJednostekTerc", ReplyAction = "http://tempuri.org/ITerytWs1/RaportLiczbaJednostekTercResponse")]
        System.Threading.Tasks.Task<RLiczbaJednostkiTerc[]> RaportLiczbaJednostekTercAsync(string dataStanu);

        /// <summary>
        /// First of five reports taking the same string pair dataOd and dataDo, sent verbatim and
        /// in that order; swapping them at a call site still compiles.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportPorownanieTercNoweJednostki", ReplyAction = "http://tempuri.org/ITerytWs1/RaportPorownanieTercNoweJednostkiResponse")]
        RJednostkiTerc[] RaportPorownanieTercNoweJednostki(string dataOd, string dataDo);

        /// <summary>
        /// Task form of RaportPorownanieTercNoweJednostki; its RJednostkiTerc items are the type
        /// the next operation also returns.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportPorownanieTercNoweJednostki", ReplyAction = "http://tempuri.org/ITerytWs1/RaportPorownanieTercNoweJednostkiResponse")]
        System.Threading.Tasks.Task<RJednostkiTerc[]> RaportPorownanieTercNoweJednostkiAsync(string dataOd, string dataDo);

        /// <summary>
        /// Same argument list and result type as RaportPorownanieTercNoweJednostki; only the Action
        /// tells the service which report is wanted.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportPorownanieTercUsunieteJednostki", ReplyAction = "http://tempuri.org/ITerytWs1/RaportPorownanieTercUsunieteJednostkiResponse")]
        RJednostkiTerc[] RaportPorownanieTercUsunieteJednostki(string dataOd, string dataDo);

        /// <summary>
        /// Task form of RaportPorownanieTercUsunieteJednostki; changing its Action string would
        /// route the call to whichever operation the new string names.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportPorownanieTercUsunieteJednostki", ReplyAction = "http://tempuri.org/ITerytWs1/RaportPorownanieTercUsunieteJednostkiResponse")]
        System.Threading.Tasks.Task<RJednostkiTerc[]> RaportPorownanieTercUsunieteJednostkiAsync(string dataOd, string dataDo);

        /// <summary>
        /// Starts the three operations that return RZmianyTerc instead of RJednostkiTerc, with the
        /// same dataOd and dataDo strings.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneNazwy", ReplyAction = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneNazwyResponse")]
        RZmianyTerc[] RaportPorownanieTercZmienioneNazwy(string dataOd, string dataDo);

        /// <summary>
        /// Task form of RaportPorownanieTercZmienioneNazwy; a SOAP fault in the reply is rethrown
        /// as a FaultException when awaited.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneNazwy", ReplyAction = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneNazwyResponse")]
        System.Threading.Tasks.Task<RZmianyTerc[]> RaportPorownanieTercZmienioneNazwyAsync(string dataOd, string dataDo);

        /// <summary>
        /// Same arguments and RZmianyTerc result as RaportPorownanieTercZmienioneNazwy; only the
        /// Action differs.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneSymbole", ReplyAction = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneSymboleResponse")]
        RZmianyTerc[] RaportPorownanieTercZmienioneSymbole(string dataOd, string dataDo);

        /// <summary>
        /// Task form of RaportPorownanieTercZmienioneSymbole, bound to the same request and reply
        /// actions.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneSymbole", ReplyAction = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneSymboleResponse")]
        System.Threading.Tasks.Task<RZmianyTerc[]> RaportPorownanieTercZmienioneSymboleAsync(string dataOd, string dataDo);

        /// <summary>
        /// Last of the five dataOd/dataDo reports, again returning RZmianyTerc items.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneSymboleINazwy", ReplyAction = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneSymboleINazwyResponse")]
        RZmianyTerc[] RaportPorownanieTercZmienioneSymboleINazwy(string dataOd, string dataDo);

        /// <summary>
        /// Task form of RaportPorownanieTercZmienioneSymboleINazwy; it must keep the blocking
        /// method's parameter list for WCF to pair them.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneSymboleINazwy", ReplyAction = "http://tempuri.org/ITerytWs1/RaportPorownanieTercZmienioneSymboleINazwyResponse")]
        System.Threading.Tasks.Task<RZmianyTerc[]> RaportPorownanieTercZmienioneSymboleINazwyAsync(string dataOd, string dataDo);

        /// <summary>
        /// First of three parameterless operations returning a plain string array, which needs no
        /// data contract to read.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeStanowTerc", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeStanowTercResponse")]
        string[] PobierzListeStanowTerc();

        /// <summary>
        /// Task form of PobierzListeStanowTerc; unlike most results here, string arrays deserialize
        /// into values that can be used directly.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeStanowTerc", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeStanowTercResponse")]
        System.Threading.Tasks.Task<string[]> PobierzListeStanowTercAsync();

        /// <summary>
        /// Same empty request and string-array reply as PobierzListeStanowTerc, under its own
        /// Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeStanowSimc", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeStanowSimcResponse")]
        string[] PobierzListeStanowSimc();

        /// <summary>
        /// Task form of PobierzListeStanowSimc, sharing its Action and ReplyAction.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeStanowSimc", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeStanowSimcResponse")]
        System.Threading.Tasks.Task<string[]> PobierzListeStanowSimcAsync();

        /// <summary>
        /// Third parameterless string-array operation, differing from the previous two only by
        /// Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeStanowUlic", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeStanowUlicResponse")]
        string[] PobierzListeStanowUlic();

        /// <summary>
        /// Task form of PobierzListeStanowUlic; the blocking sibling holds the calling thread until
        /// the reply arrives, this one does not.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeStanowUlic", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeStanowUlicResponse")]
        System.Threading.Tasks.Task<string[]> PobierzListeStanowUlicAsync();

        /// <summary>
        /// First of four parameterless operations returning a single DateTime; its Kind on arrival
        /// depends on the reply text: no offset gives Unspecified, Z gives Utc, an offset gives
        /// Local.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatTerc", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatTercResponse")]
        System.DateTime PobierzDateAktualnegoKatTerc();

        /// <summary>
        /// Task form of PobierzDateAktualnegoKatTerc; check the Kind before comparing the value
        /// with local times.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatTerc", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatTercResponse")]
        System.Threading.Tasks.Task<System.DateTime> PobierzDateAktualnegoKatTercAsync();

        /// <summary>
        /// Same empty request and DateTime reply as the Terc variant, under its own Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatNTS", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatNTSResponse")]
        System.DateTime PobierzDateAktualnegoKatNTS();

        /// <summary>
        /// Task form of PobierzDateAktualnegoKatNTS, sharing its Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatNTS", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatNTSResponse")]
        System.Threading.Tasks.Task<System.DateTime> PobierzDateAktualnegoKatNTSAsync();

        /// <summary>
        /// Third of the parameterless DateTime operations.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatSimc", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatSimcResponse")]
        System.DateTime PobierzDateAktualnegoKatSimc();

        /// <summary>
        /// Task form of PobierzDateAktualnegoKatSimc.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatSimc", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatSimcResponse")]
        System.Threading.Tasks.Task<System.DateTime> PobierzDateAktualnegoKatSimcAsync();

        /// <summary>
        /// Last of the four parameterless DateTime operations.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatUlic", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatUlicResponse")]
        System.DateTime PobierzDateAktualnegoKatUlic();

        /// <summary>
        /// Task form of PobierzDateAktualnegoKatUlic; the Task faults when the channel fails or
        /// times out.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatUlic", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzDateAktualnegoKatUlicResponse")]
        System.Threading.Tasks.Task<System.DateTime> PobierzDateAktualnegoKatUlicAsync();

        /// <summary>
        /// First operation taking a DateTime DataStanu; it is written as xs:dateTime with its Kind,
        /// so a Local value carries the machine's offset and a Utc value ends in Z.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeWojewodztw", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeWojewodztwResponse")]
        JednostkaTerytorialna[] PobierzListeWojewodztw(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListeWojewodztw; the same DataStanu encoding applies.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeWojewodztw", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeWojewodztwResponse")]
        System.Threading.Tasks.Task<JednostkaTerytorialna[]> PobierzListeWojewodztwAsync(System.DateTime DataStanu);

        /// <summary>
        /// Adds the string Woj before DataStanu; request elements follow parameter order and names,
        /// so neither may change.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListePowiatow", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListePowiatowResponse")]
        JednostkaTerytorialna[] PobierzListePowiatow(string Woj, System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListePowiatow, returning JednostkaTerytorialna items.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListePowiatow", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListePowiatowResponse")]
        System.Threading.Tasks.Task<JednostkaTerytorialna[]> PobierzListePowiatowAsync(string Woj, System.DateTime DataStanu);

        /// <summary>
        /// Adds Pow after Woj; all three arguments go out as separate elements named exactly Woj,
        /// Pow and DataStanu.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeGmin", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeGminResponse")]
        JednostkaTerytorialna[] PobierzListeGmin(string Woj, string Pow, System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListeGmin.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeGmin", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeGminResponse")]
        System.Threading.Tasks.Task<JednostkaTerytorialna[]> PobierzListeGminAsync(string Woj, string Pow, System.DateTime DataStanu);

        /// <summary>
        /// Same Woj and DataStanu arguments and JednostkaTerytorialna result as
        /// PobierzListePowiatow; only the Action selects the other listing.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzGminyiPowDlaWoj", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzGminyiPowDlaWojResponse")]
        JednostkaTerytorialna[] PobierzGminyiPowDlaWoj(string Woj, System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzGminyiPowDlaWoj; its Action must stay identical to the blocking
        /// method's.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzGminyiPowDlaWoj", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzGminyiPowDlaWojResponse")]
        System.Threading.Tasks.Task<JednostkaTerytorialna[]> PobierzGminyiPowDlaWojAsync(string Woj, System.DateTime DataStanu);

        /// <summary>
        /// Takes only DataStanu and switches the result to JednostkaNomenklaturyNTS, the item type
        /// of the next five operations as well.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeRegionow", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeRegionowResponse")]
        JednostkaNomenklaturyNTS[] PobierzListeRegionow(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListeRegionow.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeRegionow", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeRegionowResponse")]
        System.Threading.Tasks.Task<JednostkaNomenklaturyNTS[]> PobierzListeRegionowAsync(System.DateTime DataStanu);

        /// <summary>
        /// Woj plus DataStanu again, but the reply items are JednostkaNomenklaturyNTS rather than
        /// JednostkaTerytorialna.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListePodregionow", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListePodregionowResponse")]
        JednostkaNomenklaturyNTS[] PobierzListePodregionow(string Woj, System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListePodregionow.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListePodregionow", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListePodregionowResponse")]
        System.Threading.Tasks.Task<JednostkaNomenklaturyNTS[]> PobierzListePodregionowAsync(string Woj, System.DateTime DataStanu);

        /// <summary>
        /// Takes Reg instead of Woj; the service reads the element named Reg.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeWojewodztwWRegionie", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeWojewodztwWRegionieResponse")]
        JednostkaNomenklaturyNTS[] PobierzListeWojewodztwWRegionie(string Reg, System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListeWojewodztwWRegionie.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeWojewodztwWRegionie", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeWojewodztwWRegionieResponse")]
        System.Threading.Tasks.Task<JednostkaNomenklaturyNTS[]> PobierzListeWojewodztwWRegionieAsync(string Reg, System.DateTime DataStanu);

        /// <summary>
        /// Takes Podreg and DataStanu, returning JednostkaNomenklaturyNTS items.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListePowiatowWPodregionie", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListePowiatowWPodregionieResponse")]
        JednostkaNomenklaturyNTS[] PobierzListePowiatowWPodregionie(string Podreg, System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListePowiatowWPodregionie.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListePowiatowWPodregionie", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListePowiatowWPodregionieResponse")]
        System.Threading.Tasks.Task<JednostkaNomenklaturyNTS[]> PobierzListePowiatowWPodregionieAsync(string Podreg, System.DateTime DataStanu);

        /// <summary>
        /// Two strings, Pow then Podreg, before DataStanu; swapping them at a call site compiles
        /// but sends each value under the other element name.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeGminPowiecie", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeGminPowiecieResponse")]
        JednostkaNomenklaturyNTS[] PobierzListeGminPowiecie(string Pow, string Podreg, System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListeGminPowiecie, with the same argument order.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeGminPowiecie", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeGminPowiecieResponse")]
        System.Threading.Tasks.Task<JednostkaNomenklaturyNTS[]> PobierzListeGminPowiecieAsync(string Pow, string Podreg, System.DateTime DataStanu);

        /// <summary>
        /// Widest listing call: five strings, two bools sent as xs:boolean, then DataStanu,
        /// returning UlicaDrzewo. Its names are lower-case, and XML names are case-sensitive, so
        /// the elements are woj, pow and gmi, not Woj, Pow and Gmi.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeUlicDlaMiejscowosci", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeUlicDlaMiejscowosciResponse")]
        UlicaDrzewo[] PobierzListeUlicDlaMiejscowosci(string woj, string pow, string gmi, string rodzaj, string msc, bool czyWersjaUrzedowa, bool czyWersjaAdresowa, System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListeUlicDlaMiejscowosci; the two bools keep their order,
        /// czyWersjaUrzedowa first.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeUlicDlaMiejscowosci", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeUlicDlaMiejscowosciResponse")]
        System.Threading.Tasks.Task<UlicaDrzewo[]> PobierzListeUlicDlaMiejscowosciAsync(string woj, string pow, string gmi, string rodzaj, string msc, bool czyWersjaUrzedowa, bool czyWersjaAdresowa, System.DateTime DataStanu);

        /// <summary>
        /// Uses the longer names Wojewodztwo, Powiat and Gmina instead of the short forms other
        /// calls use; each name becomes its element name.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWGminie", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWGminieResponse")]
        Miejscowosc[] PobierzListeMiejscowosciWGminie(string Wojewodztwo, string Powiat, string Gmina, System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListeMiejscowosciWGminie, returning Miejscowosc items.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWGminie", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWGminieResponse")]
        System.Threading.Tasks.Task<Miejscowosc[]> PobierzListeMiejscowosciWGminieAsync(string Wojewodztwo, string Powiat, string Gmina, System.DateTime DataStanu);

        /// <summary>
        /// Takes Woj, Pow, Gmi, Rodz and DataStanu, and returns MiejscowoscPelna, a different item
        /// type from the call above.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWGminieZSymbolem", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWGminieZSymbolemResponse")]
        MiejscowoscPelna[] PobierzListeMiejscowosciWGminieZSymbolem(string Woj, string Pow, string Gmi, string Rodz, System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListeMiejscowosciWGminieZSymbolem.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWGminieZSymbolem", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWGminieZSymbolemResponse")]
        System.Threading.Tasks.Task<MiejscowoscPelna[]> PobierzListeMiejscowosciWGminieZSymbolemAsync(string Woj, string Pow, string Gmi, string Rodz, System.DateTime DataStanu);

        /// <summary>
        /// Same positions as PobierzListeMiejscowosciWGminieZSymbolem, but the names symbolWoj
        /// through symbolRodz change the request elements; results are Miejscowosc.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWRodzajuGminy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWRodzajuGminyResponse")]
        Miejscowosc[] PobierzListeMiejscowosciWRodzajuGminy(string symbolWoj, string symbolPow, string symbolGmi, string symbolRodz, System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzListeMiejscowosciWRodzajuGminy.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWRodzajuGminy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzListeMiejscowosciWRodzajuGminyResponse")]
        System.Threading.Tasks.Task<Miejscowosc[]> PobierzListeMiejscowosciWRodzajuGminyAsync(string symbolWoj, string symbolPow, string symbolGmi, string symbolRodz, System.DateTime DataStanu);

        /// <summary>
        /// Parameterless, returning a plain string array.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzSlownikRodzajowJednostek", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzSlownikRodzajowJednostekResponse")]
        string[] PobierzSlownikRodzajowJednostek();

        /// <summary>
        /// Task form of PobierzSlownikRodzajowJednostek.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzSlownikRodzajowJednostek", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzSlownikRodzajowJednostekResponse")]
        System.Threading.Tasks.Task<string[]> PobierzSlownikRodzajowJednostekAsync();

        /// <summary>
        /// Takes DataStanu and returns RodzajMiejscowosci items, unlike its parameterless
        /// string-array neighbours.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzSlownikRodzajowSIMC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzSlownikRodzajowSIMCResponse")]
        RodzajMiejscowosci[] PobierzSlownikRodzajowSIMC(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzSlownikRodzajowSIMC.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzSlownikRodzajowSIMC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzSlownikRodzajowSIMCResponse")]
        System.Threading.Tasks.Task<RodzajMiejscowosci[]> PobierzSlownikRodzajowSIMCAsync(System.DateTime DataStanu);

        /// <summary>
        /// Parameterless string-array call, like PobierzSlownikRodzajowJednostek.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzSlownikCechULIC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzSlownikCechULICResponse")]
        string[] PobierzSlownikCechULIC();

        /// <summary>
        /// Task form of PobierzSlownikCechULIC.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzSlownikCechULIC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzSlownikCechULICResponse")]
        System.Threading.Tasks.Task<string[]> PobierzSlownikCechULICAsync();

        /// <summary>
        /// First of eleven operations that take only DataStanu and return one PlikKatalog; they
        /// differ only by Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogTERCAdr", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogTERCAdrResponse")]
        PlikKatalog PobierzKatalogTERCAdr(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzKatalogTERCAdr; PlikKatalog is used only through the value returned.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogTERCAdr", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogTERCAdrResponse")]
        System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogTERCAdrAsync(System.DateTime DataStanu);

        /// <summary>
        /// Same DataStanu argument and PlikKatalog result as PobierzKatalogTERCAdr.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogTERC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogTERCResponse")]
        PlikKatalog PobierzKatalogTERC(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzKatalogTERC.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogTERC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogTERCResponse")]
        System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogTERCAsync(System.DateTime DataStanu);

        /// <summary>
        /// Another DataStanu-to-PlikKatalog operation, distinguished by its Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogNTS", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogNTSResponse")]
        PlikKatalog PobierzKatalogNTS(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzKatalogNTS.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogNTS", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogNTSResponse")]
        System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogNTSAsync(System.DateTime DataStanu);

        /// <summary>
        /// DataStanu in, PlikKatalog out, as for the other catalogue calls.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMCAdr", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMCAdrResponse")]
        PlikKatalog PobierzKatalogSIMCAdr(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzKatalogSIMCAdr.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMCAdr", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMCAdrResponse")]
        System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogSIMCAdrAsync(System.DateTime DataStanu);

        /// <summary>
        /// Same signature as PobierzKatalogSIMCAdr under a different Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMCResponse")]
        PlikKatalog PobierzKatalogSIMC(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzKatalogSIMC.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMCResponse")]
        System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogSIMCAsync(System.DateTime DataStanu);

        /// <summary>
        /// Same DataStanu-to-PlikKatalog signature again.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMCStat", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMCStatResponse")]
        PlikKatalog PobierzKatalogSIMCStat(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzKatalogSIMCStat.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMCStat", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogSIMCStatResponse")]
        System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogSIMCStatAsync(System.DateTime DataStanu);

        /// <summary>
        /// Same DataStanu-to-PlikKatalog signature, under its own Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogULIC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogULICResponse")]
        PlikKatalog PobierzKatalogULIC(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzKatalogULIC.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogULIC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogULICResponse")]
        System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogULICAsync(System.DateTime DataStanu);

        /// <summary>
        /// Same signature as PobierzKatalogULIC.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogULICAdr", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogULICAdrResponse")]
        PlikKatalog PobierzKatalogULICAdr(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzKatalogULICAdr.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogULICAdr", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogULICAdrResponse")]
        System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogULICAdrAsync(System.DateTime DataStanu);

        /// <summary>
        /// Same DataStanu-to-PlikKatalog signature.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogULICBezDzielnic", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogULICBezDzielnicResponse")]
        PlikKatalog PobierzKatalogULICBezDzielnic(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzKatalogULICBezDzielnic.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogULICBezDzielnic", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogULICBezDzielnicResponse")]
        System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogULICBezDzielnicAsync(System.DateTime DataStanu);

        /// <summary>
        /// Breaks the PobierzKatalog naming pattern but keeps the same signature and PlikKatalog
        /// result.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzStaryKatalogULIC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzStaryKatalogULICResponse")]
        PlikKatalog PobierzStaryKatalogULIC(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzStaryKatalogULIC.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzStaryKatalogULIC", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzStaryKatalogULICResponse")]
        System.Threading.Tasks.Task<PlikKatalog> PobierzStaryKatalogULICAsync(System.DateTime DataStanu);

        /// <summary>
        /// Last of the eleven PlikKatalog operations.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogWMRODZ", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogWMRODZResponse")]
        PlikKatalog PobierzKatalogWMRODZ(System.DateTime DataStanu);

        /// <summary>
        /// Task form of PobierzKatalogWMRODZ.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzKatalogWMRODZ", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzKatalogWMRODZResponse")]
        System.Threading.Tasks.Task<PlikKatalog> PobierzKatalogWMRODZAsync(System.DateTime DataStanu);

        /// <summary>
        /// First of nine operations that take DateTime stanod and stando and return one PlikZmiany;
        /// each value keeps its own Kind, so mixing Local and Utc sends two different offsets.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyTercUrzedowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyTercUrzedowyResponse")]
        PlikZmiany PobierzZmianyTercUrzedowy(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Task form of PobierzZmianyTercUrzedowy.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyTercUrzedowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyTercUrzedowyResponse")]
        System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyTercUrzedowyAsync(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Same stanod and stando pair and PlikZmiany result; only the Action differs.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyTercAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyTercAdresowyResponse")]
        PlikZmiany PobierzZmianyTercAdresowy(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Task form of PobierzZmianyTercAdresowy.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyTercAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyTercAdresowyResponse")]
        System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyTercAdresowyAsync(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Same stanod/stando signature, under its own Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyNTS", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyNTSResponse")]
        PlikZmiany PobierzZmianyNTS(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Task form of PobierzZmianyNTS.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyNTS", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyNTSResponse")]
        System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyNTSAsync(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Same signature as the other PlikZmiany operations.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianySimcUrzedowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianySimcUrzedowyResponse")]
        PlikZmiany PobierzZmianySimcUrzedowy(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Task form of PobierzZmianySimcUrzedowy.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianySimcUrzedowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianySimcUrzedowyResponse")]
        System.Threading.Tasks.Task<PlikZmiany> PobierzZmianySimcUrzedowyAsync(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Same stanod/stando signature.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianySimcAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianySimcAdresowyResponse")]
        PlikZmiany PobierzZmianySimcAdresowy(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Task form of PobierzZmianySimcAdresowy.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianySimcAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianySimcAdresowyResponse")]
        System.Threading.Tasks.Task<PlikZmiany> PobierzZmianySimcAdresowyAsync(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Same stanod/stando signature, distinguished only by Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianySimcStatystyczny", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianySimcStatystycznyResponse")]
        PlikZmiany PobierzZmianySimcStatystyczny(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Task form of PobierzZmianySimcStatystyczny.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianySimcStatystyczny", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianySimcStatystycznyResponse")]
        System.Threading.Tasks.Task<PlikZmiany> PobierzZmianySimcStatystycznyAsync(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Same signature once more.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicUrzedowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicUrzedowyResponse")]
        PlikZmiany PobierzZmianyUlicUrzedowy(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Task form of PobierzZmianyUlicUrzedowy.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicUrzedowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicUrzedowyResponse")]
        System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyUlicUrzedowyAsync(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Same stanod/stando signature.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicAdresowyResponse")]
        PlikZmiany PobierzZmianyUlicAdresowy(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Task form of PobierzZmianyUlicAdresowy.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicAdresowyResponse")]
        System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyUlicAdresowyAsync(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Last of the nine PlikZmiany operations.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicBezDzielnic", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicBezDzielnicResponse")]
        PlikZmiany PobierzZmianyUlicBezDzielnic(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Task form of PobierzZmianyUlicBezDzielnic.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicBezDzielnic", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzZmianyUlicBezDzielnicResponse")]
        System.Threading.Tasks.Task<PlikZmiany> PobierzZmianyUlicBezDzielnicAsync(System.DateTime stanod, System.DateTime stando);

        /// <summary>
        /// Takes three strings, rok, kwartal and kodTerytorialny, and returns a single GeoTeryt;
        /// nothing on this side checks the strings before sending.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzGeoTerytPlikPelny", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzGeoTerytPlikPelnyResponse")]
        GeoTeryt PobierzGeoTerytPlikPelny(string rok, string kwartal, string kodTerytorialny);

        /// <summary>
        /// Task form of PobierzGeoTerytPlikPelny.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzGeoTerytPlikPelny", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzGeoTerytPlikPelnyResponse")]
        System.Threading.Tasks.Task<GeoTeryt> PobierzGeoTerytPlikPelnyAsync(string rok, string kwartal, string kodTerytorialny);

        /// <summary>
        /// Same three strings and GeoTeryt result as PobierzGeoTerytPlikPelny; only the Action
        /// differs.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzGeoTerytPlikRoznicowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzGeoTerytPlikRoznicowyResponse")]
        GeoTeryt PobierzGeoTerytPlikRoznicowy(string rok, string kwartal, string kodTerytorialny);

        /// <summary>
        /// Task form of PobierzGeoTerytPlikRoznicowy.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/PobierzGeoTerytPlikRoznicowy", ReplyAction = "http://tempuri.org/ITerytWs1/PobierzGeoTerytPlikRoznicowyResponse")]
        System.Threading.Tasks.Task<GeoTeryt> PobierzGeoTerytPlikRoznicowyAsync(string rok, string kwartal, string kodTerytorialny);

        /// <summary>
        /// Single string symbolMsc; the result items are ZweryfikowanyAdresBezUlic.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaMiejscowosci", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaMiejscowosciResponse")]
        ZweryfikowanyAdresBezUlic[] WeryfikujAdresDlaMiejscowosci(string symbolMsc);

        /// <summary>
        /// Task form of WeryfikujAdresDlaMiejscowosci.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaMiejscowosci", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaMiejscowosciResponse")]
        System.Threading.Tasks.Task<ZweryfikowanyAdresBezUlic[]> WeryfikujAdresDlaMiejscowosciAsync(string symbolMsc);

        /// <summary>
        /// Same symbolMsc argument and result type as WeryfikujAdresDlaMiejscowosci, under its own
        /// Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaMiejscowosciAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaMiejscowosciAdresowyResponse")]
        ZweryfikowanyAdresBezUlic[] WeryfikujAdresDlaMiejscowosciAdresowy(string symbolMsc);

        /// <summary>
        /// Task form of WeryfikujAdresDlaMiejscowosciAdresowy.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaMiejscowosciAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaMiejscowosciAdresowyResponse")]
        System.Threading.Tasks.Task<ZweryfikowanyAdresBezUlic[]> WeryfikujAdresDlaMiejscowosciAdresowyAsync(string symbolMsc);

        /// <summary>
        /// Adds SymUl after symbolMsc and returns ZweryfikowanyAdres items; the capital S in SymUl
        /// is part of the element name sent.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaUlic", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaUlicResponse")]
        ZweryfikowanyAdres[] WeryfikujAdresDlaUlic(string symbolMsc, string SymUl);

        /// <summary>
        /// Task form of WeryfikujAdresDlaUlic.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaUlic", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaUlicResponse")]
        System.Threading.Tasks.Task<ZweryfikowanyAdres[]> WeryfikujAdresDlaUlicAsync(string symbolMsc, string SymUl);

        /// <summary>
        /// Same two strings and ZweryfikowanyAdres result as WeryfikujAdresDlaUlic.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaUlicAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaUlicAdresowyResponse")]
        ZweryfikowanyAdres[] WeryfikujAdresDlaUlicAdresowy(string symbolMsc, string SymUl);

        /// <summary>
        /// Task form of WeryfikujAdresDlaUlicAdresowy.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaUlicAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresDlaUlicAdresowyResponse")]
        System.Threading.Tasks.Task<ZweryfikowanyAdres[]> WeryfikujAdresDlaUlicAdresowyAsync(string symbolMsc, string SymUl);

        /// <summary>
        /// Five strings, Wojewodztwo, Powiat, Gmina, Miejscowosc and Rodzaj, returning
        /// ZweryfikowanyAdresBezUlic; each becomes an element with that exact capitalised name.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresWmiejscowosci", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresWmiejscowosciResponse")]
        ZweryfikowanyAdresBezUlic[] WeryfikujAdresWmiejscowosci(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj);

        /// <summary>
        /// Task form of WeryfikujAdresWmiejscowosci.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresWmiejscowosci", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresWmiejscowosciResponse")]
        System.Threading.Tasks.Task<ZweryfikowanyAdresBezUlic[]> WeryfikujAdresWmiejscowosciAsync(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj);

        /// <summary>
        /// Same five arguments and result as WeryfikujAdresWmiejscowosci, under its own Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresWmiejscowosciAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresWmiejscowosciAdresowyResponse")]
        ZweryfikowanyAdresBezUlic[] WeryfikujAdresWmiejscowosciAdresowy(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj);

        /// <summary>
        /// Task form of WeryfikujAdresWmiejscowosciAdresowy.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujAdresWmiejscowosciAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujAdresWmiejscowosciAdresowyResponse")]
        System.Threading.Tasks.Task<ZweryfikowanyAdresBezUlic[]> WeryfikujAdresWmiejscowosciAdresowyAsync(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj);

        /// <summary>
        /// Adds NazwaUlicy to the five strings of WeryfikujAdresWmiejscowosci and returns
        /// ZweryfikowanyAdres.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujNazwaAdresUlic", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujNazwaAdresUlicResponse")]
        ZweryfikowanyAdres[] WeryfikujNazwaAdresUlic(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj, string NazwaUlicy);

        /// <summary>
        /// Task form of WeryfikujNazwaAdresUlic.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujNazwaAdresUlic", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujNazwaAdresUlicResponse")]
        System.Threading.Tasks.Task<ZweryfikowanyAdres[]> WeryfikujNazwaAdresUlicAsync(string Wojewodztwo, string Powiat, string Gmina, string Miejscowosc, string Rodzaj, string NazwaUlicy);

        /// <summary>
        /// Same six positions as WeryfikujNazwaAdresUlic but with different names, nazwaWoj through
        /// nazwaUlicy, so its request elements differ from that operation's.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujNazwaAdresUlicAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujNazwaAdresUlicAdresowyResponse")]
        ZweryfikowanyAdres[] WeryfikujNazwaAdresUlicAdresowy(string nazwaWoj, string nazwaPow, string nazwaGmi, string nazwaMiejscowosc, string rodzajMiejsc, string nazwaUlicy);

        /// <summary>
        /// Task form of WeryfikujNazwaAdresUlicAdresowy, with the same lower-case names.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WeryfikujNazwaAdresUlicAdresowy", ReplyAction = "http://tempuri.org/ITerytWs1/WeryfikujNazwaAdresUlicAdresowyResponse")]
        System.Threading.Tasks.Task<ZweryfikowanyAdres[]> WeryfikujNazwaAdresUlicAdresowyAsync(string nazwaWoj, string nazwaPow, string nazwaGmi, string nazwaMiejscowosc, string rodzajMiejsc, string nazwaUlicy);

        /// <summary>
        /// Single string nazwa; returns JednostkaPodzialuTerytorialnego items, the type shared with
        /// two register searches below.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajJPT", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajJPTResponse")]
        JednostkaPodzialuTerytorialnego[] WyszukajJPT(string nazwa);

        /// <summary>
        /// Task form of WyszukajJPT.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajJPT", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajJPTResponse")]
        System.Threading.Tasks.Task<JednostkaPodzialuTerytorialnego[]> WyszukajJPTAsync(string nazwa);

        /// <summary>
        /// Two strings; the results are Miejscowosc, the same item type as
        /// PobierzListeMiejscowosciWGminie.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowosc", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscResponse")]
        Miejscowosc[] WyszukajMiejscowosc(string nazwaMiejscowosci, string identyfikatorMiejscowosci);

        /// <summary>
        /// Task form of WyszukajMiejscowosc.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowosc", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscResponse")]
        System.Threading.Tasks.Task<Miejscowosc[]> WyszukajMiejscowoscAsync(string nazwaMiejscowosci, string identyfikatorMiejscowosci);

        /// <summary>
        /// Adds nazwaWoj, nazwaPow and nazwaGmi before the two strings of WyszukajMiejscowosc.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWJPT", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWJPTResponse")]
        Miejscowosc[] WyszukajMiejscowoscWJPT(string nazwaWoj, string nazwaPow, string nazwaGmi, string nazwaMiejscowosci, string identyfikatorMiejscowosci);

        /// <summary>
        /// Task form of WyszukajMiejscowoscWJPT.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWJPT", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWJPTResponse")]
        System.Threading.Tasks.Task<Miejscowosc[]> WyszukajMiejscowoscWJPTAsync(string nazwaWoj, string nazwaPow, string nazwaGmi, string nazwaMiejscowosci, string identyfikatorMiejscowosci);

        /// <summary>
        /// Three lower-case strings, nazwaulicy, cecha and nazwamiejscowosci; the results are Ulica
        /// items.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUlice", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceResponse")]
        Ulica[] WyszukajUlice(string nazwaulicy, string cecha, string nazwamiejscowosci);

        /// <summary>
        /// Task form of WyszukajUlice.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUlice", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceResponse")]
        System.Threading.Tasks.Task<Ulica[]> WyszukajUliceAsync(string nazwaulicy, string cecha, string nazwamiejscowosci);

        /// <summary>
        /// First operation sending an identyfikatory array; each item carries only its
        /// ExtensionData, so an item built with new goes out empty.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrze", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeResponse")]
        JednostkaPodzialuTerytorialnego[] WyszukajJednostkeWRejestrze(string nazwa, identyfikatory[] identyfiks, string kategoria, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajJednostkeWRejestrze.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrze", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeResponse")]
        System.Threading.Tasks.Task<JednostkaPodzialuTerytorialnego[]> WyszukajJednostkeWRejestrzeAsync(string nazwa, identyfikatory[] identyfiks, string kategoria, System.DateTime DataStanu);

        /// <summary>
        /// WyszukajJednostkeWRejestrze with zawezenieRekordow, odKtoregoRekordu and iloscRekordow
        /// inserted before DataStanu; the two ints go out as xs:int.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLS", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLSResponse")]
        JednostkaPodzialuTerytorialnego[] WyszukajJednostkeWRejestrzeWebLS(string nazwa, identyfikatory[] identyfiks, string kategoria, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajJednostkeWRejestrzeWebLS.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLS", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLSResponse")]
        System.Threading.Tasks.Task<JednostkaPodzialuTerytorialnego[]> WyszukajJednostkeWRejestrzeWebLSAsync(string nazwa, identyfikatory[] identyfiks, string kategoria, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Takes exactly the arguments of WyszukajJednostkeWRejestrze, not those of the WebLS
        /// variant, and returns a single int.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLSCount", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLSCountResponse")]
        int WyszukajJednostkeWRejestrzeWebLSCount(string nazwa, identyfikatory[] identyfiks, string kategoria, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajJednostkeWRejestrzeWebLSCount, completing with that int.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLSCount", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLSCountResponse")]
        System.Threading.Tasks.Task<int> WyszukajJednostkeWRejestrzeWebLSCountAsync(string nazwa, identyfikatory[] identyfiks, string kategoria, System.DateTime DataStanu);

        /// <summary>
        /// Same seven arguments as WyszukajJednostkeWRejestrzeWebLS; only the Action and the
        /// JednostkaPodzialuTerytorialnegoDoSortowania item type differ.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLSZSortowaniem", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLSZSortowaniemResponse")]
        JednostkaPodzialuTerytorialnegoDoSortowania[] WyszukajJednostkeWRejestrzeWebLSZSortowaniem(string nazwa, identyfikatory[] identyfiks, string kategoria, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajJednostkeWRejestrzeWebLSZSortowaniem.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLSZSortowaniem", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajJednostkeWRejestrzeWebLSZSortowaniemResponse")]
        System.Threading.Tasks.Task<JednostkaPodzialuTerytorialnegoDoSortowania[]> WyszukajJednostkeWRejestrzeWebLSZSortowaniemAsync(string nazwa, identyfikatory[] identyfiks, string kategoria, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Five arguments, including the identyfikatory array named identyfiks; returns
        /// WyszukanaMiejscowosc items.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWRejestrze", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWRejestrzeResponse")]
        WyszukanaMiejscowosc[] WyszukajMiejscowoscWRejestrze(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajMiejscowoscWRejestrze.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWRejestrze", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWRejestrzeResponse")]
        System.Threading.Tasks.Task<WyszukanaMiejscowosc[]> WyszukajMiejscowoscWRejestrzeAsync(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, System.DateTime DataStanu);

        /// <summary>
        /// Same layout as WyszukajMiejscowoscWRejestrze, with cecha and identyfikator in place of
        /// rodzajMiejscowosci and symbol; returns WyszukanaUlica.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUliceWRejestrze", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceWRejestrzeResponse")]
        WyszukanaUlica[] WyszukajUliceWRejestrze(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajUliceWRejestrze.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUliceWRejestrze", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceWRejestrzeResponse")]
        System.Threading.Tasks.Task<WyszukanaUlica[]> WyszukajUliceWRejestrzeAsync(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, System.DateTime DataStanu);

        /// <summary>
        /// Adds czyPelnaNazwa and iloscRekordow, before DataStanu, to the arguments of
        /// WyszukajMiejscowoscWRejestrze.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWeb", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebResponse")]
        WyszukanaMiejscowosc[] WyszukajMiejscowoscWeb(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajMiejscowoscWeb.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWeb", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebResponse")]
        System.Threading.Tasks.Task<WyszukanaMiejscowosc[]> WyszukajMiejscowoscWebAsync(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Ten arguments; the identyfikatory array here is named idents, not identyfiks as in the
        /// other search operations, so its request element carries that name.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebLS", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebLSResponse")]
        WyszukanaMiejscowoscZPodstawowa[] WyszukajMiejscowoscWebLS(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] idents, bool czyPelnaNazwa, bool czyFragmentNazwy, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajMiejscowoscWebLS; its array parameter must keep the name idents to
        /// match the blocking method.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebLS", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebLSResponse")]
        System.Threading.Tasks.Task<WyszukanaMiejscowoscZPodstawowa[]> WyszukajMiejscowoscWebLSAsync(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] idents, bool czyPelnaNazwa, bool czyFragmentNazwy, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Arguments of WyszukajMiejscowoscWeb without iloscRekordow; returns one int.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebCount", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebCountResponse")]
        int WyszukajMiejscowoscWebCount(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajMiejscowoscWebCount.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebCount", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebCountResponse")]
        System.Threading.Tasks.Task<int> WyszukajMiejscowoscWebCountAsync(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, System.DateTime DataStanu);

        /// <summary>
        /// Arguments of WyszukajMiejscowoscWebLS without zawezenieRekordow, odKtoregoRekordu and
        /// iloscRekordow, with the array named identyfiks.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebCountLS", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebCountLSResponse")]
        int WyszukajMiejscowoscWebCountLS(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajMiejscowoscWebCountLS.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebCountLS", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajMiejscowoscWebCountLSResponse")]
        System.Threading.Tasks.Task<int> WyszukajMiejscowoscWebCountLSAsync(string nazwa, string rodzajMiejscowosci, string symbol, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, System.DateTime DataStanu);

        /// <summary>
        /// Same layout as WyszukajMiejscowoscWeb, with cecha and identyfikator in the second and
        /// third positions; returns WyszukanaUlica.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUliceWeb", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceWebResponse")]
        WyszukanaUlica[] WyszukajUliceWeb(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajUliceWeb.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUliceWeb", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceWebResponse")]
        System.Threading.Tasks.Task<WyszukanaUlica[]> WyszukajUliceWebAsync(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Arguments of WyszukajUliceWeb without iloscRekordow; returns one int.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUliceWebCount", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceWebCountResponse")]
        int WyszukajUliceWebCount(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajUliceWebCount.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUliceWebCount", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceWebCountResponse")]
        System.Threading.Tasks.Task<int> WyszukajUliceWebCountAsync(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, System.DateTime DataStanu);

        /// <summary>
        /// Ten arguments in the WyszukajMiejscowoscWebLS layout, with the array named identyfiks;
        /// returns WyszukanaUlicaZPodstawowa.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUliceWebLS", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceWebLSResponse")]
        WyszukanaUlicaZPodstawowa[] WyszukajUliceWebLS(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajUliceWebLS.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUliceWebLS", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceWebLSResponse")]
        System.Threading.Tasks.Task<WyszukanaUlicaZPodstawowa[]> WyszukajUliceWebLSAsync(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, bool zawezenieRekordow, int odKtoregoRekordu, int iloscRekordow, System.DateTime DataStanu);

        /// <summary>
        /// Arguments of WyszukajUliceWebLS without zawezenieRekordow, odKtoregoRekordu and
        /// iloscRekordow; returns one int.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUliceWebLSCount", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceWebLSCountResponse")]
        int WyszukajUliceWebLSCount(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, System.DateTime DataStanu);

        /// <summary>
        /// Task form of WyszukajUliceWebLSCount.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/WyszukajUliceWebLSCount", ReplyAction = "http://tempuri.org/ITerytWs1/WyszukajUliceWebLSCountResponse")]
        System.Threading.Tasks.Task<int> WyszukajUliceWebLSCountAsync(string nazwa, string cecha, string identyfikator, identyfikatory[] identyfiks, bool czyPelnaNazwa, bool czyFragmentNazwy, System.DateTime DataStanu);

        /// <summary>
        /// The only operation whose sole argument is an int, wybierz; it returns a single
        /// Statystki.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/TerytWLiczbach", ReplyAction = "http://tempuri.org/ITerytWs1/TerytWLiczbachResponse")]
        Statystki TerytWLiczbach(int wybierz);

        /// <summary>
        /// Task form of TerytWLiczbach.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/TerytWLiczbach", ReplyAction = "http://tempuri.org/ITerytWs1/TerytWLiczbachResponse")]
        System.Threading.Tasks.Task<Statystki> TerytWLiczbachAsync(int wybierz);

        /// <summary>
        /// First of three parameterless operations returning a single string.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/CiekawostkiTERC", ReplyAction = "http://tempuri.org/ITerytWs1/CiekawostkiTERCResponse")]
        string CiekawostkiTERC();

        /// <summary>
        /// Task form of CiekawostkiTERC.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/CiekawostkiTERC", ReplyAction = "http://tempuri.org/ITerytWs1/CiekawostkiTERCResponse")]
        System.Threading.Tasks.Task<string> CiekawostkiTERCAsync();

        /// <summary>
        /// Same empty request and string reply as CiekawostkiTERC, under its own Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/CiekawostkiSIMC", ReplyAction = "http://tempuri.org/ITerytWs1/CiekawostkiSIMCResponse")]
        string CiekawostkiSIMC();

        /// <summary>
        /// Task form of CiekawostkiSIMC.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/CiekawostkiSIMC", ReplyAction = "http://tempuri.org/ITerytWs1/CiekawostkiSIMCResponse")]
        System.Threading.Tasks.Task<string> CiekawostkiSIMCAsync();

        /// <summary>
        /// Last of the three parameterless string operations.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/CiekawostkiULIC", ReplyAction = "http://tempuri.org/ITerytWs1/CiekawostkiULICResponse")]
        string CiekawostkiULIC();

        /// <summary>
        /// Task form of CiekawostkiULIC.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/CiekawostkiULIC", ReplyAction = "http://tempuri.org/ITerytWs1/CiekawostkiULICResponse")]
        System.Threading.Tasks.Task<string> CiekawostkiULICAsync();

        /// <summary>
        /// Parameterless; returns one Licznosc object that holds only extension data.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/LicznoscJednostek", ReplyAction = "http://tempuri.org/ITerytWs1/LicznoscJednostekResponse")]
        Licznosc LicznoscJednostek();

        /// <summary>
        /// Task form of LicznoscJednostek.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/LicznoscJednostek", ReplyAction = "http://tempuri.org/ITerytWs1/LicznoscJednostekResponse")]
        System.Threading.Tasks.Task<Licznosc> LicznoscJednostekAsync();

        /// <summary>
        /// First of three operations with the same six strings, woj, pow, gmi, rodz, symbolMsc and
        /// SymUl; this one returns ObiektyZZ items, a type with the same name as the operation.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/ObiektyZZ", ReplyAction = "http://tempuri.org/ITerytWs1/ObiektyZZResponse")]
        ObiektyZZ[] ObiektyZZ(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl);

        /// <summary>
        /// Task form of the ObiektyZZ operation.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/ObiektyZZ", ReplyAction = "http://tempuri.org/ITerytWs1/ObiektyZZResponse")]
        System.Threading.Tasks.Task<ObiektyZZ[]> ObiektyZZAsync(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl);

        /// <summary>
        /// Same six strings as ObiektyZZ; returns AdresoBudynki items.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresBudynkow", ReplyAction = "http://tempuri.org/ITerytWs1/AdresBudynkowResponse")]
        AdresoBudynki[] AdresBudynkow(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl);

        /// <summary>
        /// Task form of AdresBudynkow.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresBudynkow", ReplyAction = "http://tempuri.org/ITerytWs1/AdresBudynkowResponse")]
        System.Threading.Tasks.Task<AdresoBudynki[]> AdresBudynkowAsync(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl);

        /// <summary>
        /// Same six strings again; returns AdresoBudynkiMieszkania items.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresBudynkowMieszkania", ReplyAction = "http://tempuri.org/ITerytWs1/AdresBudynkowMieszkaniaResponse")]
        AdresoBudynkiMieszkania[] AdresBudynkowMieszkania(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl);

        /// <summary>
        /// Task form of AdresBudynkowMieszkania.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresBudynkowMieszkania", ReplyAction = "http://tempuri.org/ITerytWs1/AdresBudynkowMieszkaniaResponse")]
        System.Threading.Tasks.Task<AdresoBudynkiMieszkania[]> AdresBudynkowMieszkaniaAsync(string woj, string pow, string gmi, string rodz, string symbolMsc, string SymUl);

        /// <summary>
        /// First of six operations that take woj, pow, gmi, rodz, formatDanych and DataStanu and
        /// return one PlikZbioryNOBC; only the Action tells them apart.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/ZbiorObiektowZZ", ReplyAction = "http://tempuri.org/ITerytWs1/ZbiorObiektowZZResponse")]
        PlikZbioryNOBC ZbiorObiektowZZ(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);

        /// <summary>
        /// Task form of ZbiorObiektowZZ; formatDanych is sent verbatim as a string.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/ZbiorObiektowZZ", ReplyAction = "http://tempuri.org/ITerytWs1/ZbiorObiektowZZResponse")]
        System.Threading.Tasks.Task<PlikZbioryNOBC> ZbiorObiektowZZAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);

        /// <summary>
        /// Same six arguments and PlikZbioryNOBC result as ZbiorObiektowZZ.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresyBudynkowZIdentyfikatoremAdresu", ReplyAction = "http://tempuri.org/ITerytWs1/AdresyBudynkowZIdentyfikatoremAdresuResponse")]
        PlikZbioryNOBC AdresyBudynkowZIdentyfikatoremAdresu(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);

        /// <summary>
        /// Task form of AdresyBudynkowZIdentyfikatoremAdresu.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresyBudynkowZIdentyfikatoremAdresu", ReplyAction = "http://tempuri.org/ITerytWs1/AdresyBudynkowZIdentyfikatoremAdresuResponse")]
        System.Threading.Tasks.Task<PlikZbioryNOBC> AdresyBudynkowZIdentyfikatoremAdresuAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);

        /// <summary>
        /// Same signature, distinguished only by Action.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresyBudynkowZIdentyfikatoremBudynku", ReplyAction = "http://tempuri.org/ITerytWs1/AdresyBudynkowZIdentyfikatoremBudynkuResponse")]
        PlikZbioryNOBC AdresyBudynkowZIdentyfikatoremBudynku(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);

        /// <summary>
        /// Task form of AdresyBudynkowZIdentyfikatoremBudynku.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresyBudynkowZIdentyfikatoremBudynku", ReplyAction = "http://tempuri.org/ITerytWs1/AdresyBudynkowZIdentyfikatoremBudynkuResponse")]
        System.Threading.Tasks.Task<PlikZbioryNOBC> AdresyBudynkowZIdentyfikatoremBudynkuAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);

        /// <summary>
        /// Same six-argument, PlikZbioryNOBC signature.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresyBudynkow", ReplyAction = "http://tempuri.org/ITerytWs1/AdresyBudynkowResponse")]
        PlikZbioryNOBC AdresyBudynkow(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);

        /// <summary>
        /// Task form of AdresyBudynkow.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresyBudynkow", ReplyAction = "http://tempuri.org/ITerytWs1/AdresyBudynkowResponse")]
        System.Threading.Tasks.Task<PlikZbioryNOBC> AdresyBudynkowAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);

        /// <summary>
        /// Same signature again.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresyBudynkowZLiczbaMieszkan", ReplyAction = "http://tempuri.org/ITerytWs1/AdresyBudynkowZLiczbaMieszkanResponse")]
        PlikZbioryNOBC AdresyBudynkowZLiczbaMieszkan(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);

        /// <summary>
        /// Task form of AdresyBudynkowZLiczbaMieszkan.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresyBudynkowZLiczbaMieszkan", ReplyAction = "http://tempuri.org/ITerytWs1/AdresyBudynkowZLiczbaMieszkanResponse")]
        System.Threading.Tasks.Task<PlikZbioryNOBC> AdresyBudynkowZLiczbaMieszkanAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);

        /// <summary>
        /// Last of the six PlikZbioryNOBC operations.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresyBudynkowImieszkania", ReplyAction = "http://tempuri.org/ITerytWs1/AdresyBudynkowImieszkaniaResponse")]
        PlikZbioryNOBC AdresyBudynkowImieszkania(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);

        /// <summary>
        /// Task form of AdresyBudynkowImieszkania, sharing its Action and ReplyAction.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITerytWs1/AdresyBudynkowImieszkania", ReplyAction = "http://tempuri.org/ITerytWs1/AdresyBudynkowImieszkaniaResponse")]
        System.Threading.Tasks.Task<PlikZbioryNOBC> AdresyBudynkowImieszkaniaAsync(string woj, string pow, string gmi, string rodz, string formatDanych, System.DateTime DataStanu);
    }
}
