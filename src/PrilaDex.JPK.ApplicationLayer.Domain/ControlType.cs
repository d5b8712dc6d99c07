/*
 * Numbered by position: EfectiveOpen is 0, which is also the default.
 */
namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    public enum ControlType
    {
        EfectiveOpen,
        WebClient,
    }
}
