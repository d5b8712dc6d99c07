/*
 * How the preview starts: disabled, manually or automatically.
 */
namespace PrilaDex.Common.Business.Interfaces.HtmlPreview.Enums
{
    public enum StartupMode
    {
        Disable,
        Manual,
        Auto
    }
}
