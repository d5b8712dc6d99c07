/*
 * Alignment of a feature's text: left, right or center.
 */
namespace PrilaDex
{
    public enum TextAlignment
    {
        Left,
        Right,
        Center
    }
}
