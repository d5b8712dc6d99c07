namespace PrilaDex.Common.Business.Interfaces.HtmlPreview
{
    /// <summary>
    /// An HTML preview page built by the creation service.
    /// </summary>
    public class HtmlCreationResult
    {
    }
}
