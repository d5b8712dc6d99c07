/*
 * Two enums list the ways a document can be sent. The public one offers combined "any possible
 * way" choices, while the internal full one names each individual channel.
 */
namespace PrilaDex.DocumentsSystem.Services
{
    public enum EDocumentSendWay
    {
        Unspecified,
        ToFolder,
        ByEmailSpecific,
        ByEmailContractor,
        ByAnyPossibleWay,
        ByAnyPossibleWayWithIndividualPrefered,
    }

    enum EDocumentSendWayFull
    {
        Unspecified,
        ToFolder,
        ByEmailSpecific,
        ByEmailContractor,
        ByIndividualAgreement,
        ByBiznesPortalAgreement,
        ByBiznesPortalEmail
    }
}
