/*
 * Kinds of sending worker: file, email and two business-portal channels.
 */
namespace PrilaDex.DocumentsSystem.Services
{
    public enum ESendingDocumentWorkerType
    {
        File,
        Email,
        BiznesPortalAgreement,
        BiznesPortalEmail
    }
}
