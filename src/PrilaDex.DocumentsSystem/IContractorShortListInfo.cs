using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// A contractor as shown on the contractors list: identifiers, tax numbers, activity and whether
    /// e-invoice agreements to send and to receive exist (null when not known).
    /// </summary>
    public interface IContractorShortListInfo
    {
        IIdentifier Id { get; }
        string Shortcut { get; }
        string Name { get; }
        string NIP { get; }
        string NIPUE { get; }
        string REGON { get; }
        string PESEL { get; }
        bool Active { get; }
        bool? AgreementToSend { get; }
        bool? AgreementToReceive { get; }
    }

    /// <summary>
    /// A contractor whose personal data can be anonymized; null when not known.
    /// </summary>
    public interface IAnonymizableContractor
    {
        bool? Anonymized { get; }
    }
}
