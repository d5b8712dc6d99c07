namespace PrilaDex.App.Interfaces.Events
{
    /// <summary>
    /// Shows or hides the HTML preview of the data named (every preview when the name is empty).
    /// </summary>
    public class HtmlPreviewUpdateEvent
    {
        public HtmlPreviewUpdateEvent(string dataName, bool showPreview)
        {
            DataName = dataName;
            ShowPreview = showPreview;
        }

        public string DataName { get; }

        public bool ShowPreview { get; }
    }
}
