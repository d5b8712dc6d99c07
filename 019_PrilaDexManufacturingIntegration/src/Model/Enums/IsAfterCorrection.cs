/*
 * Tells whether something refers to the state before or after correction.
 */
namespace PrilaDex.Manufacturing.Integration.Model.Enums
{
    public enum IsAfterCorrection
    {
        Before, //0
        After //1
    }
}
