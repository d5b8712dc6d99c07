using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Reflection;
using System.Net.Mail;
using System.Data.SqlTypes;

using DevExpress.Compression;
using DevExpress.Pdf;
using Newtonsoft.Json;

using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.Application;

using PrilaDex;
using PrilaDex.Tools;
using PrilaDex.Automation.MAPI;

using PrilaDex.Security.Definitions;

using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.Documents.PredefinedResources;

using PrilaDex.DocumentsRepository.BO;

using PrilaDex.DocumentsSystem.BO;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Pooh;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.DocumentsSystem.Definitions;

using AttachmentContentTypes = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes;
using AttachmentContentFormats = PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentFormats;

using PrilaDex.SMFSecureTools;

using static PrilaDex.Documents.FDocumentsHistory;
using PrilaDex.DocumentsSystem.Services.OAuth.Facade;
using Symfonia.Common.Licencing;

namespace PrilaDex.DocumentsSystem.Services
{
    public static class FDocumentsSending
    {
        #region Const definitions

        #region "esrverr_" messages in IDs of MessageDefinition entity in Messenger dictionary

        /// <summary>
        /// Identifiers handed to Messenger together with the matching question or warning text.
        /// NotSignedSendConfirm and SentAgainSendConfirm label the yes/no questions asked in
        /// GetSender and SendDocument, and NotSignedNotSendWarning labels the warning shown when
        /// unsigned electronic documents are held back.
        /// </summary>
        public static readonly System.Guid NotSignedSendConfirm = new Guid("50CF39F5-13CD-4461-B8DC-CE98A1E53C13");
        public static readonly System.Guid SentAgainSendConfirm = new Guid("06212C60-BEAA-48FC-978B-68F89972EF5D");
        public static readonly Guid PoohSentCancelAddingConfirm = new Guid("BD94E53E-2BCF-46AA-A56C-AAF91ECC11A4");
        public static readonly Guid PoohSentCancelModifyingConfirm = new Guid("E1297486-E6DC-42B4-A63A-4DE1A7D38B96");
        public static readonly Guid PoohSentCancelRemovingConfirm = new Guid("55D76685-CCD0-48C8-B0B1-0957B9D38DE8");
        public static readonly Guid PoohSentCancelCancellingConfirm = new Guid("54548F4F-0447-4BBE-B9B6-647C5515BCB0");
        public static readonly Guid PoohSentCancelConfirm = new Guid("AA79DD8B-92BC-4F35-BB76-9DAD93048FD4");

        public static readonly Guid NotSignedNotSendWarning = new Guid("1B4F4F62-B4AF-475D-AD13-14C80DA4EA77");

        #endregion // "esrverr_" messages in IDs of MessageDefinition entity in Messenger dictionary

        #endregion

        #region Definition of Document Sending Model (Prepare) 

        #region Model components

        /// <summary>
        /// Pairs an attachment with the notes text that travels with it. The portal worker uploads
        /// Notes as the file's description, and PerformSendDocument fills Notes from the document
        /// description or from a fixed phrase naming the main file or document number.
        /// </summary>
        public struct SendableAttachment
        {
            public IAttachment Attachment;
            public string Notes;

            /// <summary>
            /// Default value with both fields null. _CheckAttachmentDuplicates compares the result
            /// of List.Find against it, because Find returns this same default value when no
            /// element matches.
            /// </summary>
            public static SendableAttachment Empty { get => new SendableAttachment(); }

            /// <summary>
            /// Compares field by field. Two values are equal only when both fields are null on both
            /// sides, or both fields are non-null on both sides and each pair is equal. A value
            /// with an attachment but null Notes never equals anything, not even itself. Example:
            /// Empty.Equals(new SendableAttachment { Attachment = a }) stops at the first test and
            /// returns false.
            /// </summary>
            public bool Equals(SendableAttachment tocheck)
            {
                if (Attachment == null && tocheck.Attachment != null)
                    return false;
                if (Attachment != null && tocheck.Attachment == null)
                    return false;
                if (Notes == null && tocheck.Notes != null)
                    return false;
                if (Notes != null && tocheck.Notes == null)
                    return false;

                if (Attachment == null && Notes == null && tocheck.Attachment == null && tocheck.Notes == null)
                    return true;

                if (Attachment != null && Notes != null && tocheck.Attachment != null && tocheck.Notes != null)
                    return (Attachment.Equals(tocheck.Attachment) && Notes.Equals(tocheck.Notes));

                return false;

            }
        }

        /// <summary>
        /// Base for workers that deliver prepared attachments. Each subclass constructor lists its
        /// supported recipients in _recp, and the public Send and Check reject any other recipient
        /// before they call the abstract steps. Exceptions from the steps are caught into the
        /// returned IResult, so callers read failure from the result and do not need to catch.
        /// </summary>
        internal abstract class SendDocumentWorker
        {
            #region Constructors

            /// <summary>
            /// Recipients this worker accepts. Only subclass constructors fill it, and
            /// AvailaibleSendingRecipients exposes it read-only.
            /// </summary>
            protected List<EDocumentSendRecipient> _recp;

            protected SendDocumentWorker() { _recp = new List<EDocumentSendRecipient>(); }

            #endregion

            #region Own API for SendDocumentWorker class
            /// <summary>
            /// Delivers the attachments. PerformSendDocument reaches it only after
            /// _FireBeforeDocumentSending has run Check on the same worker, and implementations
            /// depend on that because they read state stored by PerformCheck.
            /// </summary>
            protected abstract IResult PerformSend(IEnumerable<SendableAttachment> attachmentsToSendWithNotes, EDocumentSendRecipient recipient, string fileNamePrefix, bool isLimited);
            /// <summary>
            /// Validates the recipient and the document. It may store data on the worker
            /// (contractor, document id, address, mail texts) for the later PerformSend.
            /// </summary>
            protected abstract IResult PerformCheck(EDocumentSendRecipient recipient, IDocument specializedDocument);
            /// <summary>
            /// Builds the history text logged for the attempt. It receives the merged result so it
            /// can tell success from failure.
            /// </summary>
            protected abstract string GetDescription(EDocumentSendRecipient recipient, IResult result);
            #endregion
            #region Public API of interface ISendDocumentWorker

            /// <summary>
            /// Runs PerformSend for a supported recipient and turns the outcome into a history
            /// description. historyDescription stays empty when the recipient is rejected or
            /// PerformSend throws instead of returning an error; PerformSendDocument then falls
            /// back to the result text. An error that PerformSend returns still reaches
            /// GetDescription through the merged result.
            /// </summary>
            public IResult Send(
                                IEnumerable<SendableAttachment> attachmentsToSendWithNotes,
                                EDocumentSendRecipient recipient,
                                string fileNamePrefix,
                                bool isLimited,
                                out string historyDescription)
            {
                var result = new CResult("SendDocumentWorker.Perform");

                // Assigned before the try because an out parameter must be set on every path,
                // including the one through the catch.
                historyDescription = "";

                try
                {
                    // Rejects a recipient that the subclass never registered. The exception text
                    // becomes part of the returned result.
                    if (!_recp.Contains(recipient))
                        throw new Exception("Mechanizm wysyłki nie obsługuje wybranego rodzaju wysyłki.");

                    result.Check(PerformSend(attachmentsToSendWithNotes, recipient, fileNamePrefix, isLimited));

                    historyDescription = GetDescription(recipient, result);
                }
                catch (Exception exc)
                {
                    result.Add(exc);
                }

                return result;
            }

            /// <summary>
            /// Runs PerformCheck for a supported recipient. The early return on error and the final
            /// return give the same result object, and any exception, including the
            /// unsupported-recipient one, is folded into it.
            /// </summary>
            public IResult Check(EDocumentSendRecipient recipient, IDocument specializedDocument)
            {
                var result = new CResult("SendDocumentWorker.Check");

                try
                {
                    if (!_recp.Contains(recipient))
                        throw new Exception("Mechanizm wysyłki nie obsługuje wybranego rodzaju wysyłki.");

                    if (result.Check(PerformCheck(recipient, specializedDocument)).Error) return result;
                }
                catch (Exception exc)
                {
                    result.Add(exc);
                }

                return result;
            }

            /// <summary>
            /// Read-only view over _recp. _FireBeforeDocumentSending and PerformSendDocument use it
            /// to test whether a worker can serve the requested recipient.
            /// </summary>
            public ICollection<EDocumentSendRecipient> AvailaibleSendingRecipients
            {
                get { return _recp.AsReadOnly(); }
            }

            /// <summary>
            /// Hook that _FireBeforeDocumentSending calls when a supplied worker is rejected or
            /// later replaced. The base implementation ignores the reason.
            /// </summary>
            public virtual void MarkUsageError(Exception e) { }
            #endregion
        }

        /// <summary>
        /// Uploads attachments to the business portal through FortePoohService. In agreement mode
        /// the contractor is identified by PoohContractorUUID; when the worker is built with an
        /// e-mail address, the contractor is identified by NIP, that address and its name.
        /// PerformCheck must run first, because it loads _recipient and sets _docId, and
        /// PerformSend refuses to upload without them. Each upload that succeeds is recorded with
        /// PoohDocumentsService, and the document's portal history is synchronized afterwards.
        /// </summary>
        internal class PoohSendWorker : SendDocumentWorker, ISendDocumentWorker
        {
            #region Ctors

            /// <summary>
            /// Agreement mode: only ToContractor is supported and no address is kept, so WorkerType
            /// reports the agreement variant.
            /// </summary>
            internal PoohSendWorker()
            {
                _recp.Add(EDocumentSendRecipient.ToContractor);
                _email = null;
            }

            /// <summary>
            /// E-mail mode. It chains to the default constructor so the recipient list is still
            /// registered.
            /// </summary>
            internal PoohSendWorker(string email) : this() { _email = email; }

            #endregion
            /// <summary>
            /// Contractor loaded by PerformCheck from the document's recipient. It stays null until
            /// the check gets that far.
            /// </summary>
            private IRepositoryContractor _recipient;
            /// <summary>
            /// Identifier of the checked document. It is set as the last step of PerformCheck, so a
            /// non-null value means the check reached its end.
            /// </summary>
            IIdentifier _docId;
            /// <summary>
            /// Address used in e-mail mode. A null value selects the agreement variant in
            /// WorkerType.
            /// </summary>
            string _email;
            /// <summary>
            /// Writes the attachments to temporary files only to confirm that at least one file
            /// results. It then uploads each attachment's content stream, in agreement mode when
            /// the contractor has a portal UUID, otherwise in e-mail mode when an address was
            /// given; it throws when neither applies or Check did not complete. Each upload that
            /// reports both a portal document UUID and an upload time is saved as sending info for
            /// the current user. The finally block deletes the temporary files and any listed
            /// directories in every case.
            /// </summary>
            protected override IResult PerformSend(IEnumerable<SendableAttachment> attachmentsToSendWithNotes, EDocumentSendRecipient recipient, string fileNamePrefix, bool isLimited)
            {
                CResult result = new CResult("PoohSendWorker.PerformSend");
                IList<string> createPaths = new List<string>();
                IList<string> savedAttachmentsFiles = new List<string>();

                try
                {
                    // A null folder sends the files to the temp directory. The lists are out
                    // parameters, so files written before a failure are still visible to the
                    // finally block for deletion.
                    FDocumentsSending._SaveAttachmentsToFiles(attachmentsToSendWithNotes, fileNamePrefix, null, out savedAttachmentsFiles, out createPaths);

                    if (savedAttachmentsFiles == null || savedAttachmentsFiles.Count == 0)
                        throw new System.Exception("Brak właściwych załączników dla dokumentu");

                    // Agreement mode takes precedence: a contractor with a portal UUID is uploaded
                    // by UUID even when an address was supplied.
                    if (_recipient != null && _recipient.PoohContractorUUID.HasValue && _docId != null)
                    {
                        IIdentifier currentUserId;
                        // The current user id is read once and stored with every sending info
                        // record below.
                        if (result.Check(FLoginService.GetCurrentUserId(out currentUserId)).Error) return result;

                    foreach (var attachmentToSend in attachmentsToSendWithNotes)
                    {
                        // A new state object for each upload collects the portal document UUID and
                        // upload time. isLimited is passed through from the document's limit
                        // check.
                        var upload = new UploadState(isLimited);

                        // Any failed upload returns at once. Uploads completed before it remain
                        // recorded.
                        if (result.Check(FortePoohService.UploadDocument(_recipient.PoohContractorUUID.Value,
                                                                         attachmentToSend.Attachment.Name,
                                                                         attachmentToSend.Notes,
                                                                         attachmentToSend.Attachment.Content,
                                                                         (int)attachmentToSend.Attachment.Size,
                                                                         upload)).Error) return result;

                        // Only uploads for which the portal returned both values are recorded. Any
                        // other upload is still sent but leaves no local sending info.
                        if (upload.PoohDocumentUUID.HasValue && upload.UploadTime.HasValue)
                        {
                            PoohSendingInfo psi = new PoohSendingInfo(
                                _docId.IntId,
                                upload.PoohDocumentUUID.Value,
                                upload.UploadTime.Value,
                                null,
                                currentUserId.IntId);

                            if (result.Check(PoohDocumentsService.SaveSendingInfo(psi)).Error) return result;
                        }
                    }

					// Runs once, after all uploads, so the document history reflects the portal
					// state.
					if (result.Check(FortePoohService.SynchroinzePoohSendedDocumentHistory(_docId)).Error) return result;
                    }
                    else if (_recipient != null && !string.IsNullOrEmpty(_email) && _docId != null)
                    {
                        IIdentifier currentUserId;
                        if (result.Check(FLoginService.GetCurrentUserId(out currentUserId)).Error) return result;

                        foreach (var item in attachmentsToSendWithNotes)
                        {
                            var upload = new UploadState(isLimited);

                            if (result.Check(FortePoohService.UploadDocument(_recipient.NIP,
                                                                                _email,
                                                                                _recipient.Name,
                                                                                item.Attachment.Name,
                                                                                item.Notes,
                                                                                item.Attachment.Content,
                                                                                (int)item.Attachment.Size,
                                                                                upload)).Error) return result;

                            if (upload.PoohDocumentUUID.HasValue && upload.UploadTime.HasValue)
                            {
                                PoohSendingInfo psi = new PoohSendingInfo(
                                    _docId.IntId,
                                    upload.PoohDocumentUUID.Value,
                                    upload.UploadTime.Value,
                                    null,
                                    currentUserId.IntId);

                                if (result.Check(PoohDocumentsService.SaveSendingInfo(psi)).Error) return result;
                            }
                        }

                        if (result.Check(FortePoohService.SynchroinzePoohSendedDocumentHistory(_docId)).Error) return result;
                    }
                    else
                    {
                        // Reached when Check did not load a contractor and a document id, or when
                        // the contractor has no portal UUID and no address was given.
                        throw new System.Exception("Nie istnieje aktywna umowa dla odbiorcy dokumentu");
                    }
                }
                catch (System.Exception exc)
                {
                    result.Add(exc);
                }
                finally
                {
                    // Cleanup errors are added to the result, so an upload that was delivered can
                    // still be reported as failed if a temporary file cannot be removed.
                    try
                    {
                        if (savedAttachmentsFiles != null)
                        {
                            foreach (string createdFilePath in savedAttachmentsFiles)
                            {
                                if (System.IO.File.Exists(createdFilePath))
                                {
                                    System.IO.File.Delete(createdFilePath);
                                }
                            }
                        }

                        if (createPaths != null)
                        {
                            foreach (string createdPath in createPaths)
                            {
                                if (System.IO.Directory.Exists(createdPath))
                                {
                                    // Directories are removed recursively with all their contents.
                                    System.IO.Directory.Delete(createdPath, true);
                                }
                            }
                        }
                    }
                    catch (System.Exception exc)
                    {
                        result.Add(exc);
                    }
                }

                return result;
            }
            /// <summary>
            /// Loads the recipient contractor and refreshes its portal status through
            /// CheckContractor at most once per calendar day, that is, when LastCheckDate is
            /// missing or is not today. It then requires a portal agreement valid today unless the
            /// worker carries an address. A document that is not ISendableDocument fails with an
            /// exception that is caught into the result. On success the document id is stored for
            /// PerformSend.
            /// </summary>
            protected override IResult PerformCheck(EDocumentSendRecipient recipient, IDocument specializedDocument)
            {
                CResult result = new CResult("PoohSendWorker.PerformCheck");

                try
                {
                    ISendableDocument sendSpecialized = specializedDocument as ISendableDocument;

                    if (sendSpecialized.Recipient == null)
                        throw new System.Exception("Dokument o podanym identyfikatorze nie posiada zdefiniowanego odbiorcy!");

                    if (result.Check(ContractorService.GetContractor(out _recipient, sendSpecialized.Recipient.Id.GuidId)).Error) return result;

                    if (!_recipient.LastCheckDate.HasValue || _recipient.LastCheckDate.Value.Date != DateTime.Today)
                        if (result.Check(FortePoohService.CheckContractor(_recipient)).Error) return result;

                    IPoohAgreementInfo pAgr;
                    if (result.Check(AgreementService.GetContractorPoohAgreementInfoOnDay(_recipient.Id.GuidId, DateTime.Today, out pAgr)).Error) return result;
                    if (pAgr == null && string.IsNullOrEmpty(_email))
                    {
                        throw new System.Exception("Nie istnieje aktywna umowa dla odbiorcy dokumentu, obowiązująca w dniu dzisiejszym!");
                    }

                    _docId = specializedDocument.Id;
                }
                catch (Exception exc)
                {
                    result.Add(exc);
                }

                return result;
            }
            /// <summary>
            /// Success gives the plain sending-success label. Failure appends the short result text
            /// after a colon.
            /// </summary>
            protected override string GetDescription(EDocumentSendRecipient recipient, IResult res)
            {
                string descr = "";

                if (res.Error)
                {
                    descr = DocumentHistoryLabels.DocumentSendingFail + ": " + res.ToStringShort();
                }
                else
                {
                    descr = DocumentHistoryLabels.DocumentSendingSuccess;
                }

                return descr;
            }
            /// <summary>
            /// Reports the agreement variant when no address was given and the e-mail variant
            /// otherwise, matching the two constructors.
            /// </summary>
            public ESendingDocumentWorkerType WorkerType { get { return _email == null ? ESendingDocumentWorkerType.BiznesPortalAgreement : ESendingDocumentWorkerType.BiznesPortalEmail; } }

        }

        /// <summary>
        /// Saves the attachments as files in the folder given at construction and leaves them
        /// there. It accepts contractor, file, fiscal control and tax office recipients, and its
        /// PerformCheck validates nothing.
        /// </summary>
        internal class FileSendWorker : SendDocumentWorker, ISendDocumentWorker
        {
            #region Ctors

            /// <summary>
            /// The path may be null or empty; _SaveAttachmentsToFiles then writes to the temp
            /// directory.
            /// </summary>
            internal FileSendWorker(string path)
            {
                _recp.Add(EDocumentSendRecipient.ToContractor);
                _recp.Add(EDocumentSendRecipient.ToFile);
                _recp.Add(EDocumentSendRecipient.ToFiscalControl);
                _recp.Add(EDocumentSendRecipient.ToTaxOffice);

                _path = path;
            }

            #endregion
            private string _path;
            /// <summary>
            /// Writes each attachment through _SaveAttachmentsToFiles with the document-number
            /// prefix, overwriting files that have the same name, and reports an error when nothing
            /// was written. Files already written stay on disk even if a later one fails.
            /// </summary>
            protected override IResult PerformSend(IEnumerable<SendableAttachment> attachmentsToSend, EDocumentSendRecipient recipient, string fileNamePrefix, bool isLimited)
            {
                CResult result = new CResult("FileSendWorker.PerformSend");

                IList<string> createPaths = new List<string>();
                IList<string> savedAttachmentsFiles = new List<string>();

                try
                {
                    FDocumentsSending._SaveAttachmentsToFiles(attachmentsToSend, fileNamePrefix, _path, out savedAttachmentsFiles, out createPaths);
                    if (savedAttachmentsFiles == null || savedAttachmentsFiles.Count == 0)
                    {
                        throw new Exception("Brak odpowiednich załączników do zapisania na dysk");
                    }
                }
                catch (Exception exc)
                {
                    result.Add(exc);
                }

                return result;
            }
            /// <summary>
            /// Nothing is validated for folder output, so this step always returns a successful
            /// result.
            /// </summary>
            protected override IResult PerformCheck(EDocumentSendRecipient recipient, IDocument specializedDocument)
            {
                CResult result = new CResult("FileSendWorker.PerformCheck");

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
            /// Picks the save-to-file success or failure label. Unlike the other workers, it
            /// appends no error text.
            /// </summary>
            protected override string GetDescription(EDocumentSendRecipient recipient, IResult result)
            {
                string descr = "";

                if (result.Error)
                {
                    descr = DocumentHistoryLabels.SaveDocumentToFileFail;
                }
                else
                {
                    descr = DocumentHistoryLabels.SaveDocumentToFileSuccess;
                }

                return descr;
            }

            public ESendingDocumentWorkerType WorkerType { get { return ESendingDocumentWorkerType.File; } }
        }

        /// <summary>
        /// Sends the attachments by e-mail, either to an address given at construction or, without
        /// one, to the address in the contractor's registered sending agreement. PerformCheck
        /// resolves the address and agreement number and fills _subject and _message from templates
        /// and tag values. PerformSend then blanks any tags that remain and sends through MailBox
        /// (MAPI) or through SMTP, depending on mail settings. The template tags and their regexes
        /// live in static tables that the static constructor builds once.
        /// </summary>
        internal class EmailSendWorker : SendDocumentWorker, ISendDocumentWorker
        {
			/// <summary>
			/// Document interfaces paired with a readable description. The static constructor
			/// builds it once.
			/// </summary>
			public static List<Tuple<Type, string>> EmailedDocumentTypes { get; }

			/// <summary>
			/// Supported template tags (the keys) with their descriptions. The keys also seed the
			/// regex cache and the dictionaries that blank tags before sending.
			/// </summary>
			public static Dictionary<string, string> TagsWithDescriptions { get; }


			/// <summary>
			/// Character class matching any Polish diacritic. It decides whether a tag needs an
			/// alternative spelled in ASCII.
			/// </summary>
			static Regex regexPolishChars;
			static Dictionary<char, char> dictPolishAsciiChars; // key -> znak (Decarc), value -> znak (Ascii)
            /// <summary>
            /// Cache of compiled tag regexes keyed by tag text. ValuateTemplate adds an entry for
            /// each tag it has not seen before.
            /// </summary>
            static Dictionary<string, Regex> dictTagRegex;

			/// <summary>
			/// Builds the diacritic table by position, pairing each character of the first string
			/// with the character at the same index in the second; both strings hold 18 characters.
			/// It then registers the document type descriptions and the tags, and precompiles one
			/// regex per tag.
			/// </summary>
			static EmailSendWorker()
			{
				EmailedDocumentTypes = new List<Tuple<Type, string>>();
				TagsWithDescriptions = new Dictionary<string, string>();

				var decarcPolishDiacriticChars = "ĄąĆćĘęŁłŃńÓóŚśŹźŻż".ToCharArray();
				var asciieqvPolishDiacriticChars = "AaCcEeLlNnOoSsZzZz".ToCharArray();

				// Compiled once and reused for every tag check.
				regexPolishChars = new Regex(string.Format("[{0}]", new string(decarcPolishDiacriticChars)), RegexOptions.Compiled);

				dictPolishAsciiChars = new Dictionary<char, char>();
				for (int i = 0; i < decarcPolishDiacriticChars.Length; i++)
				{
					dictPolishAsciiChars.Add(decarcPolishDiacriticChars[i], asciieqvPolishDiacriticChars[i]);
				}

				#region email types description
				EmailedDocumentTypes.Add(new Tuple<Type, string>(typeof(ISaleDocument), "Dokument sprzedaży"));
                EmailedDocumentTypes.Add(new Tuple<Type, string>(typeof(IPurchaseDocument), "Dokument zakupu"));
                EmailedDocumentTypes.Add(new Tuple<Type, string>(typeof(IOwnOrder), "Zamówienie własne"));
                EmailedDocumentTypes.Add(new Tuple<Type, string>(typeof(ISendingInvoicesAgreement), "Umowa na przesyłanie faktur"));
                EmailedDocumentTypes.Add(new Tuple<Type, string>(typeof(IUnknownDocument), "Nieznany dokument"));
                EmailedDocumentTypes.Add(new Tuple<Type, string>(typeof(ISendableDocument), "Inny dokument do wysłania"));
                #endregion

                TagsWithDescriptions.Add("numer", "numer dokumentu");
                TagsWithDescriptions.Add("numery", "numery dokumentów");
                TagsWithDescriptions.Add("umowa", "numer umowy");
                TagsWithDescriptions.Add("z dnia", "data sporządzenia dokumentu");
                TagsWithDescriptions.Add("kontrahent", "odbiorca dokumentu");
                TagsWithDescriptions.Add("firma", "nazwa naszej firmy");
                TagsWithDescriptions.Add("wysyłający", "kto wysyła dokument");
                TagsWithDescriptions.Add("data od", "początek okresu obowiązywania umowy");
                TagsWithDescriptions.Add("data do", "koniec okresu obowiązywania umowy");
                TagsWithDescriptions.Add("wystawiający", "kto wystawia dokument");

                dictTagRegex = new Dictionary<string, Regex>();
                foreach (var item in TagsWithDescriptions)
                {
                    var tag = item.Key;
                    dictTagRegex.Add(tag, GetRegexForTemplateTag(tag));
                }
            }

            /// <summary>
            /// Znajduje tagi dla przekazanego szablonu używając wyrażeń regularnych. 
            /// Tagi podmieniane są także dla odpowiednika polskich znaków z diarciticiem na polskie znaki bez diarcitica
            /// </summary>
            /// <param name="tag"></param>
            /// <returns></returns>
            private static Regex GetRegexForTemplateTag(string tag)
			{
				Regex regex = null;
                string tagFindRegPattern = @"\{{{0}\}}|\\{{{0}\\}}"; // oznacza {tag} i \{tag\}
                // string.Format turns each doubled brace into a single one. For tag 'numer' the
                // pattern becomes \{numer\}|\\{numer\\}, which matches the text {numer} or
                // \{numer\}. For 'wysyłający' a second alternative spelled 'wysylajacy' is added.
                string tagToFind = string.Format(tagFindRegPattern, tag);

				if (regexPolishChars.IsMatch(tag))
				{
                    // wyrażenie obejmuje zarówno zapis z polskimi znakami diakrytycznymi, jak i zapis bez nich
                    regex = new Regex(string.Format("{0}|{1}", tagToFind, RemoveDiarciticPl(tagToFind)), RegexOptions.Compiled);
                }
                else
				{
                    regex = new Regex(string.Format(tagFindRegPattern, tag), RegexOptions.Compiled);
				}

				return regex;
			}

			/// <summary>
			/// Zamienia polskie znaki diakrytyczne na ich odpowiedniki łacińskie
			/// </summary>
			/// <param name="str"></param>
			/// <returns></returns>
			public static string RemoveDiarciticPl(string str)
			{
				// null comes back as null. Characters outside the table are copied unchanged, so
				// 'żółw' becomes 'zolw'.
				if (str == null)
					return null;

				var sb = new StringBuilder(str.Length);
				for (int i = 0; i < str.Length; i++)
				{
					char diaCharVal = str[i];
					char asciiCharVal;

					if (dictPolishAsciiChars.TryGetValue(diaCharVal, out asciiCharVal))
					{
						sb.Append(asciiCharVal);
					}
					else
					{
						sb.Append(diaCharVal);
					}
				}

				return sb.ToString();
			}


			#region Ctors

			/// <summary>
			/// Explicit-address mode. An empty address is rejected here, and the worker also serves
			/// the fiscal control and tax office recipients.
			/// </summary>
			internal EmailSendWorker(string email)
			{
				if (string.IsNullOrEmpty(email))
					throw new Exception("Adres e-mail jest pusty");

				_recp.Add(EDocumentSendRecipient.ToContractor);
				_recp.Add(EDocumentSendRecipient.ToFiscalControl);
				_recp.Add(EDocumentSendRecipient.ToTaxOffice);

				_email = email;
			}
			/// <summary>
			/// Agreement-address mode. Only ToContractor is supported, and PerformCheck later finds
			/// the address in the sending agreement.
			/// </summary>
			internal EmailSendWorker()
			{
				_recp.Add(EDocumentSendRecipient.ToContractor);
				_email = null;
			}

			#endregion
			/// <summary>
			/// Filled by PerformCheck only when the address comes from an agreement.
			/// GetTagsAndTemplates reads it for the contractor tag of agreement documents.
			/// </summary>
			private IRepositoryContractor _recipient;
			string _email;
			/// <summary>
			/// _subject and _message hold the texts valuated in PerformCheck. _agrNumber is set
			/// there before GetTagsAndTemplates reads it, and it is null in explicit-address mode.
			/// </summary>
			string _subject;
			string _message;
			string _agrNumber;

			/// <summary>
			/// Throws when there are no attachments; Send catches it. Without SMTP in the mail
			/// settings, or for one product line matched by name, leftover tags are blanked and the
			/// attachments are written to temporary files for MailBox.SendMail, then removed.
			/// Otherwise the attachments stay in memory: PDFs are encrypted when a password is set,
			/// other files are attached as they are or, with a password, packed into one
			/// password-protected zip, and the mail goes out through SendMail.
			/// </summary>
			protected override IResult PerformSend(IEnumerable<SendableAttachment> attachmentsToSend, EDocumentSendRecipient recipient, string fileNamePrefix, bool isLimited)
			{
                CResult result = new CResult("FileSendWorker.PerformSend");

                if (attachmentsToSend == null || !attachmentsToSend.Any())
                {
                    throw new Exception("Brak właściwych załączników dla dokumentu");
                }

                var mailSettingsScope = CommonDataService.MailSettingsConfigEntryScope;
                if (!CommonDataService.GetMailSettingsUseSmtp(mailSettingsScope) || FApplication.ProductBusinessLine == "Lorvomex Kadry i Płace")
                {
                    // Both lists are created before the try so the finally block can iterate them
                    // even if valuation fails.
                    IList<string> createPaths = new List<string>();
                    IList<string> savedAttachmentsFiles = new List<string>();
                    
                    try
                    {
                        // Every tag maps to an empty value with removal enabled, so any tag
                        // PerformCheck could not fill is stripped instead of being sent literally.
                        Dictionary<string, string> tags = TagsWithDescriptions.Keys.ToDictionary(k => k, k => "");
                        _message = EmailSendWorker.ValuateTemplate(_message, tags, true);
                        _subject = EmailSendWorker.ValuateTemplate(_subject, tags, true);
                        // Temporary copies are needed because MailBox.SendMail takes file paths,
                        // not streams.
                        FDocumentsSending._SaveAttachmentsToFiles(attachmentsToSend, fileNamePrefix, null, out savedAttachmentsFiles, out createPaths);
                        if (result.Check(MailBox.SendMail(CommonDataService.CompanyMail, _email, null, savedAttachmentsFiles, _subject, _message)).Error)
                            return result;
                    }
                    catch (Exception exc)
                    {
                        result.Add(exc);
                    }
                    finally
                    {
                        try
                        {
                            if (savedAttachmentsFiles != null)
                            {
                                foreach (string createdFilePath in savedAttachmentsFiles)
                                {
                                    if (System.IO.File.Exists(createdFilePath))
                                    {
                                        System.IO.File.Delete(createdFilePath);
                                    }
                                }
                            }

                            if (createPaths != null)
                            {
                                foreach (string createdPath in createPaths)
                                {
                                    if (System.IO.Directory.Exists(createdPath))
                                    {
                                        System.IO.Directory.Delete(createdPath, true);
                                    }
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            result.Add(exc);
                        }
                    }
                }
                else
                {
                    try
                    {
                        // The attachments password is read once. It serves both for PDF encryption
                        // and as the zip password.
                        var mailSettingsScopeInner = CommonDataService.MailSettingsConfigEntryScope;
						var psw = CommonDataService.GetMailSettingsAttachmentsSettings(mailSettingsScopeInner, "Password");
						var pdfPassword = psw;

						List<SendableAttachment> toProtect = new List<SendableAttachment>();

                        List<System.Net.Mail.Attachment> attachments = new List<System.Net.Mail.Attachment>();
                        foreach (var sendableAttachment in attachmentsToSend)
                        {
                            var attch = sendableAttachment.Attachment;
                            if (attch != null)
                            {
                                // The file name carries the document-number prefix, plus an
                                // extension chosen from the content format when the name has none.
                                var fileName = GetAttachmentFileName(attch, fileNamePrefix);

                                // PDFs always go through ProtectPdfStream: with no password it
                                // returns the original stream, with a password an encrypted copy.
                                // A null result sends the PDF into the zip instead.
                                if (attch.ContentFormat.Id.GuidId == AttachmentContentFormat.Pdf.Id.GuidId)
                                {
                                    System.IO.Stream sRet = ProtectPdfStream(attch.Content, psw);

                                    if (sRet == null)
                                    {
                                        toProtect.Add(sendableAttachment);
                                    }
                                    else
                                    {
                                        attachments.Add(new System.Net.Mail.Attachment(sRet, fileName, "application/pdf"));
                                    }
                                }
                                else
                                {
                                    // Non-PDF files go straight into the mail only when no
                                    // password is configured; otherwise they are collected for the
                                    // protected zip. Example: with a password, one PDF and one XML
                                    // give an encrypted PDF plus a zip that holds the XML.
                                    if (string.IsNullOrEmpty(pdfPassword))
                                    {
                                        if (attch.ContentFormat.Id.GuidId == AttachmentContentFormat.Xml.Id.GuidId)
                                        {
                                            attachments.Add(new System.Net.Mail.Attachment(attch.Content, fileName, "application/xhtml+xml"));
                                        }
                                        else
                                        {
                                            attachments.Add(new System.Net.Mail.Attachment(attch.Content, fileName));
                                        }
                                    }
                                    else
                                    {
                                        toProtect.Add(sendableAttachment);
                                    }
                                }
                            }
                        }
						
			            if (toProtect.Any())
						{
							// More than one file gets a fixed archive name. A single file gives
							// its own name with .zip, so 'pre_FV.xml' becomes 'pre_FV.zip'.
							string zipName = (toProtect.Count > 1) ? "Pliki.zip" : null;

							ZipArchive zip = new ZipArchive();
							zip.Password = pdfPassword;

							foreach (var sendableAttachment in toProtect)
							{
								var attch = sendableAttachment.Attachment;
								if (attch != null)
								{
									var fileName = GetAttachmentFileName(attch, fileNamePrefix);
									if (zipName == null)
									{
										zipName = System.IO.Path.GetFileNameWithoutExtension(fileName) + ".zip";
									}

									// Rewound because the stream may already have been read, for
									// example by the attempt to encrypt it.
									attch.Content.Seek(0, System.IO.SeekOrigin.Begin);
									zip.AddStream(fileName, attch.Content);
								}
							}

							// The archive is written to memory and rewound so the mail attachment
							// reads it from the start.
							var ms = new System.IO.MemoryStream();
							zip.Save(ms);
							ms.Seek(0, System.IO.SeekOrigin.Begin);

							attachments.Add(new System.Net.Mail.Attachment(ms, zipName, "application/zip"));
						}

						// SendMail valuates the tags once more, and there the sender tag can be
						// filled from the SMTP sender's display name.
						if (result.Check(SendMail(CommonDataService.CompanyMail, _email, attachments, _subject, _message)).Error) return result;
                    }
                    catch (Exception exc)
                    {
                        result.Add(exc);
                    }
                }
                return result;
            }

            /// <summary>
            /// Returns an AES-256 encrypted copy of a PDF in a new MemoryStream rewound to the
            /// start. The copy opens with the given user password and permits printing,
            /// accessibility extraction, document assembly and form filling. With no password the
            /// input stream itself is returned. Any exception is swallowed, so a failure before the
            /// copy is created returns null.
            /// </summary>
            public static System.IO.Stream ProtectPdfStream(System.IO.Stream streamIn, string password)
            {
                System.IO.Stream streamOut = null;
                try
                {
                    if (!string.IsNullOrEmpty(password))
                    {
                        // Rewound because the content stream may have been read before.
                        streamIn.Seek(0, System.IO.SeekOrigin.Begin);
                        using (var pdfProcessor = new PdfDocumentProcessor())
                        {
                            pdfProcessor.LoadDocument(streamIn);

                            PdfEncryptionOptions options = new PdfEncryptionOptions();
                            options.PrintingPermissions = PdfDocumentPrintingPermissions.Allowed;
                            options.DataExtractionPermissions = PdfDocumentDataExtractionPermissions.Accessibility;
                            options.ModificationPermissions = PdfDocumentModificationPermissions.DocumentAssembling;
                            options.InteractivityPermissions = PdfDocumentInteractivityPermissions.FormFilling;
                            options.Algorithm = PdfEncryptionAlgorithm.AES256;
                            options.UserPasswordString = password;

                            streamOut = new System.IO.MemoryStream();
                            pdfProcessor.SaveDocument(streamOut, new PdfSaveOptions() { EncryptionOptions = options });
                            streamOut.Seek(0, System.IO.SeekOrigin.Begin);
                        }
                    }
                    else
                    {
                        streamOut = streamIn;
                    }
                }
                catch
                {

                }

                return streamOut;
            }

            /// <summary>
            /// Sends over SMTP using the message template and client from the mail settings. Tags
            /// are valuated again with every tag blanked except the sender tag, which takes the
            /// configured From display name; it therefore shows only where the earlier valuation
            /// left {wysyłający} unfilled. Hosts listed in MailOAuthHelper.Providers send through
            /// OAuth, and all others through SmtpClient.Send. Any failure becomes one error naming
            /// the recipient, the exception type and the messages, and the message is disposed in
            /// every case.
            /// </summary>
            public static IResult SendMail(string sender, string recipient, List<System.Net.Mail.Attachment> attachments, string subject, string text)
			{
				var result = new CResult("SmtpProxy.SendMail");

                MailMessage userMsg = null;
                try
                {
					var scope = CommonDataService.MailSettingsConfigEntryScope;

					// The message template and the client come from the same settings scope. from
					// is the sender value the OAuth path uses.
					userMsg = CommonDataService.GetMailSettingsSmtpMailMessage(scope);
					var smtpClient = CommonDataService.GetMailSettingsSmtpClient(scope, out var from);

					// The dictionary starts with every known tag empty, and the sender tag is then
					// set to the From display name, which may be null when no From is configured.
					var dictTagsVal = TagsWithDescriptions.Keys.ToDictionary(k => k, k => "");

                    // nadpisz tag wartością nadawcy z ustawień poczty
                    if (!dictTagsVal.ContainsKey("wysyłający"))
                    {
                        dictTagsVal.Add("wysyłający", userMsg.From?.DisplayName);
                    }
                    else
                    {
                        dictTagsVal["wysyłający"] = userMsg.From?.DisplayName;
                    }

                    text = EmailSendWorker.ValuateTemplate(text, dictTagsVal, true);
                    subject = EmailSendWorker.ValuateTemplate(subject, dictTagsVal, true);

                    string sender2 = userMsg.From?.Address;
                    string displayName = dictTagsVal["wysyłający"];
                    // Separators inside double quotes are ignored: the lookahead requires an even
                    // number of quote characters after the separator. A comma within a quoted
                    // display name is therefore kept, while the separators between addresses
                    // become commas.
                    var recipient2 = string.Join(",", Regex.Split(recipient, @"[;,](?=(?:[^""]*""[^""]*"")*[^""]*$)"));

                    // HTML is detected only by a leading <html tag, ignoring leading whitespace
                    // and case. Any other body is sent as plain text.
                    bool isHtml = text.TrimStart().StartsWith("<html", StringComparison.InvariantCultureIgnoreCase);

					// A null provider table counts as no OAuth. The asynchronous send is waited on
					// synchronously, so this call blocks until it completes.
					if (MailOAuthHelper.Providers?.ContainsKey(smtpClient.Host) ?? false)
					{
						MailOAuthHelper.SendMailWithOAuthAsync(smtpClient.Host, scope, from, sender2, displayName, recipient2, attachments, subject, text).GetAwaiter().GetResult();
					}
					else
					{
						// MailAddressCollection.Add accepts the comma-separated list built above.
						userMsg.To.Add(recipient2);
						userMsg.BodyEncoding = System.Text.Encoding.UTF8;
						userMsg.SubjectEncoding = System.Text.Encoding.UTF8;
						userMsg.Body = text;
						userMsg.Subject = subject;
						userMsg.IsBodyHtml = isHtml;

						foreach (var item in attachments)
						{
							userMsg.Attachments.Add(item);
						}

						smtpClient.Send(userMsg);
					}
				}
				catch (Exception exc)
				{
                    result.Add(new Exception($"Wysyłanie dokumentu nie powiodło się. \nAdresat: {recipient} \n{exc.GetType().Name}: \n{exc.Message} \n{exc.InnerException?.Message ?? ""}"));
                }
                finally
                {
                    if (userMsg != null)
                        userMsg.Dispose();
                }

                return result;
            }
            /// <summary>
            /// Resolves the address and prepares the mail texts. Without an explicit address, the
            /// recipient's sending agreement valid on the issue date (or now), from the Created or
            /// Outside sources, supplies the address and the number. A missing agreement, a
            /// registered objection, a missing agreement document or an empty agreement address
            /// each fail the check. Templates come from TemplateService and, on the SMTP path, from
            /// non-empty mail-settings overrides keyed by template type name.
            /// </summary>
            protected override IResult PerformCheck(EDocumentSendRecipient recipient, IDocument specializedDocument)
            {
                CResult result = new CResult("EmailSendWorker.PerformCheck");

                try
                {
                    ISendableDocument sendSpecialized = specializedDocument as ISendableDocument;

                    if (_email == null)
                    {
                        if (sendSpecialized.Recipient == null)
                            throw new System.Exception("Dokument o podanym identyfikatorze nie posiada zdefiniowanego odbiorcy!");

                        if (result.Check(ContractorService.GetContractor(out _recipient, sendSpecialized.Recipient.Id.GuidId)).Error) return result;

                        // A document without an issue date is checked against the current time.
                        DateTime date = specializedDocument.IssueDate.HasValue ? specializedDocument.IssueDate.Value : DateTime.Now;
                        AgreementStates agrState;
                        Guid agrId;
                        List<Guid> emailingSources = new List<Guid>();
                        emailingSources.Add(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Created.Guid);
                        emailingSources.Add(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Outside.Guid);
                        if (result.Check(AgreementService
                                             .CheckSendPosibilityForContractorAtDate(
                                                sendSpecialized.Recipient.Id.GuidId, date,
                                                emailingSources,
                                                out agrId,
                                                out agrState)).Error) return result;
                        // Presumed consent without an agreement is not enough for e-mail: both
                        // no-agreement states fail.
                        if (agrState == AgreementStates.NoAgreementAndNoPresumedConsent || agrState == AgreementStates.NoAgreementAndPresumedConsent)
                        {
                            throw new System.Exception("Nie istnieje aktywna umowa dla odbiorcy dokumentu, obowiązująca w terminie wystawienia dokumentu!");
                        }
                        if (agrState == AgreementStates.Objection)
                        {
                            throw new System.Exception("Zarejestrowano sprzeciw na wysyłkę e-Faktur!");
                        }

                        IDocument agr = null;
                        if (result.Check(FDocuments.GetDocument(new CIdentifier(agrId), out agr)).Error) return result;
                        if (agr == null)
                        {
                            throw new System.Exception("Nie istnieje dokument umowy o podanym identyfikatorze!");
                        }

                        SendingInvoicesAgreement sia = new SendingInvoicesAgreement(agr);
                        if (string.IsNullOrEmpty(sia.RecipientEmail))
                        {
                            throw new System.Exception(string.Format("Zarejestrowana umowa o numerze '{0}'\r\nobowiązująca w terminie wystawienia dokumentu nie posiada adresu e-mail!", sia.Number));
                        }
                        // Stored for PerformSend. _agrNumber must be set before
                        // GetTagsAndTemplates below, which uses it to choose the sale templates.
                        _email = sia.RecipientEmail;
                        _agrNumber = sia.Number;
                    }
                    else
                    {
                        // With an explicit address there is no agreement number, so sale documents
                        // keep the generic templates.
                        _agrNumber = null;
                    }

                    #region przygotowanie tresci maila

                    TemplateType subjectType, msgType;
                    Dictionary<string, string> dictTagsVal;
                    if (result.Check(GetTagsAndTemplates(recipient, specializedDocument, out subjectType, out msgType, out dictTagsVal)).Error) return result;

                    string subTemp = TemplateService.GetSafeDefaultActiveTemplate(subjectType);
                    string msgTemp = TemplateService.GetSafeDefaultActiveTemplate(msgType);
                    var mailSettingsScope = CommonDataService.MailSettingsConfigEntryScope;

                    // Mail-settings templates apply only on the SMTP path; the condition matches
                    // the branch condition in PerformSend.
                    if (FApplication.ProductBusinessLine != "Lorvomex Kadry i Płace" && CommonDataService.GetMailSettingsUseSmtp(mailSettingsScope))
                    {
                        var subjects = CommonDataService.GetMailSettingsSubjectTemplates(mailSettingsScope);
                        var bodys = CommonDataService.GetMailSettingsBodyTemplates(mailSettingsScope);

                        string tempSub;
                        if (subjects.TryGetValue(subjectType.ToString(), out tempSub))
                        {
                            if (!string.IsNullOrEmpty(tempSub))
                            {
                                subTemp = tempSub;
                            }
                        }
                        string tempMsg;
                        if (bodys.TryGetValue(msgType.ToString(), out tempMsg))
                        {
                            if (!string.IsNullOrEmpty(tempMsg))
                            {
                                msgTemp = tempMsg;
                            }
                        }
                    }

                    // removeIfNullOrEmpty is false here, so tags without a value stay in the text
                    // until send time.
                    _subject = EmailSendWorker.ValuateTemplate(subTemp, dictTagsVal);
                    _message = EmailSendWorker.ValuateTemplate(msgTemp, dictTagsVal);


                    #endregion
                }
                catch (Exception exc)
                {
                    result.Add(exc);
                }

                return result;
            }

        

            /// <summary>
            /// Replaces each tag, in both the {tag} and \{tag\} forms and in the ASCII spelling of
            /// Polish tags, with its value, using cached regexes and building and caching one for
            /// an unknown tag. Tags whose value is null or empty are left untouched unless
            /// removeIfNullOrEmpty is set; they are then replaced as well, which removes tags whose
            /// value is empty. Values pass through Regex.Replace, so '$' sequences in a value are
            /// read as substitution references.
            /// </summary>
            public static string ValuateTemplate(string template, Dictionary<string, string> dictTagsValues, bool removeIfNullOrEmpty = false)
            {
                if (!string.IsNullOrEmpty(template) && dictTagsValues != null)
                {
                    //wstawianie do szablonu wartości zdefiniowanymi tagami
                    foreach (var templateTag in dictTagsValues)
                    {
                        Regex tagRegex = null;
                        if (!dictTagRegex.TryGetValue(templateTag.Key, out tagRegex))
                        {
                            try
                            {
                                // A tag that cannot be turned into a regex is skipped silently.
                                tagRegex = GetRegexForTemplateTag(templateTag.Key);
                                if (tagRegex != null)
                                    dictTagRegex.Add(templateTag.Key, tagRegex); // dodaje, jak go nie ma
                            }
                            catch
                            {
                                // ignore
                            }
                        }

                        if (tagRegex != null)
                        {
                            if (removeIfNullOrEmpty || !string.IsNullOrEmpty(templateTag.Value))
                                template = tagRegex.Replace(template, templateTag.Value);
                        }
                    }
                }

                return template;
            }

            /// <summary>
            /// Fills the tag values common to all documents: company, the sending user's name,
            /// number, issue date and the issuer's name. Then, by document kind, it chooses
            /// templates and adds contractor, agreement and date tags; the generic other-document
            /// templates stay when no branch changes them. Sale documents switch to tax office or
            /// fiscal control templates only when an agreement number was resolved. Finally the
            /// contractor tag is filled from the document recipient when it is missing or empty.
            /// </summary>
            public IResult GetTagsAndTemplates(EDocumentSendRecipient recipient, IDocument specializedDocument, out TemplateType templateTypeSubject, out TemplateType templateTypeMsg, out Dictionary<string, string> dictTagsValues)
            {
                CResult result = new CResult("EmailSendWorker.GetTagsAndTemplates");

                templateTypeSubject = TemplateType.OtherDocumentMsgSubject;
                templateTypeMsg = TemplateType.OtherDocumentMsgText;
                dictTagsValues = new Dictionary<string, string>();

                IIdentifier currentUserId;
                if (result.Check(FLoginService.GetCurrentUserId(out currentUserId)).Error) return result;
                IPerson person;
                if (result.Check(FPersons.GetPersonByUserId(currentUserId, out person)).Error) return result;
                // Stays empty when no person is linked to the current user. The tag then survives
                // PerformCheck and may be filled later by SendMail.
                string ownName = "";
                if (person != null)
                    ownName = person.Firstname + " " + person.Surname;

                ISendableDocument sendSpecialized = specializedDocument as ISendableDocument;
                ISaleDocument saleSpecialized = specializedDocument as ISaleDocument;
                IPurchaseDocument purchaseSpecialized = specializedDocument as IPurchaseDocument;
                IOwnOrder ownOrderSpecialized = specializedDocument as IOwnOrder;
                ISendingInvoicesAgreement sendAgrSpecialized = specializedDocument as ISendingInvoicesAgreement;
                IUnknownDocument unknownSpecialized = specializedDocument as IUnknownDocument;

                dictTagsValues.Add("firma", CommonDataService.CompanyName);
                dictTagsValues.Add("wysyłający", ownName);
                dictTagsValues.Add("numer", specializedDocument.Number);
                // The plural-number tag also gets the single document's number.
                dictTagsValues.Add("numery", specializedDocument.Number);
                dictTagsValues.Add("z dnia", specializedDocument.IssueDate?.ToShortDateString());

                string issueBy = null;
                // A hard cast: the specialized document must derive from Document, otherwise the
                // cast throws and PerformCheck records the exception.
                IUser issueByUser = ((Document)specializedDocument)?.IssuedBy;
                if (issueByUser != null)
                {
                    IPerson issueByUserPerson;
                    // The lookup result is ignored; a failed lookup simply leaves the issuer tag
                    // null.
                    FPersons.GetPersonByUserId(issueByUser.Id, out issueByUserPerson);
                    if (issueByUserPerson != null)
                        issueBy = issueByUserPerson.Firstname + " " + issueByUserPerson.Surname;
                }
                dictTagsValues.Add("wystawiający", issueBy);


                if (saleSpecialized != null)
                {
                    dictTagsValues.Add("kontrahent", ((ISendableDocument)saleSpecialized).Recipient?.Name);

                    if (_agrNumber != null)
                    {
                        dictTagsValues.Add("umowa", _agrNumber);

                        // A sale sent to an explicit address has no agreement number, so it keeps
                        // the generic templates even for the tax office or fiscal control.
                        if (recipient == EDocumentSendRecipient.ToTaxOffice)
                        {
                            templateTypeSubject = TemplateType.TaxOfficeSaleMsgSubject;
                            templateTypeMsg = TemplateType.TaxOfficeSaleMsgText;
                        }
                        else if (recipient == EDocumentSendRecipient.ToFiscalControl)
                        {
                            templateTypeSubject = TemplateType.FiscalControlSalesMsgSubject;
                            templateTypeMsg = TemplateType.FiscalControlSalesMsgText;
                        }
                    }
                }
                else if (purchaseSpecialized != null)
                {
                    // Purchase documents pick templates by recipient alone; ToContractor keeps the
                    // generic ones.
                    if (recipient == EDocumentSendRecipient.ToTaxOffice)
                    {
                        templateTypeSubject = TemplateType.TaxOfficePurchaseMsgSubject;
                        templateTypeMsg = TemplateType.TaxOfficePurchaseMsgText;
                    }
                    else if (recipient == EDocumentSendRecipient.ToFiscalControl)
                    {
                        templateTypeSubject = TemplateType.FiscalControlPurchaseMsgSubject;
                        templateTypeMsg = TemplateType.FiscalControlPurchaseMsgText;
                    }
                }
                else if (ownOrderSpecialized != null)
                {
                    // Own orders get only the contractor tag, and their templates stay generic.
                    dictTagsValues.Add("kontrahent", ownOrderSpecialized?.Recipient?.Name);
                }
                else if (sendAgrSpecialized != null)
                {
                    dictTagsValues.Add("umowa", ((IDocument)sendAgrSpecialized).Number);
                    // _recipient is set only when the address was resolved from an agreement.
                    // Otherwise the name is null here, and the final block falls back to the
                    // document recipient.
                    dictTagsValues.Add("kontrahent", _recipient?.Name);
                    dictTagsValues.Add("data od", sendAgrSpecialized.ValidFromDate?.ToShortDateString());
                    dictTagsValues.Add("data do", sendAgrSpecialized.ValidToDate?.ToShortDateString());

                    templateTypeSubject = TemplateType.AgreementMsgSubject;
                    templateTypeMsg = TemplateType.AgreementMsgText;
                }
                else if (unknownSpecialized != null)
                {
                }

                if (sendSpecialized != null)
                {
                    if (!dictTagsValues.ContainsKey("kontrahent"))
                    {
                        dictTagsValues.Add("kontrahent", sendSpecialized.Recipient?.Name);
                    }
                    else
                    if (string.IsNullOrEmpty(dictTagsValues["kontrahent"]))
                    {
                        dictTagsValues["kontrahent"] = sendSpecialized.Recipient?.Name;
                    }
                }

                return result;
            }
            
            /// <summary>
            /// Picks a success or failure label by recipient. On failure it appends the short
            /// result text with every kind of line break replaced by a space, so the history entry
            /// stays on one line.
            /// </summary>
            protected override string GetDescription(EDocumentSendRecipient recipient, IResult result)
            {
                string descr = "";

                if (result.Error)
                {
                    if (recipient == EDocumentSendRecipient.ToContractor)
                        descr = DocumentHistoryLabels.DocumentSendingFail;
                    else if (recipient == EDocumentSendRecipient.ToFiscalControl)
                        descr = DocumentHistoryLabels.DocumentSendingToFiscalControlFail;
                    else if (recipient == EDocumentSendRecipient.ToTaxOffice)
                        descr = DocumentHistoryLabels.DocumentSendingToTaxOfficeFail;

                    descr = string.Format(descr + "  " + Regex.Replace(result.ToStringShort(), @"\r\n|\r|\n", " "), new object[0]);

                    
                }
                else
                {
                    if (recipient == EDocumentSendRecipient.ToContractor)
                        descr = DocumentHistoryLabels.DocumentSendingSuccess;
                    else if (recipient == EDocumentSendRecipient.ToFiscalControl)
                        descr = DocumentHistoryLabels.DocumentSendingToFiscalControlSuccess;
                    else if (recipient == EDocumentSendRecipient.ToTaxOffice)
                        descr = DocumentHistoryLabels.DocumentSendingToTaxOfficeSuccess;
                }

                return descr;
            }

            public ESendingDocumentWorkerType WorkerType { get { return ESendingDocumentWorkerType.Email; } }
        }
        #endregion

        #endregion

        #region Definition of BeforeDocumentSending event
        /// <summary>
        /// Delegat metody wywoływanej przed przetworzeniem dokumentu celem wysłania elektronicznego.
        /// </summary>
        /// <param name="sendRecipient">Rodzaj odbiorcy wysyłanego dokumentu</param>
        /// <param name="originalSendWorker">Mechanizm wysyłki dla danego dokumentu obliczony wcześniej przez platformę systemu</param> 
        /// <param name="currentSendWorker">Zaproponowany mechanizm wysyłki (albo oryginalny albo obliczony w innej procedurze zdarzenia)</param>
        /// <param name="specializedDocument">Wyspecializowany instancja wysyłanego dokumentu (nie wolno zmieniać zawartości tego obiektu - może być synchronizowany z dokumentem w bazie danych!).</param>
        /// <returns>Można zwrócić oryginalny przekazany mechanizm wysyłki, nowy obliczony mechanizm wysyłki lub inny wcześniej zdefiniowany mechanizm wysyłki (albo null jeśli nie ma pasującego mechanizmu wysyłki)</returns>
        /// <remarks>Jeśli w danej procedurze obsługi zwrócony "currentSendWorker" nie pasuje do kontekstu wysyłki (nie zwróci go metoda IDocumentSendWork.DocumentSendWorker w tej procedurze, ale np. w innej procedurze)
        /// zostanie przekazany do kolejnych procedur obsługi tego zdarzenia dopóki któraś zadziała prawidłowo, w przeciwnym wypadku rzucony zostanie wyjątek.
        /// Wewnątrz procedur obsługi nie wolno sprawdzać kolejności procedur obsługi tego zdarzenia. Ostateczny wybór mechanizmu tego dokonuje.</remarks>
        public delegate ISendDocumentWorker BeforeDocumentSendingEventHandler(EDocumentSendRecipient sendRecipient, ISendDocumentWorker originalSendWorker, ISendDocumentWorker currentSendWorker, IDocument specializedDocument);

        /// <summary>
        /// Zdarzenie wywoływane przed przetworzeniem dokumentu celem wysłania elektronicznego.
        /// </summary>
        /// <remarks>Warto dodać tylko te metody, które potrafią pracować przy obecnym stanie systemu (np. jeśli sposób wysyłki zależy tylko od atrybutów dokumentu,
        /// to można podpiąć metodę w dowolnym miejscu, ale jeśli zależy od metod które nie są stałe w czasie powinna być podpięta po ich uruchomieniu</remarks>
        public static event BeforeDocumentSendingEventHandler BeforeDocumentSending
        {
            // A handler already in the list is ignored, so each delegate runs at most once per
            // sending however often it is added.
            add
            {
                if (!_sendHandlers.Contains(value))
                    _sendHandlers.Add(value);
            }
            // Removing a handler that is not registered does nothing.
            remove
            {
                if (_sendHandlers.Contains(value))
                    _sendHandlers.Remove(value);
            }
        }

        /// <summary>
        /// Static, so the handlers apply to every sending in the process. Handlers are evaluated in
        /// registration order.
        /// </summary>
        private static List<BeforeDocumentSendingEventHandler> _sendHandlers = new List<BeforeDocumentSendingEventHandler>();

        /// <summary>
        /// Lets each registered handler propose a worker. A proposal is accepted only if it
        /// supports the recipient and its Check succeeds; a previously accepted replacement then
        /// gets MarkUsageError, and a rejected proposal gets it with the reason. When nothing was
        /// accepted, the original worker's Check goes through CResult.Verify, so the returned
        /// worker has had Check run. Example: handlers A and B both return workers that pass; A's
        /// is accepted, then replaced by B's, and A's worker receives the replacement error.
        /// </summary>
        private static ISendDocumentWorker _FireBeforeDocumentSending(EDocumentSendRecipient sendRecipient, ISendDocumentWorker sendWorker, IDocument specializedDocument)
        {
            ISendDocumentWorker replacedSendWorker = sendWorker;
            bool wasReplaced = false;
            foreach (var del in _sendHandlers)
            {
                // Each handler sees both the original worker and the worker accepted so far, so
                // later handlers can build on earlier choices.
                var newsendWorker = del(sendRecipient, sendWorker, replacedSendWorker, specializedDocument);
                if (newsendWorker != null)
                {
                    if (newsendWorker.AvailaibleSendingRecipients.Contains(sendRecipient))
                    {
                        IResult checkResult = newsendWorker.Check(sendRecipient, specializedDocument);
                        if (checkResult.Success)
                        {
                            if (wasReplaced)
                                replacedSendWorker.MarkUsageError(new Exception("Mechanizm wysyłki został zastąpiony przez inny"));
                            replacedSendWorker = newsendWorker;
                            wasReplaced = true;
                        }
                        else
                        {
                            newsendWorker.MarkUsageError(new BadResultException(checkResult));
                        }
                    }
                    else
                        newsendWorker.MarkUsageError(new Exception("Dostarczony mechanizm wysyłki nie obsługuje wybranego rodzaju wysyłki."));
                }
            }

            if (!wasReplaced)
                CResult.Verify(replacedSendWorker.Check(sendRecipient, specializedDocument));

            return replacedSendWorker;
        }
        #endregion

        #region Document Sending

        /// <summary>
        /// Returns true as soon as one contractor subject has a main postal address whose country
        /// is set and differs from 'PL'. Contractors without an address or a country count as
        /// domestic, and subjects of other kinds are ignored.
        /// </summary>
        private static bool IsContractorFromOtherCountry(IDocument document)
        {
            bool nationalityBasedOn = false;

            foreach (var docSubject in document.Subjects)
            {
                if (docSubject.Kind == SubjectKind.Contractor)
                {
                    var contractor = ((DocumentSubjectContractor)docSubject).Subject;
                    if (contractor != null && contractor.Contact != null && contractor.Contact.MainPostOfficeAddress != null)
                    {
                        if (!string.IsNullOrEmpty(contractor.Contact.MainPostOfficeAddress.Country))
                        {
                            if (contractor.Contact.MainPostOfficeAddress.Country != "PL")
                            {
                                nationalityBasedOn = true;
                                break;
                            }
                        }
                    }
                }
            }

            return nationalityBasedOn;
        }

        /// <summary>
        /// Decides how a document will be sent and whether it must be signed first, returning an
        /// ISender or a reason it cannot be sent. It applies the rules for sending unsigned sale
        /// documents, picks the sender by recipient, and for unsigned electronic sales and unsigned
        /// own sending agreements going to a contractor, settles the signature and signing
        /// selection or asks whether to send unsigned. The ref flags and signData carry the answers
        /// and the chosen signature from one document of a batch to the next, so the yes/no
        /// question is asked at most once.
        /// </summary>
        private static IResult GetSender(
            IDocument document,
            EDocumentSendWay way,
            EDocumentSendRecipient recipient,
            string email,
            string folder,
            bool addPrefix,
            IEnumerable<IAttachment> attachmentsToSend,
            bool signAndSend,
            ref bool askedForceSend,
            ref bool forceSendSaleDocument,
            ref bool unsignedWarningShowed,
            ref SignDocumentData signData,
            out PrilaDex.SigningSelection specificSelection,
            out bool sign,
            out ISender sender,
            out bool blockedByAllowSendingNotSigned,
            out string errorMesssage)
        {
            CResult result = new CResult("DocumentsSending.GetSender");

            // Outputs get neutral values first so every early return leaves them defined. sign
            // stays false unless a signature and a selection are both settled.
            specificSelection = SigningSelection.NotSpecified;
            sign = false;
            sender = null;
            blockedByAllowSendingNotSigned = false;
            errorMesssage = string.Empty;

            // Adds an info entry naming the document kind and number, so later errors in this
            // result can be traced to the document.
            result.AddInfo(string.Format("Przetwarzanie {0} numer {1}",
                DocumentsHierarchy.Types.GetProcessingTypeDescriptionByIdentifier(document.TypeId.GuidId), document.Number));

            try
            {
                IDocument specialized = null;
                IDocumentsType documentsType = null;
                if (result.Check(FDocumentsTypes.GetDocumentsType(document.TypeId, out documentsType)).Error) return result;
                if (documentsType == null)
                    throw new Exception("Nieznany typ dokumentu");
                if (documentsType.DocumentProvider == null)
                    throw new Exception("Typ dokumentu nie posiada zarejestrowanego providera");

                // The provider builds the view for the document's kind (sale, purchase, agreement,
                // ...) that all checks below use.
                specialized = documentsType.DocumentProvider.CreateDocument(document);
                bool allowSendingNotSigned = false;

                #region checking document kind

                ISaleDocument saleDocument = specialized as ISaleDocument;
                if (saleDocument != null)
                {
                    // Paper sale documents may always go out unsigned; other sale documents follow
                    // the EDF_Allow_Sending_NotSigned parameter.
                    if (saleDocument.ExternalStateId.GuidId == DocumentsHierarchy.Dictionaries.Statuses.Elements.Paper.Guid)
                        allowSendingNotSigned = true;
                    else
                        allowSendingNotSigned = ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_Allow_Sending_NotSigned);

                    // For sale documents the user's right for the recipient is checked here.
                    if (result.Check(CheckSendingRecipientPermissions(recipient)).Error) return result;

                    if (recipient == EDocumentSendRecipient.ToContractor)
                    {
                        // Blocked rather than failed: the result stays successful and the caller
                        // collects the formatted line, which holds the number and the type
                        // description of the document.
                        if (!allowSendingNotSigned && !saleDocument.IsSigned && !signAndSend)
                        {
                            errorMesssage = string.Format("- '{0}' typu '{1}'\r\n", saleDocument.Number, DocumentsHierarchy.Types.GetTypeDescriptionByIdentifier(saleDocument.TypeId.GuidId));
                            blockedByAllowSendingNotSigned = true;
                            return result;
                        }
                    }
                }

                ISendingInvoicesAgreement sendingAgrDocument = specialized as ISendingInvoicesAgreement;
                if (sendingAgrDocument != null)
                {
                    if (recipient == EDocumentSendRecipient.ToContractor)
                    {
                        // Sending an agreement to a contractor requires electronic invoices to be
                        // in use and the agreement-sending right.
                        if (result.Check(DocumentsSystemParametersService.CheckElectronicInvoicesUsage()).Error) return result;
                        if (result.Check(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsSend)).Error) return result;
                    }
                }
                #endregion

                switch (recipient)
                {
                    case EDocumentSendRecipient.ToContractor:
                        {
                            #region sending way selection
                            bool allowManualEmail = false;
                            bool canBeSend = false;

                            // allowManualEmail becomes true only when the way was chosen
                            // automatically and ended at contractor e-mail. canBeSend is false for
                            // document kinds the contractor path does not serve.
                            EDocumentSendWayFull WayForContractor = _GetSendWayForContractor(specialized, way, out allowManualEmail, out canBeSend);

                            if (canBeSend)
                            {
                                if (WayForContractor == EDocumentSendWayFull.Unspecified)
                                {
                                    errorMesssage = string.Format("Brak możliwości wysłania dokumentu nr: {0}.", document.Number);
                                }
                                else
                                {
                                switch (WayForContractor)
                                {
                                    case EDocumentSendWayFull.ByBiznesPortalAgreement:
                                        {
                                            bool canSendByPortal = false;
                                            // If the check call itself fails, no sender and no
                                            // message are produced for this document.
                                            if (FortePoohService.CheckIfCanSendDocument(specialized, out canSendByPortal).Success)
                                            {
                                                if (canSendByPortal)
                                                {
                                                    sender = new SendToContractorByBiznesPortal(addPrefix);
                                                }
                                                else
                                                {
                                                    errorMesssage = string.Format("Brak możliwości wysłania dokumentu nr: {0} przez serwis miedzyfirmami.pl", document.Number);
                                                }
                                            }
                                        }
                                        break;
                                    case EDocumentSendWayFull.ByBiznesPortalEmail:
                                        {
                                            string contractorEmail = string.Empty;
                                            bool isSpecific = false;
                                            // Only the first subject in the recipient role is
                                            // used; the loop breaks after it.
                                            foreach (IDocumentSubject subject in document.Subjects)
                                            {
                                                if (subject.Role.Id.GuidId == DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid)
                                                {
                                                    #region PECPP-10855 sprawdzenie danych odbiorcy

                                                    IRepositoryContractor contractor = null;
                                                    if (result.Check(ContractorService.GetContractor(out contractor, subject.Id.GuidId)).Error) return result;
                                                    // The NIP is validated only for contractors that are
                                                    // not natural persons. checkMsg is a format string
                                                    // that receives the contractor name.
                                                    if (contractor != null && !contractor.NaturalPerson)
                                                    {
                                                        string checkMsg = null;
                                                        bool checkNip = FortePoohService.CheckContractorNip(contractor.NIP, out checkMsg);
                                                        if (!checkNip)
                                                        {
                                                            errorMesssage = string.Format("Brak możliwości wysłania dokumentu nr: {0} - {1}.", document.Number, string.Format(checkMsg, contractor.Name));
                                                        }
                                                    }

                                                    if (string.IsNullOrEmpty(errorMesssage))
                                                    {
                                                        // For portal e-mail the address lookup always allows
                                                        // the agreement address and the manual dialog,
                                                        // whatever allowManualEmail says.
                                                        if (result.Check(_GetEmailForContractorSending(subject.Id, true, out contractorEmail, out isSpecific)).Error) return result;
                                                    }

                                                    #endregion

                                                    break;
                                                }
                                            }
                                            if (string.IsNullOrEmpty(errorMesssage))
                                            {
                                                if (!string.IsNullOrEmpty(contractorEmail))
                                                {
                                                    sender = new SendToContractorByBiznesPortal(addPrefix, contractorEmail);
                                                }
                                                else
                                                {
                                                    // isSpecific reports whether the manual address
                                                    // dialog was shown, and that chooses between the two
                                                    // messages.
                                                    if (isSpecific)
                                                        errorMesssage = string.Format("Brak możliwości wysłania dokumentu nr: {0} na adres e-mail.", document.Number);
                                                    else
                                                        errorMesssage = string.Format("Brak możliwości wysłania dokumentu nr: {0} na adres z danych kartotekowych kontrahenta.", document.Number);
                                                }
                                            }
                                        }
                                        break;
                                    case EDocumentSendWayFull.ByEmailContractor:
                                        {
                                            string contractorEmail = string.Empty;
                                            bool isSpecific = false;
                                            foreach (IDocumentSubject subject in document.Subjects)
                                            {
                                                if (subject.Role.Id.GuidId == DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid)
                                                {
                                                    if (result.Check(_GetEmailForContractorSending(subject.Id, allowManualEmail, out contractorEmail, out isSpecific)).Error) return result;
                                                    break;
                                                }
                                            }
                                            if (!string.IsNullOrEmpty(contractorEmail))
                                            {
                                                sender = new SendToContractorByEmail(contractorEmail, addPrefix);
                                            }
                                            else
                                            {
                                                if (isSpecific)
                                                    errorMesssage = string.Format("Brak możliwości wysłania dokumentu nr: {0} na adres e-mail.", document.Number);
                                                else
                                                    errorMesssage = string.Format("Brak możliwości wysłania dokumentu nr: {0} na adres z danych kartotekowych kontrahenta.", document.Number);
                                            }
                                        }
                                        break;
                                    case EDocumentSendWayFull.ByEmailSpecific:
                                        {
                                            // The caller's address is used as it is; it is not
                                            // validated here.
                                            sender = new SendToContractorByEmail(email, addPrefix);
                                        }
                                        break;
                                    case EDocumentSendWayFull.ByIndividualAgreement:
                                        {
                                            bool outIsAgrRegistered = false;
                                            if (AgreementService.CheckIfCanSendDocumentByIndividualAgreement(specialized, out outIsAgrRegistered).Success)
                                            {
                                                if (outIsAgrRegistered)
                                                {
                                                    // The sender is created without an address, and only
                                                    // after a registered individual agreement has been
                                                    // confirmed.
                                                    sender = new SendToContractorByEmail(null, addPrefix);
                                                }
                                                else
                                                {
                                                    errorMesssage = "Brak zarejestrowanej zgody na wysyłkę dokumentów.";
                                                }
                                            }
                                        }
                                        break;
                                }
                                }
                            }
                            else
                            {
                                errorMesssage = string.Format("Brak możliwości wysłania kontrahentowi dokumentu nr: {0}", document.Number);
                            }

                            #endregion
                        }
                        break;
                    case EDocumentSendRecipient.ToFiscalControl:
                        {
                            // Fiscal control is served only for the explicit-address way; the tax
                            // office case below follows the same rule. Any other way leaves the
                            // sender null without a message.
                            switch (way)
                            {
                                case EDocumentSendWay.ByEmailSpecific:
                                    sender = new SendToFiscalControlByEmail(email, addPrefix);
                                    break;
                            }
                        }
                        break;
                    case EDocumentSendRecipient.ToTaxOffice:
                        {
                            switch (way)
                            {
                                case EDocumentSendWay.ByEmailSpecific:
                                    sender = new SendToTaxOfficeByEmail(email, addPrefix);
                                    break;
                            }
                        }
                        break;
                    case EDocumentSendRecipient.ToFile:
                        {
                            // Folder output needs the ToFolder way, and the folder path is passed
                            // as given.
                            switch (way)
                            {
                                case EDocumentSendWay.ToFolder:
                                    sender = new SendToFile(folder, addPrefix);
                                    break;
                            }
                        }
                        break;
                }

                // The sender takes the document type from the original document. Without a sender
                // the signing part is skipped.
                if (sender != null)
                    sender.SetDocumentTypeByDocument(document);
                else return result;

                #region Signing action detection

                // Signing applies only to unsigned electronic sales going to a contractor. Paper
                // or already signed sales, and other recipients, keep sign false.
                if (saleDocument != null && ((ICommercialDocument)saleDocument).IsElectronic &&
                    !((ISignableDocument)saleDocument).IsSigned && recipient == EDocumentSendRecipient.ToContractor)
                {
                    // The question is asked once per batch, because askedForceSend and
                    // forceSendSaleDocument are ref parameters shared across documents.
                    if (!signAndSend && !askedForceSend)
                    {
                        forceSendSaleDocument
                            = Messenger.AskYesNo(FDocumentsSending.NotSignedSendConfirm, "Czy na pewno chcesz wysłać niepodpisane dokumenty elektroniczne kontrahentowi?") == MessengerResult.Yes;
                        askedForceSend = true;
                    }

                    // Without sign-and-send the method always returns here. Declining the question
                    // withdraws the sender and shows the warning once per batch; accepting it lets
                    // the document go unsigned.
                    if (!signAndSend)
                    {
                        // pytanie było zadawane i uzytkownik wycofał sie
                        if (askedForceSend && !forceSendSaleDocument)
                        {
                            if (!unsignedWarningShowed)
                            {
                                Messenger.ShowWarning(NotSignedNotSendWarning, "Niepodpisane dokumenty elektroniczne nie zostaną wysłane");
                                unsignedWarningShowed = true;
                            }
                            sender = null;
                        }
                        return result;
                    }

                    bool isPaper = false;
                    // signData is reused across the batch, so a signature chosen for the first
                    // document applies to the rest.
                    if (signData == null)
                        signData = new SignDocumentData();

                    if (signData.Sign == null)
                    {
                        bool useStamp = ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning);
                        ISign outoutSign = null;
                        // ChooseWhenNoDefault lets the user pick when there is no default
                        // signature. If the user does not choose one
                        // (SignatureNotChoosedException), the document goes unsigned when unsigned
                        // sending is allowed and is blocked otherwise.
                        var res = FSigns.GetOneSign(useStamp, true, out outoutSign, null, GetSignOptions.ChooseWhenNoDefault);
                        if (res.Error)
                        {
                            var notChoosedErrors = res.GetErrors<SignatureNotChoosedException>(true);
                            if (notChoosedErrors != null && notChoosedErrors.Length != 0)
                            {
                                if (allowSendingNotSigned)
                                {
                                    isPaper = true;
                                }
                                else
                                {
                                    errorMesssage = string.Format("- '{0}' typu '{1}'\r\n", saleDocument.Number, DocumentsHierarchy.Types.GetTypeDescriptionByIdentifier(saleDocument.TypeId.GuidId));
                                    blockedByAllowSendingNotSigned = true;
                                    return result;
                                }
                            }
                            else
                            {
                                // Other signature errors abort with an error result.
                                if (result.Check(res).Error) return result;
                            }
                        }
                        else
                        {
                            signData.Sign = outoutSign;
                        }
                    }

                    // The selection comes from the system default. If it is still unset and the
                    // plugin allows visualisation only, visualisation is chosen without asking.
                    if (signData.Selection == PrilaDex.SigningSelection.NotSpecified)
                    {
                        PrilaDex.SigningSelection outSelection = PrilaDex.SigningSelection.NotSpecified;
                        if (result.Check(DocumentsSystemParametersService.GetDefaultSigningSelection(out outSelection)).Error) return result;
                        signData.Selection = outSelection;

                        if (signData.Selection == PrilaDex.SigningSelection.NotSpecified)
                        {
                            bool allowVisualisationOnly = DocumentsSystemManager.DocumentsSystemPlugin != null && DocumentsSystemManager.DocumentsSystemPlugin.AllowVisualisationOnly;

                            if (allowVisualisationOnly)
                            {
                                signData.Selection = PrilaDex.SigningSelection.Visualization;
                            }
                        }
                    }

                    // ustalenie podpisu i kierunku podpisywania, jeśli nie zostały ustalone automatycznie
                    if (!(signData.Sign != null || isPaper) || signData.Selection == PrilaDex.SigningSelection.NotSpecified)
                    {
                        // The wizard is asked only for the missing parts: the selection when it is
                        // unset, and the signature when none was chosen and the document is not
                        // going unsigned.
                        ISignable specSignable = SignWizardService.ProvideSigningSettings((signData.Selection == PrilaDex.SigningSelection.NotSpecified), (signData.Sign == null && !isPaper));
                        if (specSignable != null)
                        {
                            if (signData.Sign == null)
                                signData.Sign = specSignable.Sign;
                            if (signData.Selection == PrilaDex.SigningSelection.NotSpecified)
                                signData.Selection = specSignable.Selection;
                        }
                    }

                    // ostateczne przypisanie parametrów kierunku podpisania (jesli się udała operacja wprowadzenia)
                    if (signData.Sign != null && signData.Selection != PrilaDex.SigningSelection.NotSpecified)
                    {
                        // Both parts are known, so sign is set and the caller registers a
                        // sign-and-send task.
                        sign = true;
                        return result;
                    }

                    // Reached when signing could not be completed, including the case where the
                    // document would go unsigned. The user is asked once whether to send unsigned.
                    if (!askedForceSend)
                    {
                        forceSendSaleDocument
                            = Messenger.AskYesNo(FDocumentsSending.NotSignedSendConfirm, "Czy na pewno chcesz wysłać niepodpisane dokumenty elektroniczne kontrahentowi?") == MessengerResult.Yes;
                        askedForceSend = true;
                    }
                    if (askedForceSend && !forceSendSaleDocument)
                    {
                        if (!unsignedWarningShowed)
                        {
                            Messenger.ShowWarning(NotSignedNotSendWarning, "Niepodpisane dokumenty elektroniczne nie zostaną wysłane");
                            unsignedWarningShowed = true;
                        }
                        sender = null;
                    }
                }
                else if (sendingAgrDocument != null && !((ISignableDocument)sendingAgrDocument).IsSigned && recipient == EDocumentSendRecipient.ToContractor &&
                         !sendingAgrDocument.AgreementSourceId.GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Outside.Guid))
                {
                    // Unsigned own agreements (not from the Outside source) are signed only in
                    // sign-and-send mode; otherwise they go out unsigned without a question.
                    if (signAndSend)
                    {
                        if (signData == null)
                            signData = new SignDocumentData();
                        if (signData.Sign == null)
                        {
                            bool useStamp = ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning);
                            ISign outoutSign = null;
                            // NoUI takes only a signature available without interaction. Its
                            // result is ignored, and a null signature falls back to the wizard.
                            FSigns.GetOneSign(useStamp, true, out outoutSign, null, GetSignOptions.NoUI);
                            signData.Sign = outoutSign;
                        }

                        // jesli nie udalo sie automatycznie podac parametrow to należy zapytać o nie użytkownika
                        if (signData.Sign == null)
                        {
                            ISignable specSignable = SignWizardService.ProvideSigningSettings(false, true);
                            if (specSignable != null)
                            {
                                signData.Sign = specSignable.Sign;
                            }
                        }

                        // ostateczne przypisanie parametrów kierunku podpisania (jesli się udała operacja wprowadzenia)
                        if (signData.Sign != null)
                        {
                            // Agreements are signed as a visualisation. SendDocument prefers this
                            // out value over signData.Selection.
                            specificSelection = SigningSelection.Visualization;
                            sign = true;
                            return result;
                        }
                        else
                        {
                            // Unlike the sale branch, the warning here is shown for each declined
                            // agreement, not once per batch.
                            if (!askedForceSend)
                            {
                                forceSendSaleDocument
                                    = Messenger.AskYesNo("Czy na pewno chcesz wysłać niepodpisane umowy kontrahentowi?") == MessengerResult.Yes;
                                askedForceSend = true;
                            }
                            if (askedForceSend && !forceSendSaleDocument)
                            {
                                Messenger.ShowWarning("Niepodpisane umowy nie zostaną wysłane");
                                sender = null;
                            }
                        }
                    }
                }
                #endregion

            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Maps the three explicit ways to their full counterparts. Every other way, including the
        /// any-possible-way values, becomes Unspecified, which tells _GetSendWayForContractor to
        /// choose automatically.
        /// </summary>
        private static EDocumentSendWayFull _TranslateSendWay(EDocumentSendWay way)
		{
			if (way == EDocumentSendWay.ToFolder)
				return EDocumentSendWayFull.ToFolder;

			if (way == EDocumentSendWay.ByEmailContractor)
				return EDocumentSendWayFull.ByEmailContractor;

			if (way == EDocumentSendWay.ByEmailSpecific)
				return EDocumentSendWayFull.ByEmailSpecific;

			return EDocumentSendWayFull.Unspecified;
        }

        /// <summary>
        /// Returns the contractor send way, choosing one automatically when the requested way is
        /// not explicit. For document kinds outside the sendable ones, canBeSend stays false and
        /// Unspecified is returned. Own e-invoices try the individual agreement when it is
        /// preferred, the portal in presumed mode, then portal agreement, individual agreement and
        /// contractor e-mail. Other documents try portal agreement, presumed portal e-mail, then
        /// contractor e-mail. Own paper invoices resolve to contractor e-mail, but canBeSend is
        /// reset to false.
        /// </summary>
        private static EDocumentSendWayFull _GetSendWayForContractor(IDocument specialized, EDocumentSendWay sourceWay, out bool allowManualEmail, out bool canBeSend)
        {
            EDocumentSendWayFull WayForContractor = _TranslateSendWay(sourceWay);
            allowManualEmail = false;
            canBeSend = false;

            // gdy wysyłane dokumenty są typu umowa na wysyłkę lub jest to własna faktura papierowa lub własna e-faktura lub jest to nie faktura własna
            if (!(!new AgreementsPredicate().Predicate(specialized) && !new OwnPaperInvoicesPredicate().PredicateSpecialized(specialized) && !new OwnElectronicInvoicesPredicate().PredicateSpecialized(specialized)) || new OwnOtherThenInvoiceAndSendingAgreementPredicate().Predicate(specialized))
            {
                canBeSend = true;

                // An explicit way is returned as translated, with canBeSend true and no manual
                // e-mail.
                if (WayForContractor == EDocumentSendWayFull.Unspecified)
                {
                    #region found way

                    bool hasAgr = false;
                    bool hasPoohAgr = false;
                    bool hasAnyMail = false;
                    bool preferIndividualAgr = false;
                    bool hasPoohAgrPresumed = false;
                    // Presumed-agreement mode is ignored for foreign contractors, as judged by
                    // IsContractorFromOtherCountry.
                    bool usePoohPresumedParameter = FortePoohService.IsInPresumedAgreementMode() && !IsContractorFromOtherCountry(specialized);

                    // All three lookups run before the branching, and their results pass through
                    // CResult.Verify.
                    CResult.Verify(AgreementService.CheckIfCanSendDocumentByIndividualAgreement(specialized, out hasAgr));
                    CResult.Verify(FortePoohService.CheckIfCanSendDocument(specialized, out hasPoohAgr));
                    CResult.Verify(FortePoohService.GetSendingParameters(out hasAnyMail, out preferIndividualAgr, out hasPoohAgrPresumed));

                    if (new OwnElectronicInvoicesPredicate().PredicateSpecialized(specialized)) // wysylka własnych e-faktur
                    {                       
                        // Example: with way ByAnyPossibleWayWithIndividualPrefered and a
                        // registered individual agreement, the result is ByIndividualAgreement
                        // even when a portal agreement exists. With ByAnyPossibleWay, no presumed
                        // mode, no portal agreement and an individual agreement, the standard
                        // chain below also ends at ByIndividualAgreement.
                        if (sourceWay == EDocumentSendWay.ByAnyPossibleWayWithIndividualPrefered && hasAgr)  // PECPP-12230 [SDDEV-1717] Usprawnienie wysyłki dokumentów sprzedaży w formie elektronicznej
                        {
                            // priotytetowa umowa
                            WayForContractor = EDocumentSendWayFull.ByIndividualAgreement;
                        }
                        else
                        {
                            if (usePoohPresumedParameter && hasAnyMail)
                            {
                                if (preferIndividualAgr && hasAgr)
                                {
                                    WayForContractor = EDocumentSendWayFull.ByIndividualAgreement;
                                }
                                else
                                {
                                    if (hasPoohAgr)
                                    {
                                        WayForContractor = EDocumentSendWayFull.ByBiznesPortalAgreement;
                                    }
                                    else
                                    {
                                        // Without a portal agreement, presumed mode still routes
                                        // through the portal, addressed by e-mail.
                                        WayForContractor = EDocumentSendWayFull.ByBiznesPortalEmail;
                                    }
                                }
                            }
                            else
                            {
                                // standrad way: poohAgreement -> individual agreement -> (way:ByEmailContractor)
                                if (hasPoohAgr)
                                {
                                    WayForContractor = EDocumentSendWayFull.ByBiznesPortalAgreement;
                                }
                                else if (hasAgr)
                                {
                                    WayForContractor = EDocumentSendWayFull.ByIndividualAgreement;
                                }
                                else
                                {
                                    WayForContractor = EDocumentSendWayFull.ByEmailContractor;
                                    allowManualEmail = true;
                                }
                            }
                        }
                    }
                    else if (new OwnPaperInvoicesPredicate().PredicateSpecialized(specialized)) // wysylka własnych papierowych faktur
                    {
                        WayForContractor = EDocumentSendWayFull.ByEmailContractor;
                        allowManualEmail = true;
                        // Paper invoices chosen automatically are reported as not sendable, so
                        // GetSender produces the cannot-send-to-contractor message. An explicit
                        // way never reaches this branch.
                        canBeSend = false;
                    }
                    else // wysylka dokumentow wlasnych (nie faktura)
                    {
                        if (hasPoohAgr)
                        {
                            WayForContractor = EDocumentSendWayFull.ByBiznesPortalAgreement;
                        }
                        else if (usePoohPresumedParameter && hasPoohAgrPresumed)
                        {
                            WayForContractor = EDocumentSendWayFull.ByBiznesPortalEmail;
                        }
                        else
                        {
                            WayForContractor = EDocumentSendWayFull.ByEmailContractor;
                            allowManualEmail = true;
                        }
                    }
                    #endregion
                }
            }

            return WayForContractor;
        }

        /// <summary>
        /// Replaces each run of characters not allowed in file names with one underscore; 'A//B'
        /// becomes 'A_B'. The platform supplies the set of invalid characters.
        /// </summary>
        private static string _MakeValidFileName(string name)
        {
            string invalidChars = Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()));
            string invalidReStr = string.Format(@"[{0}]+", invalidChars);
            return Regex.Replace(name, invalidReStr, "_");
        }

        /// <summary>
        /// Writes the public instance properties that can be both read and written as child
        /// elements of a new element named nodeName. A property whose type name (Type.ToString, for
        /// example System.Nullable`1[System.DateTime]) is listed is written as its trimmed ToString
        /// text; a blank value gives an empty element, a null value none. Otherwise an IIdentifier
        /// value is written as Name/GuidId when saveIdentifierFiledNames is null or contains the
        /// name. A null object or a null type list gives an empty element.
        /// </summary>
        private static XmlNode _CreateXmlFromObject(
            XmlDocument xmlDocument,
            List<string> saveFieldTypes,
            List<string> saveIdentifierFiledNames,
            string nodeName,
            object objToRead)
        {
            XmlNode mainNode = xmlDocument.CreateElement(nodeName);

            if (objToRead != null && saveFieldTypes != null)
            {
                foreach (PropertyInfo pi in objToRead.GetType().GetProperties())
                {
                    if (!pi.CanRead || !pi.CanWrite)
                    {
                        continue;
                    }

                    if (saveFieldTypes.Contains(pi.PropertyType.ToString()))
                    {
                        object propVal = pi.GetValue(objToRead, null);
                        if (propVal == null) continue;
                        // ToString uses the current culture, so dates and numbers follow the
                        // machine's regional format.
                        string strVal = propVal.ToString().Trim();

                        var xmlElement = xmlDocument.CreateElement(pi.Name);

                        if (!string.IsNullOrEmpty(strVal))
                        {
                            var xmlText = xmlDocument.CreateTextNode(strVal);
                            xmlElement.AppendChild(xmlText);
                        }

                        mainNode.AppendChild(xmlElement);
                    }
                    else
                    {
                        var propHelper = pi.GetValue(objToRead, null) as IIdentifier;
                        if (propHelper != null && (saveIdentifierFiledNames == null || saveIdentifierFiledNames.Contains(pi.Name)))
                        {
                            var xmlElement = xmlDocument.CreateElement(pi.Name);
                            var xmlGuidElement = xmlDocument.CreateElement("GuidId");
                            var xmlText = xmlDocument.CreateTextNode(propHelper.GuidId.ToString());

                            xmlGuidElement.AppendChild(xmlText);
                            xmlElement.AppendChild(xmlGuidElement);
                            mainNode.AppendChild(xmlElement);
                        }
                    }
                }
            }

            return mainNode;
        }

        /// <summary>
        /// Builds the Agreement element from the agreement's bool, DateTime, nullable DateTime,
        /// int, float, double and string properties and all its identifiers. It adds a Recipient
        /// child from the contractor repository when the agreement has a recipient, and appends
        /// PresumedAgreement with 'True' when requested. A null agreement still gives an Agreement
        /// element, empty apart from the optional presumed flag.
        /// </summary>
        private static XmlNode _CreateAgreementNode(
            ISendingInvoicesAgreement agreement,
            XmlDocument xmlDocument,
            bool isPresumedAgreement)
        {
            List<string> saveFieldTypes = new List<string>();
            saveFieldTypes.AddRange(new string[] { typeof (Boolean).ToString(),
                                                    typeof ( DateTime ).ToString(), 
                                                    typeof ( Nullable<DateTime> ).ToString(), 
                                                    typeof ( Int32 ).ToString(), 
                                                    typeof ( float ).ToString(), 
                                                    typeof ( double ).ToString(), 
                                                    typeof ( string ).ToString() });
            
            XmlNode mainNode = _CreateXmlFromObject(xmlDocument, saveFieldTypes, null, "Agreement", agreement);

            if (agreement != null && agreement.Recipient != null)
            {
                IRepositoryContractor cont = null;
                // The recipient's data are read from the contractor repository by the recipient's
                // id.
                CResult.Verify(ContractorService.GetContractor(out cont, agreement.Recipient.Id.GuidId));

                XmlNode recipientNode = _CreateXmlFromObject(xmlDocument, saveFieldTypes, null, "Recipient", cont);
                mainNode.AppendChild(recipientNode);
            }

            #region presumed agreement goes with equal condition

            if (isPresumedAgreement)
            {
                XmlElement presumedAgrElement = xmlDocument.CreateElement("PresumedAgreement");
                presumedAgrElement.AppendChild(xmlDocument.CreateTextNode(bool.TrueString));
                mainNode.AppendChild(presumedAgrElement);
            }
            #endregion

            return mainNode;
        }

        /// <summary>
        /// Overload that writes no file contents.
        /// </summary>
        private static XmlNode _CreateFilesNode(IEnumerable<SendableAttachment> attachmentsToSend, XmlDocument xmlDocument)
        {
            return _CreateFilesNode(attachmentsToSend, xmlDocument, false);
        }

        /// <summary>
        /// Writes one File element per attachment with Name, Type, Format and Guid children, and
        /// adds Content as Base64 when fileContent is true. A PDF whose name does not end in '.pdf'
        /// (a case-sensitive test) gets the extension added, so 'FV_12' becomes 'FV_12.pdf'. Every
        /// entry needs a non-null attachment.
        /// </summary>
        private static XmlNode _CreateFilesNode(IEnumerable<SendableAttachment> attachmentsToSend, XmlDocument xmlDocument, bool fileContent)
        {
            XmlNode idsNode = xmlDocument.CreateElement("Files");
            foreach (var attchment in attachmentsToSend)
            {
                var fileNode = xmlDocument.CreateElement("File");

                var nameNode = xmlDocument.CreateElement("Name");
                var nameText = xmlDocument.CreateTextNode(((attchment.Attachment.ContentFormat).Equals(AttachmentContentFormat.Pdf) && !attchment.Attachment.Name.EndsWith(".pdf")) ? attchment.Attachment.Name + ".pdf" : attchment.Attachment.Name);

                var typeNode = xmlDocument.CreateElement("Type");
                var typeText = xmlDocument.CreateTextNode(attchment.Attachment.ContentType.Id.GuidId.ToString());

                var formatNode = xmlDocument.CreateElement("Format");
                var formatText = xmlDocument.CreateTextNode(attchment.Attachment.ContentFormat.Id.GuidId.ToString());

                var guidNode = xmlDocument.CreateElement("Guid");
                var guidText = xmlDocument.CreateTextNode(attchment.Attachment.Id.GuidId.ToString());

                nameNode.AppendChild(nameText);
                typeNode.AppendChild(typeText);
                formatNode.AppendChild(formatText);
                guidNode.AppendChild(guidText);

                fileNode.AppendChild(nameNode);
                fileNode.AppendChild(typeNode);
                fileNode.AppendChild(formatNode);
                fileNode.AppendChild(guidNode);

                if (fileContent)
                {
                    var contentNode = xmlDocument.CreateElement("Content");
                    using (var s = new MemoryStream())
                    {
                        // CopyTo reads from the stream's current position, so content already read
                        // is included only if the stream was rewound.
                        attchment.Attachment.Content.CopyTo(s);
                        var contentText = xmlDocument.CreateTextNode(Convert.ToBase64String(s.ToArray()));
                        contentNode.AppendChild(contentText);
                    }
                    fileNode.AppendChild(contentNode);
                }

                idsNode.AppendChild(fileNode);
            }
            return idsNode;
        }

        /// <summary>
        /// Overload for the tax office package: no embedded contents, the default file name and no
        /// version element.
        /// </summary>
        private static IAttachment _CreatePackageFileForTaxOffice(
            IDocument specializedDocument,
            DateTime sendingDate,
            IEnumerable<SendableAttachment> attachmentsToSend)
        {
            return _CreatePackageFileForTaxOffice(specializedDocument, sendingDate, attachmentsToSend, false, null, null);
        }

        /// <summary>
        /// Creates the package file and wraps it as an AttachmentFile named after the file. The
        /// temporary file is deleted once the using block has closed its stream.
        /// </summary>
        private static IAttachment _CreatePackageFileForTaxOffice(
            IDocument specializedDocument,
            DateTime sendingDate,
            IEnumerable<SendableAttachment> attachmentsToSend,
            bool fileContent,
            string SDfileName,
            string packageVersion)
        {
            IAttachment packageAtt = null;
            string fileName = string.Empty;
            using (var fileStream = _CreatePackageStreamForTaxOffice(specializedDocument, sendingDate, attachmentsToSend, fileContent, SDfileName, packageVersion))
            {
                fileName = fileStream.Name;
                fileStream.Seek(0, SeekOrigin.Begin);
                packageAtt = new AttachmentFile(Path.GetFileName(fileName), fileStream);
            }
            File.Delete(fileName);

            return packageAtt;
        }

        /// <summary>
        /// Builds the package XML for a document and writes it to a file in the temp directory,
        /// returning the open stream rewound to the start; the caller owns the stream and must
        /// dispose it. The root TaxOfficePackage holds, in order, DocumentType, Files, Attributes,
        /// the optional signed-by, sent-by and received-by user elements, Agreement and an optional
        /// version element. Returns null when attachmentsToSend is null.
        /// </summary>
        private static FileStream _CreatePackageStreamForTaxOffice(
            IDocument specializedDocument, 
            DateTime sendingDate, 
            IEnumerable<SendableAttachment> attachmentsToSend, 
            bool forTaxOfficeSD, 
            string SDfileName,
            string packageVersion)
        {
            if (attachmentsToSend != null)
            {
                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);

                XmlElement mainNode = xmlDoc.CreateElement("TaxOfficePackage");

                XmlElement typeNode = xmlDoc.CreateElement("DocumentType");
                XmlText typeText = xmlDoc.CreateTextNode(specializedDocument.TypeId.GuidId.ToString());
                typeNode.AppendChild(typeText);

                var idsNode = _CreateFilesNode(attachmentsToSend, xmlDoc, forTaxOfficeSD);

                ISaleDocument saleDocument = specializedDocument as ISaleDocument;
                IPurchaseDocument purchaseDocument = specializedDocument as IPurchaseDocument;
                ISendingInvoicesAgreement sendAgr = specializedDocument as ISendingInvoicesAgreement;

                var saveFieldTypes = new List<string>();
                List<string> saveIdentifierProperties = null;
                // Only sale and purchase documents get attribute properties: bool, string,
                // nullable DateTime and the six listed identifiers. For other kinds the Attributes
                // element is written empty.
                if (saleDocument != null || purchaseDocument != null)
                {
                    saveFieldTypes = new List<string>();
                    saveFieldTypes.AddRange(new string[] { "System.Boolean", "System.String", typeof(Nullable<DateTime>).ToString() });
                    saveIdentifierProperties = new List<string>();
                    saveIdentifierProperties.AddRange(new string[] { "InternalStateId", "ExternalStateId", "CancelingStateId", "SignedById", "SentById", "ReceivedById" });
                }

                // The sale view is used when present, otherwise the purchase view. A null view
                // gives an empty element.
                XmlNode attributesNode = _CreateXmlFromObject(xmlDoc, saveFieldTypes, saveIdentifierProperties, "Attributes", (object)saleDocument ?? (object)purchaseDocument);

                XmlNode signedByUser = null;
                XmlNode sentByUser = null;
                XmlNode receivedByUser = null;
                XmlElement sdVersion = null;

                if (saleDocument != null)
                {
                    // Signer and sender details are included only when the flag is set and an
                    // identifier is present.
                    if (saleDocument.IsSigned && saleDocument.SignedById != null && !saleDocument.SignedById.Equals(Guid.Empty))
                    {
                        signedByUser = xmlDoc.CreateElement("SignByUser");

                        var xmlElementId = xmlDoc.CreateElement("Id");
                        var xmlTextId = xmlDoc.CreateTextNode(saleDocument.SignedById.GuidId.ToString());

                        xmlElementId.AppendChild(xmlTextId);
                        signedByUser.AppendChild(xmlElementId);
                        GetUserInfoNode(ref xmlDoc, saleDocument.SignedById, ref signedByUser);
                    }

                    if (saleDocument.IsSent && saleDocument.SentById != null && !saleDocument.SentById.Equals(Guid.Empty))
                    {
                        sentByUser = xmlDoc.CreateElement("SentByUser");

                        var xmlElementId = xmlDoc.CreateElement("Id");
                        var xmlTextId = xmlDoc.CreateTextNode(saleDocument.SentById.GuidId.ToString());

                        xmlElementId.AppendChild(xmlTextId);
                        sentByUser.AppendChild(xmlElementId);
                        GetUserInfoNode(ref xmlDoc, saleDocument.SentById, ref sentByUser);
                    }
                }
                if (purchaseDocument != null)
                {
                    // Purchase documents always get a ReceivedByUser element, so ReceivedById must
                    // be set.
                    receivedByUser = xmlDoc.CreateElement("ReceivedByUser");

                    var xmlElementId = xmlDoc.CreateElement("Id");
                    var xmlTextId = xmlDoc.CreateTextNode(purchaseDocument.ReceivedById.GuidId.ToString());

                    xmlElementId.AppendChild(xmlTextId);
                    receivedByUser.AppendChild(xmlElementId);
                    GetUserInfoNode(ref xmlDoc, purchaseDocument.ReceivedById, ref receivedByUser);
                }

                if(!string.IsNullOrEmpty(packageVersion))
                {
                    sdVersion = xmlDoc.CreateElement("SageDriveVersion");

                    var xmlTextSdVersion = xmlDoc.CreateTextNode(packageVersion);

                    sdVersion.AppendChild(xmlTextSdVersion);
                }
                #region Agreement

                // A sending agreement describes itself and is never marked presumed. Other
                // documents look up the agreement state for their contractor.
                ISendingInvoicesAgreement recentAgreement = sendAgr;
                bool isPresumedAgreement = false;
                if (recentAgreement == null)
                {
                    // ustalamy stan umowy
                    IDocument agreementDocument = null;
                    AgreementStates agreeState = AgreementStates.NoAgreementAndNoPresumedConsent;
                    Guid agrId = Guid.Empty;
                    if (saleDocument != null && saleDocument.Recipient != null)
                    {
                        // Sale documents ask about sending to the recipient and purchase documents
                        // about receiving from the issuer, at the issue date or, when there is
                        // none, at the sending date.
                        CResult.Verify(AgreementService.CheckSendPosibilityForContractorAtDate(saleDocument.Recipient.Id.GuidId,
                                                                                               (saleDocument.IssueDate.HasValue ? saleDocument.IssueDate.Value : sendingDate),
                                                                                                out agrId,
                                                                                                out agreeState));
                    }
                    else if (purchaseDocument != null)
                    {
                        CResult.Verify(AgreementService.CheckReceivePosibilityFromContractorAtDate(purchaseDocument.Issuer.Id.GuidId,
                                                                                                   (purchaseDocument.IssueDate.HasValue ? purchaseDocument.IssueDate.Value : sendingDate),
                                                                                                out agrId,
                                                                                                out agreeState));
                    }

                    // Only an actual consent with an agreement id loads and specializes the
                    // agreement document for the package.
                    if (agreeState == AgreementStates.Consent && agrId != Guid.Empty)
                    {

                        SCTUtility.Verify(FDocuments.GetDocument(new CIdentifier(agrId), out agreementDocument));
                        if (agreementDocument != null)
                        {
                            IDocumentsType docType;

                            CResult.Verify(FDocumentsTypes.GetDocumentsType(agreementDocument.TypeId, out docType));

                            if (docType == null)
                                throw new Exception("Nieznany typ dokumentu umowy");
                            if (docType.DocumentProvider == null)
                                throw new Exception("Typ dokumentu umowy nie posiada zarejestrowanego providera");

                            recentAgreement = docType.DocumentProvider.CreateDocument(agreementDocument) as ISendingInvoicesAgreement;
                        }
                    }

                    // Both the consent and the presumed-consent states set the presumed flag;
                    // other states leave it off.
                    isPresumedAgreement = agreeState == AgreementStates.Consent || agreeState == AgreementStates.NoAgreementAndPresumedConsent;
                }
                
                var agreement = _CreateAgreementNode(recentAgreement, xmlDoc, isPresumedAgreement);

                #endregion
                


                // The declaration is inserted first so it precedes the root element in the saved
                // output.
                xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);
                xmlDoc.AppendChild(mainNode);
                mainNode.AppendChild(typeNode);
                mainNode.AppendChild(idsNode);
                mainNode.AppendChild(attributesNode);

                if (signedByUser != null)
                {
                    mainNode.AppendChild(signedByUser);
                }
                if (sentByUser != null)
                {
                    mainNode.AppendChild(sentByUser);
                }
                if (receivedByUser != null)
                {
                    mainNode.AppendChild(receivedByUser);
                }
                mainNode.AppendChild(agreement);
                if (sdVersion != null)
                {
                    mainNode.AppendChild(sdVersion);
                }

                var mem = new MemoryStream();
                xmlDoc.Save(mem);
                mem.Seek(0, SeekOrigin.Begin);

                string fileName;

                // A supplied file name is used only for the package with contents. Otherwise the
                // name is the sanitized document number, or the GUID when the number is empty,
                // plus .package; number 'FV/12' gives 'FV_12.package'.
                if (!string.IsNullOrEmpty(SDfileName) & forTaxOfficeSD)
                {
                    fileName = SDfileName;
                }
                else
                {
                    fileName = string.Format("{0}.package", string.IsNullOrEmpty(specializedDocument.Number) ? specializedDocument.Id.GuidId.ToString() : _MakeValidFileName(specializedDocument.Number));
                }

                string nameWithPath = string.Format("{0}{1}", Path.GetTempPath(), fileName);

                // FileMode.Create overwrites an existing temp file of the same name, so packages
                // for documents with equal numbers replace each other.
                var fs = File.Open(nameWithPath, FileMode.Create, FileAccess.ReadWrite);
                try
                {
                    mem.WriteTo(fs);
                    mem.Close();
                    mem.Dispose();
                    fs.Seek(0, SeekOrigin.Begin);
                    return fs;
                }
                catch
                {
                    fs.Dispose();
                    throw;
                }
            }
            else return null;
        }

        /// <summary>
        /// Appends a LoginName element when the user can be loaded. A failed lookup or a missing
        /// user adds nothing.
        /// </summary>
        private static void GetUserInfoNode(ref XmlDocument xmlDocument, IIdentifier userId, ref XmlNode userInfoNode)
        {
            IUser usrObj = null;
            
            if (FUsers.GetUser(userId, out usrObj).Success)
            {
                if (usrObj != null)
                {
                    XmlElement xmlElementLoginName = xmlDocument.CreateElement("LoginName");
                    XmlText xmlTextLoginName = xmlDocument.CreateTextNode(usrObj.LoginName);
                    xmlElementLoginName.AppendChild(xmlTextLoginName);
                    userInfoNode.AppendChild(xmlElementLoginName);
                }
            }
        }

        /// <summary>
        /// Keeps the first of any attachments that share a name and have identical content
        /// (StreamUtilities.StreamCompare returns zero), in the original order. Example: two
        /// entries named 'a.pdf' with equal bytes leave one; the same name with different bytes
        /// keeps both. Every entry must carry an attachment with a name.
        /// </summary>
        private static List<SendableAttachment> _CheckAttachmentDuplicates(IEnumerable<SendableAttachment> attachmentsToSend)
        {
            List<SendableAttachment> cleanAttachments = new List<SendableAttachment>();
            foreach (var att in attachmentsToSend)
            {
                // List.Find returns default(SendableAttachment) when nothing matches, and that
                // equals Empty. A found entry has a non-null attachment and so never equals Empty.
                if (SendableAttachment.Empty.Equals(cleanAttachments.Find((SendableAttachment tocheck) => tocheck.Attachment.Name.Equals(att.Attachment.Name)
                                                                                                          && StreamUtilities.StreamCompare(tocheck.Attachment.Content, att.Attachment.Content) == 0)))
                {
                    cleanAttachments.Add(att);
                }
            }

            return cleanAttachments;
        }

        /// <summary>
        /// Chooses which document attachments to send for a recipient and, for contractors, which
        /// file name identifies the main file. The tax office gets all sale attachments, the
        /// purchase original and data, or the agreement's signed content and visualisation. Fiscal
        /// control gets a sale's signed content or else its data and invoice. ToSageDrive gets the
        /// signed content or the invoice and data, and any other recipient gets all attachments.
        /// The list is returned only when no error occurred.
        /// </summary>
        private static IResult _PrepareAttachments(IDocument specialized, EDocumentSendRecipient sendingRecipient,
            out IEnumerable<IAttachment> attachmentsToSend,
            out string mainFileName)
        {
            CResult result = new CResult("PrepareAttachments");

            attachmentsToSend = null;
            mainFileName = null;
            List<IAttachment> attachmentsList = new List<IAttachment>();
            try
            {
                ISaleDocument saleDocument = specialized as ISaleDocument;
                IPurchaseDocument purchaseDocument = specialized as IPurchaseDocument;
                ISendingInvoicesAgreement sendingAgrDocument = specialized as ISendingInvoicesAgreement;
                switch (sendingRecipient)
                {
                    case EDocumentSendRecipient.ToTaxOffice:
                        {
                            if (saleDocument != null)
                            {
                                // All sale attachments go to the tax office, unlike the contractor
                                // and fiscal control cases, which pick specific ones.
                                foreach (var a in saleDocument.Attachments)
                                {
                                    attachmentsList.Add(a);
                                }
                            }
                            else if (purchaseDocument != null)
                            {
                                if (purchaseDocument.OriginalDocument != null)
                                {
                                    attachmentsList.Add(purchaseDocument.OriginalDocument);
                                }
                                if (purchaseDocument.InvoiceData != null)
                                {
                                    attachmentsList.Add(purchaseDocument.InvoiceData);
                                }
                            }
                            else if (sendingAgrDocument != null)
                            {
                                if (sendingAgrDocument.SignedContent != null)
                                {
                                    attachmentsList.Add(sendingAgrDocument.SignedContent);
                                }
                                var agrVisuallisation = _FindAttachment(sendingAgrDocument, AttachmentContentTypes.Elements.DocumentVisualisation.Guid, System.Guid.Empty);
                                if (agrVisuallisation != null)
                                {
                                    attachmentsList.Add(agrVisuallisation);
                                }
                            }
                        }
                        break;
                    case EDocumentSendRecipient.ToFiscalControl:
                        {
                            if (saleDocument != null)
                            {
                                // When signed content exists it replaces the data and invoice
                                // files.
                                if (saleDocument.SignedContent != null)
                                {
                                    attachmentsList.Add(saleDocument.SignedContent);
                                }
                                else
                                {
                                    if (saleDocument.InvoiceData != null)
                                    {
                                        attachmentsList.Add(saleDocument.InvoiceData);
                                    }
                                    if (saleDocument.Invoice != null)
                                    {
                                        attachmentsList.Add(saleDocument.Invoice);
                                    }
                                }
                            }
                            else if (purchaseDocument != null)
                            {
                                if (purchaseDocument.OriginalDocument != null)
                                {
                                    attachmentsList.Add(purchaseDocument.OriginalDocument);
                                }
                                if (purchaseDocument.InvoiceData != null)
                                {
                                    attachmentsList.Add(purchaseDocument.InvoiceData);
                                }
                            }
                            else if (sendingAgrDocument != null)
                            {
                                if (sendingAgrDocument.SignedContent != null)
                                {
                                    attachmentsList.Add(sendingAgrDocument.SignedContent);
                                }
                                var agrVisuallisation = _FindAttachment(sendingAgrDocument, AttachmentContentTypes.Elements.DocumentVisualisation.Guid, System.Guid.Empty);
                                if (agrVisuallisation != null)
                                {
                                    attachmentsList.Add(agrVisuallisation);
                                }
                            }
                        }
                        break;
                    case EDocumentSendRecipient.ToContractor:
                        {
                            ISendableDocument sendableSpecialized = specialized as ISendableDocument;

                            if (saleDocument != null)
                            {
                                // A signed electronic sale is sent only as its signed content,
                                // whose name also becomes the main file name.
                                if (saleDocument.IsElectronic && saleDocument.IsSigned && saleDocument.SignedContent != null)
                                {
                                    attachmentsList.Add(saleDocument.SignedContent);
                                    mainFileName = saleDocument.SignedContent.Name;
                                }
                                else
                                {
                                    SigningSelection defSelection = SigningSelection.InvoiceAndVisualisation;
                                    // If the default selection cannot be read, processing stops
                                    // and the output list stays null.
                                    if (result.Check(DocumentsSystemParametersService.GetDefaultSigningSelection(out defSelection)).Error) return result;

                                    bool sendInvoice = defSelection == SigningSelection.Invoice || defSelection == SigningSelection.InvoiceAndVisualisation;
                                    bool sendVisualisationInvoice = defSelection == SigningSelection.Visualization || defSelection == SigningSelection.InvoiceAndVisualisation;

                                    // When the default selection asks for neither part, both are
                                    // treated as wanted.
                                    if (!sendInvoice && !sendVisualisationInvoice)
                                    {
                                        sendInvoice = sendVisualisationInvoice = true;
                                    }
                                    
                                    IAttachment xmlInvoice = saleDocument.InvoiceData;
                                    IAttachment pdfInvoice = null;
                                    IAttachment otherInvoice = null;

                                    if (saleDocument.Invoice != null &&
                                       saleDocument.Invoice.ContentFormat.Id.GuidId == AttachmentContentFormats.Elements.PdfFormat.Guid)
                                    {
                                        pdfInvoice = saleDocument.Invoice;
                                    }
                                    if (saleDocument.Invoice != null &&
                                       saleDocument.Invoice.ContentFormat.Id.GuidId != AttachmentContentFormats.Elements.PdfFormat.Guid)
                                    {
                                        otherInvoice = saleDocument.Invoice;
                                    }

                                    // A visualisation-only selection without any invoice file is
                                    // an error. Apart from this check, the selection does not
                                    // filter which files are attached.
                                    if (sendVisualisationInvoice && !sendInvoice && pdfInvoice == null && otherInvoice == null)
                                    {
                                        throw new Exception("Dokument nie posiada wizualizacji.");
                                    }

                                    if (pdfInvoice == null && otherInvoice == null && xmlInvoice == null)
                                    {
                                        throw new Exception("Brak załączników nadających się do wysłania.");
                                    }

                                    string attName = "";

                                    // With both a PDF and XML data, the XML is embedded into the
                                    // PDF, which is sent as one main attachment named after the
                                    // XML file; 'FV_12.xml' becomes 'FV_12.pdf'. mainFileName is
                                    // left unset in this case.
                                    if (pdfInvoice != null && xmlInvoice != null)
                                    {
                                        Stream strEmbeded = null;
                                        if( result.Check(SageElectronicDocumentInterchange.EmbedXmlInPdfFile(xmlInvoice.Content, pdfInvoice.Content, DocumentsSystem.Services.Consts.PdfXmlSectionName_eFaktura, out strEmbeded)).Error) return result;
                                        // If embedding yields no stream, no invoice file is
                                        // attached.
                                        if (strEmbeded != null)
                                        {
                                            strEmbeded.Seek(0, SeekOrigin.Begin);

                                            if (xmlInvoice.Name.ToLower().EndsWith(".xml"))
                                            {
                                                attName = xmlInvoice.Name.Replace(".xml", ".pdf");
                                            }
                                            else
                                            {
                                                attName = xmlInvoice.Name + ".pdf";
                                            }

                                            attachmentsList.Add(new PrilaDex.Documents.Attachment(AttachmentType.Main, attName, pdfInvoice.ContentFormat, pdfInvoice.ContentType, strEmbeded, "Pdf with Xml embeded"));
                                        }
                                    }
                                    else
                                    {
                                        // Otherwise the files are added in the order PDF, XML,
                                        // other, and the first name added becomes mainFileName.
                                        if (pdfInvoice != null)
                                        {
                                            attachmentsList.Add(pdfInvoice);
                                            mainFileName = pdfInvoice.Name;
                                        }
                                        if (xmlInvoice != null)
                                        {
                                            attachmentsList.Add(xmlInvoice);
                                            if (string.IsNullOrEmpty(mainFileName))
                                            {
                                                mainFileName = xmlInvoice.Name;
                                            }
                                        }
                                        if (otherInvoice != null)
                                        {
                                            attachmentsList.Add(otherInvoice);
                                            if (string.IsNullOrEmpty(mainFileName))
                                            {
                                                mainFileName = otherInvoice.Name;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (sendingAgrDocument != null)
                            {
                                if (sendingAgrDocument.SignedContent != null)
                                {
                                    attachmentsList.Add(sendingAgrDocument.SignedContent);
                                }
                                var agrVisuallisation = _FindAttachment(sendingAgrDocument, AttachmentContentTypes.Elements.DocumentVisualisation.Guid, System.Guid.Empty);
                                if (agrVisuallisation != null)
                                {
                                    attachmentsList.Add(agrVisuallisation);
                                }
                            }
                            else if (sendableSpecialized != null)
                            {
                                // Generic sendable documents: the XML data, a PDF visualisation
                                // and the first visualisation in any format, which may be the same
                                // PDF, are looked up.
                                var xmlData = _FindAttachment(specialized, AttachmentContentTypes.Elements.DocumentData.Guid, AttachmentContentFormats.Elements.XmlFormat.Guid);
                                var pdf = _FindAttachment(specialized, AttachmentContentTypes.Elements.DocumentVisualisation.Guid, AttachmentContentFormats.Elements.PdfFormat.Guid);
                                var otherInvoice = _FindAttachment(specialized, AttachmentContentTypes.Elements.DocumentVisualisation.Guid, System.Guid.Empty);
                                if (pdf != null)
                                {
                                    if (xmlData == null)
                                    {
                                        attachmentsList.Add(pdf);
                                    }
                                    else
                                    {
                                        Stream strEmbeded = null;
                                        if (result.Check(SageElectronicDocumentInterchange.EmbedXmlInPdfFile(xmlData.Content, pdf.Content, DocumentsSystem.Services.Consts.PdfXmlSectionName_eFaktura,
                                                                                                             out strEmbeded)).Error) return result;
                                        if (strEmbeded != null)
                                        {
                                            strEmbeded.Seek(0, SeekOrigin.Begin);

                                            string attName;
                                            if (xmlData.Name.ToLower().EndsWith(".xml"))
                                            {
                                                attName = xmlData.Name.Replace(".xml", ".pdf");
                                            }
                                            else
                                            {
                                                attName = xmlData.Name + ".pdf";
                                            }

                                            attachmentsList.Add(new PrilaDex.Documents.Attachment(AttachmentType.Main, attName, pdf.ContentFormat, pdf.ContentType, strEmbeded, "Pdf with Xml embeded"));
                                        }
                                    }
                                }
                                else
                                {
                                    if (otherInvoice != null)
                                    {
                                        attachmentsList.Add(otherInvoice);
                                    }
                                    if (xmlData != null)
                                    {
                                        attachmentsList.Add(xmlData);
                                    }
                                }
                            }
                        }
                        break;
                    case EDocumentSendRecipient.ToSageDrive:
                        {
                            if(saleDocument != null)
                            {
                                // The signed content is taken only when both the signable PDF and
                                // the signable XML exist. A signed document lacking either falls
                                // back to the invoice and data files.
                                if (saleDocument.IsSigned && saleDocument.SignablePdfContent != null && saleDocument.SignableXmlContent != null)
                                {
                                    if (saleDocument.SignedContent != null)
                                    {
                                        attachmentsList.Add(saleDocument.SignedContent);
                                    }
                                }
                                else
                                {
                                    if (saleDocument.Invoice != null)
                                    {
                                        attachmentsList.Add(saleDocument.Invoice);
                                    }
                                    if (saleDocument.InvoiceData != null)
                                    {
                                        attachmentsList.Add(saleDocument.InvoiceData);
                                    }
                                }
                            }
                            else if (purchaseDocument != null)
                            {
                                if (purchaseDocument.OriginalDocument != null)
                                {
                                    attachmentsList.Add(purchaseDocument.OriginalDocument);
                                }
                                if (purchaseDocument.InvoiceData != null)
                                {
                                    attachmentsList.Add(purchaseDocument.InvoiceData);
                                }
                            }
                        }break;
                    default:
                        {
                            // Recipients not listed above, such as ToFile, get every attachment of
                            // the document.
                            attachmentsList.AddRange(specialized.Attachments);
                        }
                        break;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            finally
            {
                // Assigned in the finally block only on success, so callers see null whenever an
                // error was recorded.
                if (result.Success)
                    attachmentsToSend = new List<IAttachment>(attachmentsList);
            }

            return result;
        }

        /// <summary>
        /// Returns the first attachment of the given content type whose format matches, with
        /// Guid.Empty accepting any format. A null document or no match gives null.
        /// </summary>
        private static IAttachment _FindAttachment(IDocument specialized, Guid attachmentContentType, Guid attachmentFormatType)
        {
            if (specialized != null)
            {
                foreach (var attachment in specialized.Attachments)
                {
                    if (attachment.ContentType.Id.GuidId.Equals(attachmentContentType))
                    {
                        if (attachmentFormatType == Guid.Empty || attachment.ContentFormat.Id.GuidId.Equals(attachmentFormatType))
                        {
                            return attachment;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Joins folder and file name with one separator. Only the name part of fileName is used,
        /// so any directories in it are dropped.
        /// </summary>
        private static void _GetValidPath(string path, string fileName, out string validatedFilePath)
        {
            validatedFilePath = string.Empty;
            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                path = path + Path.DirectorySeparatorChar.ToString();

            validatedFilePath = path + Path.GetFileName(fileName);

        }

        /// <summary>
        /// Builds an attachment's file name: the prefix with slashes and backslashes turned into
        /// underscores plus '_', then the name part of the attachment name. A random name is used
        /// when both are empty, and .xml or .pdf is added by format when there is no extension.
        /// Example: prefix 'FV/12', name 'inv' and XML format give 'FV_12_inv.xml'.
        /// </summary>
        private static string GetAttachmentFileName(IAttachment attachment, string fileNamePrefix)
        {
            if (attachment == null) return null;
            var fileName = "";
            if (!string.IsNullOrEmpty(fileNamePrefix))
            {
                fileName = fileNamePrefix.Replace('/', '_').Replace('\\', '_') + "_";
            }
            if (!string.IsNullOrEmpty(attachment.Name))
            {
                fileName = fileName + Path.GetFileName(attachment.Name);
            }

            if (string.IsNullOrEmpty(fileName))
            {
                fileName = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
            }

            if (string.IsNullOrEmpty(Path.GetExtension(fileName)))
            {
                if (attachment.ContentFormat.Id.GuidId == AttachmentContentFormat.Xml.Id.GuidId)
                {
                    fileName = fileName + ".xml";
                }
                else if (attachment.ContentFormat.Id.GuidId == AttachmentContentFormat.Pdf.Id.GuidId)
                {
                    fileName = fileName + ".pdf";
                }
            }

            return fileName;
        }

        /// <summary>
        /// Writes one attachment's content into pathToSave, or the temp directory when it is empty,
        /// overwriting any existing file, and returns the full path in fileName.
        /// </summary>
        private static void _SaveAttachmentAsFile(IAttachment attachment, string pathToSave, IList<string> createdPaths, string namePrefix, out string usedPath, out string fileName)
        {
            usedPath = string.Empty;

            if (string.IsNullOrEmpty(pathToSave))
            {
                pathToSave = Path.GetTempPath();
            }
            else
            {
                if (!pathToSave.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    pathToSave = pathToSave + Path.DirectorySeparatorChar.ToString();
            }
            
            FDocumentsSending._GetValidPath(pathToSave, GetAttachmentFileName(attachment, namePrefix), out fileName);

            using (FileStream fs = File.Open(fileName, FileMode.Create))
            {
                StreamUtilities.CopyStream(attachment.Content, fs);
                fs.Flush();
            }

        }

        /// <summary>
        /// Writes every attachment through _SaveAttachmentAsFile into pathToSave or the temp
        /// directory, collecting the full file paths in order. Both lists exist before any write,
        /// so a caller still holds the paths written so far if an exception interrupts the loop.
        /// </summary>
        private static void _SaveAttachmentsToFiles(IEnumerable<SendableAttachment> attachmentsToSave, string namePrefix, string pathToSave, out IList<string> attachmentsFiles, out IList<string> createdPaths)
        {
            attachmentsFiles = new List<string>();
            createdPaths = new List<string>();

            if (string.IsNullOrEmpty(pathToSave))
                pathToSave = Path.GetTempPath();

            foreach (var attachmentToSave in attachmentsToSave)
            {
                string usedPath = string.Empty;
                string fileName = string.Empty;
                _SaveAttachmentAsFile(attachmentToSave.Attachment, pathToSave, createdPaths, namePrefix, out usedPath, out fileName);
                if (!string.IsNullOrEmpty(usedPath))
                {
                    createdPaths.Add(usedPath);
                }
                attachmentsFiles.Add(fileName);
            }

        }

        /// <summary>
        /// Rewrites the caller's additional attachments so each carries the owning document id.
        /// PDFs get a small XML fragment with the id embedded, and XML files are wrapped in an
        /// attachmentInfo element that holds the original text and the id. Extensions are matched
        /// case-insensitively, files with other extensions are dropped, and the list is returned
        /// only when no error was recorded.
        /// </summary>
        private static IResult _PrepareAdditionalAttachments(ISendingDocumentData documentData, out IEnumerable<IAttachment> attachmentsReadyToSend)
        {
            CResult result = new CResult("PrepareAdditionalAttachments");

            attachmentsReadyToSend = null;
            List<IAttachment> attachmentsList = new List<IAttachment>();
            try
            {
                foreach (var att in documentData.AdditionalAttachments)
                {
                    if (att.Name.ToLower().EndsWith(".pdf"))
                    {
                        Stream strEmbeded = null;

                        // The fragment holds only the GUID text, so ASCII encoding covers it.
                        string xmlStr = string.Format("<docParentId>{0}</docParentId>", documentData.Id.GuidId.ToString());
                        byte[] myByteArray = System.Text.Encoding.ASCII.GetBytes(xmlStr);
                        Stream strXmlRef = new MemoryStream(myByteArray);

                        // An embedding error is recorded and the loop continues, but that error
                        // still makes the whole output null at the end.
                        result.Check(SageElectronicDocumentInterchange.EmbedXmlInPdfFile(strXmlRef, att.Content, DocumentsSystem.Services.Consts.PdfXmlSectionName_eDocParentId, out strEmbeded));
                        if (strEmbeded != null)
                        {
                            strEmbeded.Seek(0, SeekOrigin.Begin);

                            attachmentsList.Add(new PrilaDex.Documents.Attachment(att.Type, att.Name, att.ContentType, strEmbeded, null));
                        }
                    }
                    else if (att.Name.ToLower().EndsWith(".xml"))
                    {
                        XmlDocument xmlDoc = new XmlDocument();

                        XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);

                        XmlElement mainNode = xmlDoc.CreateElement("attachmentInfo");

                        XmlNode attachment = xmlDoc.CreateElement("attachment");
                        XmlNode docParentId = xmlDoc.CreateElement("docParentId");

                        StreamReader r = new StreamReader(att.Content, System.Text.Encoding.UTF8);

                        string myFileText = r.ReadToEnd();

                        // InnerText escapes the original XML, so it is stored as text inside the
                        // attachment element, not as nested elements.
                        attachment.InnerText = myFileText;
                        docParentId.InnerText = documentData.Id.GuidId.ToString();

                        xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);

                        mainNode.AppendChild(attachment);
                        mainNode.AppendChild(docParentId);

                        xmlDoc.AppendChild(mainNode);

                        // Encoded as UTF-8 to match the declaration.
                        Byte[] bA = System.Text.Encoding.UTF8.GetBytes(xmlDoc.OuterXml);
                        Stream strXml = new MemoryStream(bA);

                        if (strXml != null)
                        {
                            strXml.Seek(0, SeekOrigin.Begin);

                            attachmentsList.Add(new PrilaDex.Documents.Attachment(att.Type, att.Name, att.ContentType, strXml, null));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            finally
            {
                if (result.Success)
                    attachmentsReadyToSend = new List<IAttachment>(attachmentsList);
            }
            return result;
        }

        /// <summary>
        /// Finds the address for sending to a contractor. With allowManualEmail, an agreement in
        /// the Consent state today supplies its recipient address first. Otherwise, or when that is
        /// empty, the contractor's stored address is used; if it is still empty and manual entry is
        /// allowed, the user is asked and may save the address to the contractor. showDialogEmail
        /// reports whether the dialog was shown, and callers use it to pick their error message.
        /// </summary>
        private static IResult _GetEmailForContractorSending(IIdentifier contractorId, bool allowManualEmail, out string email, out bool showDialogEmail)
        {
            CResult result = new CResult("GetEmailForContractorSending");

            email = null;
            showDialogEmail = false;

            try
            {
                if (allowManualEmail)
                {
                    AgreementStates agrState;
                    Guid agrId;
                    List<Guid> emailingSources = new List<Guid>();
                    emailingSources.Add(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Created.Guid);
                    emailingSources.Add(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Outside.Guid);
                    // Today's date is used here, not the document's issue date.
                    if (result.Check(AgreementService.CheckSendPosibilityForContractorAtDate(contractorId.GuidId, DateTime.Today, emailingSources, out agrId, out agrState)).Error) return result;

                    if (agrState == AgreementStates.Consent)
                    {
                        IDocument agr = null;
                        if (result.Check(FDocuments.GetDocument(new CIdentifier(agrId), out agr)).Error) return result;
                        if (agr == null)
                        {
                            throw new Exception("Nie istnieje dokument umowy o podanym identyfikatorze!");
                        }

                        SendingInvoicesAgreement sia = new SendingInvoicesAgreement(agr);
                        email = sia.RecipientEmail;
                    }
                }

                if (string.IsNullOrEmpty(email))
                {
                    IRepositoryContractor contractor = null;
                    if (result.Check(ContractorService.GetContractor(out contractor, contractorId.GuidId)).Error) return result;
                    if (contractor != null)
                    {
                        email = contractor.Email;
                    }

                    if (string.IsNullOrEmpty(email) && allowManualEmail)
                    {
                        List<IInteligentTextValue> formFields = new List<IInteligentTextValue>();
                        Dictionary<string, string> formValues = null;
                        string contractorName = "";
                        // Set before the dialog, so it is true even when the user cancels or
                        // enters nothing.
                        showDialogEmail = true;

                        // Field '1' holds the address. Field '2', a save checkbox, is offered only
                        // when the contractor exists, which is why the save below can rely on a
                        // contractor.
                        formFields.Add(new InteligentTextValue("1", "adres e-mail", ""));
                        if (contractor != null)
                        {
                            formFields.Add(new InteligentTextValue("2", "zapisz w danych kontrahenta", true));
                            contractorName = " '" + contractor.Name + "'";
                        }

                        if (Messenger.GetFormValues(string.Format("Brak adresu e-mail w danych kontrahenta{0}:", contractorName), "150610", formFields, out formValues) == MessengerResult.OK)
                        {
                            if (formValues.ContainsKey("1"))
                            {
                                email = formValues["1"];
                            }
                            // A ticked checkbox comes back as bool.TrueString.
                            if (formValues.ContainsKey("2") && formValues["2"] == bool.TrueString)
                            {
                                contractor.Email = email;
                                if (result.Check(ContractorService.SaveContractor(contractor)).Error) return result;
                            }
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
        /// Runs one send with a given worker. It checks the right, the session and recipient
        /// support, loads and specializes the document, enforces sentOnly, lets
        /// BeforeDocumentSending replace the worker, collects attachments and calls Send. Once the
        /// document is loaded, a finally block records every outcome: on success it marks the
        /// document as sent when markAsSend is set and logs and saves in one transaction. On
        /// failure it clears the commissioned flag and stamps the last try date when markAsSend is
        /// set, saves, and logs a failure entry.
        /// </summary>
        internal static IResult PerformSendDocument(
            string operationRightToCheck,
            ISendingDocumentData documentData,
            ISendDocumentWorker sendWorker,
            bool markAsSend,
            bool sentOnly,
            bool addDocumentNumberPrefix,
            EDocumentSendRecipient sendingRecipient)
        {
            CResult result = new CResult("DocumentSending.PerformSendDocument");

            try
            {

                // An empty right name skips the permission check.
                if (!string.IsNullOrEmpty(operationRightToCheck))
                {
                    if (result.Check(SecurityManager.CheckCurrentUserOperationRight(operationRightToCheck)).Error) return result;
                }
                // A session must be open before any document is loaded.
                if (!Symfonia.Common.Defs.FCommonServer.CurrentSessionOpened)
                    throw new Exception("Brak otwartej sesji!");

                // Tested against the given worker. A replacement from a handler is tested again
                // inside _FireBeforeDocumentSending.
                if (!sendWorker.AvailaibleSendingRecipients.Contains(sendingRecipient))
                    throw new Exception("Dostarczony mechanizm wysyłki nie obsługuje wybranego rodzaju wysyłki.");

                IDocument docBeforeSpec = null;
                IDocument docAfterSpec = null;
                IDocumentsType docType = null;
                IIdentifier currentUserId = null;
                // One timestamp serves as the sent date, the last try date and the tax office
                // package date.
                DateTime sendingDate = SCTDateTime.Now;
                string sendingDescr = "";

                // Uses Add rather than Check, and an error still stops processing.
                if (result.Add(FLoginService.GetCurrentUserId(out currentUserId)).Error) return result;

                if (result.Check(FDocuments.GetDocument(documentData.Id, out docBeforeSpec)).Error) return result;
                if (docBeforeSpec == null)
                    throw new Exception("Nie istnieje dokument o podanym identyfikatorze!");
                if (result.Check(FDocumentsTypes.GetDocumentsType(docBeforeSpec.TypeId, out docType)).Error) return result;
                if (docType == null)
                    throw new Exception("Nieznany typ dokumentu");
                if (docType.DocumentProvider == null)
                    throw new Exception("Typ dokumentu nie posiada zarejestrowanego providera");
                docAfterSpec = docType.DocumentProvider.CreateDocument(docBeforeSpec);

                ISendableDocument sendablebyDocBefore = docAfterSpec as ISendableDocument;
                ISendableDocumentWithEffort sendablebyDocWithEffortBefore = docAfterSpec as ISendableDocumentWithEffort;

                List<SendableAttachment> attachmentsToSend = new List<SendableAttachment>();

                try
                {
                    // sentOnly resends only documents already sent to the contractor. Fiscal
                    // control is exempt from both of these checks.
                    if (sendablebyDocBefore == null && sentOnly && sendingRecipient != EDocumentSendRecipient.ToFiscalControl)
                        throw new Exception("Nieprawidłowy typ dokumentu do wysłania");

                    if (sendablebyDocBefore != null && !sendablebyDocBefore.IsSent && sentOnly && sendingRecipient != EDocumentSendRecipient.ToFiscalControl)
                    {
                        throw new Exception("Ten dokument nie został jeszcze wysłany kontrahentowi.");
                    }

                    // The returned worker has already had Check run against the specialized
                    // document, so Send can rely on the data PerformCheck stored.
                    sendWorker = _FireBeforeDocumentSending(sendingRecipient, sendWorker, docAfterSpec);

                    #region preapring attachments

                    IEnumerable<IAttachment> attsFromSpec = null;
                    string mainFileNameFromSpec = null;
                    if (result.Check(_PrepareAttachments(docAfterSpec, sendingRecipient, out attsFromSpec, out mainFileNameFromSpec)).Error) return result;
                    string defNotes = "Załącznik do dokumentu '{0}'";

                    if (attsFromSpec != null)
                    {
                        foreach (var att in attsFromSpec)
                        {
                            // Attachments of the document itself carry the document description as
                            // notes.
                            attachmentsToSend.Add(new SendableAttachment() { Attachment = att, Notes = docAfterSpec.Description });
                        }
                    }
                    //Tylko do kontrahentów dodajemy załączniki sygnaturowe
                    if (sendingRecipient == EDocumentSendRecipient.ToContractor)
                    {
                        if (sendablebyDocBefore != null)
                        {
                            var signaturesAttachments = sendablebyDocBefore.FixedSendingAttachments;
                            if (signaturesAttachments != null)
                            {
                                foreach (var att in signaturesAttachments)
                                {
                                    // Notes use the fixed phrase with the main file name from
                                    // _PrepareAttachments inserted, or the document number when
                                    // there is none.
                                    attachmentsToSend.Add(new SendableAttachment() { Attachment = att, Notes = string.Format(defNotes, string.IsNullOrEmpty(mainFileNameFromSpec) ? docBeforeSpec.Number : mainFileNameFromSpec) });
                                }
                            }
                        }
                    }
                    if (documentData.AdditionalAttachments != null)
                    {
                        IEnumerable<IAttachment> attsFromTrans = null;
                        if (result.Check(_PrepareAdditionalAttachments(documentData, out attsFromTrans)).Error) return result;
                        if (attsFromTrans != null)
                        {
                            foreach (var att in attsFromTrans)
                            {
                                attachmentsToSend.Add(new SendableAttachment() { Attachment = att, Notes = string.Format(defNotes, string.IsNullOrEmpty(mainFileNameFromSpec) ? docBeforeSpec.Number : mainFileNameFromSpec) });
                            }
                        }
                    }

                    // Only Main and Additional attachments pass. The tax office package is added
                    // after this filter, so the filter never removes it.
                    List<SendableAttachment> cleanAttsToSend = new List<SendableAttachment>();
                    foreach (var attt in attachmentsToSend)
                    {
                        if (attt.Attachment.Type == AttachmentType.Additional || attt.Attachment.Type == AttachmentType.Main)
                        {
                            cleanAttsToSend.Add(attt);
                        }
                    }

                    attachmentsToSend = cleanAttsToSend;

                    if (sendingRecipient == DocumentsSystem.Services.EDocumentSendRecipient.ToTaxOffice)
                    {
                        var pAtt = _CreatePackageFileForTaxOffice(docAfterSpec, sendingDate, attachmentsToSend);
                        if (pAtt != null)
                            attachmentsToSend.Add(new SendableAttachment() { Attachment = pAtt, Notes = "Pakiet dokumentów do biura rachunkowego" });
                    }

                    #endregion

                    // Duplicates are removed last, after all sources, including the package, have
                    // been merged.
                    attachmentsToSend = _CheckAttachmentDuplicates(attachmentsToSend);

                    string fileNamePrefix = "";
                    if (addDocumentNumberPrefix)
                    {
                        fileNamePrefix = docBeforeSpec.Number;
                    }

                    // isLimited comes from the document's limit check and is passed through to the
                    // worker.
                    if (result.Check(sendWorker.Send(attachmentsToSend, sendingRecipient, fileNamePrefix, FDocuments.CheckDocumentForLimit(docBeforeSpec), out sendingDescr)).Error) return result;

                }
                catch (Exception exc)
                {
                    result.Add(exc);
                }
                finally
                {
                    // Also runs after early returns inside the try, so a failed attachment
                    // preparation is logged as a failed sending.
                    if (result.Success)
                    {
                        if (sendablebyDocBefore != null && markAsSend)
                        {
                            // The sent flags are set on the specialized view, which is the object
                            // SaveExistingDocuments stores.
                            sendablebyDocBefore.IsSent = true;
                            sendablebyDocBefore.SentById = currentUserId;
                            sendablebyDocBefore.SentDate = sendingDate;
                            sendablebyDocBefore.IsSendingCommissioned = false;
                        }

                        // The history entry and the document save commit together. If either
                        // fails, the transaction is not completed and the exception thrown here
                        // reports it.
                        using (var ts = new TransScope())
                        {
                            result.Check(FDocumentsHistory.LogOnDocumentOperation(docBeforeSpec.Id, sendingDescr, DocumentsHierarchy.OperationTypes.DocumentSendingSuccess.Id));
                            result.Check(FDocuments.SaveExistingDocuments(docAfterSpec));

                            if (result.Success)
                            {
                                ts.Complete();
                            }
                            else
                            {
                                throw new Exception("Dokument został wysłany ale nie jest już dostępny.");
                            }
                        }
                    }
                    else
                    {
                        if (sendablebyDocBefore != null && markAsSend)
                        {
                            // Applies only with markAsSend. The last try date needs the effort
                            // interface.
                            sendablebyDocBefore.IsSendingCommissioned = false;
                            if (sendablebyDocWithEffortBefore != null)
                            {
                                sendablebyDocWithEffortBefore.LastTrySentDate = sendingDate;
                            }

                            result.Check(FDocuments.SaveExistingDocuments(docAfterSpec));
                        }

                        // Failures before Send leave no description, so the flattened result text
                        // is logged instead.
                        if (string.IsNullOrWhiteSpace(sendingDescr))
                        {
                            sendingDescr = result.ToStringShort().Replace("\r\n", " ");
                        }

                        result.Check(FDocumentsHistory.LogOnDocumentOperation(docBeforeSpec.Id, sendingDescr, DocumentsHierarchy.OperationTypes.DocumentSendingFail.Id));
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
        /// Zwraca plik z przygotowanymi załącznikami do wysłania do usługi SageDrive
        /// </summary>
        /// <param name="documentGuid"></param>
        /// <param name="fileName"></param>
        /// <param name="packageVersion"></param>
        /// <returns></returns>
        public static FileStream PerformSendDocumentForSageDrive(Guid documentGuid, string fileName, string packageVersion)
        {
            // Errors here are thrown, not returned: CResult.Verify and explicit exceptions cover
            // the document and type lookups.
            IDocument docBeforeSpec = null;
            IDocument docAfterSpec = null;
            IDocumentsType docType = null;

            CResult.Verify(
            FDocuments.GetDocument(new Symfonia.Common.Defs.CIdentifier(documentGuid), out docBeforeSpec));
            if (docBeforeSpec == null)
                throw new Exception("Nie istnieje dokument o podanym identyfikatorze!");

            CResult.Verify(FDocumentsTypes.GetDocumentsType(docBeforeSpec.TypeId, out docType));
            if (docType == null)
                throw new Exception("Nieznany typ dokumentu");
            if (docType.DocumentProvider == null)
                throw new Exception("Typ dokumentu nie posiada zarejestrowanego providera");
            docAfterSpec = docType.DocumentProvider.CreateDocument(docBeforeSpec);

            ISendableDocument sendSpecialized = docAfterSpec as ISendableDocument;
            ISendableDocumentWithEffort sendableWithEffortSpec = docAfterSpec as ISendableDocumentWithEffort;

            List<SendableAttachment> attachmentsToSend = new List<SendableAttachment>();

            string mainFileNameFromSpec = null;

            IEnumerable<IAttachment> attsFromSpec = null;
            // Attachments are chosen for ToSageDrive without the type filter or the duplicate
            // removal, and the package embeds their contents.
            CResult.Verify(_PrepareAttachments(docAfterSpec, EDocumentSendRecipient.ToSageDrive, out attsFromSpec, out mainFileNameFromSpec));
            if (attsFromSpec != null)
            {
                foreach (var att in attsFromSpec)
                {
                    attachmentsToSend.Add(new SendableAttachment() { Attachment = att, Notes = docAfterSpec.Description });
                }
            }

            // The caller receives the open temp-file stream and must dispose it. The file is not
            // deleted here.
            return _CreatePackageStreamForTaxOffice(docAfterSpec, Symfonia.Common.Defs.SCTDateTime.Now, attachmentsToSend, true, fileName, packageVersion);
        }

        /// <summary>
        /// Loads the document by id and sends it through SendDocumentsToContractor as a batch of
        /// one.
        /// </summary>
        public static IResult SendDocumentToContractor(Guid docId, bool onlyXmlData, bool asynchronous)
        {
            CResult result = new CResult("DocumentSending.SendDocumentToContractor");

            try
            {
                IDocument doc = null;

                if (result.Check(FDocuments.GetDocument(new CIdentifier(docId), out doc)).Error) return result;

                if (result.Check(SendDocumentsToContractor(new SingleElementList<IDocument>(doc), onlyXmlData, asynchronous)).Error) return result;

            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Checks the current user's right for the recipient. Fiscal control also requires
        /// electronic invoices to be in use, and the tax office and contractor recipients each need
        /// their own right. Other recipients pass without a check. Failures raised by
        /// SCTUtility.Verify are collected into the result.
        /// </summary>
        public static IResult CheckSendingRecipientPermissions(EDocumentSendRecipient recipient)
        {
            CResult result = CResult.New("CheckSendingRecipientPermissions");

            try
            {
                if (recipient == EDocumentSendRecipient.ToFiscalControl)
                {
                    SCTUtility.Verify(DocumentsSystemParametersService.CheckElectronicInvoicesUsage());
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ElectronicInvoiceFiscalControlSend));
                }
                else if (recipient == EDocumentSendRecipient.ToTaxOffice)
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsSendToOuterDocumentsRepository));
                else if (recipient == EDocumentSendRecipient.ToContractor)
                    SCTUtility.Verify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsSend));
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Sends a batch to contractors by any possible way. It checks the contractor right once
        /// and shares the force-send answers and the signature data across all documents. The first
        /// canceled document, blocked unsigned document or error stops the batch with an error, and
        /// documents handled before it have already been registered.
        /// </summary>
        public static IResult SendDocumentsToContractor(IEnumerable<IDocument> documents, bool onlyXmlData, bool asynchronous)
        {
            CResult result = CResult.New("DocumentSending.SendDocumentToContractor");

            try
            {
                if (documents != null)
                {
                    if (result.Check(CheckSendingRecipientPermissions(EDocumentSendRecipient.ToContractor)).Error) return result;

                    // Read once per batch and passed as signAndSend for every document.
                    bool sendActsAsSignAndSend = ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_SendActsAsSignAndSend);
                    bool forceSendSaleDocument = false;
                    bool askedForceSend = false;
                    bool unsignedWarningShowed = false;
                    SignDocumentData sendData = null;

                    foreach (var doc in documents)
                    {
                        string blockedDocNumber = null;
                        string error = null;
                        string warning = null;
                        // A canceled invoice stops the whole batch, including the documents after
                        // it.
                        if (new CanceledInvoicePredicate().Predicate(doc))
                        {
                            throw new Exception("Nie można wysłać dokumentu anulowanego");
                        }

                        // Each call passes an empty address and folder, no prefix, no additional
                        // attachments and multipleDocuments false.
                        if (result.Check(SendDocument(doc, EDocumentSendWay.ByAnyPossibleWay, EDocumentSendRecipient.ToContractor, "", "", false,
                                                      null, sendActsAsSignAndSend, false, ref askedForceSend, ref forceSendSaleDocument, ref unsignedWarningShowed, ref sendData,
                                                      out blockedDocNumber, out error, out warning)).Error) return result;

                        if (!string.IsNullOrEmpty(blockedDocNumber))
                        {
                            // The verb in the message depends on whether sending acts as
                            // sign-and-send.
                            throw new Exception(string.Format("Dokument '{0}' typu '{1}' nie {2} podpisany i nie może zostać wysłany przy obecnych ustawieniach systemu", doc.Number, DocumentsHierarchy.Types.GetTypeDescriptionByIdentifier(doc.TypeId.GuidId), sendActsAsSignAndSend ? "został" : "jest"));
                        }

                        if (!string.IsNullOrEmpty(error))
                        {
                            throw new Exception(error);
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
        /// Counts the files that would go through the business portal. Each document whose
        /// automatically chosen contractor way is a portal way adds one, plus its additional
        /// attachments and its fixed sending attachments; a portal document with two additional and
        /// one fixed attachment adds 4. The document type is reloaded only when it differs from the
        /// previous document's type.
        /// </summary>
        public static int DocumentCountPresumedToBeSendByBiznesPortal(List<IDocument> documentsToSend, Dictionary<IIdentifier, Collection<IAttachment>> attachmentsToSend, EDocumentSendWay sendWay)
        {
            int count = 0;
            IDocumentsType type = null;

            foreach (var doc in documentsToSend)
            {
                IDocument specializedDoc = null;
                if (type == null || type.Id.GuidId != doc.TypeId.GuidId)
                {
                    CResult.Verify(FDocumentsTypes.GetDocumentsType(doc.TypeId, out type));
                }
                if (type == null)
                    throw new Exception("Nieznany typ dokumentu");
                if (type.DocumentProvider == null)
                    throw new Exception("Typ dokumentu nie posiada zarejestrowanego providera");

                specializedDoc = type.DocumentProvider.CreateDocument(doc);

                bool boolRetVal = false;
                bool agreementPresent = false;
                EDocumentSendWayFull WayForContractor = _GetSendWayForContractor(specializedDoc, sendWay, out boolRetVal, out agreementPresent);
                if (WayForContractor == EDocumentSendWayFull.ByBiznesPortalAgreement || WayForContractor == EDocumentSendWayFull.ByBiznesPortalEmail)
                {
                    count++;

                    if (attachmentsToSend != null && attachmentsToSend.ContainsKey(doc.Id))
                    {
                        count = count + attachmentsToSend[doc.Id].Count;
                    }

                    ISendableDocument viSpecialized = specializedDoc as ISendableDocument;

                    if (viSpecialized != null && viSpecialized.FixedSendingAttachments != null)
                    {
                        count = count + viSpecialized.FixedSendingAttachments.Count;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Prepares one document for sending. It gets the sender and the signing decision from
        /// GetSender, and reports a blocked document through blockedDocNumber or a reason through
        /// errorMessage. Otherwise, after the resend checks, it registers a sign-and-send or send
        /// task and marks the document as commissioned. The ref parameters carry batch-wide answers
        /// and signature data between calls.
        /// </summary>
        public static IResult SendDocument(
            IDocument document,
            EDocumentSendWay sendWay,
            EDocumentSendRecipient sendRecipient,
            string specificEmail,
            string folder,
            bool addDocumentNumberToFilename,
            IEnumerable<IAttachment> additionalAttachments,
            bool signAndSend,
            bool multipleDocuments,
            ref bool askedForceSend,
            ref bool forceSendSaleDocument,
            ref bool unsignedWarningShowed,
            ref SignDocumentData signData,
            out string blockedDocNumber,
            out string errorMessage,
            out string warning)
        {
            CResult result = new CResult("DocumentSending.SendDocument");

            blockedDocNumber = null;
            errorMessage = null;
            warning = null;


            try
            {
                ISender sender = null;
                bool isThisSigningInvoice = false;
                string errorMesssage = string.Empty;
                SigningSelection outSelection = SigningSelection.NotSpecified;
                bool blockedByAllowSendingNotSigned = false;

                if (result.Check(GetSender(document, sendWay, sendRecipient, specificEmail, folder,
                                     addDocumentNumberToFilename, additionalAttachments, signAndSend,
                                     ref askedForceSend, ref forceSendSaleDocument, ref unsignedWarningShowed, ref signData,
                                     out outSelection, out isThisSigningInvoice, out sender, out blockedByAllowSendingNotSigned, out errorMesssage)).Error) return result;

                // A blocked document returns its formatted line for the caller's list, and nothing
                // is registered.
                if (blockedByAllowSendingNotSigned)
                {
                    // dodajemy na liste wyjatki
                    blockedDocNumber = errorMesssage;
                }

                else
                {

                    // Trimmed so a message made only of whitespace counts as none.
                    if (!string.IsNullOrEmpty(errorMesssage.Trim()))
                    {
                        // dodajemy na wyjatki
                        errorMessage = errorMesssage.Trim();
                    }

                    if (sender != null)
                    {
                        // The concrete document is loaded again for the resend checks and the
                        // commissioned flag.
                        IDocument spec = FDocumentsSymfonia.GetConcreteDocument(document);
                        ISendableDocument sendSpec = spec as ISendableDocument;
                        if (sendSpec != null && sender.CheckDocumentSendingCommissioned)
                        {
                            if (sendSpec.IsSent)
                            {
                                // With EDF_Block_MultipleSend set, a document already sent is
                                // skipped: a single send shows a warning, while a batch collects a
                                // line in warning instead.
                                if (ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_Block_MultipleSend))
                                {
                                    if (!multipleDocuments)
                                    {
                                        Messenger.ShowWarning(string.Format("Dokument o numerze '{0}' typu '{1}' został już wcześniej wysłany i nie może zostać wysłany ponownie", spec.Number, DocumentsHierarchy.Types.GetTypeDescriptionByIdentifier(spec.TypeId.GuidId)));
                                    }
                                    else
                                    {
                                        warning = string.Format("- '{0}' typu '{1}'\r\n", spec.Number, DocumentsHierarchy.Types.GetTypeDescriptionByIdentifier(spec.TypeId.GuidId));
                                    }
                                    return result;
                                }
                                else
                                {
                                    MessengerResult answer = MessengerResult.No;
                                    // Otherwise the user decides, and answering no skips the
                                    // document without an error.
                                    if ((answer = Messenger.AskYesNoWarning(FDocumentsSending.SentAgainSendConfirm, string.Format("Dokument o numerze '{0}' typu '{1}' został już wcześniej wysłany.{2}Czy zlecić ponowną wysyłkę dokumentu?", spec.Number, DocumentsHierarchy.Types.GetTypeDescriptionByIdentifier(spec.TypeId.GuidId), Environment.NewLine))) == MessengerResult.No)
                                    {
                                        return result;
                                    }
                                }
                            }
                            else if (sendSpec.IsSendingCommissioned)
                            {
                                // A document that is commissioned but not yet sent always prompts,
                                // whatever the block parameter says.
                                if (Messenger.AskYesNoWarning(string.Format("Dokument o numerze '{0}' typu '{1}' jest oznaczony jako zlecony do wysyłki.{2}Czy zlecić ponowną wysyłkę dokumentu?", spec.Number, DocumentsHierarchy.Types.GetTypeDescriptionByIdentifier(spec.TypeId.GuidId), Environment.NewLine)) == MessengerResult.No)
                                {
                                    return result;
                                }
                            }
                        }

                        if (isThisSigningInvoice)
                        {
                            // signData is non-null here because GetSender sets sign only after
                            // filling it. The agreement's fixed visualisation selection takes
                            // precedence over the stored selection.
                            if (result.Check(SignAndSendDocumentExecutor.RegisterTask(spec.Id, sender, signData.Sign, outSelection != PrilaDex.SigningSelection.NotSpecified ? outSelection : signData.Selection, additionalAttachments)).Error) return result;
                        }
                        else
                        {
                            if (result.Check(DocumentsSystem.Services.Automation.SendDocumentExecutor.RegisterTask(spec.Id, sender, additionalAttachments)).Error) return result;
                        }

                        if (sendSpec != null && sender.CheckDocumentSendingCommissioned)
                        {
                            // Marked commissioned only for senders that check it. The save runs in
                            // a permission scope that grants edit rights on sent, signed and
                            // agreement documents.
                            sendSpec.IsSendingCommissioned = true;

                            using (SecurityManager.CreatePermissionScope(sender.OperationPermission, new string[] { PermissionData.EDF_Permission_SentElectronicInvoiceEdit, PermissionData.EDF_Permission_SignedElectronicInvoiceEdit, PermissionData.RDF_Permission_DocumentsEdit, PermissionData.EDF_Permission_AgreementsManagement }))
                            {
                                if (result.Check(FDocuments.SaveDocument(spec)).Error) return result;
                            }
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

        #endregion

        #region Sender interfaces, delegates and classes

        /// <summary>
        /// Contract for send workers, used by PerformSendDocument and by BeforeDocumentSending
        /// handlers. Check must succeed before Send, because implementations keep what Check finds
        /// for use during the send. MarkUsageError tells a worker that it was rejected or replaced.
        /// </summary>
        public interface ISendDocumentWorker
        {
            ESendingDocumentWorkerType WorkerType { get; }
            System.Collections.Generic.ICollection<EDocumentSendRecipient> AvailaibleSendingRecipients { get; }
            IResult Check(EDocumentSendRecipient recipient, IDocument specializedDocument);
            IResult Send(
                IEnumerable<SendableAttachment> attachmentsToSendWithNotes,
                EDocumentSendRecipient recipient,
                string fileNamePrefix,
                bool isLimited,
                out string historyDescription);
            void MarkUsageError(Exception reason);

        }

        #endregion
    }

}
