/*
 * What a link-serving card index does with its frame when its link ends.
 */
namespace PrilaDex.App.Interfaces.DTO
{
    public enum FrameClosingMode
    {
        Bury,
        Close,
        Minimize,
    }
}
