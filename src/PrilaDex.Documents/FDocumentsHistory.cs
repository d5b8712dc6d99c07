/*
 * Writes and rereads document history entries in the DocumentsHistory table, and keeps
 * process-wide registries of operation types and login presentation types. A document is named
 * either by its key or by an identifier. _DocumentKey turns an identifier into the key, reading
 * the Documents table when the identifier carries a Guid, and _ReadHistory loads every entry for
 * that key. Every write goes through _Log, which builds one new row and saves it with the reserved
 * save command. ChangeHistoryOwner rewrites the document key of existing rows and saves them the
 * same way. Errors met while reading or writing are added to the returned result rather than
 * thrown.
 */
using System;
using System.Linq;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// The history of documents: an entry per operation on a document (when, what, the operation type and how the
    /// operator is shown), kept in the DocumentsHistory table.
    /// </summary>
    public static class FDocumentsHistory
    {
        /// <summary>
        /// Shared by all callers and guarded by a lock on the dictionary itself.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, string> operationTypes = new System.Collections.Generic.Dictionary<int, string>();
        /// <summary>
        /// Kept under the same rules as operationTypes, for the ways the operator of an entry is
        /// shown.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, string> loginPresentationTypes = new System.Collections.Generic.Dictionary<int, string>();

        /// <summary>Registers an operation type (its key and description) that history entries may name.</summary>
        public static IResult RegisterOperationType(int id, string description)
        {
            // The indexer overwrites, so registering a key again keeps only the last description.
            lock (operationTypes)
                operationTypes[id] = description;
            return new CResult("FDocumentsHistory.RegisterOperationType");
        }

        /// <summary>Forgets every registered operation type.</summary>
        public static IResult UnregisterOperationTypes()
        {
            // Clears under the same lock, so a concurrent registration lands wholly before or
            // wholly after the clear.
            lock (operationTypes)
                operationTypes.Clear();
            return new CResult("FDocumentsHistory.UnregisterOperationTypes");
        }

        /// <summary>Registers a way of showing the operator of history entries (its key and description).</summary>
        public static IResult RegisterLoginPresentationTypes(int id, string description)
        {
            // As with operation types, registering the same key twice keeps the last description.
            lock (loginPresentationTypes)
                loginPresentationTypes[id] = description;
            return new CResult("FDocumentsHistory.RegisterLoginPresentationTypes");
        }

        /// <summary>Forgets every registered login presentation type.</summary>
        public static IResult UnregisterLoginPresentationTypes()
        {
            lock (loginPresentationTypes)
                loginPresentationTypes.Clear();
            return new CResult("FDocumentsHistory.UnregisterLoginPresentationTypes");
        }

        /// <summary>
        /// Moves the history entries of one document onto another (the source document is about to be removed).
        /// </summary>
        public static IResult ChangeHistoryOwner(IIdentifier sourceDocumentId, IIdentifier targetDocumentId)
        {
            CResult result = new CResult("FDocumentsHistory.ChangeHistoryOwner");
            try
            {
                // The target key is resolved first, so nothing is read or changed when the target
                // document cannot be found.
                if (result.Check(_DocumentKey(targetDocumentId, out int targetKey)).Error)
                    return result;
                // A source document with no entries is not an error: the result comes back without
                // any save.
                if (result.Check(_ReadHistory(sourceDocumentId, out DataSetDocuments.DocumentsHistoryDataTable history)).Error || history.Count == 0)
                    return result;
                // Only the owner key changes; every other value of each row stays as it was.
                foreach (var row in history)
                    row.DocumentId = targetKey;
                // Uses the same reserved save command as _Log, here given rows that were read and
                // then modified, all in one call.
                result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", history)));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>The key (int identifier) of the document, read by its Guid when the identifier has one.</summary>
        static IResult _DocumentKey(IIdentifier documentId, out int key)
        {
            CResult result = new CResult("FDocumentsHistory.DocumentKey");
            key = 0;
            // A null or empty identifier is an error, and the key stays 0.
            if (CIdentifier.IsNullOrEmpty(documentId))
                return result.Add(new ArgumentNullException(nameof(documentId)));
            // Without a Guid the int part is taken as the key as it stands, without checking that
            // such a document exists. For example, (Guid.Empty, 42) gives 42.
            key = documentId.IntId;
            if (documentId.GuidId == Guid.Empty)
                return result;
            // With a Guid, the Guid decides: the Documents row holding it is read and its key
            // used, whatever the identifier's int part holds.
            var documents = new DataSetDocuments().Documents;
            if (result.Check(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(documents, new CCondition(documents.GuidColumn, documentId.GuidId)))).Error)
                return result;
            // A Guid with no matching row is an error, and the key is left at the int part set
            // above.
            if (documents.Count == 0)
                return result.Add(new Exception(string.Format("Brak dokumentu o podanym identyfikatorze: {0}", documentId)));
            key = documents[0].Id;
            return result;
        }

        static IResult _ReadHistory(IIdentifier documentId, out DataSetDocuments.DocumentsHistoryDataTable history)
        {
            CResult result = new CResult("FDocumentsHistory.ReadHistory");
            // The table is created before the key lookup, so the caller gets an empty, non-null
            // table even when the result holds an error.
            history = new DataSetDocuments().DocumentsHistory;
            if (result.Check(_DocumentKey(documentId, out int key)).Error)
                return result;
            // Reads every entry of the document, whatever its operation type.
            result.Check(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(history, new CCondition(history.DocumentIdColumn, key))));
            return result;
        }

        /// <summary>
        /// Writes an entry of the operation on the document (its identifier) now, by the logged user.
        /// </summary>
        public static IResult LogOnDocumentOperation(IIdentifier documentId, string description, IIdentifier operationTypeId)
        {
            CResult result = new CResult("FDocumentsHistory.LogOnDocumentOperation");
            try
            {
                // An identifier that cannot be turned into a key ends the call here, with nothing
                // written.
                if (result.Check(_DocumentKey(documentId, out int key)).Error)
                    return result;
                // Stamped with the current time. An operation type given by identifier passes both
                // its int key and its Guid; a null one passes 0 and Guid.Empty, which _Log leaves
                // unset. No login presentation type is passed.
                result.Check(_Log(SCTDateTime.Now, key, description, operationTypeId?.IntId ?? 0, operationTypeId?.GuidId ?? Guid.Empty, null));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Writes an entry of the operation on the document (its key) at the given time, shown as the login presentation type says.
        /// </summary>
        public static IResult LogOnDocumentOperation(DateTime date, int documentId, string description, IIdentifier operationTypeId, IIdentifier loginPresentationTypeId)
        {
            // The document key is used as given, with no check that the document exists; both
            // parts of the operation type identifier are passed on.
            return _Log(date, documentId, description, operationTypeId?.IntId ?? 0, operationTypeId?.GuidId ?? Guid.Empty, loginPresentationTypeId);
        }

        /// <summary>
        /// Writes an entry of the predefined operation type on the document (its key) at the given time.
        /// </summary>
        public static IResult LogOnDocumentOperation(DateTime date, int documentId, string description,
            PrilaDex.DocumentsSystem.DocumentsHierarchy.OperationTypes.OperationTypeId operationTypeId, IIdentifier loginPresentationTypeId)
        {
            // The cast sends the predefined operation type through the identifier overload, which
            // passes on its int key and its Guid.
            return LogOnDocumentOperation(date, documentId, description, (IIdentifier)operationTypeId, loginPresentationTypeId);
        }

        /// <summary>
        /// Writes an entry of the operation (the operation type's key) on the document (its key) at the given time.
        /// </summary>
        public static IResult LogOnDocumentOperation(DateTime date, int documentId, string description, int operationTypeId, IIdentifier loginPresentationTypeId)
        {
            // Only the int key is known here, so no operation type Guid is stored.
            return _Log(date, documentId, description, operationTypeId, Guid.Empty, loginPresentationTypeId);
        }

        static IResult _Log(DateTime date, int documentId, string description, int operationTypeId, Guid operationTypeGuid, IIdentifier loginPresentationTypeId)
        {
            CResult result = new CResult("FDocumentsHistory.LogOnDocumentOperation");
            try
            {
                // A fresh table on each call, so the save sends only this one new row.
                var history = new DataSetDocuments().DocumentsHistory;
                var row = history.NewDocumentsHistoryRow();
                // Each entry gets a newly generated Guid of its own.
                row.Guid = Guid.NewGuid();
                row.DocumentId = documentId;
                row.Date = date;
                row.Description = description;
                // Zero and Guid.Empty mean "not given", so the column is left unset rather than
                // written as 0 or an empty Guid.
                if (operationTypeId != 0)
                    row.OperationTypeId = operationTypeId;
                if (operationTypeGuid != Guid.Empty)
                    row.OperationTypeGuid = operationTypeGuid;
                // Only the login presentation type's Guid is stored, so one that carries only an
                // int key leaves the column unset.
                if (loginPresentationTypeId != null && loginPresentationTypeId.GuidId != Guid.Empty)
                    row.LoginPresentationTypeGuid = loginPresentationTypeId.GuidId;
                history.Rows.Add(row);
                result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", history)));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Whether the history of the document (its identifier) holds an entry of the operation type.
        /// </summary>
        public static IResult CheckDocumentHistoryEntry(IIdentifier documentId, IIdentifier operationTypeId, ref bool exists)
        {
            CResult result = new CResult("FDocumentsHistory.CheckDocumentHistoryEntry");
            try
            {
                // If the history cannot be read, exists keeps the value the caller passed in.
                if (result.Check(_ReadHistory(documentId, out DataSetDocuments.DocumentsHistoryDataTable history)).Error)
                    return result;
                // An entry matches by int key when the operation type has one, or by Guid when it
                // has one, and either match is enough. For example, (7, Guid.Empty) matches any
                // entry whose operation type key is 7. A null operationTypeId throws here, and the
                // catch puts the exception into the result.
                exists = history.Rows.Cast<DataSetDocuments.DocumentsHistoryRow>().Any(r =>
                    (operationTypeId.IntId != 0 && r.OperationTypeId == operationTypeId.IntId)
                    || (operationTypeId.GuidId != Guid.Empty && r.OperationTypeGuid == operationTypeId.GuidId));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }

    /// <summary>
    /// Texts of the history entries the documents system writes.
    /// </summary>
    public static class DocumentHistoryLabels
    {
        /// <summary>
        /// Fixed texts stored as entry descriptions; they are written as they stand, except the
        /// format string below.
        /// </summary>
        public const string AgreementActivationSucces = "Aktywacja umowy";
        public const string AgreementAdded = "Dodanie umowy";
        public const string AgreementConfirmationSuccess = "Potwierdzenie umowy";
        public const string AgreementDesactivationSucces = "Dezaktywacja umowy";
        public const string AgreementModification = "Modyfikacja umowy";
        public const string AgreementUnconfirmationSuccess = "Cofnięcie potwierdzenia umowy";
        public const string DocSignVerificationNegative = "Weryfikacja podpisu dokumentu: negatywna";
        public const string DocSignVerificationPositive = "Weryfikacja podpisu dokumentu: pozytywna";
        public const string DocumentAcceptationCancelSuccess = "Anulowanie akceptacji dokumentu";
        public const string DocumentAcceptationSuccess = "Akceptacja dokumentu";
        public const string DocumentCreatedFromUnknown = "Utworzenie dokumentu z dokumentu nierozpoznanego";
        public const string DocumentImportToTaxOffice = "Import dokumentu do urzędu skarbowego";
        public const string DocumentRejectationCancelSuccess = "Anulowanie odrzucenia dokumentu";
        public const string DocumentRejectionSuccess = "Odrzucenie dokumentu";
        /// <summary>
        /// A composite format with one placeholder, filled by string.Format before the entry is
        /// written.
        /// </summary>
        public const string DocumentRejectionSuccessDescripted = "Odrzucenie dokumentu: {0}";
        public const string DocumentSendingFail = "Wysłanie dokumentu nie powiodło się";
        public const string DocumentSendingSuccess = "Wysłanie dokumentu";
        public const string DocumentSendingToFiscalControlFail = "Wysłanie dokumentu do kontroli skarbowej nie powiodło się";
        public const string DocumentSendingToFiscalControlSuccess = "Wysłanie dokumentu do kontroli skarbowej";
        public const string DocumentSendingToTaxOfficeFail = "Wysłanie dokumentu do urzędu skarbowego nie powiodło się";
        public const string DocumentSendingToTaxOfficeSuccess = "Wysłanie dokumentu do urzędu skarbowego";
        public const string DocumentSigningFail = "Podpisanie dokumentu nie powiodło się";
        public const string DocumentSigningSuccess = "Podpisanie dokumentu";
        public const string DoucmentDeleteSuccess = "Usunięcie dokumentu";
        public const string EffortToAcceptDocumentFailure = "Akceptacja dokumentu nie powiodła się";
        public const string EffortToActivateAgreement = "Próba aktywacji umowy";
        public const string EffortToCancelAcceptation = "Próba anulowania akceptacji dokumentu";
        public const string EffortToCancelRejectation = "Próba anulowania odrzucenia dokumentu";
        public const string EffortToCheckOutDocument = "Próba pobrania dokumentu";
        public const string EffortToConfirmAgreement = "Próba potwierdzenia umowy";
        public const string EffortToCreateDocument = "Próba utworzenia dokumentu";
        public const string EffortToDeleteDocument = "Próba usunięcia dokumentu";
        public const string EffortToDesactivateAgreement = "Próba dezaktywacji umowy";
        public const string EffortToModifyError = "Modyfikacja dokumentu nie powiodła się";
        public const string EffortToRejectDocumentFailure = "Odrzucenie dokumentu nie powiodło się";
        public const string EffortToSendDocument = "Próba wysłania dokumentu";
        public const string EffortToSignDocument = "Próba podpisania dokumentu";
        public const string EffortToUnconfirmAgreement = "Próba cofnięcia potwierdzenia umowy";
        public const string JpkHyperLinkChanged = "Zmiana powiązania pliku JPK";
        public const string ModificationSuccess = "Modyfikacja dokumentu";
        public const string SaveDocumentToFileFail = "Zapis dokumentu do pliku nie powiódł się";
        public const string SaveDocumentToFileSuccess = "Zapis dokumentu do pliku";
    }
}
