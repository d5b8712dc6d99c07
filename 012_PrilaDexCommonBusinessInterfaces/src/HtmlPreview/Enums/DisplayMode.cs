/*
 * Where the preview appears: right panel, bottom panel, window, or automatic.
 */
namespace PrilaDex.Common.Business.Interfaces.HtmlPreview.Enums
{
    public enum DisplayMode
    {
        PanelOnRight,
        PanelOnBottom,
        Window,
        Auto
    }
}
