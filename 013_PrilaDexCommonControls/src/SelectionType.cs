/*
 * Selection modes with explicit values, from None (0) to All (3).
 */
namespace PrilaDex.Common.Controls
{
    public enum SelectionType
    {
        None    = 0,
        Simple  = 1,
        Reverse = 2,
        All     = 3
    }
}
