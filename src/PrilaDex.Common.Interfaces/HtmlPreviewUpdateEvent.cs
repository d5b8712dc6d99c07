namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Shows or hides the HTML previews of a tab: those of the data name, or all of them when the
    /// name is empty.
    /// </summary>
    public class HtmlPreviewUpdateEvent
    {
        public string DataName { get; set; }

        public bool ShowPreview { get; set; }
    }
}
