/*
 * Locks documents named by KSeF send arguments for the given bound type and returns information on
 * those locked. The caller passes a collection for validation messages. UnlockDocuments releases
 * locks passed as IAppLock handles.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using Symfonia.PL.Common.eArchive.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.EArchive
{
    public interface IKsefDocumentLockService
    {
        IReadOnlyCollection<KsefLockedDocumentInfo> LockDocuments(IEnumerable<KsefInvoiceSendOperationArgs> documents,
            InvoiceBoundEnumType invoiceBoundEnumType, ICollection<DataFieldMessage> validationMessages);

        void UnlockDocuments(IEnumerable<IAppLock> documentLocks);
    }
}
