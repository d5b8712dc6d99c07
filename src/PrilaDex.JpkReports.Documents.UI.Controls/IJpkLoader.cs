namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    /// <summary>
    /// Loads the JPK report records that match its filter.
    /// </summary>
    public interface IJpkLoader
    {
        IJpkFilter Filter { get; set; }
        IJpkReportRecord[] Jpks { get; }
        void LoadJpks();
    }
}
