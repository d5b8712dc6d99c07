/*
 * Horizontal placement: right, left or center.
 */
namespace PrilaDex
{
    public enum Position
    {
        Right,
        Left,
        Center
    }
}
