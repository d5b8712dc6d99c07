/*
 * No member sets a number, so Contextless is 0 and epuap is 8; reordering members renumbers them.
 */
namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    public enum AuthorizationType
    {
        Contextless,
        DigitalSignature,
        Empty,
        Logowanie,
        QualifiedSignature,
        TrustedProfile,
        Unknown,
        ePUAP,
        epuap,
    }
}
