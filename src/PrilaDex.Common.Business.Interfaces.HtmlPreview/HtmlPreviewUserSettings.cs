namespace PrilaDex.Common.Business.Interfaces.HtmlPreview
{
    /// <summary>
    /// The user's settings of the HTML previews.
    /// </summary>
    public class HtmlPreviewUserSettings
    {
    }
}
