namespace PrilaDex.Common.Business.Interfaces.HtmlPreview
{
    /// <summary>
    /// The definition of an HTML preview, found by the data name of the previewed records.
    /// </summary>
    public class HtmlPreviewDefinition
    {
    }
}
