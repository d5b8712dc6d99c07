/*
 * Holds a read-only snapshot of one contractor's identifiers, Active flag, agreement states and
 * anonymised state for contractor lists. Every value is fixed by the constructor and exposed
 * through getters only.
 */
namespace PrilaDex.DocumentsSystem.Services
{
  /// <summary>
  /// Agregat informacji wymaganych na mnianującej liście kontrahentów modułów elektronicznych.
  /// </summary>
  public class ContractorShortListInfo : IContractorShortListInfo, IAnonymizableContractor
  {
    #region Data
    private Symfonia.Common.Defs.IIdentifier _id;
    private string _shortcut;
    private string _name;
    private string _NIP;
    private string _NIPUE;
    private string _REGON;
    private string _PESEL;
    /// <summary>
    /// Null stays distinct from false here, and the getters return it unchanged.
    /// </summary>
    private bool? _agreementToSend;
    private bool? _agreementToReceive;
    private bool _active;
    private bool? _anonymized;
    #endregion

    #region Constructors

    /// <summary>
    /// Shorter overload that forwards every argument and passes null for anonymized, so Anonymized
    /// reads null for objects built this way.
    /// </summary>
    public ContractorShortListInfo(Symfonia.Common.Defs.IIdentifier id, string shortcut, string name, string nip, string nipue, string regon, string pesel, bool active, bool? hasAgreementToSend, bool? hasAgreementToReceive)
      : this(id, shortcut, name, nip, nipue, regon, pesel, active, hasAgreementToSend, hasAgreementToReceive, null)
    {


    }

    /// <summary>
    /// Stores each argument as given, with no validation, so a null id, name or number is accepted.
    /// </summary>
    public ContractorShortListInfo(Symfonia.Common.Defs.IIdentifier id, string shortcut, string name, string nip, string nipue, string regon, string pesel, bool active, bool? hasAgreementToSend, bool? hasAgreementToReceive, bool? anonymized)
    {
      _id = id;
      _shortcut = shortcut;
      _name = name;
      _NIP = nip;
      _NIPUE = nipue;
      _REGON = regon;
      _PESEL = pesel;
      _active = active;
      _agreementToSend = hasAgreementToSend;
      _agreementToReceive = hasAgreementToReceive;
      _anonymized = anonymized;

    }

    #endregion
    #region IContractorShortListInfo Members
    public Symfonia.Common.Defs.IIdentifier Id
    {
      get { return _id; }
    }

    public string Shortcut
    {
      get { return _shortcut; }
    }

    public string Name
    {
      get { return _name; }
    }

    public string NIP
    {
      get { return _NIP; }
    }

    public string NIPUE
    {
      get { return _NIPUE; }
    }

    public string REGON
    {
      get { return _REGON; }
    }

    public string PESEL
    {
      get { return _PESEL; }
    }

    /// <summary>
    /// Active is a plain bool, unlike the agreement and anonymised flags, which may be null.
    /// </summary>
    public bool Active
    {
      get { return _active; }
    }

    public bool? AgreementToSend
    {
      get { return _agreementToSend; }
    }

    public bool? AgreementToReceive
    {
      get { return _agreementToReceive; }
    }

    public bool? Anonymized
    {
      get { return _anonymized; }
    }

    #endregion
  }

}
