namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// A list that exports its grid data to an Excel file.
    /// </summary>
    public interface IExport
    {
        void ExportGridDataToExcel();
    }
}
