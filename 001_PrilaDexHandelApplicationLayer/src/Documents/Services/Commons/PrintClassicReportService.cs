/*
 * Stores and reads a per-document-type auto-print flag in the Admin.ini profile under the document
 * type shortcut and a fixed key, and delegates the actual printing to the HMF navigator.
 */
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class PrintClassicReportService : IPrintClassicReportService
    {
        private readonly IHmfNavigator hmfNavigator;
        private readonly Handel.Interfaces.Repositories.IProfileRepository profileRepository;

        private const string PROFILE = "Admin.ini";
        private const string KEY = "DrukujAutomatycznie";

        public PrintClassicReportService(IHmfNavigator hmfNavigator, Handel.Interfaces.Repositories.IProfileRepository profileRepository)
        {
            this.hmfNavigator = hmfNavigator;
            this.profileRepository = profileRepository;
        }

        public bool IsPrintReportChecked(string documentTypeShortcut)
        {
            return profileRepository.GetProfileBool(PROFILE, documentTypeShortcut, KEY);
        }

        public void PrintReportAutomatically(int documentId, int docType)
        {
            hmfNavigator.PrintReportAutomatically(documentId, docType);
        }

        public void SavePrintReportCheckboxState(string documentTypeShortcut, bool isCheckboxChecked)
        {
            // The flag is written as "1" or "0" to the same profile file, shortcut and key that
            // IsPrintReportChecked reads, so each document type keeps its own saved state.
            profileRepository.WriteProfileString(PROFILE, documentTypeShortcut, KEY, isCheckboxChecked ? "1" : "0");
        }
    }
}
