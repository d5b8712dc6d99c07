namespace PrilaDex.Common.Interfaces
{
    public interface ISecondaryHtmlPreviewController
    {
    }
}
