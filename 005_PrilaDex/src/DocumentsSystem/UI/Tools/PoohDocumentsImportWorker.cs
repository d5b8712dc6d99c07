/*
 * Downloads a list of documents one at a time from the Pooh service into temporary files and hands
 * each file to the base import worker to be saved. The constructor opens a modal progress form and
 * passes it this worker. Start, DownloadFinish and Next then walk currentFileProgressIndex through
 * _documentList. Once the index reaches the end, the queued attachments are saved. The overrides
 * run while a document is being saved. They read the metadata at currentFileProgressIndex to fill
 * the document's fields, accept it in the service, and mark it downloaded there. Queued
 * attachments are tracked by index in _queueIndexes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Symfonia.Common;
using Symfonia.Common.UI.Forms;
using Symfonia.Common.Defs;
using Symfonia.Common.UI.Forms.Extenders.Interface;
using Symfonia.Common.Subjects.UI;

using PrilaDex.UI;
using PrilaDex.UI.ListControl;
using PrilaDex.UI.Repository;
using PrilaDex.UI.Controls.Texts;
using PrilaDex.UI.Tools;
using PrilaDex.UI.Common;
using PrilaDex.UI.Labels;
using PrilaDex.Defs;

using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.DocumentsSystem.BO;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Pooh;
using PrilaDex.DocumentsSystem.UI.Forms.Extenders;

using PrilaDex.ElectronicTaxDeclarations.BO;
using PrilaDex.ElectronicTaxDeclarations.BO.Business;
using PrilaDex.ElectronicTaxDeclarations.Documents;
using PrilaDex.ElectronicTaxDeclarations.Definitions;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using PrilaDex.DocumentsSystem.Services.Types;
using PrilaDex.ElectronicTaxDeclarations.BO.Repositories;
using PrilaDex.Puchatek.AppClient;
using PrilaDex.DocumentsSystem.UI.Controls.DeclarationControlTabs;
using PrilaDex.DocumentsRepository.BO;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.ElectronicTaxDeclarations.Services.Business;

namespace PrilaDex.DocumentsSystem.UI.Tools
{
    public partial class PoohDocumentsImportWorker : CommonDocumentsImportWorker
    {
        /// <summary>
        /// Builds the worker over the given metadata list and blocks in the progress dialog until
        /// the whole import ends.
        /// </summary>
        public PoohDocumentsImportWorker(List<DocumentMetadata> documents)
        {
            IgnoreAllowEDocumentsOnlyManager.ClearContractorValues();

            _documentList = documents;
            _queueIndexes = new List<int>();
            // The form gets the document count for overall progress and a reference to this
            // worker.
            _progress = new Forms.PoohFileProgresForm(_documentList.Count, this);
            // ShowDialog is modal, so the constructor returns only after the dialog closes. Every
            // warning shown with NoPermissionForAcceptDocument during the import therefore happens
            // inside this scope.
            using (new MessengerRepeatAskScope(NoPermissionForAcceptDocument))
            {
                _progress.ShowDialog();
            }
        }

        /// <summary>
        /// Write stream for the file being downloaded; opened in Start and closed in
        /// DownloadFinish.
        /// </summary>
        System.IO.Stream currentStream;
        /// <summary>
        /// Starts downloading the document at currentFileProgressIndex, or saves the queued
        /// attachments once every document has been handled. With three documents, the finish of
        /// index 2 leads through Next to index 3, which equals Count and takes the else branch.
        /// </summary>
        public void Start()
        {
            if (currentFileProgressIndex < _documentList.Count)
            {
                _progress.SetItemProgres(0);
                // Each document gets its own new folder, so two entries with the same Name never
                // overwrite each other's file.
                currentDir = Path.GetTempPath() + "/" + Guid.NewGuid().ToString("N");
                currentFilePath = System.IO.Path.Combine(currentDir, System.IO.Path.GetFileName(_documentList[currentFileProgressIndex].Name));
                currentSenderNIP = _documentList[currentFileProgressIndex].SenderNIP;
                Directory.CreateDirectory(currentDir);
                // The download writes straight into this stream. It must stay open until the
                // download finishes.
                currentStream = System.IO.File.Open(currentFilePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                var downloadState = new PrilaDex.DocumentsSystem.Services.Pooh.DownloadState()
                {
                    DownloadProgresChangedAction = new ProgresChangedAction(_progress.SetItemProgres),
                    DownloadFinishAction = new FinishAction<IResult>(_progress.DownloadFinish)
                };
                _progress.SetItemProgresInfo("Pobieranie pliku: " + _documentList[currentFileProgressIndex].Name);

                // The call only starts the download. Its progress and finish callbacks go to the
                // progress form, not straight to DownloadFinish here.
                FortePoohService.DownloadDocumentAsync(_documentList[currentFileProgressIndex].UUID, currentStream, downloadState);
            }
            else
            {
                // At this point currentFileProgressIndex equals the list count, so the bounds
                // checks in the overrides below are false during queue saving.
                Messenger.ShowResult(SaveAllAttachemntsInQueue());
            }
        }
        /// <summary>
        /// Advances to the next document; the only caller here is DownloadFinish.
        /// </summary>
        public void Next()
        {
            currentFileProgressIndex++;
            Start();
        }
        /// <summary>
        /// Handles a finished download: saves the file only when the result succeeded, then always
        /// moves on. A failed download is shown and skipped, not retried.
        /// </summary>
        public void DownloadFinish(IResult result)
        {
            // Closing first flushes the written bytes, so the save reads the complete file.
            currentStream.Close();
            if (Messenger.ShowResult(result).Success)
            {
                PerformSaveDocument(currentFilePath);
            }
            Next();
        }

        /// <summary>
        /// Tries to give an unrecognised document an issuer by looking up contractors with the
        /// sender's NIP. When several match, only the first is used. When none match, the document
        /// is left as is and the result still succeeds.
        /// </summary>
        protected override IResult ProcessUnknownDocument(UnknownDocument document)
        {
            CResult result = new CResult("ProcessUnknownDocument");
            try
            {
                List<IIdentifier> contractorsIds = null;
                // A lookup error ends the method at once and is carried in the returned result.
                if (result.Check(ContractorService.GetContractorsIds(currentSenderNIP, out contractorsIds)).Error) return result;

                if (contractorsIds != null && contractorsIds.Count > 0)
                    document.AddSubject(new PrilaDex.Documents.DocumentSubjectContractor(contractorsIds[0], new CIdentifier(DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Issuer.Guid)));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Only receivable documents are stamped with the current user, the current time, the Pooh
        /// UUID and the note from the metadata. Other document types pass through unchanged.
        /// </summary>
        protected override void BeforeDocumentSaveTransaction(PrilaDex.Documents.IDocument document)
        {
            var receiveableDocument = document as PrilaDex.Documents.IReceiveableDocument;

            if (receiveableDocument != null)
            {
                receiveableDocument.ReceivedById = CurrentLoginData.UserId;
                receiveableDocument.ReceivedDate = DateTime.Now;
                receiveableDocument.PoohDocumentUUID = _documentList[currentFileProgressIndex].UUID;
                document.Description = _documentList[currentFileProgressIndex].AdditionalNote;
            }
        }

        /// <summary>
        /// After the save, syncs the downloaded-document history for the new id. It then confirms
        /// the download in the service, but only while the index still points into the list.
        /// </summary>
        protected override void AfterDocumentSaveTransaction(PrilaDex.Documents.IDocument document)
        {
            IResult result = FortePoohService.SynchroinzePoohDownloadedDocumentHistory(document.Id);

            if (_documentList.Count > currentFileProgressIndex)
                Messenger.ShowResult(null, null, FortePoohService.MarkDocumentAsDownloaded(_documentList[currentFileProgressIndex].UUID), null, "Operacja potwierdzenia pobrania dokumentu nie powiodła się!");
        }

        /// <summary>
        /// When attachments were queued, marks every recorded index as downloaded; otherwise marks
        /// only the current document. Indexes stay in _queueIndexes for the worker's lifetime, so
        /// once the list is non-empty each call marks all of them again.
        /// </summary>
        protected override void AfterDocumentAttachmentAdd(PrilaDex.Documents.IDocument document)
        {
            if (_queueIndexes.Count > 0)
            {
                foreach (var index in _queueIndexes)
                {
                    if (_documentList.Count > index)
                        Messenger.ShowResult(null, null, FortePoohService.MarkDocumentAsDownloaded(_documentList[index].UUID), null, "Operacja potwierdzenia pobrania dokumentu nie powiodła się!");
                }
            }
            else
            {
                if (_documentList.Count > currentFileProgressIndex)
                    Messenger.ShowResult(null, null, FortePoohService.MarkDocumentAsDownloaded(_documentList[currentFileProgressIndex].UUID), null, "Operacja potwierdzenia pobrania dokumentu nie powiodła się!");
            }
        }

        /// <summary>
        /// Records a queue index for AfterDocumentAttachmentAdd, ignoring indexes outside the list.
        /// </summary>
        protected override void PerformAfterAttachmentAddFromQueue(int index)
        {
            if (_documentList.Count > index)
            {
                _queueIndexes.Add(index);
            }
        }

        /// <summary>
        /// Returns the current document index while it is in range, and null once the list has been
        /// passed.
        /// </summary>
        protected override int? PerformAfterAttachmentAddToQueue()
        {
            if (_documentList.Count > currentFileProgressIndex)
            {
                return currentFileProgressIndex;
            }

            return null;
        }

        /// <summary>
        /// Message id shared by the permission warning in ProcessDocumentAcceptation and the scope
        /// opened in the constructor.
        /// </summary>
        protected static Guid NoPermissionForAcceptDocument = new Guid("a8288a97-3b50-4b06-991c-a004dfed18c8");
        protected override void AddProgress(ProgressFile progress, IResult result, Guid documentTypeId)
        {
            _progress.AddProgressItem(progress, result, documentTypeId);
        }
        /// <summary>
        /// Progress form created in the constructor; download callbacks and progress items go
        /// through it.
        /// </summary>
        private Forms.PoohFileProgresForm _progress;
        private List<DocumentMetadata> _documentList;
        /// <summary>
        /// Position in _documentList; starts at 0 and is raised only by Next.
        /// </summary>
        private int currentFileProgressIndex = 0;
        /// <summary>
        /// Full path of the file being downloaded. GetDocumentSaveErrorMessage compares against it
        /// to spot errors for this file.
        /// </summary>
        private string currentFilePath = "";
        /// <summary>
        /// Sender NIP of the current document, used for contractor lookup and error text.
        /// </summary>
        private string currentSenderNIP;
        private string currentDir = "";
        /// <summary>
        /// Queue indexes collected by PerformAfterAttachmentAddFromQueue.
        /// </summary>
        private List<int> _queueIndexes;

        /// <summary>
        /// Starts from the base error text. Only when the failing file is the current download does
        /// it prefix a message naming the file and the sender NIP. With no document the message
        /// reports a failed save; with a document it also names the document type.
        /// </summary>
        protected override string GetDocumentSaveErrorMessage(CResult result, string fileName, PrilaDex.Documents.IDocument document)
        {
            var errorMessage = _ProcessErrors(result);

            if (fileName == currentFilePath)
            {
                string message = "";
                if (document == null)
                    message = string.Format("Nie udało się zapisać dokumentu '{0}' od kontrahenta o numerze NIP: {1}.", _documentList[currentFileProgressIndex].Name, currentSenderNIP);
                else
                    message = string.Format("Nie udało się utworzyć dokumentu '{2}' z dokumentu '{0}' do kontrahenta o numerze NIP: {1}.", _documentList[currentFileProgressIndex].Name, currentSenderNIP, _GetDocTypeName(document));

                errorMessage = message + "\r\nPowód" + errorMessage;
            }
            return errorMessage;
        }

        /// <summary>
        /// Accepts the current document in the service only when the index is in range, its status
        /// is not Rejected, and the service allows accept/reject. isDocumentAccepted is true only
        /// after AcceptDocument succeeds. A missing permission shows a warning but still returns
        /// success.
        /// </summary>
        protected override IResult ProcessDocumentAcceptation(PrilaDex.Documents.IDocument document, out bool isDocumentAccepted)
        {
            var result = new CResult("ProcessDocumentAcceptation");

            isDocumentAccepted = false;

            try
            {
                if (_documentList.Count > currentFileProgressIndex)
                {
                    var poohDocument = _documentList[currentFileProgressIndex];
                    if (poohDocument.Status != DocumentStatus.Rejected)
                    {
                        if (FortePoohService.CanAcceptRejectDocuments())
                        {
                            // An accept error returns at once with isDocumentAccepted still false.
                            if (result.Check(FortePoohService.AcceptDocument(poohDocument.UUID)).Error) return result;

                            isDocumentAccepted = true;
                        }
                        else
                        {
                            Messenger.ShowWarning(NoPermissionForAcceptDocument, "Brak uprawnień do akceptacji dokumentu w serwisie Międzyfirmami.pl");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Uses the base purchase-document preprocessing, with null as its second argument.
        /// </summary>
        protected override IResult ProcessDocumentBeforeSave(PrilaDex.Documents.IDocument document)
        {
            return base.PreProcessPurchaseDocumentBeforeSave(document, null);
        }
    }
}
