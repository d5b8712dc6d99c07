/*
 * Whether a preview attachment is built in or external.
 */
namespace PrilaDex.Common.Business.Interfaces.HtmlPreview.Enums
{
    public enum AttachmentKind
    {
        BuildIn,
        External
    }
}
