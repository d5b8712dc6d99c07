/*
 * Reads the automatic KSeF send setting for a department and a document type, given by type id or
 * by shortcut.
 */
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IKsefSettingsRepository
    {
        KsefAutoSendEnum ReadAutoSend(int departmentId, int documentTypeId);

        KsefAutoSendEnum ReadAutoSend(int departmentId, string documentTypeShortcut);
    }
}
