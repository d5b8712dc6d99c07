namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// A second HTML preview that follows the first one.
    /// </summary>
    public interface ISecondaryHtmlPreviewController
    {
    }
}
