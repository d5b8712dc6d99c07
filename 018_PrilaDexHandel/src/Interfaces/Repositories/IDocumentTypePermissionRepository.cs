/*
 * Checks a document type permission, either by type shortcut or by type id.
 */
using PrilaDex.Handel.BusinessLayer.DTO;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IDocumentTypePermissionRepository
    {
        bool HasPermission(string docTypeShortcut);

        bool HasPermission(int docTypeId);
    }
}
