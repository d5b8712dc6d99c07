/*
 * Numbered by position, so the default value 0 is Monthly, not None.
 */
namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    public enum JPKVAT7PreiodKind
    {
        Monthly,
        None,
        Quarterly,
    }
}
