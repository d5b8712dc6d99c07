/*
 * Reports a document's read-only, cancelled, imported and archived states and whether a contractor
 * change is blocked, and takes and releases application locks.
 */
namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
    public interface ILockAndReadOnlyCheck
    {
        bool IsReadOnly { get; }
        bool IsCancelled { get; }
        bool HmImported { get; }
        bool IsArchived { get; }
        bool GetAppLock();
        void ReleaseAppLocks();
        bool IsContractorChangeNotAllowed { get; }
    }
}
