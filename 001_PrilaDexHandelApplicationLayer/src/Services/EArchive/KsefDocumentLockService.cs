/*
 * Takes and releases exclusive metadata-operation locks on sale and purchase documents before they
 * are sent to KSeF. LockDocuments walks the distinct documents, and for each one GetDocumentLocks
 * takes every lock that document type needs, keeping them only if all of them succeed. Each lock
 * and unlock runs as a "Lock" or "Unlock" operation through the main data operations service,
 * built from a MetadataLockDefinition. Every MetadataAppLock keeps its definition so the unlock
 * can be rebuilt later. Callers own the returned locks and release them with UnlockDocuments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Symfonia.PL.Common.eArchive.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive;

public class KsefDocumentLockService : IKsefDocumentLockService
{
    private readonly IMainDataOperationsService _mainDataOperationsService;

    public KsefDocumentLockService(IMainDataOperationsService mainDataOperationsService)
    {
        _mainDataOperationsService = mainDataOperationsService;
    }

    /// <summary>
    /// Returns one entry per document that got all its locks. A document that fails is skipped,
    /// with an error message saying it is edited by another user when validationMessages is given,
    /// and the remaining documents are still tried.
    /// </summary>
    public IReadOnlyCollection<KsefLockedDocumentInfo> LockDocuments(
        IEnumerable<KsefInvoiceSendOperationArgs> documents,
        InvoiceBoundEnumType invoiceBoundEnumType,
        ICollection<DataFieldMessage> validationMessages)
    {
        if (documents is null)
        {
            return Array.Empty<KsefLockedDocumentInfo>();
        }

        // Only the first argument for each id is kept, so ids 5, 7, 5 lock two documents and no
        // document is locked twice.
        var distinctDocuments = documents
            .GroupBy(x => x.id)
            .Select(x => x.First())
            .ToList();

        var result = new List<KsefLockedDocumentInfo>();

        try
        {
            foreach (var document in distinctDocuments)
            {
                var documentLocks = GetDocumentLocks(document.id, invoiceBoundEnumType);

                if (!documentLocks.Any())
                {
                    if (validationMessages != null)
                    {
                        validationMessages.Add(new DataFieldMessage($"Nie można wysłać dokumentu {document.documentCode} do KSeF. Dokument jest edytowany przez innego użytkownika.", "", MessageSeverity.Error));
                    }

                    continue;
                }

                result.Add(new KsefLockedDocumentInfo(document, documentLocks));
            }

            return result;
        }
        catch
        {
            // On any exception, including NotSupportedException for an unsupported type, locks
            // already collected in result are released before rethrowing.
            UnlockDocuments(result.SelectMany(x => x.DocumentLocks));

            throw;
        }
    }

    /// <summary>
    /// Locks that are not MetadataAppLock are ignored, since only that type carries the definition
    /// needed to rebuild the operation with the locked Id.
    /// </summary>
    public void UnlockDocuments(IEnumerable<IAppLock> documentLocks)
    {
        if (documentLocks is null)
        {
            return;
        }

        foreach (var documentLock in documentLocks)
        {
            if (documentLock is not MetadataAppLock metadataLock)
            {
                continue;
            }

            var operationArgs = CreateOperationArgs(metadataLock.LockDefinition, "Unlock")
                .AddParam("Id", documentLock.ResourceId);

            _mainDataOperationsService.ExecuteOperation(operationArgs);
        }
    }

    /// <summary>
    /// Definitions are locked in list order, and the first failure releases the locks already taken
    /// and returns an empty collection. For a sale document where SaleDocument locks but
    /// KsefAdditionalInfo does not, SaleDocument is unlocked and the caller gets no locks.
    /// </summary>
    private IReadOnlyCollection<IAppLock> GetDocumentLocks(int documentId, InvoiceBoundEnumType invoiceBoundEnumType)
    {
        var documentLocks = new List<IAppLock>();

        foreach (var definition in GetLockDefinitions(invoiceBoundEnumType))
        {
            var lockObject = GetDocumentLock(documentId, definition);

            if (lockObject == null)
            {
                UnlockDocuments(documentLocks);

                return Array.Empty<IAppLock>();
            }

            documentLocks.Add(lockObject);
        }

        return documentLocks;
    }

    private IAppLock GetDocumentLock(int documentId, MetadataLockDefinition lockDefinition)
    {
        var operationArgs = CreateOperationArgs(lockDefinition, "Lock")
            .AddParam("Id", documentId);

        var operationResult = _mainDataOperationsService.ExecuteOperation(operationArgs);

        // Only a ResultData that is the boolean true counts as success. A null result, false or
        // any other value gives null, which GetDocumentLocks treats as a failed lock.
        var lockOperationResult = operationResult?.ResultData is true;

        if (lockOperationResult is false)
        {
            return null;
        }

        return new MetadataAppLock(documentId, lockDefinition);
    }

    private ExecuteOperationArgs CreateOperationArgs(MetadataLockDefinition lockDefinition, string operationName)
    {
        // The data XPath is both the operation target and the DataName parameter. Lock and Unlock
        // share these parameters and differ only in the operation name and the Id the caller adds.
        return new ExecuteOperationArgs(lockDefinition.DataXPath, operationName)
            .AddParam("DataName", lockDefinition.DataXPath)
            .AddParam("LockOwner", lockDefinition.LockOwner)
            .AddParam("LockType", lockDefinition.LockType)
            .AddParam("NotificationDataName", lockDefinition.NotificationDataName);
    }

    private MetadataLockDefinition GetLockDefinition(InvoiceBoundEnumType invoiceBoundEnumType)
    {
        return invoiceBoundEnumType switch
        {
            InvoiceBoundEnumType.Sale => CreateLockDefinition(new SaleDocument(), nameof(SaleDocument)),
            InvoiceBoundEnumType.Purchase => CreateLockDefinition(new PurchaseDocument(), nameof(PurchaseDocument)),
            _ => throw new NotSupportedException($"Typ dokumentu '{invoiceBoundEnumType}' nie jest obsługiwany dla blokowania dokumentów.")
        };
    }

    private IReadOnlyCollection<MetadataLockDefinition> GetLockDefinitions(InvoiceBoundEnumType invoiceBoundEnumType)
    {
        // A sale document needs three locks, with its own lock first and then its KSeF additional
        // info and related parties; a purchase document needs only its own lock.
        return invoiceBoundEnumType switch
        {
            InvoiceBoundEnumType.Sale =>
            [
                GetLockDefinition(invoiceBoundEnumType),
                CreateLockDefinition(new KsefAdditionalInfo(), nameof(KsefAdditionalInfo)),
                CreateLockDefinition(new KsefRelatedParties(), nameof(KsefRelatedParties))
            ],
            InvoiceBoundEnumType.Purchase =>
            [
                GetLockDefinition(invoiceBoundEnumType)
            ],
            _ => throw new NotSupportedException($"Typ dokumentu '{invoiceBoundEnumType}' nie jest obsługiwany dla blokowania dokumentów.")
        };
    }

    private MetadataLockDefinition CreateLockDefinition(ComplexTypeWrapper document, string dataName)
    {
        // A wrapper with no lock owner or lock type falls back to 1 and 0.
        return new MetadataLockDefinition(
            XPathExtensions.JoinWithRoot(dataName),
            document.LockOwner ?? 1,
            document.LockType ?? 0,
            document.NotificationDataName);
    }

    private sealed class MetadataLockDefinition(
        string dataXPath,
        int lockOwner,
        int lockType,
        string notificationDataName)
    {
        public string DataXPath { get; } = dataXPath;
        public int LockOwner { get; } = lockOwner;
        public int LockType { get; } = lockType;
        public string NotificationDataName { get; } = notificationDataName;
    }

    /// <summary>
    /// The lock mode is always exclusive, and ResourceType is the definition's lock type cast to
    /// Tables.
    /// </summary>
    private sealed class MetadataAppLock(
        int resourceId,
        MetadataLockDefinition lockDefinition) : IAppLock
    {
        public int OwnerId => LockDefinition.LockOwner;
        public Tables ResourceType => (Tables)LockDefinition.LockType;
        public int ResourceId { get; } = resourceId;
        public MetadataLockDefinition LockDefinition { get; } = lockDefinition;
        public Handel.Interfaces.Enums.DbLocks.LockModes LockMode => Handel.Interfaces.Enums.DbLocks.LockModes.Exclusive;
    }
}
