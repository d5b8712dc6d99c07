/*
 * Declares purchase document lookups by id, by GUID or by contractor and foreign number, with
 * document locks, issue-date checks, correction lookup from the buffer and classification
 * dimension values.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using PrilaDex.Common.Application;
using DbLocks = PrilaDex.Handel.Interfaces.DTO.DbLocks;

namespace PrilaDex.Handel.Interfaces.Repositories.Purchases
{
    public interface IPurchaseDocumentRepository
    {
        DocumentTypeEnum GetDocumentBaseTypeById(int id);
        bool IsTheSameForeignNumberForContractor(int contractorId, int docId, string foreignNumber);
        string GetDocumentNumberById(int id);
        int GetDocumentIdByGuidEarch(Guid guidEarch);
        /// <summary>
        /// The returned lock is later passed, inside a collection, to ReleasePurchaseDocumentLocks;
        /// lockMode defaults to Exclusive.
        /// </summary>
        DbLocks.IAppLock GetPurchaseDocumentLock(WorkingContext workingContext, int documentId, Enums.DbLocks.LockModes lockMode = Enums.DbLocks.LockModes.Exclusive);

        void ReleasePurchaseDocumentLocks(WorkingContext workingContext, IEnumerable<DbLocks.IAppLock> appLocks);

        bool ExistsDocumentWithLaterIssueDate(DateTime issueDate, string documentNumerationShortcut);

        int GetCorrectionFromBuff(int docId);

        /// <summary>
        /// The result is a nullable Guid, so callers must handle a document that has none.
        /// </summary>
        Guid? GetDocumentSodGuidByDocumentId(int documentId);
        List<object> GetPurchaseDocumentClassificationsDimensionsValues(int documentId);
    }
}
