/*
 * Immutable holder pairing the arguments of one invoice send operation with the application locks
 * taken for that document. The constructor stores both values as given, and neither can be
 * replaced afterwards.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using Symfonia.PL.Common.eArchive.API.DTO;

namespace PrilaDex.Handel.Interfaces.EArchive
{
    public sealed class KsefLockedDocumentInfo
    {
        public KsefLockedDocumentInfo(KsefInvoiceSendOperationArgs documentArgs, IReadOnlyCollection<IAppLock> documentLocks)
        {
            DocumentArgs = documentArgs;
            DocumentLocks = documentLocks;
        }

        public KsefInvoiceSendOperationArgs DocumentArgs { get; }

        public IReadOnlyCollection<IAppLock> DocumentLocks { get; }
    }
}
