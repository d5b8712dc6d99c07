/*
 * Whether the preview is docked or floating.
 */
namespace PrilaDex.Common.Business.Interfaces.HtmlPreview.Enums
{
    public enum PreviewMode
    {
        Dock,
        Floating
    }
}
