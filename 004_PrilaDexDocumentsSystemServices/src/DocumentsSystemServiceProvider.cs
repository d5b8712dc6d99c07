/*
 * Exposes two static entry points that pass a DocumentPermissions handler, or a cancelable
 * document-operation permission check, straight through to FDocuments without adding any logic of
 * their own.
 */
using PrilaDex.Documents;
using PrilaDex.Documents.Services;

namespace PrilaDex.DocumentsSystem.Services
{
  public static class DocumentsSystemServiceProvider
  {
    public static void RegisterDocumentOperationData(DocumentPermissions handler)
    {
      FDocuments.RegisterDocumentOperationData(handler);
    }

    public static void PerformPermissionsCheck(object source, CancelDocumentOperationEventArgs e)
    {
      FDocuments.PerformPermissionsCheck(source, e);
    }
  }
}
