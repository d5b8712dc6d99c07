/*
 * Kind of document position: plain, a set, or an element of a set.
 */
namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum DocumentPositionType
    {
        Default = 0,
        Set = 1,
        SetElement = 2
    }
}
