/*
 * Enforces permission and date rules on documents by hooking document-store events, keeps
 * invoice-sending agreements of a recipient from overlapping, and signs sale documents and
 * agreements with a chosen certificate. Initialize subscribes the four FDocuments handlers once
 * under a lock, and Deinitialize removes them; both clear the cached data set used by the
 * agreement-conflict query. The changing and deleting handlers run the private permission checks
 * and cancel the event with the collected user messages when a check throws. The synchronous
 * changed handler trims older agreements that overlap a newly inserted one. Signing flows from
 * SignDocument through _SignDocument, which checks signer and document, signs XML and/or PDF
 * content and saves the result in one transaction scope.
 */
using PrilaDex.Administration.Interfaces;
using PrilaDex.Automation.Defs;
using PrilaDex.Automation.Service;
using PrilaDex.Common.Business.HttpClientFacade;
using PrilaDex.DocumentsRepository.BO;
using PrilaDex.DocumentsRepository.Services;
using PrilaDex.DocumentsSystem.Definitions;
using PrilaDex.DocumentsSystem.BO;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.ElectronicTaxDeclarations.Definitions.DataSet;
using PrilaDex.ElectronicTaxDeclarations.Service;
using PrilaDex.JPK.ApplicationLayer.Services;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.PdfSigningDllTools;
using PrilaDex.Puchatek.AppClient;
using PrilaDex.Puchatek.AppClient.Interfaces;
using PrilaDex.Security;
using PrilaDex.Security.Definitions;
using PrilaDex.Security.Signatures;
using PrilaDex.Tools;
using Symfonia.Common.Application;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Defs.CutLib;
using Symfonia.Common.Licencing;
using Symfonia.Common.PrismLayer.Messengers;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.Users;
using Symfonia.PL.Common.eArchive.EArchiveService;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Biblioteka funkcji służąca dodawaniu funkcjonalności
    ///  nowych dokumentów według systemu Symfonia.
    /// </summary>
    public class FDocumentsSymfonia
    {
        /// <summary>
        /// Integer ids of the recipient subject role and of the agreement document type.
        /// _GetConflictAgreements resolves them from their guids only when sDS is null, so they are
        /// looked up again after Initialize or Deinitialize clears sDS.
        /// </summary>
        static int _RecipientRoleId;
        static int _AgrrementTypeId;

        #region Inicjalizacja i deinicjalizacja biblioteki

        /// <summary>
        /// _initializing marks that Initialize or Deinitialize is running. Monitor locks are
        /// re-entrant, so a nested call on the same thread gets past the lock, and this flag is
        /// what makes that call return early. _initialized serves as both the lock object and the
        /// state flag, read as a bool.
        /// </summary>
        static bool _initializing = false;
        static BoolLock _initialized = new BoolLock(false);

        /// <summary>
        /// Idempotent. When the library is already initialized, or an initialization is in
        /// progress, it returns an empty result at once. A failure at any step is added to the
        /// result and leaves _initialized false, so a later call starts over.
        /// </summary>
        public static IResult Initialize()
        {
            CResult result = new CResult(Resources.FDocumentsSymfoniaRes.Initialize);
            lock (_initialized)
            {
                if (_initialized) return result;
                if (_initializing) return result;

                try
                {
                    _initializing = true;
                    // FDocuments must be ready before its events are subscribed. CheckAndVerify
                    // turns its error into an exception, so no handler is attached when it fails.
                    result.CheckAndVerify(FDocuments.Initialize());

                    // The changing and deleting handlers receive cancelable arguments and can veto
                    // an operation. The synchronous changed and deleted handlers return an IResult
                    // instead.
                    FDocuments.DocumentsChanging += new EventHandler<CancelElementsChangingEventArgs<IDocument>>(FDocuments_DocumentsChanging);
                    FDocuments.DocumentsChangedSynchronous += new ResultEventHandler<ElementsChangedEventArgs<IDocument>>(FDocuments_DocumentsChanged);
                    FDocuments.DocumentsDeletedSynchronous += new ResultEventHandler<ElementsDeletedEventArgs>(FDocuments_DocumentsDeleted);
                    FDocuments.DocumentsDeleting += new EventHandler<CancelElementsDeletingEventArgs<IDocument>>(FDocuments_DocumentsDeleting);

                    // Dropping sDS makes the next _GetConflictAgreements call rebuild the
                    // classification table and look up the cached ids again.
                    sDS = null;
                    _initialized.State = true;

                }

                catch (Exception ex)
                {
                    result.Add(ex);
                }
                finally
                {
                    // Cleared in finally; if it stayed set after an exception, every later
                    // Initialize or Deinitialize call would return early.
                    _initializing = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Lazily built cache for the conflict query. sDS supplies the documents, subjects and
        /// contractors tables used as join sources, and c7DT is the agreements classification table
        /// added to it. _GetConflictAgreements creates both together.
        /// </summary>
        static PrilaDex.Documents.DataSetDocuments sDS = null;
        static DataTable c7DT = null;

        /// <summary>
        /// Odbiera informację o tym, że na dokumencie wykonano 
        /// czynność objętą argumentami zdarzenia.
        /// </summary>
        static IResult FDocuments_DocumentsChanged(object sender, ElementsChangedEventArgs<IDocument> e)
        {
            // Acts on inserts only. For a new active agreement with a recipient, it rewrites each
            // overlapping active agreement of that recipient so the new agreement wins. The update
            // path in the changing handler refuses an overlap instead; here an insert is reported
            // as an error only when its dates are inverted.
            CResult result = new CResult("FDocumentsSymfonia.FDocuments_DocumentsChanged");
            try
            {
                foreach (IDocument doc in e.Elements)
                {
                    #region Zapis dokumentu
                    //Obsługa typów dokumentów
                    if (e.ChangeType == DataChangeType.Insert)
                    {
                        #region Umowy z kontrahentami
                        // Only invoice-sending agreements are processed; other document types pass
                        // through untouched.
                        if (doc.TypeId.GuidId == DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid)
                        {
                            SendingInvoicesAgreement si_agreement = (new SendingInvoicesAgreement(doc));
                            if (si_agreement.ValidFromDate.HasValue && si_agreement.ValidToDate.HasValue)
                            {
                                // The order check needs both bounds; a range open at either end
                                // always passes it.
                                if (si_agreement.ValidFromDate > si_agreement.ValidToDate)
                                {
                                    string info = "Nie można zapisać umowy kontrahenta.";
                                    result.AddInfo(info);
                                    result.Add(new Exception("Data rozpoczęcia nie może być późniejsza od daty zakończenia."));
                                    // Returning here also skips every remaining element of the
                                    // event.
                                    return result;
                                }
                            }

                            // Inactive agreements, and agreements without a recipient, never
                            // displace others.
                            if (si_agreement.IsActive && si_agreement.Recipient != null)
                            {
                                List<ConfilctAgreementsInfo> confilcts;
                                // The new agreement is excluded from the search by its own guid.
                                // Any failure throws through CResult.Verify and ends the whole
                                // loop in the catch below with an error result.
                                CResult.Verify(_GetConflictAgreements(si_agreement.Recipient.Id.GuidId, si_agreement.Id.GuidId, si_agreement.ValidFromDate, si_agreement.ValidToDate, out confilcts));
                                foreach (ConfilctAgreementsInfo conf in confilcts)
                                {
                                    IDocument docAgr = null;
                                    CResult.Verify(FDocuments.GetDocument(new CIdentifier(conf.Id), out docAgr));
                                    SendingInvoicesAgreement ag = new SendingInvoicesAgreement(docAgr);

                                    // A new agreement with no bounds covers all time, so each
                                    // overlapping agreement is simply deactivated.
                                    if (!si_agreement.ValidFromDate.HasValue && !si_agreement.ValidToDate.HasValue)
                                        ag.IsActive = false;
                                    else
                                    {
                                        // Start from the conflicting agreement's own bounds and
                                        // cut away the side that the new agreement covers. If the
                                        // new one has no start and ends on day D, the old one now
                                        // starts at 00:00 on D+1 and keeps its end. If the new one
                                        // starts on day D and has no end, the old one now ends at
                                        // 23:59:59.997 on D-1. When the new agreement has both
                                        // bounds, neither branch runs and the old dates are kept.
                                        DateTime? startDateConflict = ag.ValidFromDate;
                                        DateTime? endDateConflict = ag.ValidToDate;

                                        //start
                                        if (!si_agreement.ValidFromDate.HasValue)
                                        {
                                            //jesli wybrane ValidFromDate null
                                            startDateConflict = si_agreement.ValidToDate.Value.AddDays(1);
                                            // Resetting the time makes the new start the very
                                            // beginning of the next day.
                                            startDateConflict = new DateTime(startDateConflict.Value.Year, startDateConflict.Value.Month, startDateConflict.Value.Day, 0, 0, 0, 0);
                                        }
                                        //end
                                        if (!si_agreement.ValidToDate.HasValue)
                                        {
                                            endDateConflict = si_agreement.ValidFromDate.Value.AddDays(-1);
                                            // 23:59:59.997 is the end-of-day value used throughout
                                            // this class, the same as the normalisation in
                                            // _GetConflictAgreements.
                                            endDateConflict = new DateTime(endDateConflict.Value.Year, endDateConflict.Value.Month, endDateConflict.Value.Day, 23, 59, 59, 997);
                                        }

                                        // When trimming leaves nothing, the old agreement is
                                        // deactivated instead. Example: the old agreement runs
                                        // from D-5 to D+3, and the new one has no start and ends
                                        // on D+3. The start becomes D+4, later than the end D+3,
                                        // so IsActive is cleared.
                                        if (startDateConflict.HasValue && endDateConflict.HasValue && startDateConflict.Value > endDateConflict.Value)
                                        {
                                            ag.IsActive = false;
                                        }
                                        else
                                        {
                                            ag.ValidFromDate = startDateConflict;
                                            ag.ValidToDate = endDateConflict;
                                        }
                                    }
                                    // Each adjusted agreement is saved on its own inside the loop.
                                    // A failed save throws and ends the loop with an error result.
                                    CResult.Verify(FDocuments.SaveDocument(ag));
                                }
                            }
                        }
                        #endregion Umowy z kontrahentami
                    }
                    #endregion Zapis dokumentu
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Odbiera informację o usunięciu dokumentu
        /// </summary>
        static IResult FDocuments_DocumentsDeleted(object sender, ElementsDeletedEventArgs e)
        {
            // Runs no checks and returns an empty result, so nothing after a deletion is reported
            // from here.
            CResult result = new CResult("FDocumentsSymfonia.FDocuments_DocumentsDeleted");
            try
            {
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Walks a result tree depth first and appends each user-facing message once, in the order
        /// it is first seen. A message reported by several nested checks therefore appears as a
        /// single line. formattedInfo must not be null.
        /// </summary>
        static void _GetResultFormattedInfo(IResult res, ref List<string> formattedInfo)
        {
            foreach (string s in res.UsersInfos)
            {
                if (!formattedInfo.Contains(s))
                    formattedInfo.Add(s);
            }
            foreach (IResult subRes in res.Subresults)
            {
                _GetResultFormattedInfo(subRes, ref formattedInfo);
            }
        }



        /// <summary>
        /// Veto point for inserts, updates and deletes. A failed check throws, the catch below
        /// cancels the whole event with a message, and the first failing element stops the loop.
        /// The agreement branches cancel and return directly instead.
        /// </summary>
        static void FDocuments_DocumentsChanging(object sender, CancelElementsChangingEventArgs<IDocument> e)
        {
            try
            {
                foreach (IDocument doc in e.Elements)
                {
                    #region Modyfikacja dokumentu
                    if (e.ChangeType == DataChangeType.Update)
                    {
                        IDocument oldDoc = null;
                        // The stored version is needed because _CheckModifyPermissions judges sent
                        // and signed state, and attachment changes, against the previous document.
                        SCTUtility.Verify(FDocuments.GetDocument(doc.Id, out oldDoc));
                        SCTUtility.Verify(_CheckModifyPermissions(oldDoc, doc));

                        #region Umowy z kontrahentami
                        if (doc.TypeId.GuidId == DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid)
                        {
                            SendingInvoicesAgreement si_agreement = (new SendingInvoicesAgreement(doc));
                            if (si_agreement.ValidFromDate.HasValue && si_agreement.ValidToDate.HasValue)
                            {
                                // The same ordering rule as on insert, but here the update is
                                // cancelled before it is applied.
                                if (si_agreement.ValidFromDate > si_agreement.ValidToDate)
                                {
                                    e.CancelEvent(string.Format("Nie można zmodyfikować umowy kontrahenta nr '{0}'.\nData rozpoczęcia nie może być późniejsza od daty zakończenia.", si_agreement.Number));
                                    return;
                                }
                            }
                            if (si_agreement.IsActive && si_agreement.Recipient != null)
                            {
                                    List<ConfilctAgreementsInfo> confilcts;
                                // Unlike the insert path, an overlap here cancels the update and
                                // describes the shared date ranges; the other agreements are not
                                // adjusted. An error from the query itself cancels with that
                                // result's text.
                                IResult res = _GetConflictAgreements(si_agreement.Recipient.Id.GuidId, si_agreement.Id.GuidId, si_agreement.ValidFromDate, si_agreement.ValidToDate, out confilcts);
                                if (res.Error)
                                {
                                    e.CancelEvent(res.ToString());
                                    return;
                                }

                                if (confilcts.Count > 0)
                                {
                                    string cancelInfo = string.Format("Nie można zmodyfikować umowy kontrahenta nr '{0}'.\n", si_agreement.Number);
                                    // With several conflicts, the message lists each agreement
                                    // number with its common range. A missing bound is shown as
                                    // '(nieokreślona)', and dates are formatted with
                                    // XsdDateFormat.
                                    if (confilcts.Count > 1)
                                    {
                                        cancelInfo += "Zakres obowiązywania umowy pokrywa się z zakresami obowiązywania następujących aktywnych umów kontrahenta:";
                                        foreach (var confilct in confilcts)
                                        {
                                            string startDate = confilct.startConflict == null ? "(nieokreślona)" : Tools.CultureTools.XsdDateFormat(confilct.startConflict.Value);
                                            string endDate = confilct.endConflict == null ? "(nieokreślona)" : Tools.CultureTools.XsdDateFormat(confilct.endConflict.Value);

                                            cancelInfo += string.Format("\numowa nr '{0}', wspólny zakres dat: od '{1}' do '{2}'", confilct.Number, startDate, endDate);
                                        }
                                    }
                                    else
                                    {
                                        cancelInfo += "Zakres obowiązywania umowy pokrywa się z zakresem obowiązywania aktywnej umowy kontrahenta nr ";
                                        cancelInfo += string.Format("'{0}'", confilcts[0].Number);
                                        string startDate = confilcts[0].startConflict == null ? "(nieokreślona)" : Tools.CultureTools.XsdDateFormat(confilcts[0].startConflict.Value);
                                        string endDate = confilcts[0].endConflict == null ? "(nieokreślona)" : Tools.CultureTools.XsdDateFormat(confilcts[0].endConflict.Value);
                                        cancelInfo += string.Format("\nWspólny zakres dat: od '{0}' do '{1}'", startDate, endDate);
                                    }
                                    cancelInfo += ".";
                                    e.CancelEvent(cancelInfo);
                                    return;
                                }
                            }
                        }
                        #endregion Umowy z kontrahentami
                    }
                    #endregion Modyfikacja dokumentu

                    #region Dodawanie dokumentu
                    else if (e.ChangeType == DataChangeType.Insert)
                    {
                        // Inserts are checked only for creation rights; agreement overlaps on
                        // insert are handled later by the changed handler.
                        SCTUtility.Verify(_CheckAddPermissions(doc));
                    }
                    #endregion Dodawanie dokumentu

                    #region Usuwanie dokumentu
                    else if (e.ChangeType == DataChangeType.Delete)
                    {
                        //Sprawdzenie czy dokument posiada wszystkie dostępne informacje
                        SCTUtility.Verify(_CheckRemovePermissions(doc));
                        // A document passed in with a negative IntId or an empty number is treated
                        // as incomplete, and its Id is replaced by the stored one before the link
                        // check. The permission check above still sees the document as it was
                        // passed.
                        if ((doc.Id.IntId < 0) || string.IsNullOrEmpty(doc.Number))
                        {
                            IDocument oldDoc = null;
                            SCTUtility.Verify(FDocuments.GetDocument(doc.Id, out oldDoc));
                            doc.Id = oldDoc.Id;
                        }
                        
                        // _CheckRemoveLinks may ask the user and delete link rows. A 'No' answer
                        // throws, which cancels the deletion.
                        SCTUtility.Verify(_CheckRemoveLinks(doc));
                    }
                    #endregion Usuwanie dokumentu

                }
            }
            catch (BadResultException exc)
            {
                // BadResultException carries the failing result tree. The cancel text prefers the
                // tree's user messages, one per line, then the result's own text, then the
                // exception message.
                if (exc.Result != null)
                {
                    List<string> formattedInfo = new List<string>();
                    _GetResultFormattedInfo(exc.Result, ref formattedInfo);
                    if (formattedInfo.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (string line in formattedInfo)
                        {
                            sb.AppendLine(line);
                        }
                        e.CancelEvent(sb.ToString());
                    }
                    else
                        e.CancelEvent(exc.Result.ToString());

                }
                else
                    e.CancelEvent(exc.Message);
            }
            catch (Exception exc)
            {
                e.CancelEvent(exc.Message);
            }
        }

        /// <summary>
        /// Runs the same removal steps as the Delete branch of the changing handler, for the
        /// dedicated deleting event. One failing element cancels the whole batch, using the same
        /// message rules.
        /// </summary>
        static void FDocuments_DocumentsDeleting(object sender, CancelElementsDeletingEventArgs<IDocument> e)
        {
            try
            {
                foreach (IDocument doc in e.Elements)
                {
                    #region Usuwanie dokumentu
                    //Sprawdzenie czy dokument posiada wszystkie dostępne informacje
                    SCTUtility.Verify(_CheckRemovePermissions(doc));
                    if ((doc.Id.IntId < 0) || string.IsNullOrEmpty(doc.Number))
                    {
                        IDocument oldDoc = null;
                        SCTUtility.Verify(FDocuments.GetDocument(doc.Id, out oldDoc));
                        doc.Id = oldDoc.Id;
                    }
                    SCTUtility.Verify(_CheckRemoveLinks(doc));
                    #endregion Usuwanie dokumentu

                }
            }
            catch (BadResultException exc)
            {
                if (exc.Result != null)
                {
                    List<string> formattedInfo = new List<string>();
                    _GetResultFormattedInfo(exc.Result, ref formattedInfo);
                    if (formattedInfo.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (string line in formattedInfo)
                        {
                            sb.AppendLine(line);
                        }
                        e.CancelEvent(sb.ToString());
                    }
                    else
                        e.CancelEvent(exc.Result.ToString());

                }
                else
                    e.CancelEvent(exc.Message);
            }
            catch (Exception exc)
            {
                e.CancelEvent(exc.Message);
            }
        }

        /// <summary>
        /// Mirror of Initialize. It returns early when the library is not initialized or is
        /// mid-transition. Otherwise it clears sDS, detaches the four handlers and calls
        /// FDocumentsTypes.Deinitialize; _initialized is set to false only after that call
        /// succeeds.
        /// </summary>
        public static IResult Deinitialize()
        {
            CResult result = new CResult(Resources.FDocumentsSymfoniaRes.Deinitialize);
            lock (_initialized)
            {
                if (!_initialized) return result;
                if (_initializing) return result;

                try
                {
                    _initializing = true;

                    //Czyszczenie DataSeta
                    sDS = null;

                    // New delegates can unsubscribe the handlers added in Initialize because
                    // delegate equality compares target and method, and these handlers are static.
                    FDocuments.DocumentsChangedSynchronous -= new ResultEventHandler<ElementsChangedEventArgs<IDocument>>(FDocuments_DocumentsChanged);
                    FDocuments.DocumentsChanging -= new EventHandler<CancelElementsChangingEventArgs<IDocument>>(FDocuments_DocumentsChanging);
                    FDocuments.DocumentsDeletedSynchronous -= new ResultEventHandler<ElementsDeletedEventArgs>(FDocuments_DocumentsDeleted);
                    FDocuments.DocumentsDeleting -= new EventHandler<CancelElementsDeletingEventArgs<IDocument>>(FDocuments_DocumentsDeleting);

                    result.CheckAndVerify(FDocumentsTypes.Deinitialize());
                    _initialized.State = false;
                }
                catch (Exception ex)
                {
                    result.Add(ex);
                }
                finally
                {
                    _initializing = false;
                }
            }
            return result;
        }
        #endregion Inicjalizacja i deinicjalizacja biblioteki

        #region Stałe przydatne do pracy z kontekstem klienta
        /// <summary>
        /// Nazwa 'pola' z DataSet-u odpowiedzi.
        /// </summary>
        internal static string DS_FormatXML = "FormatXML";
        /// <summary>
        /// Nazwa 'pola" z DataSet-u odpowiedzi.
        /// </summary>
        internal static string DS_DokumentHandlowy = "DokumentHandlowy";
        /// <summary>
        /// Nazwa 'pola' z DataSet-u odpowiedzi.
        /// </summary>
        internal static string DS_DataWplywu = "DataWplywu";
        #endregion Stałe przydatne do pracy z kontekstem klienta

        #region Pytania
        /// <summary>
        /// Fixed identifier passed to Messenger.AskYesNoWarning in _CheckRemoveLinks when a deleted
        /// document still has incoming links.
        /// </summary>
        public static Guid ExistingLinksMultipleQuestion = new Guid("b6474c61-9a14-4587-9999-50acb25d3db2");
        #endregion Pytania

        #region Podpis dokumentów
        /// <summary>
        /// Interactive signing. It records the attempt in the document history, picks one signature
        /// and delegates to _SignDocument. Stamps are used when the EDF_UseStampsForSigning
        /// parameter is on, and the user is asked to choose when there is no default. If the
        /// attempt entry cannot be written, nothing else happens.
        /// </summary>
        public static IResult SignDocument(IIdentifier documentId, SigningSelection selection)
        {
            var result = new CResult("FDocuments.SignDocument");
            try
            {
                if (result.Check(FDocumentsHistory.LogOnDocumentOperation(documentId, DocumentHistoryLabels.EffortToSignDocument, DocumentsHierarchy.OperationTypes.EffortToSignDocument.Id)).Error)
                    return result;

                try
                {
                    //Pobranie podpisu do podpisywania
                    var options = GetSignOptions.ChooseWhenNoDefault;
                    bool useStamps = ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning);
                    ISign signature;
                    if (result.Check(FSigns.GetOneSign(useStamps, true, out signature, null, options)).Error) return result;
                    // A call that succeeds may still return no signature; that case is reported as
                    // SignatureNotChoosedException.
                    if (signature == null)
                    {
                        result.Add(new SignatureNotChoosedException(useStamps)); return result;
                    }

                    //Wykonanie podpisu
                    if (result.Check(_SignDocument(documentId, signature, selection)).Error)
                        return result;
                }
                catch (Exception exc)
                {
                    result.Add(exc);
                }
                finally
                {
                    //Zapis błędu
                    if (result.Error)
                    {
                        SCTUtility.Verify(FDocumentsHistory.LogOnDocumentOperation(documentId, DocumentHistoryLabels.DocumentSigningFail, DocumentsHierarchy.OperationTypes.DocumentSigningFail.Id));
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Signs with a signature the caller has already chosen. The attempt is logged first.
        /// SCTUtility.Verify turns an error from _SignDocument into an exception, so the catch both
        /// records the error and logs the signing failure.
        /// </summary>
        public static IResult SignDocument(IIdentifier documentId, ISign signature, SigningSelection selection)
        {
            CResult result = new CResult("FDocumentsSymfonia.SignDocument");
            try
            {
                if (result.Add(FDocumentsHistory.LogOnDocumentOperation(documentId, DocumentHistoryLabels.EffortToSignDocument, DocumentsHierarchy.OperationTypes.EffortToSignDocument.Id)).Error)
                    return result;
                try
                {
                    SCTUtility.Verify(_SignDocument(documentId, signature, selection));
                }
                catch (Exception exc)
                {
                    result.Add(exc);
                    //Zapis błędu
                    SCTUtility.Verify(FDocumentsHistory.LogOnDocumentOperation(documentId, DocumentHistoryLabels.DocumentSigningFail, DocumentsHierarchy.OperationTypes.DocumentSigningFail.Id));
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Core signing. It makes sure the library is initialized, checks the signer and the
        /// document, signs the XML and/or PDF content, and saves the document with the signed
        /// attachment. Most validation failures are thrown and collected by the catch at the end,
        /// so callers receive them as an error result.
        /// </summary>
        static IResult _SignDocument(IIdentifier documentId, ISign signature, SigningSelection selection)
        {
            CResult result = new CResult("FDocuments._SignDocument");
            if (result.Check(Initialize()).Error) return result;

            #region Certificate preparation
            // When the certificate has a private key, the key is exported with its private
            // parameters and imported into a new RSACryptoServiceProvider. The new container's
            // name is made unique with a fresh guid, and this copy replaces the certificate's key
            // for the signing below. The block runs before the try, so an exception here reaches
            // the caller's catch. One such case is a key of another type, which leaves realKey
            // null.
            X509Certificate2 realVersionOfCert = signature.Certificate as X509Certificate2;
            if (realVersionOfCert != null && realVersionOfCert.HasPrivateKey)
            {
                var cspParams = new System.Security.Cryptography.CspParameters { KeyContainerName = $"PrivateKeyName {{{Guid.NewGuid()}}}" };
                var disposableKey = new System.Security.Cryptography.RSACryptoServiceProvider(cspParams);
                var realKey = realVersionOfCert.PrivateKey as System.Security.Cryptography.RSACryptoServiceProvider;
                var framework45BlobBytes = realKey.ExportCspBlob(true);
                disposableKey.ImportCspBlob(framework45BlobBytes);
                realVersionOfCert.PrivateKey = disposableKey;
            }
            #endregion Certificate preparation

            try
            {
                #region Do czasu implementacji załączników wizualizacji od strony klienta
                // Default is treated as Both; Both is resolved to a concrete choice further below.
                if (selection == SigningSelection.Default)
                    selection = SigningSelection.Both;
                #endregion

                //Pobieranie informacji o podpisującym użytkowniku
                IIdentifier userId;
                // The current user's id is needed both for the ownership check and as SignedById
                // on save.
                if (result.Add(FLoginService.GetCurrentUserId(out userId)).Error) return result;

                //Dodanie podpisu do dokumentu
                IPerson signerPerson;
                if (result.Add(FPersons.GetPersonByUserId(userId, out signerPerson)).Error)
                    return result;

                // A personal signature must belong to the person linked to the logged-in user;
                // stamps skip this ownership check. A user with no linked person can therefore
                // sign only with a stamp.
                if (!signature.Stamp && (signerPerson == null || signature.OwnerIdentifier != signerPerson.Id.GuidId))
                {
                    return result.Add(new Exception("Dokumenty można podpisywać wyłącznie własnym podpisem."));
                }

                //Pobranie dokumentu
                IDocument document;
                // Throws when the document cannot be read; the catch returns that as an error
                // result.
                SCTUtility.Verify(FDocuments.GetDocument(documentId, out document));

                #region Mechanizm rurociagu
                IDocument _doc = null;
                SaleDocument saleDoc = null;
                SendingInvoicesAgreement sendAgreementDoc = null;
                ISignableDocument _doc2sign;
                string _xmlNodeName = String.Empty;

                // Only sale documents and invoice-sending agreements can be signed. Each branch
                // checks its own right, wraps the document in its typed class and picks the XML
                // section name used when data is embedded into the PDF.
                if (DocumentsHierarchy.Types.Own.SaleDocuments.Guid == document.TypeId.GuidId)
                {
                    #region Podpisywanie sprzedaży
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ElectronicInvoiceSign)).Error)
                        return result;

                    saleDoc = new SaleDocument(document);
                    _doc = saleDoc;
                    _doc2sign = saleDoc;
                    if (_doc2sign == null) throw new Exception("Typ dokumentu nie przewidziany do podpisywania");
                    if (!saleDoc.IsElectronic) throw new Exception("Nie można podpisywać dokumentów papierowych");
                    // Product-line rule. On the ERP_XL line, a sent invoice can be signed only by
                    // users with the sent e-invoice edit right. On other lines, only documents
                    // that are both sent and signed are refused.
                    if (Tools.ApplicationLineResourcesManager.Line == EConfigurationProductLine.ERP_XL)
                    {
                        if (saleDoc.IsSent && !SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_SentElectronicInvoiceEdit))
                            throw new Exception("Nie można podpisać dokumentu. Brak prawa do edycji wysłanych e-faktur.");
                    }
                    else
                    {
                        if (saleDoc.IsSent && saleDoc.IsSigned) throw new Exception("Nie można podpisywać dokumentów podpisanych i wysłanych");
                    }
                    _xmlNodeName = Consts.PdfXmlSectionName_eFaktura;
                    #endregion
                }
                else if (DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid == document.TypeId.GuidId)
                {
                    #region Podpisywanie umów
                    // Agreements need the agreement signing right. An agreement that is already
                    // sent and signed, or whose source is the outside dictionary element, is
                    // refused.
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsSign)).Error)
                        return result;

                    sendAgreementDoc = new SendingInvoicesAgreement(document);
                    _doc = sendAgreementDoc;
                    _doc2sign = sendAgreementDoc;
                    if (_doc2sign == null) throw new Exception("Typ dokumentu nie przewidziany do podpisywania");
                    if (sendAgreementDoc.IsSent && sendAgreementDoc.IsSigned) throw new Exception("Nie można podpisywać umów podpisanych i wysłanych");
                    if (sendAgreementDoc.AgreementSourceId.GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Outside.Guid)) throw new Exception("Nie można podpisać dokumentu zewnętrznego");
                    _xmlNodeName = Consts.PdfXmlSectionName_eZgoda;
                    #endregion
                }
                else
                {
                    throw new Exception("Typ dokumentu nie przewidziany do podpisywania");
                }

                if (_doc == null) throw new Exception("DEBUG ERROR: _doc is null!");
                #endregion

                // May replace signature through the ref parameter; the Active check that follows
                // applies to the signature it returns.
                result.AddAndVerify(FSigns.GetCardCertToSigning(ref signature));

                if (!signature.Active) throw new Exception("Certyfikat jest nieaktywny");

                #region Pobranie danych do podpisania
                IAttachment signedDataXml = _doc2sign.SignableXmlContent;
                IAttachment signedDataPdf = _doc2sign.SignablePdfContent;

                // Resolves which content gets signed. OnlyPdf and OnlyXml require their own
                // attachment. Both becomes OnlyPdf when a PDF visualisation exists, otherwise
                // OnlyXml when only XML exists, otherwise it fails. Example: Default with both XML
                // and PDF ends as OnlyPdf, and Default with only XML ends as OnlyXml.
                if (selection == SigningSelection.OnlyPdf)
                {
                    if (signedDataPdf == null) throw new Exception("Brak załącznika z wizualizacją dokumentu do podpisania");
                }
                else if (selection == SigningSelection.Both)
                {
                    if (signedDataPdf == null)
                    {
                        if (signedDataXml != null)
                            selection = SigningSelection.OnlyXml;
                        else
                            throw new Exception("Brak załącznika z danymi lub wizualizacją dokumentu do podpisania");
                    }
                    else
                        selection = SigningSelection.OnlyPdf;
                }
                else if (selection == SigningSelection.OnlyXml)
                {
                    if (signedDataXml == null) throw new Exception("Brak załącznika z danymi dokumentu do podpisania");
                }
                #endregion Pobranie danych do podpisania

                XmlDocument xmlDataToSigned = null;
                IAttachment signedXmlDataAttachment = null;

                // XML content, when present, is signed whatever the selection. For OnlyXml the
                // signed XML becomes the attachment; for OnlyPdf it is embedded in the PDF
                // instead.
                if (signedDataXml != null)
                {
                    //4. Przygotowanie środowiska do podpisania
                    xmlDataToSigned = new XmlDocument();
                    using (Stream xmlStream = signedDataXml.Content)
                    {
                        // Loading starts from the beginning of the stream whatever its current
                        // position.
                        xmlStream.Seek(0, System.IO.SeekOrigin.Begin);
                        xmlDataToSigned.Load(xmlStream);
                        // CreateXmlSignature returns the signed document through its out
                        // parameter, which replaces xmlDataToSigned.
                        if (result.Check(SageElectronicDocumentInterchange.CreateXmlSignature(signature.Certificate, xmlDataToSigned, out xmlDataToSigned)).Error)
                            return result;
                    }
                    if (selection == SigningSelection.OnlyXml)
                    {
                        using (MemoryStream msp = new MemoryStream())
                        {
                            xmlDataToSigned.Save(msp);
                            // Save leaves the memory stream positioned at its end, so the stream
                            // is rewound before it is handed to the attachment.
                            msp.Seek(0, System.IO.SeekOrigin.Begin);
                            signedXmlDataAttachment = new PrilaDex.Documents.Attachment(
                                AttachmentType.Data,
                                FileTools.GetValidFileName(_doc.Number + "_podpisany.xml"),
                                new PrilaDex.Documents.AttachmentContentType(new CIdentifier(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SignedDocument.Guid)),
                                msp);
                        }
                    }
                }

                //Tworzenie załącznika danych
                if (selection == SigningSelection.OnlyPdf)
                {
                    if (signedDataPdf != null)
                    {
                        // The PDF is processed as a temporary file. Embedding the XML and signing
                        // both change the file at FileNameWithPath, and the attachment is built
                        // afterwards from FileContent, so it holds both changes.
                        using (TemporaryFileScope fileScopePdf = new TemporaryFileScope("pdf", signedDataPdf.Content))
                        {
                            //7. Dodanie danych z XML do elektronicznego PDFa
                            if (xmlDataToSigned != null)
                                if (result.Check(SageElectronicDocumentInterchange.EmbedXmlInPdfFile(xmlDataToSigned, fileScopePdf.FileNameWithPath, _xmlNodeName)).Error)
                                    return result;

                            //8. Podpisanie PDFa podpisem.
                            if (result.Check(SageElectronicDocumentInterchange.SignPdfFile(signature.Certificate as X509Certificate2, fileScopePdf.FileNameWithPath)).Error)
                                return result;

                            //9.Dodanie wygenerowanego PDFa do błogiego załącznika
                            using (Stream signedPdfStream = fileScopePdf.FileContent)
                            {
                                // Rewinds so the attachment reads the signed PDF from its first
                                // byte.
                                signedPdfStream.Seek(0, System.IO.SeekOrigin.Begin);
                                signedXmlDataAttachment = new PrilaDex.Documents.Attachment(
                                    AttachmentType.Data,
                                    FileTools.GetValidFileName(_doc.Number + "_podpisany.pdf"),
                                    new PrilaDex.Documents.AttachmentContentType(new CIdentifier(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SignedDocument.Guid)),
                                    signedPdfStream);
                            }
                        }

                    }
                }
                // Guard: the steps above must have produced either the signed XML or the signed
                // PDF attachment.
                if (signedXmlDataAttachment == null)
                    throw new Exception("Nie powiodło się podpisanie dokumentu");

                //10. Zapisanie dokumentu
                if (result.Success)
                {
                    #region Save document
                    // Sets the signed flag, the signer and the signed content, then saves and logs
                    // success inside one transaction scope. Complete is reached only when every
                    // SCTUtility.Verify call in between succeeds; an exception skips it and lands
                    // in the catch below.
                    using (TransScope ts = new TransScope())
                    {

                        _doc2sign.IsSigned = true;
                        _doc2sign.SignedById = userId;
                        _doc2sign.SignedContent = signedXmlDataAttachment;

                        if (DocumentsHierarchy.Types.Own.SaleDocuments.Guid == _doc.TypeId.GuidId)
                        {

                            // Covers the save with a permission scope naming the rights that
                            // _CheckModifyPermissions checks for sale documents. These are
                            // document edit, sent and signed e-invoice edit, and invoice signing
                            // for added signature attachments.
                            using (SecurityManager.CreatePermissionScope(
                            PermissionData.EDF_Permission_ElectronicInvoiceSign,
                            PermissionData.RDF_Permission_DocumentsEdit,
                            PermissionData.EDF_Permission_SentElectronicInvoiceEdit,
                            PermissionData.EDF_Permission_SignedElectronicInvoiceEdit))
                            {
                                SCTUtility.Verify(FDocuments.SaveDocument(saleDoc));
                                SCTUtility.Verify(FDocumentsHistory.LogOnDocumentOperation(saleDoc.Id, DocumentHistoryLabels.DocumentSigningSuccess, DocumentsHierarchy.OperationTypes.DocumentSigningSuccess.Id));
                            }
                        }
                        else if (DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid == _doc.TypeId.GuidId)
                        {
                            // Updated sent status if needed.
                            if (sendAgreementDoc.IsSent)
                            {
                                sendAgreementDoc.IsSent = false;
                                sendAgreementDoc.SentById = null;
                            }
                            using (SecurityManager.CreatePermissionScope(
                            PermissionData.EDF_Permission_AgreementsSign,
                            PermissionData.EDF_Permission_AgreementsManagement))
                            {
                                SCTUtility.Verify(FDocuments.SaveDocument(sendAgreementDoc));
                                SCTUtility.Verify(FDocumentsHistory.LogOnDocumentOperation(sendAgreementDoc.Id, DocumentHistoryLabels.DocumentSigningSuccess, DocumentsHierarchy.OperationTypes.DocumentSigningSuccess.Id));
                            }
                        }
                        // Complete is the last step, after both the save and the history entry.
                        ts.Complete();
                    }
                    #endregion Save document
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Checks only visualisation attachments of sale documents, and requires exactly one right,
        /// chosen by state in this order. A sent document needs sent e-invoice edit; otherwise a
        /// signed one needs signed e-invoice edit; otherwise plain document edit is needed. Any
        /// other case returns an empty result.
        /// </summary>
        static IResult _CheckDeleteAtachmentPermission(IDocument doc, AttachmentType attachmentType)
        {
            CResult result = new CResult("FDocumentsSymfonia._CheckDeleteAtachmentPermission");
            try
            {
                Guid type = doc.TypeId.GuidId;

                if (AttachmentType.Visualisation == attachmentType)
                {
                    if (type == DocumentsHierarchy.Types.Own.SaleDocuments.Guid)
                    {
                        SaleDocument saleDoc = new SaleDocument(doc);
                        if (saleDoc.IsSent)
                        {
                            if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SentElectronicInvoiceEdit)).Error) return result;
                        }
                        else if (saleDoc.IsSigned)
                        {
                            if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SignedElectronicInvoiceEdit)).Error) return result;
                        }
                        else
                        {
                            if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit)).Error) return result;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Sprawdza uprawnienia do dodawania załączników dokumentu
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static IResult CheckAddDocumentAttachmentPermission(IDocument doc)
        {
            // Sale documents need document edit, plus sent e-invoice edit when they are sent and
            // electronic. Purchase documents need document edit. Every other type passes without a
            // check. CheckEditDocumentAttachmentPermission and CheckEditDetailsPermission apply
            // the same rule.
            CResult result = new CResult("FDocumentsSymfonia.CheckAddDocumentAttachmentPermission");
            try
            {
                if (doc.TypeId.GuidId == DocumentsHierarchy.Types.Own.SaleDocuments.Guid)
                {
                    SaleDocument saleDoc = new SaleDocument(doc);
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit)).Error) return result;
                    if (saleDoc.IsSent && saleDoc.IsElectronic && result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SentElectronicInvoiceEdit)).Error) return result;
                }
                else if (doc.TypeId.GuidId == DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid)
                {
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit)).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Sprawdza uprawnienia do edycji załączników dokumentu
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static IResult CheckEditDocumentAttachmentPermission(IDocument doc)
        {
            // Same rule as CheckAddDocumentAttachmentPermission. _CheckModifyPermissions also
            // calls it when existing sale attachments change.
            CResult result = new CResult("FDocumentsSymfonia.CheckEditDocumentAttachmentPermission");
            try
            {
                if (doc.TypeId.GuidId == DocumentsHierarchy.Types.Own.SaleDocuments.Guid)
                {
                    SaleDocument saleDoc = new SaleDocument(doc);
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit)).Error) return result;
                    if (saleDoc.IsSent && saleDoc.IsElectronic && result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SentElectronicInvoiceEdit)).Error) return result;
                }
                else if (doc.TypeId.GuidId == DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid)
                {
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit)).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Sprawdza uprawnienia do edycji szczegółów dokumentu
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static IResult CheckEditDetailsPermission(IDocument doc)
        {
            // Same rule again; CheckDocumentOperationPermisions applies it to the Edit action.
            CResult result = new CResult("FDocumentsSymfonia.CheckEditDetailsPermission");
            try
            {
                if (doc.TypeId.GuidId == DocumentsHierarchy.Types.Own.SaleDocuments.Guid)
                {
                    SaleDocument saleDoc = new SaleDocument(doc);
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit)).Error) return result;
                    if (saleDoc.IsSent && saleDoc.IsElectronic && result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SentElectronicInvoiceEdit)).Error) return result;
                }
                else if (doc.TypeId.GuidId == DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid)
                {
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit)).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Sprawdza uprawnienia do usuwania załączników dokumentu
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="attachment"></param>
        /// <returns></returns>
        public static IResult CheckDeleteDocumentAttachment(IDocument doc, IAttachment attachment)
        {
            // Applies only to sale and purchase documents. Visualisation and signature attachments
            // need the delete right. On sale documents they also need sent e-invoice edit when
            // sent and electronic, and signed e-invoice edit when signed; both can apply. A null
            // attachment, or one with no content type id, needs document edit plus sent e-invoice
            // edit for sent electronic sale documents. Any other content type passes without a
            // check.
            CResult result = new CResult("FDocumentsSymfonia.CheckDeleteDocumentAttachment");
            try
            {
                SaleDocument saleDoc = null;
                if (doc.TypeId.GuidId == DocumentsHierarchy.Types.Own.SaleDocuments.Guid)
                {
                    saleDoc = new SaleDocument(doc);
                }
                if (saleDoc != null || doc.TypeId.GuidId == DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid)
                {
                    if (attachment != null && attachment.ContentType != null && !CIdentifier.IsNullOrEmpty(attachment.ContentType.Id))
                    {
                        if (attachment.ContentType.Id.GuidId == Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid
                            || attachment.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.Signature.Guid)
                        {
                            if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete)).Error) return result;
                            if (saleDoc != null)
                            {
                                if (saleDoc.IsSent && saleDoc.IsElectronic)
                                {
                                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SentElectronicInvoiceEdit)).Error) return result;
                                }
                                if (saleDoc.IsSigned)
                                {
                                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SignedElectronicInvoiceEdit)).Error) return result;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit)).Error) return result;
                        if (saleDoc != null && saleDoc.IsSent && saleDoc.IsElectronic)
                        {
                            if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SentElectronicInvoiceEdit)).Error) return result;
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Event handler that maps each DocumentChangingAction to one of the public checks; actions
        /// not listed pass. On error it shows the result through Messenger and sets Cancel, so
        /// whoever raises the event must read e.Cancel.
        /// </summary>
        public static void CheckDocumentOperationPermisions(object sender, CancelDocumentOperationEventArgs e)
        {
            CResult result = CResult.New("Sprawdzenie uprawnień do operacji na dokumentach");
            try
            {
                switch (e.Action)
                {
                    case DocumentChangingAction.Edit:
                        result.Check(CheckEditDetailsPermission(e.Document));
                        break;

                    case DocumentChangingAction.DeleteAttachment:
                        result.Check(CheckDeleteDocumentAttachment(e.Document, e.Attachment));
                        break;

                    case DocumentChangingAction.AddAttachment:
                        result.Check(CheckAddDocumentAttachmentPermission(e.Document));
                        break;

                    case DocumentChangingAction.EditAttachment:
                        result.Check(CheckEditDocumentAttachmentPermission(e.Document));
                        break;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            finally
            {
                if (result.Error)
                {
                    Messenger.ShowResult(result);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Sprawdza wszystkie uprawnienia do edycji dokumentu i jego załączników
        /// </summary>
        /// <param name="olddoc"></param>
        /// <param name="newdoc"></param>
        /// <returns></returns>
        static IResult _CheckModifyPermissions(IDocument olddoc, IDocument newdoc)
        {
            // Decides update rights by document type. Sent and signed state are judged on the
            // stored version, so a change that clears those flags still needs the rights for the
            // old state. Most checks use SCTUtility.Verify and end the method through the catch,
            // while the result.Add checks return early. Types other than the four handled pass
            // unchecked.
            CResult result = CResult.New("Uprawnienia do modyfikacji dokumentu");
            try
            {
                Guid type = newdoc.TypeId.GuidId;

                if (type == DocumentsHierarchy.Types.Own.SaleDocuments.Guid)
                {
                    SaleDocument saleDoc = new SaleDocument(newdoc);
                    SaleDocument saleDocOld = new SaleDocument(olddoc);

                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit));

                    if (saleDocOld.IsSent && saleDocOld.IsElectronic)
                    {
                        if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SentElectronicInvoiceEdit)).Error) return result;
                    }
                    if (saleDocOld.IsSigned && saleDocOld.IsElectronic)
                    {
                        if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SignedElectronicInvoiceEdit)).Error) return result;
                    }

                    // Sale attachments are compared by id only. Removed ones go through
                    // CheckDeleteDocumentAttachment against the old document, and any changed one
                    // needs attachment edit rights.
                    ListComparable<IAttachment> cmp = new ListComparable<IAttachment>(newdoc.Attachments);
                    cmp.CompareOnlyIds = true;

                    if (cmp.CompareTo(olddoc.Attachments) != 0)
                    {
                        foreach (IAttachment att in cmp.Removed)
                        {
                            if (result.Add(CheckDeleteDocumentAttachment(olddoc, att)).Error) return result;
                        }
                        if (cmp.Changed.Length > 0)
                        {
                            if (result.Add(CheckEditDocumentAttachmentPermission(olddoc)).Error) return result;
                        }
                        foreach (IAttachment att in cmp.Added)
                        {
                            if (att != null && att.ContentType != null && !CIdentifier.IsNullOrEmpty(att.ContentType.Id))
                            {
                                if (att.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.Signature.Guid)
                                {
                                    // An added signature attachment needs both the signing right
                                    // and the edit right.
                                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ElectronicInvoiceSign));
                                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit));
                                }
                            }
                        }
                    }
                }
                else if (type == DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid)
                {
                    PurchaseDocument purchaseDoc = new PurchaseDocument(newdoc);
                    PurchaseDocument purchaseDocOld = new PurchaseDocument(olddoc);


                    // Any change of the accept or reject flag requires the acceptance right; all
                    // other updates require the edit right.
                    if (purchaseDoc.IsAccepted != purchaseDocOld.IsAccepted
                        || purchaseDoc.IsRejected != purchaseDocOld.IsRejected)
                    {
                        SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentAcceptation));
                    }
                    else
                    {
                        SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit));
                    }

                    if (purchaseDoc.IsAccepted && !purchaseDocOld.IsAccepted)
                    {
                        bool pointsAutoAcceptance = ParametersService.GetBoolParameterValue(ParametersFuncionality.RDF_ImportedDocumentsAutoAccept);
                        if (!pointsAutoAcceptance)
                        {
                            SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentAcceptation));
                        }
                    }

                    // Switching between paper and electronic needs its own right, on top of the
                    // checks above.
                    if (purchaseDoc.IsElectronic != purchaseDocOld.IsElectronic)
                    {
                        SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ElectronicInvoiceStatusChange));
                    }

                    // Purchase attachments are compared in full, not only by id. Removing at least
                    // one visualisation or signature attachment needs the delete right; the break
                    // means it is checked once.
                    ListComparable<IAttachment> cmp = new ListComparable<IAttachment>(purchaseDoc.Attachments);
                    cmp.CompareOnlyIds = false;

                    if (cmp.CompareTo(purchaseDocOld.Attachments) != 0)
                    {
                        foreach (IAttachment att in cmp.Removed)
                        {
                            if (att != null && att.ContentType != null && !CIdentifier.IsNullOrEmpty(att.ContentType.Id))
                            {
                                if (att.ContentType.Id.GuidId == Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid
                                    || att.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.Signature.Guid)
                                {
                                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete));
                                    break;
                                }
                            }
                        }
                        foreach (IAttachment att in cmp.Changed)
                        {
                            if (att.Type == AttachmentType.Visualisation)
                            {
                                Console.WriteLine(att.Content);
                            }
                        }
                    }

                }
                else if (type == DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid) // Umowy na wysyłkę faktur
                {
                    // Agreement updates need only the agreement management right.
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement));
                }

                else if (type == DocumentsHierarchy.Types.Others.UnknownDocuments.Guid)
                {
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }
        #endregion Podpis dokumentów

        #region Sprawdzenie uprawnień do edycji/importu/dodawania
        /// <summary>
        /// Rights for new documents. Sale documents need none here. Purchase documents are checked
        /// only when they come from outside: they need the import right, and the acceptance right
        /// when they arrive accepted and RDF_ImportedDocumentsAutoAccept is off. Agreements need
        /// agreement management, unknown documents need import, and other types pass.
        /// </summary>
        static IResult _CheckAddPermissions(IDocument doc)
        {
            CResult result = CResult.New("Uprawnienia do tworzenia dokumentu");
            try
            {
                Guid type = doc.TypeId.GuidId;
                if (type == DocumentsHierarchy.Types.Own.SaleDocuments.Guid)
                {
                }
                else if (type == DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid)
                {
                    PurchaseDocument purchaseDoc = new PurchaseDocument(doc);
                    if (purchaseDoc.IsFromOutside)
                    {
                        SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsImport));
                        if (purchaseDoc.IsAccepted)
                        {
                            bool pointsAutoAcceptance = ParametersService.GetBoolParameterValue(ParametersFuncionality.RDF_ImportedDocumentsAutoAccept);
                            if (!pointsAutoAcceptance)
                            {
                                SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentAcceptation));
                            }
                        }
                    }
                }
                else if (type == DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid)
                {
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement));
                }
                else if (type == DocumentsHierarchy.Types.Others.UnknownDocuments.Guid)
                {
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsImport));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }
        /// <summary>
        /// Public entry to the removal rules for callers outside the event handlers.
        /// </summary>
        public static IResult CheckRemovePermissions(IDocument doc)
        {
            CResult result = new CResult("FDocumentsSymfonia.CheckRemovePermissions");
            try
            {
                if (result.Add(_CheckRemovePermissions(doc)).Error)
                    return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Sprawdza uprawnienia do usunięcia dokumentu
        /// </summary>
        /// <param name="doc"></param>
        static IResult _CheckRemovePermissions(IDocument doc)
        {
            // Sale and purchase documents that carry import marks from other applications can
            // never be deleted, whatever the user's rights. Sale documents need the delete right,
            // plus signed-delete when signed and sent-delete when sent and electronic. Purchase
            // documents need the delete right and must not be in any of the three statuses listed
            // below. Tax declarations need the declaration delete right and must pass
            // CheckElectronicTaxDeclarationsUsage. Agreements need agreement management, and every
            // other type needs the delete right.
            CResult result = CResult.New("Uprawnienia do usuwania dokumentu");
            try
            {
                Guid type = doc.TypeId.GuidId;
                if (type == DocumentsHierarchy.Types.Own.SaleDocuments.Guid)
                {
                    // Import marks are counted by the document's integer id.
                    if (FClientDocuments.GetDocumentImportedMarksCount(doc.Id.IntId) > 0)
                    {
                        result.AddAndVerify(new Exception("Nie można usuwać dokumentów zaimportowanych lub utworzonych przez inne aplikacje"));
                    }
                    SaleDocument saleDoc = new SaleDocument(doc);
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete));
                    if (saleDoc.IsSigned)
                        SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SignedElectronicInvoiceDelete));
                    if (saleDoc.IsSent && saleDoc.IsElectronic)
                        SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SentElectronicInvoiceDelete));
                }
                else if (type == DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid)
                {
                    if (FClientDocuments.GetDocumentImportedMarksCount(doc.Id.IntId) > 0)
                    {
                        result.AddAndVerify(new Exception("Nie można usuwać dokumentów zaimportowanych przez inne aplikacje"));
                    }
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete));

                    PurchaseDocument purchaseDoc = new PurchaseDocument(doc);
                    if (purchaseDoc.InternalStateId.GuidId == DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountPosted.Guid
                        || purchaseDoc.InternalStateId.GuidId == DocumentsHierarchy.Dictionaries.Statuses.Elements.FKBuffer.Guid
                        || purchaseDoc.InternalStateId.GuidId == DocumentsHierarchy.Dictionaries.Statuses.Elements.InSymfonia.Guid)
                    {
                        result.AddAndVerify(new Exception("Nie można usuwać dokumentów o bieżącym statusie"));
                    }
                }
                else if (type == DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid)
                {
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement));
                }
                else if (type == DocumentsHierarchy.Types.Own.Declarations.Tax.Guid)
                {
                    SCTUtility.Verify(PrilaDex.Tools.SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDX_Permission_DeclarationDelete));
                    SCTUtility.Verify(DocumentsSystemParametersService.CheckElectronicTaxDeclarationsUsage());
                }
                else if (type == DocumentsHierarchy.Types.Foreign.ForeignOrders.Guid)
                {
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete));
                }
                else if (type == DocumentsHierarchy.Types.Others.UnknownDocuments.Guid)
                {
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete));
                }
                else
                {
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete));
                }

            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }
        #endregion Sprawdzenie uprawnień do edycji/importu/dodawania

        #region Trigers
        /// <summary>
        /// Looks for link rows whose Document2Id is this document, that is, other documents
        /// pointing to it. With none it succeeds silently. Otherwise the user gets a singular or
        /// plural question; on Yes every such link row is deleted and saved at this checking stage.
        /// On No it throws, the catch records the error, and the calling handler cancels the
        /// deletion.
        /// </summary>
        static IResult _CheckRemoveLinks(IDocument doc)
        {
            CResult result = CResult.New("Sprawdzenie czy dokument jest dokumentem powiązanym");

            try
            {
                PrilaDex.Documents.DataSetDocuments.DocumentsLinksDataTable tDocumentLinks = new PrilaDex.Documents.DataSetDocuments.DocumentsLinksDataTable();
                result.Check(DALFExec.ExecuteCmd(
                   DALMaker.MakeReadRequest(tDocumentLinks,
                        new CCondition(tDocumentLinks.Document2IdColumn, SSOperationType.Equal, doc.Id.IntId)
                        )
                    )
                );
                if (result.Error) return result;
                // The count only picks singular or plural wording; any number of links leads to
                // the same question.
                if (tDocumentLinks.Rows != null && tDocumentLinks.Rows.Count > 0)
                {
                    string msg = string.Empty;
                    if (tDocumentLinks.Rows.Count == 1)
                        msg = String.Format(
                        "Usuwany dokument '{0}' jest dokumentem powiązanym dla innego dokumentu\n" +
                        "Usunięcie dokumentu '{0}' spowoduje usunięcie tego powiązania.\n" +
                        "Czy chcesz kontynuować usuwanie?", doc);
                    else
                        msg = String.Format(
                        "Usuwany dokument '{0}' jest dokumentem powiązanym dla innych dokumentów\n" +
                        "Usunięcie dokumentu '{0}' spowoduje usunięcie tych powiązań.\n" +
                        "Czy chcesz kontynuować usuwanie?", doc);

                    if (Messenger.AskYesNoWarning(ExistingLinksMultipleQuestion, msg) == MessengerResult.Yes)
                    {
                        // The rows are read again into a new table and then marked deleted, so the
                        // save removes exactly the links present when the user answered.
                        tDocumentLinks = new PrilaDex.Documents.DataSetDocuments.DocumentsLinksDataTable();
                        result.Check(
                        DALFExec.ExecuteCmd(
                            DALMaker.MakeReadRequest(tDocumentLinks,
                                new CCondition(tDocumentLinks.Document2IdColumn, SSOperationType.Equal, doc.Id.IntId)
                            )
                        )
                        );
                        if (result.Error) return result;
                        foreach (PrilaDex.Documents.DataSetDocuments.DocumentsLinksRow row in tDocumentLinks)
                            row.Delete();

                        // The save request carries the table with its deleted rows; an error stops
                        // here and is returned.
                        result.Check(
                        DALFExec.ExecuteCmd(
                            DALMaker.MakeRequest("SCTReservedCommandSave", tDocumentLinks)
                        )
                        );
                        if (result.Error) return result;
                    }
                    else
                        throw new Exception("Przerwano na żądanie użytkownika.");
                }

            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }
        #endregion Trigers

        /// <summary>
        /// Zgłasza błędy walidacji dokumentu XML jako wyjątek.
        /// </summary>
        static void eFakturaValidation(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            // Only Error severity stops validation, by throwing the schema exception; warnings are
            // ignored. The signature fits a ValidationEventHandler for XML schema validation.
            if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
            {
                throw e.Exception;
            }
        }

        #region Umowy z kontrahentami - konflikty
        /// <summary>
        /// Wyszukuje aktywne umowy odbiorcy, których zakres obowiązywania pokrywa się z podanym zakresem dat.
        /// </summary>
        static IResult _GetConflictAgreements(Guid subjectId, Guid thisAgreementGuid, DateTime? startDate, DateTime? endDate, out List<ConfilctAgreementsInfo> conflicts)
        {
            // Finds the current company's active agreements for the same recipient whose validity
            // overlaps [startDate, endDate], where null means open-ended. Each match is returned
            // with its common range as a ConfilctAgreementsInfo. conflicts is an empty list, never
            // null, even when an error is returned.
            CResult result = new CResult("FDocumentsSymfonia._GetConflictAgreements");
            conflicts = new List<ConfilctAgreementsInfo>();
            try
            {
                result.CheckAndVerify(Initialize());

                string guidColumnName = "Guid";
                string isActiveColumnName = "CDIM_IsActive";
                string validToColumnName = "cdim_ValidToDate";
                string validFromColumnName = "cdim_ValidFromDate";
                Guid classificationGuid = DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Guid;
                Guid agreementTypeGuid = DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid;
                Guid recipientRoleGuid = DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid;
                string agreementGuidAlias = "_AgrGuid";
                string validFromAlias = "_ValidFrom";
                string validToAlias = "_ValidTo";
                string numberAlias = "_DokNumer";

                // Bounds are widened to whole days, from 00:00 to 23:59:59.997. An agreement that
                // ends on the same day another one starts therefore still overlaps it.
                if (startDate.HasValue)
                    startDate = new DateTime(startDate.Value.Year, startDate.Value.Month, startDate.Value.Day, 0, 0, 0, 0);
                if (endDate.HasValue)
                    endDate = new DateTime(endDate.Value.Year, endDate.Value.Month, endDate.Value.Day, 23, 59, 59, 997);

                // The first call after Initialize or Deinitialize builds the cache. It adds the
                // classification table to a new data set and looks up the agreement type and
                // recipient role ids; their failures throw through CheckAndVerify.
                if (sDS == null)
                {
                    sDS = new PrilaDex.Documents.DataSetDocuments();
                    c7DT = FClasifications.GetClasificationTable(new CIdentifier(classificationGuid));
                    sDS.Tables.Add(c7DT);

                    IDocumentsType agreementType;
                    result.CheckAndVerify(FDocumentsTypes.GetDocumentsType(new CIdentifier(agreementTypeGuid), out agreementType));
                    _AgrrementTypeId = agreementType.Id.IntId;

                    IElement recipientRole;
                    result.CheckAndVerify(FElements.GetElement(new CIdentifier(recipientRoleGuid), out recipientRole));
                    _RecipientRoleId = recipientRole.Id.IntId;
                }

                PrilaDex.Documents.DataSetDocuments.DocumentsSubjectsDataTable tSubjects = sDS.DocumentsSubjects;
                PrilaDex.Documents.DataSetDocuments.DocumentsDataTable tDocuments = sDS.Documents;
                PrilaDex.Documents.DataSetDocuments.ContractorsDataTable tContractors = sDS.Contractors;
                // Limits the search to the company currently open, through the classification
                // row's Guid column.
                Guid companyGuid = CommonDataService.Company.CompanyId.GuidId;

                DataColumn elementIdColumn = c7DT.Columns[FClasifications.ClasificationElementIdColumnName];
                DataColumn companyColumn = c7DT.Columns[guidColumnName];
                DataColumn isActiveColumn = c7DT.Columns[isActiveColumnName];
                DataColumn validToColumn = c7DT.Columns[validToColumnName];
                DataColumn validFromColumn = c7DT.Columns[validFromColumnName];

                // Join chain: document subjects to documents of the agreement type, then to
                // contractors, then to the classification row whose element id equals the document
                // guid. That last join carries the company, active and date filters.
                List<IJoinCriteria> joins = new List<IJoinCriteria>();
                joins.Add(new CJoinCriteria(tSubjects.DocumentIdColumn, tDocuments.IdColumn, SSJoinType.Inner,
                    new ICondition[] { new CCondition(tDocuments.TypeIdColumn, _AgrrementTypeId) }));
                joins.Add(new CJoinCriteria(tSubjects.ContractorIdColumn, tContractors.IdColumn, SSJoinType.Inner, new ICondition[0]));

                List<ICondition> classificationConditions = new List<ICondition>();
                classificationConditions.Add(new CCondition(companyColumn, companyGuid));
                classificationConditions.Add(new CCondition(isActiveColumn, true));
                // Interval overlap with open ends. An existing agreement [from, to] matches when
                // from <= endDate or from is null, and to >= startDate or to is null; a missing
                // requested bound drops its filter. Example: a request from day 10 to day 20
                // matches an agreement from day 5 to day 12, but not one starting on day 21.
                if (endDate.HasValue)
                    classificationConditions.Add(new CCondition(new ICondition[]
                    {
                        new CCondition(validFromColumn, SSOperationType.LessOrEqual, endDate),
                        new CCondition(SSLogic.Or, validFromColumn, SSOperationType.Is, DBNull.Value)
                    }));
                if (startDate.HasValue)
                    classificationConditions.Add(new CCondition(new ICondition[]
                    {
                        new CCondition(validToColumn, SSOperationType.GreaterOrEqual, startDate),
                        new CCondition(SSLogic.Or, validToColumn, SSOperationType.Is, DBNull.Value)
                    }));
                joins.Add(new CJoinCriteria(tDocuments.GuidColumn, elementIdColumn, SSJoinType.Inner, classificationConditions.ToArray()));

                List<ICondition> conditions = new List<ICondition>();
                // The recipient is matched by contractor guid and by the recipient role id, so
                // other roles on the same agreement do not count.
                conditions.Add(new CCondition(tContractors.GuidColumn, SSOperationType.Equal, subjectId));
                conditions.Add(new CCondition(tSubjects.SubjectRoleIdColumn, _RecipientRoleId));
                // An empty guid turns off the self-exclusion.
                if (!Guid.Empty.Equals(thisAgreementGuid))
                {
                    conditions.Add(new CCondition(tDocuments.GuidColumn, SSOperationType.NotEqual, thisAgreementGuid));
                }

                List<IResultColumn> resultColumns = new List<IResultColumn>();
                resultColumns.Add(new CResultColumn(elementIdColumn, agreementGuidAlias));
                resultColumns.Add(new CResultColumn(validFromColumn, validFromAlias));
                resultColumns.Add(new CResultColumn(validToColumn, validToAlias));
                resultColumns.Add(new CResultColumn(tDocuments.NumberColumn, numberAlias));

                DataTable resultTable = new DataTable();
                CDALRequest request = DALMaker.MakeJoinReadRequest(resultTable, resultColumns.ToArray(), joins.ToArray(), conditions.ToArray(), null, null);
                IDALResult dalResult = DALFExec.ExecuteCmd(request);
                result.Check(dalResult);
                if (result.Error) return result;

                // Rows of the join read are taken from the 'LastJoinRead' table of the result data
                // set.
                DataTable readTable = dalResult.ResultDataSet.Tables["LastJoinRead"];
                if (readTable != null && readTable.Rows != null && readTable.Rows.Count > 0)
                {
                    foreach (DataRow row in readTable.Rows)
                    {
                        DateTime? validFrom = null;
                        // A null date in the row stays null, meaning an open bound.
                        if (!row.IsNull(validFromAlias))
                            validFrom = (DateTime)row[validFromAlias];
                        DateTime? validTo = null;
                        if (!row.IsNull(validToAlias))
                            validTo = (DateTime)row[validToAlias];

                        // The requested range, already widened to whole days, goes into each entry
                        // so the common range can be computed.
                        conflicts.Add(new ConfilctAgreementsInfo((Guid)row[agreementGuidAlias], (string)row[numberAlias], validFrom, validTo, startDate, endDate));
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }
        #endregion Umowy z kontrahentami - konflikty

        /// <summary>
        /// Tworzy dokument konkretnego typu na podstawie dokumentu ogólnego.
        /// </summary>
        public static IDocument GetConcreteDocument(IDocument generalDocument)
        {
            // Looks up the document's type, where failure throws through CResult.Verify, and lets
            // its DocumentProvider build the typed document. Returns null when no type is found.
            IDocumentsType documentsType;
            CResult.Verify(FDocumentsTypes.GetDocumentsType(generalDocument.TypeId, out documentsType));
            if (documentsType == null)
                return null;
            return documentsType.DocumentProvider.CreateDocument(generalDocument);
        }

        /// <summary>
        /// Informacja o umowie, której zakres obowiązywania pokrywa się z zakresem innej umowy.
        /// </summary>
        private class ConfilctAgreementsInfo
        {
            /// <summary>
            /// Id, Number and the agreement's own bounds as read from the store. startConflict and
            /// endConflict hold the range it shares with the requested dates, with null meaning
            /// open.
            /// </summary>
            public Guid Id;
            public string Number;
            public DateTime? ValidFrom;
            public DateTime? ValidTo;
            public DateTime? startConflict;
            public DateTime? endConflict;

            /// <summary>
            /// Intersects two ranges where null is open: the later of the two starts and the
            /// earlier of the two ends. Example: an agreement from day 5 to day 15 against a
            /// request from day 10 with no end gives day 10 to day 15. When both starts are null,
            /// startConflict stays null.
            /// </summary>
            public ConfilctAgreementsInfo(Guid id, string number, DateTime? validFrom, DateTime? validTo, DateTime? startDate, DateTime? endDate)
            {
                Id = id;
                Number = number;
                ValidFrom = validFrom;
                ValidTo = validTo;

                //Początek wspólnego zakresu - późniejsza z dat rozpoczęcia
                if (!ValidFrom.HasValue)
                    startConflict = startDate;
                else if (!startDate.HasValue)
                    startConflict = ValidFrom;
                else if (startDate.Value > ValidFrom.Value)
                    startConflict = startDate;
                else
                    startConflict = ValidFrom;

                //Koniec wspólnego zakresu - wcześniejsza z dat zakończenia
                if (!ValidTo.HasValue)
                    endConflict = endDate;
                else if (!endDate.HasValue)
                    endConflict = ValidTo;
                else if (endDate.Value < ValidTo.Value)
                    endConflict = endDate;
                else
                    endConflict = ValidTo;
            }
        }
    }
}
