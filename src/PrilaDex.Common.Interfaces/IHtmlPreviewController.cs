namespace PrilaDex.Common.Interfaces
{
    public interface IHtmlPreviewController
    {
    }
}
