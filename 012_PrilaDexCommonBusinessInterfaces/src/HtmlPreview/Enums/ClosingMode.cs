/*
 * Preview closing behaviour: disabled or automatic.
 */
namespace PrilaDex.Common.Business.Interfaces.HtmlPreview.Enums
{
    public enum ClosingMode
    {
        Disable,
        Auto
    }
}
