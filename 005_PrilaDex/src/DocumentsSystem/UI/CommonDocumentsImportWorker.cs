/*
 * Imports electronic documents from XML or PDF files into the document repository, with fallbacks
 * for files that are attachments to other documents and for files that no provider recognises. The
 * constructor loads the active, authorised document types once and collects their providers and
 * every classification that has a foreign-document dimension. A file goes through
 * PerformSaveDocument to _SaveDocument, which first tries _TrySaveDocument (load and repair the
 * XML or extract it from a PDF, pick a provider, create or update the document, save it with
 * history) and on failure tries SaveDocumentsAttachment; if the user agrees, the file is then
 * stored as an unknown document. Attachments whose parent document is not yet in the repository
 * wait in _attachmentsQueue until a subclass calls SaveAllAttachemntsInQueue. The provider cached
 * in _last and the queue persist across calls, and subclasses report each outcome through
 * AddProgress and adjust each stage through the virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Xml;
using PrilaDex.DocumentsRepository.Definitions.Implementation;
using PrilaDex.DocumentsSystem.BO.ImportExport;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Tools;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.Tools;
using PrilaDex.Security.CertificateStores;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Users.UI;
using XmlDocument = System.Xml.XmlDocument;

namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// Base for concrete importers: subclasses must supply AddProgress and
    /// GetDocumentSaveErrorMessage, and may override the virtual hooks near the end to change how
    /// documents are logged, accepted and processed before and after saving.
    /// </summary>
    public abstract class CommonDocumentsImportWorker
    {
        /// <summary>
        /// Identifier passed to Messenger with the question asked when an issuer has no active
        /// agreement for receiving electronic documents.
        /// </summary>
        protected static Guid NoActiveAgreementsSaveQuestion =
            new Guid("1e87e8db-ecc1-4a33-b685-96aab6a149c0");

        /// <summary>
        /// Identifier passed to Messenger with the question asking whether a file that failed to
        /// import should be stored among unknown documents.
        /// </summary>
        protected static Guid TryUnknownSaveQuestion =
            new Guid("6e2dceb2-bdd0-40a9-abb9-00ef0b6cafbf");

        /// <summary>
        /// Identifier passed to Messenger with the warning shown when automatic acceptance is
        /// configured but the current user lacks the acceptance right.
        /// </summary>
        protected static Guid NoAcceptPermission =
            new Guid("93a7e9e0-5a77-4d24-824c-99c002ddb943");

        #region Pola wewnętrzne
        /// <summary>
        /// Providers of the known document types, in the order the types were enumerated in
        /// _ParseDocTypes; _FindDocumentProvider tests them in this order.
        /// </summary>
        private List<IDocumentProvider> _providers;
        /// <summary>
        /// Provider that matched the previous file; it is tested first on the next file, so a batch
        /// of files of one format skips the full provider scan.
        /// </summary>
        private IDocumentProvider _last;
        /// <summary>
        /// Known types keyed by type GUID, used for type names and to find the type of an imported
        /// document when looking for an earlier copy.
        /// </summary>
        private Dictionary<Guid, IDocumentsType> _knownTypes;
        /// <summary>
        /// Defaults to true, so a failed import offers the unknown-documents fallback unless a
        /// subclass turns it off through PerformUnknownDocSave.
        /// </summary>
        private bool _performUnknownDocSave;
        /// <summary>
        /// Attachments waiting for their parent document, keyed by the parent's foreign identifier;
        /// each entry pairs the attachment with the optional index returned by
        /// PerformAfterAttachmentAddToQueue.
        /// </summary>
        protected Dictionary<Guid, Collection<SimpleTwoElementContainer<IAttachment, int?>>>
            _attachmentsQueue;
        /// <summary>
        /// GUIDs of classifications that include the foreign-document dimension; they are the only
        /// classifications searched when matching an attachment to its parent.
        /// </summary>
        private List<Guid> _attachmentableClasifications;
        #endregion

        #region Konstruktor
        protected CommonDocumentsImportWorker()
        {
            _last = null;
            _providers = new List<IDocumentProvider>();
            _knownTypes = new Dictionary<Guid, IDocumentsType>();
            _performUnknownDocSave = true;
            _attachmentsQueue = new Dictionary<Guid, Collection<SimpleTwoElementContainer<IAttachment, int?>>>();
            _attachmentableClasifications = new List<Guid>();

            // Filling the type and provider lists here means every import method can rely on them;
            // a failure in the type lookup is passed to CResult.Verify during construction.
            _ParseDocTypes();
        } 
        #endregion

        #region Właściwości
        /// <summary>
        /// Gives subclasses access to the cached provider; any value set here is only reused if it
        /// still accepts the next file in _FindDocumentProvider.
        /// </summary>
        protected IDocumentProvider CurrentProvider
        {
            get { return _last; }
            set { _last = value; }
        }
        protected bool PerformUnknownDocSave
        {
            get { return _performUnknownDocSave; }
            set { _performUnknownDocSave = value; }
        } 
        #endregion

        #region Metody wewnętrzne
        /// <summary>
        /// Builds a short detail text from a failed result and adds one summary info to it; returns
        /// null for a null or successful result.
        /// </summary>
        protected string _ProcessErrors(CResult result)
        {
            if (result == null || result.Success)
                return null;

            // The detail begins with ": " and takes the first user info if any exists, otherwise
            // the first error message; for example an error "Brak danych" gives ": Brak danych".
            string details = ": ";
            if (result.UsersInfos != null && result.UsersInfos.Length > 0)
            {
                details += result.UsersInfos[0];
            }
            else
            {
                var errorsFilter1 = result.GetErrors(true);
                if (errorsFilter1.Length > 0)
                    details += errorsFilter1[0].Message;
            }

            // The summary depends on the error kind: a DocumentsActionCanceledException means the
            // operation was stopped, a GettingDoumentUserAbortException means the user stopped it,
            // and anything else is a receive error; the cancel check takes priority when both are
            // present.
            var errorsFilter = result.GetErrors(true, typeof(DocumentsActionCanceledException));
            var ucancel = result.GetErrors(true, typeof(GettingDoumentUserAbortException));

            if (errorsFilter != null && errorsFilter.Length > 0)
                result.AddInfo("operacja przerwana" + details);
            else if (ucancel != null && ucancel.Length > 0)
                result.AddInfo("przerwane przez użytkownika" + details);
            else
                result.AddInfo("błąd odbierania dokumentu" + details);
            return details;
        }
        /// <summary>
        /// Looks in the cached known types first, then asks FDocumentsTypes for types that were not
        /// cached (inactive, unauthorised or not creatable); an empty string comes back if that
        /// lookup fails.
        /// </summary>
        protected string _GetDocTypeName(IDocument doc)
        {
            if (!_knownTypes.ContainsKey(doc.TypeId.GuidId))
            {
                IDocumentsType documentsType;
                if (FDocumentsTypes.GetDocumentsType(doc.TypeId, out documentsType).Success)
                {
                    return documentsType.Description;
                }
                return "";
            }
            return _knownTypes[doc.TypeId.GuidId].Description;
        }
        /// <summary>
        /// _SaveDocument returns true only when the user has agreed to fall back to the
        /// unknown-documents store, so the second call runs only in that case.
        /// </summary>
        protected void PerformSaveDocument(string documentFileName)
        {
            if (_SaveDocument(documentFileName))
                _SaveUnknownDocument(documentFileName);
        }
        /// <summary>
        /// Saves one file as a document or, failing that, as an attachment; returns true only when
        /// the caller should store the file as an unknown document, and false in every other case,
        /// including success and exceptions.
        /// </summary>
        protected bool _SaveDocument(string file, out IDocument doc, string xmlFileName)
        {
            CResult result = new CResult("SaveDocument");
            doc = null;
            bool unknown = false;
            bool performUnknown = false;
            bool isAttchament = false;
            string targetDocumentInfo = string.Empty;
            
            // A path that no longer exists is skipped silently: nothing is reported and doc stays
            // null.
            if (File.Exists(file))
            {
                ProgressFile prog = null;
                try
                {
                    prog = new ProgressFile(file);
                    // Próba zapisania dokumentu.
                    IResult subres = _TrySaveDocument(file, out doc, xmlFileName);
                    // When the document import fails, the file may still be an attachment for
                    // another document; the attachment attempt's result is merged so its errors
                    // are reported as well.
                    if (subres.Error)
                    {
                        //Próba zapisania jako załącznik
                        result.Check(SaveDocumentsAttachment(file, out targetDocumentInfo, out isAttchament));
                        // targetDocumentInfo is set only when a parent was found and the
                        // attachment saved at once; a queued attachment leaves it empty.
                        if (!string.IsNullOrEmpty(targetDocumentInfo))
                        {
                            result.AddInfo("Udany zapis: załącznik do dokumentu: " + targetDocumentInfo);
                        }
                        // Only a file that is neither a document nor an attachment gets the error
                        // message and the unknown-document choice.
                        if (!isAttchament)
                        {
                            result.Add(subres);
                            string errorMess = GetDocumentSaveErrorMessage(result, file, doc);
                            if (PerformUnknownDocSave)
                            {
                                if (doc != null)
                                    unknown = DocumentsSystemParametersService.CheckElectronicInvoicesLicence(doc.TypeId.GuidId).Error;
                                // With electronic-documents-only mode on and the licence check
                                // failed, the unknown-document store is not offered and only the
                                // error is shown; otherwise the user is asked, and a Yes answer
                                // sets performUnknown.
                                if (DocumentsSystemManager.DocumentsSystemPlugin.AllowElectronicDocumentsOnly & unknown)
                                {
                                    performUnknown = false;
                                    Messenger.ShowError(errorMess);
                                }
                                else
                                    performUnknown = Messenger.AskYesNoWarning(TryUnknownSaveQuestion,
                                        string.Format("{0}\r\nCzy próbować zapisać w kartotece dokumentów nieznanych?", errorMess)) == MessengerResult.Yes;
 
                            }
                            else
                            {
                                performUnknown = false;
                                Messenger.ShowMessage(errorMess);
                            }
                        }
                    }
                    // Returning true here hands the file to _SaveUnknownDocument, which then
                    // reports progress itself; the finally block below skips progress for this
                    // case so the file is not reported twice.
                    if (performUnknown)
                        return true;
                    // Reaching this line with a success result means the document was saved, so
                    // the info names its type.
                    if (result.Success && !isAttchament)
                    {
                        result.AddInfo("Udany zapis: " + _GetDocTypeName(doc));
                    }
                        
                }
                catch (Exception e)
                {
                    result.Add(e);
                }
                finally
                {
                    // Progress is reported once per file: for an attachment saved to an existing
                    // document with an empty type; for a queued attachment not at all here, since
                    // SaveAllAttachemntsInQueue reports it later; otherwise with the document's
                    // type or an empty type when no document was built.
                    if (isAttchament)
                    {
                        if (!string.IsNullOrEmpty(targetDocumentInfo))
                        {
                            AddProgress(prog, result, Guid.Empty);
                        }
                            
                    } else if (!performUnknown && doc != null)
                    {
                        AddProgress(prog, result, doc.TypeId.GuidId);
                    } else if (!performUnknown && doc == null)
                    {
                        AddProgress(prog, result, Guid.Empty);
                    }

                    // A DocumentsLimitWarning collected anywhere in the save is shown once, using
                    // the first such warning.
                    var warns = result.GetWarnings(true, typeof(DocumentsLimitWarning));
                    if (warns != null && warns.Length > 0)
                        Messenger.ShowWarning(warns[0].Message);

                    // Callers never receive a half-saved document: any error in the result clears
                    // the out value.
                    if (result.Error)
                    {
                        doc = null;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Recognises a file that carries another document's foreign identifier and either attaches
        /// it to that document now or queues it; isAttachment becomes true in both of those cases.
        /// </summary>
        private IResult SaveDocumentsAttachment(string file, out string targetDocumentInfo, out bool isAttachment)
        {
            CResult result = new CResult("");
            targetDocumentInfo = string.Empty;
            isAttachment = false;
            try
            {
                FileInfo fileInf = new FileInfo(file);
                Guid documentId = Guid.Empty;
                XmlDocument xmlDocument = null;
                IAttachment attch = null;

                // The extension test is on the lower-cased path, so "A.PDF" and "a.pdf" both take
                // this branch.
                if (file.ToLower().EndsWith("pdf"))
                {
                    // The parent identifier is read from the XML section named by
                    // Consts.PdfXmlSectionName_eDocParentId embedded in the PDF; a read error ends
                    // the method with that error.
                    if (result.Check(SageElectronicDocumentInterchange.GetXmlDocumentFromPdf(file, Consts.PdfXmlSectionName_eDocParentId,
                            out xmlDocument)).Error)
                        return result;

                    if (xmlDocument != null)
                    {
                        XmlNode xmlNode = xmlDocument.SelectSingleNode("/docParentId");
                        if (xmlNode != null)
                        {
                            // A docParentId text that is not a valid GUID makes the Guid
                            // constructor throw, and the catch below records it.
                            documentId = new Guid(xmlNode.InnerText);
                            Stream stream;

                            // The stored attachment is a copy of the PDF with that section
                            // replaced by an empty docParentId element, built by embedding the
                            // empty XML into the file's content.
                            string emptyxml = "<docParentId></docParentId>";
                            byte[] emptydata = Encoding.ASCII.GetBytes(emptyxml);
                            Stream emptystream = new MemoryStream(emptydata);
                            if (
                                result.Check(SageElectronicDocumentInterchange.EmbedXmlInPdfFile(emptystream, new AttachmentFile(file).Content, Consts.PdfXmlSectionName_eDocParentId, out stream)).
                                    Error) return result;

                            if (stream != null)
                            {
                                // The embedded PDF stream is rewound so the attachment is read
                                // from its first byte.
                                stream.Seek(0, SeekOrigin.Begin);
                                attch = new Attachment(AttachmentType.More,
                                                       fileInf.Name,
                                                       AttachmentContentType.Empty,
                                                       stream);
                            }
                        }
                    }
                }
                else if (file.ToLower().EndsWith("xml"))
                {
                    // For XML, the root must be attachmentInfo with an attachment child holding
                    // the content and a docParentId child holding the parent identifier.
                    xmlDocument = new XmlDocument();
                    xmlDocument.Load(file);
                    if (xmlDocument != null)
                    {
                        XmlNode xmlNode = xmlDocument.SelectSingleNode("/attachmentInfo");
                        if (xmlNode != null)
                        {
                            XmlNode attNode = xmlNode.SelectSingleNode("attachment");
                            if (attNode != null)
                            {
                                // The attachment's bytes are the UTF-8 encoding of the element's
                                // inner text as it stands, with no further decoding.
                                byte[] data = Encoding.UTF8.GetBytes(attNode.InnerText);
                                Stream streamL = new MemoryStream(data);
                                attch = new Attachment(AttachmentType.More,
                                                       fileInf.Name,
                                                       AttachmentContentType.Empty,
                                                       streamL);
                            }
                            XmlNode xmlNode1 = xmlNode.SelectSingleNode("docParentId");
                            if (xmlNode1 != null)
                            {
                                documentId = new Guid(xmlNode1.InnerText);
                            }
                        }
                    }
                }
                // Both a non-empty parent identifier and attachment content are required; a file
                // missing either is left for the caller to treat as a failed import.
                if (!documentId.Equals(Guid.Empty) && attch != null) 
                {
                    isAttachment = true;
                    // An existing parent found in any attachable classification gets the
                    // attachment saved immediately, and its number returned in targetDocumentInfo
                    // ends the method.
                    if (result.Check(_FindAttachmentOwner(documentId, attch, out targetDocumentInfo)).Error)
                        return result;
                    if (!string.IsNullOrEmpty(targetDocumentInfo))
                        return result;
                    // No parent exists yet, so the attachment waits under its parent identifier;
                    // several attachments for the same parent share one collection.
                    if (!_attachmentsQueue.ContainsKey(documentId))
                    {
                        _attachmentsQueue.Add(documentId, new Collection<SimpleTwoElementContainer<IAttachment, int?>>());
                    }
                    _attachmentsQueue[documentId].Add(
                        new SimpleTwoElementContainer<IAttachment, int?>(attch, PerformAfterAttachmentAddToQueue()));
                    }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        /// <summary>
        /// Attaches every queued attachment to its parent and saves each parent once; a subclass
        /// calls this after a batch so parents imported in the same batch can be found.
        /// </summary>
        protected IResult SaveAllAttachemntsInQueue()
        {
            CResult result = new CResult("");
            try
            {
                foreach (KeyValuePair<Guid, Collection<SimpleTwoElementContainer<IAttachment, int?>>> queue in _attachmentsQueue)
                {
                    IDocument foundDocument = null;
                    // A search error stops the loop and returns at once; the finally below still
                    // clears the queue, so entries not yet handled are not kept for a later call.
                    if (result.Check(_FindForeignDocument(queue.Key, out foundDocument)).Error)
                        return result;
                    // A missing parent produces one error progress entry for the whole group, with
                    // an empty file and type.
                    if (foundDocument == null)
                    {
                        AddProgress(new ProgressFile(),
                                        new CResult("").Add(
                                            new Exception("Brak dokumentu, do którego miał być dołączony wybrany załącznik.")),
                                        Guid.Empty);
                    }
                    else
                    {
                        foreach (SimpleTwoElementContainer<IAttachment, int?> cont in queue.Value)
                        {
                            foundDocument.AddAttachment(cont.Parameter1);
                            // The index stored when queuing lets the subclass update the matching
                            // item once the attachment is added.
                            if (cont.Parameter2.HasValue)
                            {
                                PerformAfterAttachmentAddFromQueue(cont.Parameter2.Value);}
                            AddProgress(new ProgressFile(cont.Parameter1.Name),
                                        new CResult("").AddInfo(
                                            "Udany zapis załącznika do dokumentu: " + foundDocument.Number),
                                        foundDocument.TypeId.GuidId);
                        }
                        // The parent is saved after all its attachments are added, so one save
                        // covers the whole group.
                        if (result.Check(FDocuments.SaveDocument(foundDocument)).Error)
                            return result; 
                        AfterDocumentAttachmentAdd(foundDocument);
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            finally
            {
                // The queue is emptied on success, error and exception alike, so each call handles
                // a queued attachment at most once.
                _attachmentsQueue.Clear();
            }
            return result;
        }

        /// <summary>
        /// Loads an XML file with up to four attempts, each repairing more of a broken line layout;
        /// the first attempt that parses wins, and xmlDoc is never null on return.
        /// </summary>
        protected IResult _LoadXmlDocument(string fileName, out XmlDocument xmlDoc)
        {
            CResult result = new CResult("LoadXmlDocument");
            xmlDoc = new XmlDocument();
            
            try
            {
                Exception error = null;

                // 1 PRÓBA
                try
                {
                    // A plain load handles well-formed files; only an XmlException moves on to the
                    // next attempt, other exceptions go to the outer catch.
                    xmlDoc.Load(fileName);
                }
                catch (XmlException e)
                {
                    error = e;
                }
                if (error == null)
                return result;

                // 2 PRÓBA
                error = null;
                try
                {
                    // The second attempt rejoins lines split inside tags using _ReadAndCorrectXml.
                    xmlDoc.LoadXml(_ReadAndCorrectXml(fileName));
                }
                catch (XmlException e)
                {
                    error = e;
                }
                if (error == null)
                    return result;



                // 3 PRÓBA
                error = null;
                try     // Próba rozpoznania znaków nowej linii w pliku
                {
                    // The third attempt treats a line of the recorded maximum length as cut at a
                    // fixed width, so it is joined to the next line with nothing between; every
                    // other line is followed by a space.
                    string[] data = File.ReadAllLines(fileName);
                    int longestsentencelenght = 0;
                    foreach (string sent in data)
                    {
                        // The comparison value is stored from sent.Length, while each line is
                        // measured by its UTF-8 byte count; for pure ASCII text the two are equal.
                        int dataLenght = Encoding.UTF8.GetBytes(sent).Length;
                        if (dataLenght > longestsentencelenght)
                        {
                            longestsentencelenght = sent.Length;
                        }
                    }

                    StringBuilder correctedSB = new StringBuilder();
                    foreach (string dat in data)
                    {
                        if (Encoding.UTF8.GetBytes(dat).Length == longestsentencelenght)
                        {
                            correctedSB.Append(dat);
                        }
                        else
                        {
                            correctedSB.Append(dat);
                            correctedSB.Append(" ");
                        }
                    }
                    string correctedString = correctedSB.ToString();

                    xmlDoc.LoadXml(correctedString);
                }
                catch (XmlException e)
                {
                    error = e;
                }
                if (error == null)
                    return result;


                // 4 PRÓBA
                error = null;
                try     // Próba zastąpienia "=\r\n" pustym znakiem
                {
                    // The fourth attempt undoes quoted-printable encoding: a long line ending in
                    // "=" is a soft break, so the "=" is dropped and the next line is appended
                    // directly.
                    string[] data = File.ReadAllLines(fileName);

                    int longestsentencelenght = 0;
                    foreach (string sent in data)
                    {
                        int dataLenght = Encoding.UTF8.GetBytes(sent).Length;
                        if (dataLenght > longestsentencelenght)
                        {
                            longestsentencelenght = sent.Length;
                        }
                    }

                    StringBuilder correctedSB = new StringBuilder();
                    bool skipLine = false;
                    foreach (string dat in data)
                    {
                        // The line after a soft break is appended whole, without the length
                        // checks, and the flag is reset.
                        if (skipLine)
                        {
                            correctedSB.Append(dat);
                            skipLine = false;
                        }
                        else
                        {
                            if (Encoding.UTF8.GetBytes(dat).Length == longestsentencelenght)
                            {
                                byte[] enc = Encoding.UTF8.GetBytes(dat);
                                if (enc[enc.Length - 1] == '=') // Jeżeli linia kończy się na "="
                                {
                                    string stringToAppend = dat.Substring(0, dat.Length - 1);
                                    correctedSB.Append(stringToAppend);
                                    skipLine = true;
                                }
                            }
                            else
                            {
                                correctedSB.Append(dat);
                                correctedSB.Append(" ");
                            }
                        }
                    }
                    // Quoted-printable writes "=" as "=3D", so after the loop attr=3D"5" becomes
                    // attr="5" by removing the 3D before each quote.
                    string correctedString = correctedSB.ToString().Replace("3D\"", "\"");
                    xmlDoc.LoadXml(correctedString);
                }
                catch (XmlException)
                {
                    // A parse failure in the last attempt is rethrown and lands in the outer
                    // catch, making the result an error.
                    throw;
                }

            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        /// <summary>
        /// A root named signature, by qualified or local name in any case, is treated as a signed
        /// envelope and replaced by the unsigned XML inside it; any other document is returned
        /// unchanged.
        /// </summary>
        protected XmlDocument _GetSauteXmlData(XmlDocument document)
        {
            if (document.DocumentElement.Name.ToLower() == "signature" || document.DocumentElement.LocalName.ToLower()=="signature")
            {
                XmlDocument unsigned = null;
                // Extraction errors are passed to CResult.Verify rather than returned, so
                // _PerformSaveDocument receives them through its catch.
                CResult.Verify(SageElectronicDocumentInterchange.GetUnsignedXmlFromSignedDocument(document, out unsigned));
                return unsigned;
            }
            return document;
        }
        /// <summary>
        /// Returns the XML embedded in the PDF under either section name in the list; errors are
        /// passed to CResult.Verify and the result may still be null, which _PerformSaveDocument
        /// rejects.
        /// </summary>
        protected XmlDocument _GetXmlFromPdf(string fileName)
        {
            // poszukiwanie załączonych do pdf w <eFaktura> i <eZgoda>
            XmlDocument result = null;
            var lst = new List<string>();
            lst.Add(Consts.PdfXmlSectionName_eFaktura);
            lst.Add(Consts.PdfXmlSectionName_eZgoda);
            CResult.Verify(SageElectronicDocumentInterchange.GetXmlDocumentFromPdf(fileName, lst, out result));
            return result;
        }

        protected void RemoveAllDocumentAttachments(IDocument document)
        {
            if (document.Attachments.Count > 0)
            {
                // The attachments are copied to an array first so each removal does not change the
                // collection being iterated.
                IAttachment[] attachments = new IAttachment[document.Attachments.Count];
                document.Attachments.CopyTo(attachments, 0);
                foreach (IAttachment attachment in attachments)
                {
                    document.RemoveAttachment(attachment);
                }
            }
        }
        #region _SaveUnknownDocument
        /// <summary>
        /// Stores a file as an unknown document; the document object is created before the
        /// existence check, so the out value is never null even when the file is missing.
        /// </summary>
        protected void _SaveUnknownDocument(string fileName, out UnknownDocument doc)
        {
            CResult result = new CResult("SaveUnknownDocument");
            doc = new UnknownDocument();

            if (File.Exists(fileName))
            {
                ProgressFile prog = null;
                try
                {
                    prog = new ProgressFile(fileName);
                    using (FileStream stream = File.OpenRead(fileName))
                    {
                        // The file content is wrapped as the document's attachment while the
                        // stream is open; the using block closes the stream once the
                        // AttachmentFile constructor returns.
                        doc.UnknownFile = new AttachmentFile(new FileInfo(fileName).Name, stream);
                    }
                    // The subclass hook may fill or reject the document; the save with history
                    // runs only if it succeeded.
                    result.Check(ProcessUnknownDocument(doc));
                    if (result.Success)
                        result.Check(_SaveDocumentWithProcessingAndHistory(doc, fileName));
                }
                catch (Exception e)
                {
                    result.Add(e);
                }
                finally
                {
                    // On error the failure summary is added to the result; otherwise a success
                    // info is added, and either way one progress entry is reported with the
                    // unknown document's type.
                    if(result.Error)
                    {
                        _ProcessErrors(result);
                    }
                    else
                    {
                        result.AddInfo("Udany zapis: Dokument nieznany");
                    }
                    AddProgress(prog, result, doc.TypeId.GuidId);
                }
            }
        }
        #endregion
        #endregion

        #region Metody prywatne
        /// <summary>
        /// Pobiera listę rozpoznawalnych typów dokumentów.
        /// </summary>
        private void _ParseDocTypes()
        {
            // Builds _knownTypes, _providers and _attachmentableClasifications from every type the
            // current user may use; a failed lookup is passed to CResult.Verify.
            IDREnumerable<DBDocumentsType> enumerable;
            CResult.Verify(FDocumentsTypes.GetDocumentsTypes(out enumerable, null));
            using (enumerable)
            {
                foreach (DBDocumentsType type in enumerable)
                {
                    // Inactive types and types the current user is not authorised for are skipped
                    // entirely, including their classifications.
                    if (type.IsActive && DocumentsSystemManager.CheckDocumentTypeAuthorization(type.Id.GuidId))
                    {
                        // A type becomes importable only if it can create new documents, is not
                        // the unknown-documents type and has a provider; this keeps the
                        // unknown-documents type out of provider matching.
                        if (type != null &&
                            ((IUIDocumentCreatable) type).CanCreateNewDocument &&
                            !type.Id.GuidId.Equals(DocumentsHierarchy.Types.Others.UnknownDocuments.Guid) &&
                            type.DocumentProvider != null)
                        {
                            _knownTypes.Add(type.Id.GuidId, type);
                            _providers.Add(type.DocumentProvider);
                        }
                        // Classifications are collected for every active authorised type, even
                        // those not importable; the inner break stops at the first matching
                        // dimension, so a classification is added once per type.
                        foreach (IClasification clasification in type.Classifications)
                        {
                            foreach (IIdentifier identifier in clasification.ClasificationDef.DimensionsIds)
                            {
                                if (identifier.GuidId.Equals(DocumentsHierarchy.Dimensions.ForeignDocument.Guid))
                                {
                                    _attachmentableClasifications.Add(clasification.Id.GuidId);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets _last to a provider that accepts the XML, or leaves it null when none does.
        /// </summary>
        private void _FindDocumentProvider(XmlDocument documentData)
        {
            #region [Szuka providera pasującego do dokumentu XML].
            ///////////////////////////////////////////////////////////////
            //Szukanie providera pasującego do dokumentu XML.
            if (_last != null)
            {
                using (Stream stream = new MemoryStream())
                {
                    // Each provider check reads from a fresh serialised copy rewound to the start,
                    // because an XmlReader consumes its stream and a check must not see a partly
                    // read one.
                    documentData.Save(stream);
                    stream.Seek(0, SeekOrigin.Begin);
                    // Keeping the previous provider when it still accepts the data saves a full
                    // scan on consecutive files of one format.
                    if (_last.CheckDocumentCorrectness(XmlReader.Create(stream))) return;
                }
            }
            // Cleared before the scan so a stale provider is never used when no other provider
            // matches.
            _last = null;


            foreach (IDocumentProvider provider in _providers)
            {
                using (Stream stream = new MemoryStream())
                {
                    documentData.Save(stream);
                    stream.Seek(0, SeekOrigin.Begin);
                    if (provider.CheckDocumentCorrectness(XmlReader.Create(stream)))
                    {
                        _last = provider;
                        break;
                    }
                }
            }
            #endregion
            // jeżeli nadal nie ma providera
            if (_last == null)
            {
                // Only when no provider passes the correctness check does the looser
                // TryCreateDocument test run.
                TryingFindProvider(documentData);
            }
        }

        /// <summary>
        /// Second pass over the same providers: only those implementing ITryDocumentProvider take
        /// part, and the first whose TryCreateDocument succeeds becomes _last.
        /// </summary>
        private void TryingFindProvider(XmlDocument documentData)
        {
            foreach (IDocumentProvider provider in _providers)
            {
                ITryDocumentProvider tryProvider = provider as ITryDocumentProvider;
                if (tryProvider == null)
                    continue;
                using (Stream stream = new MemoryStream())
                {
                    documentData.Save(stream);
                    stream.Seek(0, SeekOrigin.Begin);
                    if (tryProvider.TryCreateDocument(XmlReader.Create(stream)))
                    {
                        _last = provider;
                        break;
                    }
                }
            }
        }

        #region _SaveUnknownDocument
        private void _SaveUnknownDocument(string fileName)
        {
            UnknownDocument doc;
            _SaveUnknownDocument(fileName, out doc);
        }
        #endregion
        /// <summary>
        /// Convenience overload used by PerformSaveDocument; no extra XML file name is passed, so
        /// PDF imports go through GetExtraXmlDocument with null.
        /// </summary>
        private bool _SaveDocument(string file)
        {
            IDocument doc;
            return _SaveDocument(file, out doc, null);
        }

        

        /// <summary>
        /// Checks the file and routes it by extension; XML and PDF go to _PerformSaveDocument, and
        /// any other extension is an error that lets the caller try the attachment path.
        /// </summary>
        private IResult _TrySaveDocument(string fileName, out IDocument doc, string extraXmlFileName)
        {
            CResult result = new CResult("TrySaveDocument");
            doc = null;
            try
            {
                if (!File.Exists(fileName))
                {
                    result.Add(new Exception(string.Format("Nie istnieje plik reprezentowany przez ścieżkę {0}", fileName)));
                    return result;
                }

                FileInfo fileInfo = new FileInfo(fileName);

                // The extension is compared exactly, so a file ending in ".XML" falls to the
                // unrecognised branch here.
                if (fileInfo.Extension == ".xml")
                {
                    XmlDocument xmlDoc;
                    if (result.Check(_LoadXmlDocument(fileName, out xmlDoc)).Error)
                        return result;

                    if (result.Check(_PerformSaveDocument(null, fileName, xmlDoc, out doc, null)).Error)
                        return result;
                }
                else if (fileInfo.Extension == ".pdf")
                {
                    XmlDocument extraXMLDoc;
                    if (result.Check(GetExtraXmlDocument(extraXmlFileName, out extraXMLDoc)).Error)
                        return result;

                    // For a PDF the file serves as both the original and the visualisation, and
                    // its embedded XML supplies the document data.
                    if (result.Check(_PerformSaveDocument(fileName, fileName, _GetXmlFromPdf(fileName), out doc, extraXMLDoc)).Error)
                        return result;
                }
                else
                {
                    result.Add(new Exception(string.Format("Nierozpoznawalny typ pliku '{0}'", new FileInfo(fileName).Name)));
                    return result;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        /// <summary>
        /// Turns XML data into a saved document: unwraps signatures, picks a provider, creates the
        /// document, replaces an earlier import with the same foreign identifier, applies
        /// acceptance and runs the save hooks.
        /// </summary>
        private IResult _PerformSaveDocument(string pdfFileName, string fileName, XmlDocument documentData, out IDocument doc, XmlDocument extraXmlDocumentData)
        {
            CResult result = new CResult("PerformSaveDocument");
            doc = null;
            try
            {
                if (documentData == null)
                    throw new Exception("Dokument nie zawiera danych");

                // Both checks are needed: documentData is null when a PDF had no embedded XML, and
                // saute is null when a signature could not be unwrapped.
                XmlDocument saute = _GetSauteXmlData(documentData);
                if (saute == null)
                    throw new Exception("Dokument nie zawiera danych");

                _FindDocumentProvider(saute);

                if (_last == null)
                    throw new Exception("Dokument nie posiada danych w rozpoznawalnym formacie");

                bool useReversedProviderActions = false;
                // The subclass decides from the extra XML whether the document is built in the
                // original tax mode; the returned XML is only passed on for the normal path.
                XmlDocument overrideExtraXmlDocumentData = ProcessExtraXmlDocument(saute,
                    extraXmlDocumentData, out useReversedProviderActions);

                using (Stream stream = new MemoryStream())
                {
                    saute.Save(stream);
                    stream.Seek(0, SeekOrigin.Begin);
                    if (useReversedProviderActions)
                    {
                        // In reversed mode the document is created inside a subject search scope,
                        // and the post-creation hook is not called.
                        using(new SubjectSearchKindScope(SubjectSearchKind.OriginalTaxMode))
                        {
                            doc = _last.CreateDocument(XmlReader.Create(stream));
                        }
                    }
                    else
                    {
                        doc = _last.CreateDocument(XmlReader.Create(stream));
                        ProcessCreatedNotReversedDocument(doc, overrideExtraXmlDocumentData);
                    }
                }

                IImportableDocument importable = doc as IImportableDocument;
                if (importable != null)
                {
                    // The identifier produced by the provider becomes the foreign identifier, and
                    // the document gets a new local GUID, so re-importing the same file finds the
                    // earlier copy through the foreign identifier rather than colliding on its id.
                    importable.OriginalDocumentId = doc.Id.GuidId;
                    doc.Id = new CIdentifier(Guid.NewGuid());
                    if (importable.OriginalDocumentId != Guid.Empty)
                    {
                        // najpierw DocumentsTypesFilters.GetListedDetailedFilter
                        string filter = string.Format("<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><ForeignDocument><Operator>{2}</Operator><Value>{0}</Value></ForeignDocument></FilterValue></FilterGroup></FilterSet>",
                                                  importable.OriginalDocumentId.ToString(), "", "1");

                        List<IListedDetailedElementFeatureGroupValue> listNoParams;
                        // The lookup throws when the document's type is not among the known types,
                        // and the catch turns that into an error result.
                        IDocumentsType docList = _knownTypes[doc.TypeId.GuidId];
                        if (result.Check(DocumentsTypesFilters.GetListedDetailedFilter(docList.Id,
                                filter, out listNoParams)).Error) return result;

                        List<IListedDetailedElement> list;
                        if (
                            result.Check(
                                ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(
                                    docList.Id.GuidId).GetElements(out list, listNoParams)).Error)
                            return result;

                        // Only the first matching element is examined, even when several documents
                        // share the foreign identifier.
                        if (list.Count > 0)
                        {
                            IDocument juzIstnial;
                            if (result.Check(FDocuments.GetDocument(
                                    new CIdentifier(list[0].Identifier), out juzIstnial)).Error) return result;

                            // An earlier document of the same type may be overwritten; one of
                            // another type stops the import with an error.
                            if (juzIstnial.TypeId.GuidId.Equals(doc.TypeId.GuidId))
                            {
                                // The existing record is wrapped by the type's provider so
                                // UpdateDocument can apply the new XML to it.
                                IDocument stary = docList.DocumentProvider.CreateDocument(juzIstnial);
                                PerformBeforeUpdatingExistingDocument(stary);

                        #region DOTYK
                                //Czy dokument jest odrzucony?
                                IPurchaseDocument purchaseDocument = stary as IPurchaseDocument;
                                string second = "";
                                // A rejected purchase document is named as such in the question so
                                // the user knows a rejected document would be overwritten.
                                if (purchaseDocument != null && purchaseDocument.IsRejected)
                                {
                                    second = ", który ma status odrzucony";
                                }

                                if (MessengerResult.No == Messenger.AskYesNoWarning(
                                        "Istnieje już dokument o identycznym identyfikatorze obcym" + second +
                                        ". Czy nadpisać istniejący dokument?"))
                                {
                                    // Answering No records a GettingDoumentUserAbortException,
                                    // which _ProcessErrors reports as stopped by the user.
                                    result.Add(new GettingDoumentUserAbortException(
                                                   "Nie wybrano kontynuacji zapisu dokumentu."));
                                    return
                                        result;
                                }
                        #endregion

                                using (Stream stream = new MemoryStream())
                                {
                                    // The update and clearing of the rejected flag happen in one
                                    // transaction scope, completed only after the update succeeds.
                                    using (TransScope scope = new TransScope())
                                    {
                                        saute.Save(stream);
                                        stream.Seek(0, SeekOrigin.Begin);
                                        // From here doc refers to the updated existing document,
                                        // so the later steps and the save apply to it and its id.
                                        doc = stary;
                                        if (result.Check(docList.DocumentProvider.UpdateDocument(doc, XmlReader.Create(stream))).Error) return result;
                                        if (purchaseDocument != null) purchaseDocument.IsRejected = false;
                                        scope.Complete();
                                    }
                                    importable = doc as IImportableDocument;
                                    if (importable == null)
                                        throw new Exception("Nieprawdopodobny zbieg okoliczności sprawił, że w pewnym momencie " +
                                            "nastąpił tak przykry fakt, iż rzutowanie dokumentu na typ, który " +
                                            "wcześniej został sprawdzony, że był OK, nie powiodło się");
                                }

                            }
                            else
                            {
                                result.Add(
                                    new Exception(
                                        "Istnieje dokument innego typu o identycznym identyfikatorze obcym."));
                                return result;
                            }
                        }
                    }
                    // The provider refreshes the document's data before the import marks and
                    // original file are set.
                    if (result.Check(_last.UpdateDocumentData(doc)).Error)
                        return result;

                    importable.IsFromOutside = true;
                    // The source file is kept as the original document, and for PDF imports the
                    // PDF is also kept as the visualisation.
                    importable.OriginalDocument = new AttachmentFile(fileName);                    
                    if (!string.IsNullOrEmpty(pdfFileName))
                    {
                        importable.Visualisation = new AttachmentFile(pdfFileName);
                    }
                }
                else
                {
                    // Documents that are not importable get only the subclass hook, with the
                    // unwrapped XML.
                    if (result.Check(ProcessNonImportableDocument(doc, saute)).Error)
                        return result;
                }

                bool isDocumentAccepted = false;

                // isDocumentAccepted stays false unless the auto-accept parameter is on, the user
                // has the acceptance right and the acceptance hook succeeds, so in every other
                // case IsAccepted is set to false.
                IAcceptable acceptable = doc as IAcceptable;
                if (acceptable != null) 
                {
                    // jeżeli ustawiony jest parametr systemowy
                    if (ParametersService.GetBoolParameterValue(ParametersFuncionality.RDF_ImportedDocumentsAutoAccept))
                    {
                        if (SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentAcceptation))
                        {
                            if (result.Check(ProcessDocumentAcceptation(doc, out isDocumentAccepted)).Error)
                                return result;
                        }
                        else
                        {
                          Messenger.ShowWarning(NoAcceptPermission, "\r\nNie można dokonać automatycznej akceptacji dokumentu. \r\nBrak prawa do akceptacji i odrzucania dokumentów.");  
                        }
                    }
                    acceptable.IsAccepted = isDocumentAccepted;
                }

                // The before-save hook, the save with history and the after-save hook run in that
                // order, and an error at any step stops the rest.
                if (result.Check(ProcessDocumentBeforeSave(doc)).Error)
                    return result;

                if (result.Check(_SaveDocumentWithProcessingAndHistory(doc, fileName)).Error)
                    return result;

                if (result.Check(ProcessDocumentAfterSave(doc)).Error)
                    return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        #region _SaveDocumentWithProcessingAndHistory
        /// <summary>
        /// Saves a document and its success log entry in one transaction scope; on failure an error
        /// log entry is added instead.
        /// </summary>
        private IResult _SaveDocumentWithProcessingAndHistory(IDocument document, string originalFileName)
        {
            CResult result = new CResult("SaveDocumentWithProcessingAndHistory");
            try
            {
                {
                    // The before hook runs outside the transaction, and the after hook runs only
                    // once the scope has completed successfully.
                    BeforeDocumentSaveTransaction(document);
                    using (TransScope scope = new TransScope())
                    {
                        if (result.Check(FDocuments.SaveDocument(document)).Error)
                            return result;

                        // The success log is written inside the same scope as the save, so the
                        // scope is completed only when both succeed.
                        IResult subres = AddSuccessfulSaveDocumentLog(document, originalFileName);
                        if (result.Check(subres).Error)
                            return result;

                        if (result.Success)
                            scope.Complete();
                    }

                    if (result.Success)
                    {
                        AfterDocumentSaveTransaction(document);
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            finally
            {
                // The error log runs in finally so it also covers exceptions, and its own result
                // is merged into the returned one.
                if (result.Error)
                {
                    result.Check(AddSaveErrorDocumentLog(document, originalFileName));
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Rejoins lines of an XML file, putting a space back only where the break appears to have
        /// separated attributes rather than split a name.
        /// </summary>
        private string _ReadAndCorrectXml(string fileName)
        {
            string[] data = File.ReadAllLines(fileName);
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < data.Length)
            {
                sb.Append(data[i]);
                // The last line is appended with nothing after it, which also keeps data[i + 1]
                // below within range.
                if(i == data.Length - 1) { /*Last line*/ }
                else if(data[i].EndsWith("\"")) { sb.Append(" "); }
                else if (data[i].Contains("<"))
                {
                    // The text after the last "<" is checked: if it has no space, the tag name may
                    // continue on the next line, so the next line is added to decide.
                    int lastIndex = data[i].LastIndexOf('<');
                    string piece = data[i].Substring(lastIndex);
                    if (!piece.Contains(" "))
                    {
                        piece += data[i + 1];
                        if (piece.Contains(" "))
                        {
                            // Up to the first space or ">", the joined text decides: with "=" the
                            // break came after a complete name, so "<Faktura" plus "Numer=\"1\">"
                            // gives "<Faktura Numer=\"1\">"; without it, "<Fak" plus "tura>" gives
                            // "<Faktura>".
                            int spaceindex = piece.IndexOf(" ");
                            piece = piece.Substring(0, spaceindex);
                            if (piece.Contains("="))
                            {
                                sb.Append(" ");
                            }
                            else
                            {
                                //No action needed
                            }
                        }
                        else if (piece.Contains(">"))
                        {
                            int spaceindex = piece.IndexOf(">");
                            piece = piece.Substring(0, spaceindex);
                            if (piece.Contains("="))
                            {
                                sb.Append(" ");
                            }
                            else
                            {
                                //No action needed
                            }
                        }
                        else
                        {
                            // When the joined text has neither a space nor ">", a space is
                            // appended.
                            sb.Append(" ");
                        }

                    }
                    else
                    {
                        //No action needed
                    }
                }
                i++;
            }
            return sb.ToString();
        }
        /// <summary>
        /// Queries documents whose foreign-document feature in the given classification equals the
        /// identifier and returns the first one, or null when none matches.
        /// </summary>
        private IResult _FindForeignDocument(Guid foreignDocumentGuid, Guid classificationGuid, out IDocument document)
        {
            CResult result = new CResult("FindForeignDocument");
            document = null;
            try
            {
                IDREnumerable<DBDocument> enumerable = null;
                // pobieranie z BC dokumentu z id. danym przez nieodrzucony dokument
                if (result.Check(FDocuments.GetDocuments(ref enumerable, new ICondition[] { new DocumentFeatureCondition(new DocumentFeatureColumn(classificationGuid, DocumentsHierarchy.Dimensions.ForeignDocument.Guid), foreignDocumentGuid) })).Error)
                    return result;
                // The enumerable is disposed after taking the first element; the loop's break
                // means at most one row is read.
                using (enumerable)
                {
                    foreach (DBDocument d in enumerable)
                    {
                        document = d;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        /// <summary>
        /// Searches the attachable classifications in order and attaches to the first document
        /// found, saving it and returning its number; documentInfo stays null when no document
        /// matches.
        /// </summary>
        private IResult _FindAttachmentOwner(Guid foreignDocumentGuid, IAttachment attachment, out string documentInfo)
        {
            CResult result = new CResult("FindAttachmentOwner");
            documentInfo = null;
            try
            {
                foreach (Guid item in _attachmentableClasifications)
                {

                    // pobieranie z BC dokumentu z id. danym przez nieodrzucony dokument
                    IDocument document = null;
                    if (result.Check(_FindForeignDocument(foreignDocumentGuid, item, out document)).Error)
                        return result;
                    if (document != null)
                    {
                        document.AddAttachment(attachment);
                        // A save error returns before documentInfo is set, so
                        // SaveDocumentsAttachment neither counts the attachment as saved nor
                        // queues it.
                        if (result.Check(FDocuments.SaveDocument(document)).Error)
                            return result;

                        documentInfo = document.Number.ToString();

                        AfterDocumentAttachmentAdd(document);

                        break;
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        /// <summary>
        /// Same classification search as _FindAttachmentOwner without changing anything; document
        /// is null when no classification holds a match.
        /// </summary>
        private IResult _FindForeignDocument(Guid foreignDocumentGuid, out IDocument document)
        {
            CResult result = new CResult("_FindForeignDocument");
            document = null;
            try
            {
                foreach (Guid item in _attachmentableClasifications)
                {

                    // pobieranie z BC dokumentu z id. danym przez nieodrzucony dokument
                     if (result.Check(_FindForeignDocument(foreignDocumentGuid, item, out document)).Error)
                        return result;
                    if (document != null)
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        #region IMPORTER
        /// <summary>
        /// Hook for filling an unknown document before it is saved; the default succeeds without
        /// changes.
        /// </summary>
        protected virtual IResult ProcessUnknownDocument(UnknownDocument document)
        {
            return new CResult("ProcessUnknownDocument.Skip");
        }
        protected virtual void BeforeDocumentSaveTransaction(IDocument document)
        {
            
        }
        protected virtual void AfterDocumentSaveTransaction(IDocument document)
        {

        }
        protected virtual void AfterDocumentAttachmentAdd(IDocument document)
        {
            
        }
        /// <summary>
        /// A subclass may return an index that is stored with the queued attachment and passed back
        /// to PerformAfterAttachmentAddFromQueue when the attachment is added; the default null
        /// skips that call.
        /// </summary>
        protected virtual int? PerformAfterAttachmentAddToQueue()
        {
            return null;
        }
        protected virtual void PerformAfterAttachmentAddFromQueue(int index) { }

        /// <summary>
        /// Receives one call per handled file or queued group; progress may be null when the
        /// ProgressFile constructor threw, and an empty GUID means no document type applies.
        /// </summary>
        protected abstract void AddProgress(ProgressFile progress, IResult result, Guid documentTypeId);
        protected virtual IResult AddSuccessfulSaveDocumentLog(IDocument document, string originalFileName)
        {
            return new CResult("AddSuccessfulSaveDocumentLog.Skip");
        }
        protected virtual IResult AddSaveErrorDocumentLog(IDocument document, string originalFileName)
        {
            return new CResult("AddSaveErrorDocumentLog.Skip");
        }
        /// <summary>
        /// Builds the text shown to the user when a file can be neither imported nor attached;
        /// result already holds the import errors.
        /// </summary>
        protected abstract string GetDocumentSaveErrorMessage(CResult result, string fileName, IDocument document);
        /// <summary>
        /// Supplies extra XML for PDF imports; the default returns null with success, so
        /// _PerformSaveDocument gets no extra data.
        /// </summary>
        protected virtual IResult GetExtraXmlDocument(string extraXmlFileName, out XmlDocument extraXmlDocument)
        {
            extraXmlDocument = null;
            return new CResult("GetExtraXmlDocument.Skip");
        }
        protected virtual XmlDocument ProcessExtraXmlDocument(XmlDocument sourceDocument,
            XmlDocument extraXmlDocument, out bool useReversedProviderActions)
        {
            useReversedProviderActions = false;
            return extraXmlDocument;
        }
        protected virtual void ProcessCreatedNotReversedDocument(IDocument document, XmlDocument extraXmlDocument) { }
        protected virtual void PerformBeforeUpdatingExistingDocument(IDocument document) { }
        protected virtual IResult ProcessNonImportableDocument(IDocument document, XmlDocument documentData)
        {
            return new CResult("ProcessNonImportableDocument.Skip");
        }
        /// <summary>
        /// The default reports acceptance, so when auto-acceptance is enabled and permitted,
        /// documents are accepted unless a subclass overrides this.
        /// </summary>
        protected virtual IResult ProcessDocumentAcceptation(IDocument document, out bool isDocumentAccepted)
        {
            isDocumentAccepted = true;
            return new CResult("ProcessDocumentAcceptation.Skip");
        }
        protected virtual IResult ProcessDocumentBeforeSave(IDocument document)
        {
            return new CResult("ProcessDocumentBeforeSave.Skip");
        }
        /// <summary>
        /// Helper for subclasses: checks the issuer's e-document agreement and licence, then marks
        /// a purchase document as electronic or paper; documents without an issue date or issuer
        /// pass unchanged.
        /// </summary>
        protected virtual IResult PreProcessPurchaseDocumentBeforeSave(IDocument document, 
            ReturnEventHandler<IResult, IPurchaseDocument> purchaseDocumentPreProcessCallback)
        {
            CResult result = new CResult("PreProcessPurchaseDocumentBeforeSave.Skip");
            bool unknown = false;
            try
            {
                IPurchaseDocument purchaseDocument = document as IPurchaseDocument;
                if (purchaseDocument != null && purchaseDocument.IssueDate.HasValue && purchaseDocument.Issuer != null)
                {
                    if (purchaseDocumentPreProcessCallback != null)
                    {
                        if (result.Check(purchaseDocumentPreProcessCallback(purchaseDocument)).Error)
                            return result;
                    }

                    Guid agreementId;
                    bool ignoreAllowEDocumentsOnlySet = false;

                    AgreementStates state;
                    // The agreement state for the issuer on the issue date drives the decisions
                    // below.
                    if(result.Check(AgreementService.CheckReceivePosibilityFromContractorAtDate(purchaseDocument.Issuer.Id.GuidId, purchaseDocument.IssueDate.Value,
                        null, out agreementId, out state)).Error)
                        return result;

                    unknown = DocumentsSystemParametersService.CheckElectronicInvoicesLicence(document.TypeId.GuidId).Error;

                    // In electronic-only mode with a valid licence, an objection from the issuer
                    // (Off) blocks the save, and a missing agreement (UnAccepted) needs the user's
                    // consent.
                    if (DocumentsSystemManager.DocumentsSystemPlugin.AllowElectronicDocumentsOnly && !unknown)
                    {
                        if (state == AgreementStates.Off)
                        {
                            throw new Exception("Nie można zapisać dokumentu zakupu - zarejestrowano sprzeciw na odbiór e-Faktur od wystawcy");
                        }
                        if (state == AgreementStates.UnAccepted)
                        {
                            bool decision;
                            // The answer is stored per issuer in
                            // IgnoreAllowEDocumentsOnlyManager.ContractorValues, so the question
                            // is asked once per issuer and reused while that dictionary keeps it.
                            if (IgnoreAllowEDocumentsOnlyManager.ContractorValues.ContainsKey(purchaseDocument.Issuer.Id.GuidId))
                            {
                                decision = IgnoreAllowEDocumentsOnlyManager.ContractorValues[purchaseDocument.Issuer.Id.GuidId];
                            }
                            else
                            {
                                decision = Messenger.AskYesNo(NoActiveAgreementsSaveQuestion,
                                                  string.Format("Brak aktywnej umowy na odbiór dokumentów elektronicznych dla kontrahenta {0}.\r\nCzy zapisać jako dokumenty zakupu?", purchaseDocument.Issuer.Name)) == MessengerResult.Yes;
                                IgnoreAllowEDocumentsOnlyManager.ContractorValues.Add(purchaseDocument.Issuer.Id.GuidId,
                                    decision);
                            }
                            if (!decision)
                            {
                                throw new Exception("Nie można zapisać dokumentu zakupu - brak zarejestrowanej zgody na odbiór dokumentów elektronicznych od wystawcy");
                            }
                            ignoreAllowEDocumentsOnlySet = true;
                        }
                    }
                    else if (DocumentsSystemManager.DocumentsSystemPlugin.AllowElectronicDocumentsOnly & unknown)
                    {
                        unknown = unknown && DocumentsSystemManager.DocumentsSystemPlugin.AllowElectronicDocumentsOnly;
                        throw new Exception("Nie można zapisać dokumentu zakupu - przekroczony limit dokumentów");
                    }

                    // Since | binds tighter than &&, this reads ((On or NotSet) or consent given)
                    // and licence valid; for example UnAccepted with consent and a valid licence
                    // gives electronic, while On with a failed licence gives paper.
                    if ((state == AgreementStates.On || state == AgreementStates.NotSet) | ignoreAllowEDocumentsOnlySet && !unknown)
                        purchaseDocument.IsElectronic = true;
                    else
                        purchaseDocument.IsElectronic = false;

                    // Documents that carry an external state get the Electronic or Paper status
                    // matching IsElectronic.
                    IExternalStatable externalStatableDocument = purchaseDocument as IExternalStatable;
                    if (externalStatableDocument != null)
                        externalStatableDocument.ExternalStateId = new CIdentifier(
                            purchaseDocument.IsElectronic
                                ? DocumentsHierarchy.Dictionaries.Statuses.Elements.Electronic.Guid
                                : DocumentsHierarchy.Dictionaries.Statuses.Elements.Paper.Guid);

                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Helper for subclasses that runs the callback on a sale document; the callback receives
        /// null when the document is not a sale document.
        /// </summary>
        protected virtual IResult PreProcessSaleDocumentBeforeSave(IDocument document,
            ReturnEventHandler<IResult, ISaleDocument> saleDocumentPreProcessCallback)
        {
            CResult result = new CResult("PreProcessSaleDocumentBeforeSave.Skip");
            try
            {
                ISaleDocument saleDocument = document as ISaleDocument;
                if (saleDocumentPreProcessCallback != null)
                {
                    if (result.Check(saleDocumentPreProcessCallback(saleDocument)).Error)
                        return result;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }
        protected virtual IResult ProcessDocumentAfterSave(IDocument document)
        {
            return new CResult("ProcessDocumentAfterSave.Skip");
        }
        /// <summary>
        /// Hook for unknown documents after saving; the default succeeds without action.
        /// </summary>
        protected virtual IResult ProcessUnknownDocumentAfterSave(IUnknownDocument document)
        {
            return new CResult("ProcessUnknownDocumentAfterSave.Skip");
        }
        #endregion
        #endregion
    }
}
