/*
 * Keeps a print-report checkbox state for each document type shortcut, and prints a report
 * automatically for a document id and type.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IPrintClassicReportService
    {
        bool IsPrintReportChecked(string documentTypeShortcut);
        void SavePrintReportCheckboxState(string documentTypeShortcut, bool isCheckboxChecked);        
        void PrintReportAutomatically(int documentId, int docType);
    }
}
