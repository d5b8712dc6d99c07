namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    /// <summary>
    /// Loads the JPK reports that pass a filter. 005's ImpFinderControl.cs declares this interface
    /// beside an older copy of IJpkFilter (JPKFilter_Class.cs holds the fuller one); that file stays
    /// out of the build as the duplicate, and the loader contract stands here.
    /// </summary>
    public interface IJpkLoader
    {
        IJpkFilter Filter { get; set; }

        IJpkReportRecord[] Jpks { get; }

        void LoadJpks();
    }
}
