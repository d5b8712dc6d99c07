/*
 * Gives the document-management screens their actions: importing documents from local files or
 * from the Pooh service, sending, signing, converting unknown documents into a new typed document,
 * listing documents, and confirming and validating deletion. Each public entry point builds a
 * CResult, catches exceptions into it and returns it instead of throwing. Sending, signing and
 * conversion each run through a nested CWizard subclass. Its numbered steps carry the user's
 * choices between step controls through their next-click callbacks, and its Perform override does
 * the work with the collected values. Deletion takes two calls: ConfirmDelete asks the user, then
 * ValidateDelete splits the documents into deletable ones and counts of rejection reasons.
 */
using System.Collections.Generic;
using System;
using System.Text;
using Symfonia.Common.Defs;
using PrilaDex.UI;
using PrilaDex.Common;
using PrilaDex.UI.Forms;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.DocumentsSystem.UI.Plugins.Controls;
using PrilaDex.IO;
using PrilaDex.Security;
using PrilaDex.Documents;
using ST = Symfonia.Common.StructTree.Struct;
using PrilaDex.DocumentsRepository.BO;
using System.Collections.ObjectModel;
using PrilaDex.Common.Styles.Generic.Utils;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.Documents.Services;
using Puchatek = PrilaDex.Puchatek.AppClient;
using PrilaDex.DocumentsDb.Common;
using PrilaDex.Tools;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.Common.Styles.Generic;
using PrilaDex.Bookkeeping.BO;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.Automation.Service;

namespace PrilaDex.DocumentsSystem.UI.Plugins
{
    /// <summary>
    /// Implements the document data provider plugin: each method opens a dialog or wizard, or
    /// checks documents, and reports through an IResult.
    /// </summary>
    public class DocumentsManagementPlugin : IDocumentDataProviderPlugin
    {
        #region Implementation of IDocumentDataProviderPlugin

        /// <summary>
        /// Lets the user pick an import source and imports from it. When
        /// FortePoohService.CanDownloadDocuments allows online download, a one-field form asks
        /// which source to use. Cancelling that form returns an empty result and imports nothing.
        /// Without online download the file dialog opens directly.
        /// </summary>
        public global::Symfonia.Common.Defs.IResult ProvideImportDocuments()
        {
            var result = new CResult("DocumentsManagementPlugin.ProvideImportDocuments");
            try
            {
                var useInternet = FortePoohService.CanDownloadDocuments();

                if (useInternet)
                {
                    // Two option keys, "1" and "2", offered in a single select field keyed "1".
                    var optionsDict = new Dictionary<string, string>();
                    optionsDict.Add("1", "www.b2b-invoices.example");
                    optionsDict.Add("2", "pliki");
                    var selectElementsResultList = new List<IInteligentTextValue>();
                    selectElementsResultList.Add(new InteligentTextValue("1", "2", optionsDict));
                    Dictionary<string, string> resultDictionary;
                    if (Messenger.GetFormValues("Wybierz źródło dokumentów", "150614", selectElementsResultList, out resultDictionary) == MessengerResult.OK)
                    {
                        // The answer under field "1" is the chosen option key; only "1" keeps the
                        // online path, any other answer falls back to local files.
                        useInternet = resultDictionary["1"] == "1";
                    }
                    else return result;
                }

                if (useInternet)
                {
                    // The selection form supplies document metadata; closing it with anything but
                    // OK imports nothing and returns success.
                    var form = new SelectDocumentsFromPooh();
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        List<Puchatek::DocumentMetadata> documentList = form.SelectedDocuments;
                        // Check merges the overload's result into this one, so its permission or
                        // import errors reach the caller.
                        result.Check(ProvideImportDocuments(documentList));
                        if (result.Error) return result;
                    }
                }
                else
                {
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.Multiselect = true;

                    // Opens in the folder remembered from the previous import.
                    openFileDialog.InitialDirectory = FileTools.DefaultDocumentPath;
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Files picked in one dialog share a folder, so the first file's directory
                        // is stored as the next starting folder; e.g. picking C:\in\a.pdf and
                        // C:\in\b.pdf stores C:\in.
                        if (openFileDialog.FileNames.Length > 0)
                        {
                            System.IO.FileInfo fi = new System.IO.FileInfo(openFileDialog.FileNames[0]);
                            FileTools.DefaultDocumentPath = fi.Directory.FullName;
                        }

                        // Passes every selected path to the file overload, which performs the
                        // permission check.
                        result.Check(ProvideImportDocuments(openFileDialog.FileNames));
                        if (result.Error) return result;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from the dialogs or the import become errors in the returned result
                // rather than propagating.
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Checks that the current user has the documents-import right before anything else; a
        /// failed check returns its error and FileDocumentsImportWorker is never created, so no
        /// file is read.
        /// </summary>
        public IResult ProvideImportDocuments(string[] filePaths)
        {
            var result = new CResult("DocumentsManagementPlugin.ProvideImportDocuments");
            try
            {
                if (result.Check(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsImport)).Error) return result;

                if (result.Check(new FileDocumentsImportWorker(filePaths).Perform()).Error) return result;

            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Applies the same documents-import permission check as the file overload, then hands the
        /// metadata list chosen from the Pooh service to PoohDocumentsImportWorker.
        /// </summary>
        public IResult ProvideImportDocuments(List<Puchatek::DocumentMetadata> documentList)
        {
            var result = new CResult("DocumentsManagementPlugin.ProvideImportDocuments");
            try
            {
                if (result.Check(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsImport)).Error) return result;

                new Tools.PoohDocumentsImportWorker(documentList);

            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Opens the send wizard only when every document has at least one attachment; otherwise it
        /// shows an error naming the documents without attachments and starts nothing. An empty
        /// list does nothing and returns success.
        /// </summary>
        public IResult ProvideSendDocuments(List<IDocument> documents)
        {
            var result = new CResult("DocumentsManagementPlugin.ProvideSendDocuments");

            //Do wysłania może nie trafić dokument, który nie posiada żadnego załącznika
            List<IDocument> errorDocumentsList = new List<IDocument>();

            try
            {
                // Example: three documents where only the second has no attachments give a
                // one-entry error list, so the single-document message is shown and no wizard
                // opens.
                if (documents.Count > 0)
                {
                    foreach (Documents.IDocument document in documents)
                    {
                        if (document.Attachments.Count == 0)
                        {
                            errorDocumentsList.Add(document);
                        }
                    }

                    if (errorDocumentsList.Count == 0)
                    {
                        WizardService.Show(new DocumentsManagementPlugin.SendDocumentsWizard(documents));
                    }
                    else
                    {
                        // One offender gets a single sentence; several get a header followed by
                        // one line per document. Both forms read Subjects[0], so a document
                        // without subjects raises an exception that the catch below stores in the
                        // result.
                        if (errorDocumentsList.Count == 1)
                        {
                            IDocument agreement = errorDocumentsList[0];

                            Messenger.ShowError(string.Format("Brak odpowiedniego załącznika w umowie o numerze \"{0}\", dla kontrahenta {1}.", agreement.Number, agreement.Subjects[0].Name));
                        }
                        else
                        {
                            string errorMessage = "Brak odpowiedniego załącznika w umowach:\n";

                            foreach (IDocument agreement in errorDocumentsList)
                            {
                                errorMessage += string.Format("o numerze \"{0}\", dla kontrahenta {1}\n", agreement.Number, agreement.Subjects[0].Name);
                            }

                            Messenger.ShowError(errorMessage);
                        }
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
        /// Opens the conversion wizard for a non-empty list; an empty list returns success without
        /// showing anything.
        /// </summary>
        public IResult ProvideCreateInvoiceFromUnknownFiles(List<IDocument> documents)
        {
            var result = new CResult("DocumentsManagementPlugin.ProvideCreateInvoiceFromUnknownFiles");
            try
            {
                if (documents.Count > 0)
                    WizardService.Show(new DocumentsManagementPlugin.CreateInvoiceFromUnknownFilesWizard(documents));
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }

        /// <param name="document">Dokument, który będzie edytowany.</param>
        /// <returns>Rezultat operacji.</returns>
        public IResult ProvideEditDocument(IDocument document)
        {
            // Returns a fresh result without using the document.
            var result = new CResult("DocumentsManagementPlugin.ProvideEditDocument");
            return result;
        }

        /// <summary>
        /// Potwierdza zamiar usunięcia dokumentu.
        /// </summary>
        /// <param name="multiple">Parametru wejściowy - określa, czy usuwanych jest wiele dokumentów.</param>
        /// <param name="delete">Parametru wyjściowy - określa, czy usuwać dokumenty.</param>
        /// <returns>Rezultat operacji.</returns>
        public IResult ConfirmDelete(bool multiple, out bool delete)
        {
            // Starts as false, so any answer other than Yes leaves deletion off.
            delete = false;

            var result = new CResult("DocumentsManagementPlugin.ConfirmDelete");

            // The wording depends on multiple. A No answer adds a warning to the result, so the
            // caller can tell a cancellation from an error.
            if (Messenger.AskYesNo(multiple ? "Czy na pewno chcesz usunąć zaznaczone dokumenty?" : "Czy na pewno chcesz usunąć wybrany dokument ?") == MessengerResult.Yes)
                delete = true;
            else
                result.Add(new SCTWarning("Anulowano akcję usuwania dokumentu"));

            return result;
        }

        /// <summary>
        /// Weryfikuje czy dane powinny być usunięte.
        /// </summary>
        /// <param name="documents">Podlegające operacji dokumenty.</param>
        /// <param name="validDocument">Lista dokumentów, które mogą zostac usunięte.</param>
        /// <param name="invalidDocuments">Lista dokumentów, których nie udało się usunąć. Zawiera Dictionary zawierające komunikat wyjaśniający, czemu nie udało się usunąć danego dokumentu i jego numer.</param>
        /// <returns>Rezultat operacji.</returns>
        public IResult ValidateDelete(IEnumerable<IDocument> documents, out List<IDocument> validDocument, out Dictionary<string, int> invalidDocuments)
        {
            // Each document passes through the rules below in order. A failing rule clears
            // isDocValid and overwrites message, so an invalid document is counted once, under the
            // text of the last rule it failed.
            CResult result = new CResult("DocumentsManagementPlugin.ValidateDelete");

            // Both outputs are created before the loop, so they are non-null even for an empty
            // input or when an exception stops the loop early.
            validDocument = new List<IDocument>();

            bool isDocValid = true;
            invalidDocuments = new Dictionary<string, int>();

            // message is not reset per document. It is read only when isDocValid is false, and
            // every rule that clears the flag also sets the text.
            var message = string.Empty;
            try
            {
                foreach (IDocument doc in documents)
                {
                    isDocValid = true;

                    IDocumentsType docsType;
                    // The type's provider materialises the document, so type-specific interfaces
                    // can be tested below. A type without a provider throws, which ends the whole
                    // loop through the catch.
                    CResult.Verify(FDocumentsTypes.GetDocumentsType(doc.TypeId, out docsType));
                    var documentProvider = docsType.DocumentProvider;
                    if (documentProvider == null)
                    {
                        throw new Exception("Nie można utworzyć instancji dokumentu bez zdefiniowanego dostawcy dokumentów");
                    }
                    var docItem = documentProvider.CreateDocument(doc);

                    // Null when the provider's document is not importable; that case is handled by
                    // the type-based branch further down.
                    var importedDocItem = docItem as IImportableDocument;

                    //sprawdzenie czy dokument jest zablokowany do edycji przez innego użytkownika
                    var itemLock = new PrilaDex.Common.ListedDetailedElementLock((IListedDetailedElement)new ListedDetailedDocument(docItem, Tools.ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(docsType.Id.GuidId)), PrilaDex.Common.LockTypeEnum.Update, Symfonia.Common.Defs.FConfig.ConfigurationProductLine == Symfonia.Common.Defs.EConfigurationProductLine.Accounting);
                    // If the lock cannot be taken, another user holds the document and it is
                    // rejected.
                    if (ListedDetailedElementLockService.LockResource(itemLock).Success == false)
                    {
                        isDocValid = false;
                        message = "Nie można usunąć dokumentu. Dane zablokowane przez innego użytkownika.";
                    }
                    //Od razu unlockujemy zasób, żeby nie zablokować ręcznego usunięcia w tej sesji
                    ListedDetailedElementLockService.UnlockResource(itemLock);

                    // The origin rules are skipped entirely in tax-office mode.
                    if (!CommonDataService.IsInTaxOfficeMode)
                    {
                        // For documents that are not importable, own orders and own warehouse
                        // documents are always rejected. Sale documents are rejected unless the
                        // provider returned a SaleDocument whose Possible2Remove is true.
                        if (importedDocItem == null)
                        {
                            bool possibleToRemove = false;
                            if (doc.TypeId.GuidId == DocumentsHierarchy.Types.Own.SaleDocuments.Guid)
                            {
                                var saleDocument = docItem as SaleDocument;
                                possibleToRemove = saleDocument != null && saleDocument.Possible2Remove();
                            }

                            if (doc.TypeId.GuidId == DocumentsHierarchy.Types.Own.OwnOrders.Guid
                                || (doc.TypeId.GuidId == DocumentsHierarchy.Types.Own.SaleDocuments.Guid && !possibleToRemove)
                                || doc.TypeId.GuidId == DocumentsHierarchy.Types.Own.OwnWarehouseDocuments.Guid)
                            {
                                isDocValid = false;
                                message = "Nie można usuwać dokumentów wystawionych w innych aplikacjach";
                            }
                        }
                        else if (!importedDocItem.IsFromOutside)
                        {
                            isDocValid = false;
                            message = "Nie można usuwać dokumentów wystawionych w innych aplikacjach";
                        }
                        else if (FClientDocuments.IsDocumentImportedByAnyone(doc.Id.IntId))
                        {
                            isDocValid = false;
                            message = "Nie można usuwać dokumentów zaimportowanych przez inne aplikacje";
                        }
                    }

                    // (deklaracje EDX) - sprawdzenie czy dokument jest deklaracją i czy nie jest deklaracją, która została zatwierdzona oraz czy użytkownik ma uprawnienie.
                    if (docsType.Id.GuidId == DocumentsHierarchy.Types.Own.Declarations.Tax.Guid)
                    {
                        var taxDeclaration = docItem as ITaxDeclaration;
                        if (!SecurityManager.GetCurrentUserOperationRight(PermissionData.EDX_Permission_DeclarationDelete))
                        {
                            isDocValid = false;
                            var operMsg = SecurityManager.GetModuleRightOperation(PermissionData.EDX_Permission_DeclarationDelete);
                            // The operation's name is quoted when SecurityManager can find it;
                            // otherwise the quotes stay empty.
                            message = string.Format("Brak uprawnienia do operacji: '" + (operMsg == null ? null : operMsg.Name) + "'");
                        }
                        else if (taxDeclaration.IsConfirmed &&
                            taxDeclaration.GateType == GateType.Electronic)
                        {
                            isDocValid = false;
                            message = string.Format("Deklaracja '{0}' została potwierdzona.\nNie można usunąć potwierdzonej deklaracji.", taxDeclaration.DocumentNameToModulesRecognition);
                        }
                        else if (taxDeclaration.IsSent &&
                            !taxDeclaration.IsRejected &&
                            taxDeclaration.GateType == GateType.Electronic)
                        {
                            isDocValid = false;
                            message = string.Format("Deklaracja '{0}' została wysłana.\nNie można usunąć przetwarzanej deklaracji.", taxDeclaration.DocumentNameToModulesRecognition);
                        }
                    }

                    // (JPK-i) - sprawdzenie czy dokument nie jest paczką JPK, którę została zatwierdzona oraz czy użytkownik ma uprawnienie.
                    if (docsType.Id.GuidId == DocumentsHierarchy.Types.Jpk.Guid || docsType.Id.GuidId == DocumentsHierarchy.Types.Jpk.JpkVat7.Guid)
                    {
                        var jpkReport = docItem as IJpkReport;
                        if (!SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_JpkDelete))
                        {
                            isDocValid = false;
                            var operMsg = SecurityManager.GetModuleRightOperation(PermissionData.RDF_Permission_JpkDelete);
                            message = string.Format("Brak uprawnienia do operacji: '" + (operMsg == null ? null : operMsg.Name) + "'");
                        }
                        else if (jpkReport.IsConfirmed &&
                            jpkReport.GateType == GateType.Electronic)
                        {
                            isDocValid = false;
                            message = string.Format("Deklaracja '{0}' została potwierdzona.\nNie można usunąć potwierdzonej deklaracji.", System.IO.Path.GetFileNameWithoutExtension(jpkReport.HyperLink));
                        }
                        else if (jpkReport.IsSent &&
                            !jpkReport.IsRejected &&
                            jpkReport.GateType == GateType.Electronic)
                        {
                            isDocValid = false;
                            message = string.Format("Deklaracja '{0}' została wysłana.\nNie można usunąć przetwarzanej deklaracji.", System.IO.Path.GetFileNameWithoutExtension(jpkReport.HyperLink));
                        }
                    }

                    // #53162 sprawdź czy dokument jest dokumentem archiwalnym (tzn. ma cechę: Identyfikator dokumetu w innych modułach) ?
                    if ((doc.DocumentsType.Name.Equals("Dokument archiwalny")) && (doc.Features[4] != null))
                    {
                        var selectedDocumentGuid = doc.Features[4]?.Value as CIdentifier;
                        if (selectedDocumentGuid != null)
                        {
                            var docGuid = selectedDocumentGuid.GuidId;

                            if (IsDocumentNotDeletedInFk(docGuid)
                                && !PrilaDex.UI.Common.TempControlScope.CreatedByOwnerModule)
                            {
                                isDocValid = false;
                                message = "Nie można usunąć dokumentu, który ma powiązanie z dokumentem w FK. \nLiczba dokumentów, których nie udało się usunąć";
                            }
                        }
                    }


                    // Valid documents are collected and rejected ones are tallied per message.
                    // Example: two locked documents and one blocked sale document give a
                    // dictionary with the lock text counted 2 and the other-applications text
                    // counted 1.
                    if (isDocValid)
                    {
                        validDocument.Add(doc);
                    }
                    else
                    {
                        if (!invalidDocuments.ContainsKey(message))
                        {
                            invalidDocuments.Add(message, 1);
                        }
                        else
                        {
                            invalidDocuments[message]++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // After an exception, documents already classified stay in the outputs; the
                // remaining ones appear in neither.
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Określa, czy dokument był wcześniej usuwany z FK.
        /// </summary>
        /// <param name="deletedInternalStateId"></param>
        /// <returns></returns>
        private bool IsDocumentNotDeletedInFk(Guid deletedInternalStateId)
        {
            // The negation of IsDocumentDeletedInFk, read by the archive-document rule above.
            return !IsDocumentDeletedInFk(deletedInternalStateId);
        }

        /// <summary>
        /// Określa, czy dokument był wcześniej usuwany z FK.
        /// </summary>
        /// <param name="deletedInternalStateId"></param>
        /// <returns></returns>
        private bool IsDocumentDeletedInFk(Guid deletedInternalStateId)
        {
            // True only when the guid equals the Registered status element's guid; any other
            // value, Guid.Empty included, gives false.
            return (deletedInternalStateId == DocumentsHierarchy.Dictionaries.Statuses.Elements.Registered.Guid);
        }

        /// <summary>
        /// Prezentuje liste elementów.
        /// </summary>
        /// <param name="et">Element. Zazwyczaj typ dokumentu, z którego zostaną pobrane elementy.</param>
        /// <param name="filters">Filtry użytkownika.</param>
        /// <param name="previewFilter">Czy uruchomić pracę na poprzednim filtrze. W przypadku braku pracy na poprzednim filtrze decyzje podejmije system</param>
        /// <param name="allowUserFilters">Czy w oknie będzie dostępny filtr użytkownika</param>
        /// <param name="allowUserFilterEdit">Czy w okienku z filtrem można będzie edytować filtr</param>
        /// <param name="fixedFilter">Czy filtrowanie jest z pracą na wartościach stału</param>
        /// <returns> rezultat wykonania metody </returns>
        public IResult ProvideShowDocuments(IListedDetailedElementType et, List<IListedDetailedElementFeatureGroupValue> filters, bool previewFilter, bool allowUserFilters, bool allowUserFilterEdit, bool fixedFilter)
        {
            var result = new CResult("DocumentsManagementPlugin.ProvideShowDocuments");

            try
            {
                // The detail-control handler is looked up for the same element type, and the using
                // block disposes the modal form once ShowDialog returns.
                using (ShowElementsForm form = new ShowElementsForm(et, filters, DocumentsUIManager.GetDetailControlHandler(et), previewFilter, allowUserFilters, allowUserFilterEdit, fixedFilter))
                {
                    // Binds the form's help keyword before it is shown.
                    form.HelpProvider.SetHelpKeyword(form, "150531");
                    form.ShowDialog();
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }

        /// <summary>
		/// Podpisuje wybrane dokumenty.
		/// </summary>
		/// <returns>Rezultat operacji.</returns>
		/// <param name="documents">Lista dokumentów do podpisania</param>
		public IResult ProvideSignDocuments(IEnumerable<IDocument> documents)
        {
            var result = CResult.New("ProvideSignDocuments");
            try
            {
                // Copies the sequence into a List because the wizard takes one. The wizard
                // constructor throws for a canceled invoice; that exception lands in the catch and
                // the wizard is never shown.
                var docs = new List<IDocument>();
                docs.AddRange(documents);
                WizardService.Show(new DocumentsManagementPlugin.SignDocumentsWizard(docs));
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Builds the extra company-creation step backed by WizardPoohService. The service gets the
        /// caller's company-and-licence callback, and its AfterNextStepClicked runs on Next. The
        /// returned list is empty if building the step throws.
        /// </summary>
        public IList<IWizardStep> ProvideCreateCompanyWithAdditonalPoohServiceSteps(NotifyOutEventHandler<Symfonia.Common.Subjects.Company.ICompany, Symfonia.Common.Licencing.ILicence> getCompanyAndLicenceData)
        {
            var result = CResult.New("ProvideCreateCompanyWithAdditonalPoohServiceSteps");
            IList<IWizardStep> steps = new List<IWizardStep>();
            WizardPoohService pooh = new WizardPoohService();
            try
            {
                pooh.CompanyAndLicenceData = getCompanyAndLicenceData;
                steps.Add(new CustomWizardStepSMF<WizardPoohService>("b2b-invoices.example", pooh, pooh.AfterNextStepClicked));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return steps;
        }
        #endregion

        #region Nested type: CreateInvoiceFromUnknownFilesWizard

        /// <summary>
        /// Turns one or more unknown documents into a single new document. The steps pick the type
        /// and files, then the details. Perform saves the new document, moves the sources' history
        /// onto it and deletes the sources in one transaction scope.
        /// </summary>
        public class CreateInvoiceFromUnknownFilesWizard : CWizard
        {
            private List<IDocument> _documents;

            private WizSelectFiles2Document _ctrlWizSelectFiles2Document;

            private WizCreateDocDetails _ctrlWizCreateDocDetails;

            private WizPerformDetails _PerformStepDetails;

            /// <summary>
            /// Set by Perform once the new document is saved. NotifyShowDetails reads it to preview
            /// the result.
            /// </summary>
            private IDocument createdDocument = null;

            public CreateInvoiceFromUnknownFilesWizard(List<IDocument> Documents)
            {
                _documents = Documents;

                // The perform step's details control gets NotifyShowDetails as its callback, so
                // the user can preview the created document from the final page.
                _PerformStepDetails = new WizPerformDetails(this.NotifyShowDetails);

                PerformStep = new PrilaDex.UI.Controls.WizardPerform(_PerformStepDetails);

                IDocumentSubject subject = null;

                var tmpAttachment = new List<IAttachment>();

                // Only the first attachment of each source is offered, and only when it is a file.
                // The subject comes from the first source that has any. Example: source A has a
                // file attachment and no subjects, and source B has a link attachment and subject
                // S; the offer is A's file, with subject S.
                foreach (var item in _documents)
                {
                    if (item.Attachments != null)
                    {
                        if (item.Attachments.Count > 0)
                        {
                            if (item.Attachments[0].Type == AttachmentType.File)
                            {
                                tmpAttachment.Add(item.Attachments[0]);
                            }
                        }
                    }

                    if (subject == null)
                        if (item.Subjects != null)
                            if (item.Subjects.Count > 0)
                                subject = item.Subjects[0];
                }

                _ctrlWizCreateDocDetails = new WizCreateDocDetails();
                // The file-selection control receives the details control so that its next handler
                // can prepare the details step.
                _ctrlWizSelectFiles2Document = new WizSelectFiles2Document(tmpAttachment, _ctrlWizCreateDocDetails, subject);

                // Electronic-invoice wording is used only when a plugin is registered and allows
                // electronic documents only; otherwise the generic document wording applies.
                var fFaktura = Services.DocumentsSystemManager.DocumentsSystemPlugin != null && Services.DocumentsSystemManager.DocumentsSystemPlugin.AllowElectronicDocumentsOnly;

                string sFaktura;
                string sSzczegoly;
                if (fFaktura)
                {
                    sFaktura = "e-Faktury";
                    sSzczegoly = "e-Fakturę";
                }
                else
                {
                    sFaktura = "dokumentu";
                    sSzczegoly = "dokument";
                }

                // Steps are keyed 0 to 2; the last is a text-only confirmation with no callback.
                Steps.Add(0, new CustomWizardStep<WizSelectFiles2Document>("Typ dokumentu", _ctrlWizSelectFiles2Document, this._ctrlWizSelectFiles2Document.AfterWizardNextClicked));
                Steps.Add(1, new CustomWizardStep<WizCreateDocDetails>(string.Format("Szczegóły {0}", sFaktura), _ctrlWizCreateDocDetails, this._ctrlWizCreateDocDetails.AfterWizardNextClicked));
                Steps.Add(2, new TextWizardStep("Zakończenie", string.Format("Kliknij zakończ aby utworzyć {0}.", sSzczegoly)));

                Title = string.Format("Tworzenie {0}", sFaktura);
                // The parameter list's count chooses a singular or plural description.
                Description = Documents.Count < 2 ? string.Format("Tworzenie {0} z nieznanego", sFaktura) : string.Format("Tworzenie {0} z nieznanych", sFaktura);

                HelpKeyWord = "150211";
            }

            /// <summary>
            /// Previews only file attachments; null or other types do nothing. A failed preview
            /// result goes through SCTUtility.Verify.
            /// </summary>
            private void OpenAttachmentFile(IAttachment attachment)
            {
                if (attachment != null)
                    if (attachment.Type == AttachmentType.File)
                        SCTUtility.Verify(FDocuments.PreviewAttachment(attachment));
            }

            /// <summary>
            /// Looks for the first file attachment of createdDocument whose content type is
            /// OriginalDocument and previews it. If none exists, the result gets an error. The
            /// finally block still runs after the early return, so that error is shown to the user.
            /// </summary>
            private void NotifyShowDetails()
            {
                CResult result = new CResult("CreateInvoiceFromUnknownFilesWizard.NotifyShowDetails");
                try
                {
                    IAttachment docAtt = null;

                    foreach (var item in createdDocument.Attachments)
                    {
                        if (item.ContentType != null)
                        {
                            if (item.Type == AttachmentType.File)
                            {
                                if (item.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid)
                                {
                                    docAtt = item;
                                    break;
                                }
                            }
                        }
                    }

                    if (docAtt == null)
                    {
                        result.AddInfo("Nie można pokazać dokumentu.");
                        result.Add(new Exception("Żaden z załączników nie został oznaczony jako 'dokument'."));
                        return;
                    }

                    OpenAttachmentFile(docAtt);
                }
                catch (Exception ex)
                {
                    result.Add(ex);
                }
                finally
                {
                    if (result.Error)
                        Messenger.ShowResult(result);
                }
            }

            public override void Perform()
            {
                var result = new CResult("CreateInvoiceFromUnknownFilesWizard.Perform");

                try
                {
                    #region Zapisanie informacji "Podjęto próbę utworzenia z dokumentu nieznanego" na dokumencie źródłowym

                    // Each source document gets an attempted-conversion history entry with the
                    // source file in parentheses, e.g. " ( scan.pdf )". These entries are written
                    // before the transaction scope opens.
                    if (_documents != null && _documents.Count > 0)
                    {
                        foreach (IDocument srcDocument in _documents)
                        {
                            var unknDoc = new UnknownDocument(srcDocument);
                            string fileName = " ( " + unknDoc.File + " )";
                            result.CheckAndVerify(FDocumentsHistory.LogOnDocumentOperation(srcDocument.Id, DocumentHistoryLabels.EffortToCreateDocument + fileName, DocumentsHierarchy.OperationTypes.EffortToCreateDocument.Id));
                        }
                    }

                    #endregion

                    #region Przygotowanie dodatkowych załączników

                    List<IAttachment> listOfAttachments = new List<IAttachment>();

                    // newContentTypesGuids maps each additional source attachment to the
                    // content-type guid chosen for it. Guid.Empty leaves the content type null.
                    // Each entry becomes a new file attachment that copies the name, content,
                    // length and description.
                    if (_ctrlWizSelectFiles2Document.newContentTypesGuids != null && _ctrlWizSelectFiles2Document.newContentTypesGuids.Count > 0)
                    {
                        foreach (var newContentTypeGuid in _ctrlWizSelectFiles2Document.newContentTypesGuids)
                        {
                            IAttachmentContentType contentType = null;

                            var contentGuid = newContentTypeGuid.Value;
                            if (contentGuid != Guid.Empty)
                            {
                                ST.IElement attType;
                                result.CheckAndVerify(ST.FElements.GetElementByGuid(contentGuid, out attType));
                                contentType = new AttachmentContentType(attType);
                            }

                            IAttachment attSrc = newContentTypeGuid.Key;

                            var attachment = new Attachment(AttachmentType.File, attSrc.Name, contentType, attSrc.Content.Length, attSrc.Content, attSrc.Description);
                            listOfAttachments.Add(attachment);
                        }
                    }

                    #endregion

                    // Everything from here on is completed only when trans.Complete is reached
                    // with a successful result.
                    using (TransScope trans = new TransScope())
                    {
                        var doc = _ctrlWizCreateDocDetails.Document;

                        foreach (var item in listOfAttachments)
                            doc.AddAttachment(item);

                        // The selected type's provider may adjust the document before saving;
                        // types without a provider skip this.
                        if (_ctrlWizSelectFiles2Document.SelectedDocumentsType.DocumentProvider != null)
                            result.CheckAndVerify(_ctrlWizSelectFiles2Document.SelectedDocumentsType.DocumentProvider.PreprocessDocument(doc));

                        // sekcja: PreprocessDocument, mogła już ustawić numer PUUID na dokumencie, wtedy przepisujemy go nowemu dokumentowi

                        var rcvDoc = doc as IReceiveableDocument;

                        // When the new document has no PUUID yet, it takes one from the first
                        // source that has one, along with that source's description. Example:
                        // description "X" and a source with description "Y" give "X\r\nY". Later
                        // sources are skipped because the PUUID is now set.
                        if (_documents != null && _documents.Count > 0 && rcvDoc != null)
                        {
                            foreach (IDocument srcDocument in _documents)
                            {
                                UnknownDocument srcDoc = new UnknownDocument(srcDocument);

                                if (!rcvDoc.PoohDocumentUUID.HasValue && srcDoc.PoohDocumentUUID.HasValue)
                                {
                                    rcvDoc.PoohDocumentUUID = srcDoc.PoohDocumentUUID;

                                    if (!string.IsNullOrEmpty(doc.Description))
                                        doc.Description += "\r\n";

                                    doc.Description += srcDoc.Description;
                                }
                            }
                        }

                        // Saves under a permission scope that grants the conversion and import
                        // rights.
                        using (SecurityManager.CreatePermissionScope(PermissionData.RDF_Permission_UnknownDocumentsConversion,
                                          PermissionData.RDF_Permission_DocumentsImport))
                        {
                            result.CheckAndVerify(FDocuments.SaveDocument(doc));
                        }

                        // dodanie informacji do historii dokumentu, że został utworzony z nieznanego

                        createdDocument = doc;

                        // The created-from-unknown history entry is written only if every step so
                        // far succeeded.
                        if (result.Success)
                        {
                            SCTUtility.Verify(FDocumentsHistory.LogOnDocumentOperation(doc.Id, DocumentHistoryLabels.DocumentCreatedFromUnknown, DocumentsHierarchy.OperationTypes.DocumentCreatedFromUnknown.Id));
                        }

                        // przy okazji przypisania wszystkich załączników z nieznanego dokumentu do nowo utworzonego trzeba też przepisać w magiczny sposób historię

                        if (_documents != null && _documents.Count > 0)
                        {
                            // Moves each source's history onto the new document, then deletes all
                            // sources at once under a scope granting the conversion and delete
                            // rights.
                            var idDocsToDelete = new List<IIdentifier>();

                            foreach (IDocument srcDocument in _documents)
                            {
                                idDocsToDelete.Add(srcDocument.Id);

                                result.CheckAndVerify(FDocumentsHistory.ChangeHistoryOwner(srcDocument.Id, createdDocument.Id));
                            }

                            //  przechodzimy do bieżącego usunięcia dokumentu nieznanego

                            using (SecurityManager.CreatePermissionScope(PermissionData.RDF_Permission_UnknownDocumentsConversion,
                                           PermissionData.RDF_Permission_DocumentsDelete))
                            {
                                result.CheckAndVerify(FDocuments.RemoveDocuments(idDocsToDelete.ToArray()));
                            }
                        }

                        // On any error Complete is skipped, so the scope is disposed uncompleted.
                        if (result.Success)
                        {
                            trans.Complete();
                        }
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are shown to the user at once. Any error result is then also
                    // stored on the perform details below.
                    result.Add(e);

                    Messenger.ShowResult(result);
                }

                if (result.Error)
                    _PerformStepDetails.ResError = result;
            }
        }

        #endregion

        #region Nested type: SendDocumentsWizard

        /// <summary>
        /// Sends documents through the steps recipient, sending way, an optional extra-files choice
        /// and a summary. Perform sends each document in turn with the collected choices.
        /// </summary>
        public class SendDocumentsWizard : CWizard
        {
            private WizardDocumentsPerformStep _performStep;

            private WizardDocumentsSendRecipient _ctrlRecipient;
            private WizardDocumentsSendWay _ctrlWay;
            private WizardDocumentSendAttachmentsChoise ctrlAttachmentChoise;
            private WizardDocumentsSendSummary _ctrlSummary;

            List<IDocument> _documents;
            /// <summary>
            /// Filled only by the extra-files step. When that step is absent it stays empty, and
            /// every document is sent with a null attachment selection.
            /// </summary>
            Dictionary<IIdentifier, Collection<IAttachment>> attachmentsToSend = new Dictionary<IIdentifier, Collection<IAttachment>>();

            /// <summary>
            /// Each flag is true when at least one document matches the corresponding predicate.
            /// The flags decide which recipients the recipient control offers.
            /// </summary>
            private bool _ownElectronic;
            private bool _ownInvoices;
            private bool _ownOther;
            private bool _agreements;
            private bool _foreignElectronic;
            private bool _foreignInvoices;
            private bool _foreignOther;
            private bool _other;
            private bool _notSent;
            private bool _canceledInvoice;
            private bool poohAgreement;

            public SendDocumentsWizard(List<IDocument> documents)
            {
                _documents = documents;

                // Progress is sized to the number of documents; Perform adds one entry per
                // document.
                _performStep = new WizardDocumentsPerformStep(_documents.Count);

                //Definicja filtrów na poszczegolne operacje
                _ownElectronic = (_documents.Find(new Services.OwnElectronicInvoicesPredicate().Predicate) != null);
                _ownInvoices = (_documents.Find(new Services.OwnPaperInvoicesPredicate().Predicate) != null);
                _ownOther = (_documents.Find(new Services.OwnOtherThenInvoiceAndSendingAgreementPredicate().Predicate) != null);
                _agreements = (_documents.Find(new Services.AgreementsPredicate().Predicate) != null);

                _foreignElectronic = (_documents.Find(new Services.ForeignElectronicInvoicesPredicate().Predicate) != null);
                _foreignInvoices = (_documents.Find(new Services.ForeignPaperInvoicesPredicate().Predicate) != null);
                _foreignOther = (_documents.Find(new Services.ForeignOtherPredicate().Predicate) != null);

                _other = (_documents.Find(new Services.OtherPredicate().Predicate) != null);

                poohAgreement = (_documents.Find(new Services.PoohAgreementsPredicate().Predicate) != null);
                _notSent = (_documents.Find(new Services.NotSentSendableDocumentPredicate().Predicate) != null);
                _canceledInvoice = (_documents.Find(new Services.CanceledInvoicePredicate().Predicate) != null);
                //Definicja kontrolek:
                _ctrlRecipient = new WizardDocumentsSendRecipient(_documents.Count > 1, _ownElectronic, _foreignElectronic, _ownInvoices, _foreignInvoices, _agreements, _ownOther, _foreignOther, _other, _notSent, _canceledInvoice
            , poohAgreement
                                                                    );

                _ctrlWay = new WizardDocumentsSendWay(documents, _ownElectronic);
                ctrlAttachmentChoise = new WizardDocumentSendAttachmentsChoise(_documents);
                _ctrlSummary = new WizardDocumentsSendSummary(_documents.Count > 1 ? 
                    "Kliknij zakończ aby wysłać dokumenty." : "Kliknij zakończ aby wysłać dokument.");

                Steps.Add(0, new CustomWizardStep<WizardDocumentsSendRecipient>("Odbiorca", _ctrlRecipient, _AfterWizardRecipientNextClicked));
                Steps.Add(1, new CustomWizardStep<WizardDocumentsSendWay>("Sposób wysyłki", _ctrlWay, _AfterWizardWayNextClicked));

                //Czy należy dodać opcjonalny step
                int stepVal = 2;
                if (ctrlAttachmentChoise.IsAnyAttachmentToShow)
                {
                    stepVal = 3;
                    Steps.Add(2, new CustomWizardStep<WizardDocumentSendAttachmentsChoise>("Pliki dodatkowe",
                        ctrlAttachmentChoise, AfterWizardAttachmentsNextClicked));
                }
                // The summary step has no next callback; whether Next is allowed comes from the
                // summary control.
                Steps.Add(stepVal, new CustomWizardStep<WizardDocumentsSendSummary>("Wysyłka",
                                                                                     _ctrlSummary, null,
                                                                                     _ctrlSummary.AllowNext));

                if (_documents.Count > 1)
                {
                    this.Title = "Wysyłanie dokumentów";
                    this.Description = "Wysyłanie dokumentów";
                }
                else
                {
                    this.Title = "Wysyłanie dokumentu";
                    this.Description = "Wysyłanie dokumentu";
                }

                HelpKeyWord = "150210";
            }

            public override void Perform()
            {
                // sendActsAsSignAndSend is passed to every SendDocument call.
                bool sendActsAsSignAndSend = ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_SendActsAsSignAndSend);
                bool allowSendingNotSignedDocuments = ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_Allow_Sending_NotSigned);

                // The recipient permission check is verified once, before any document is sent.
                SCTUtility.Verify(FDocumentsSending.CheckSendingRecipientPermissions(_ctrlRecipient.Recipient));
                // These flags and portalUsername are passed by ref to each SendDocument call, so
                // state set while sending one document carries into the later calls.
                bool fromComboMail = false;
                bool fromComboDisk = false;
                bool askAboutEmailAddress = false;

                bool sendAsMultiple = (_documents.Count > 1);

                string warnDocs = "";
                int invalidDocCounter = 0;
                string invalidDocs = string.Empty;

                StringBuilder errorInformation = new StringBuilder();

                Services.SignDocumentData portalUsername = null;

                foreach (IDocument document in _documents)
                {
                    // A BadResultException is shown and the loop moves on to the next document.
                    // Progress is recorded for every document in finally, whatever the outcome.
                    try
                    {
                        string invalidDoc, errorMsg, warnDoc;

                        CResult.Verify(FDocumentsSending.SendDocument(
                            document
                           , _ctrlWay.Way
                           , _ctrlRecipient.Recipient
                           , _ctrlWay.SpecificEmail
                           , _ctrlWay.Folder
                           , _ctrlWay.AddDocumentNumberToFilename
                           , _GetDocumentAttachmentsToSend(document.Id)
                           , sendActsAsSignAndSend
                           , sendAsMultiple
                           , ref fromComboDisk
                           , ref fromComboMail
                           , ref askAboutEmailAddress
                           , ref portalUsername
                           , out invalidDoc
                           , out errorMsg
                           , out warnDoc
                        ));

                        // Non-empty out strings are aggregated: invalidDoc collects unsigned
                        // documents, errorMsg collects failures and warnDoc collects already-sent
                        // documents. All three are reported after the loop.
                        if (!string.IsNullOrEmpty(invalidDoc))
                        {
                            ++invalidDocCounter;
                            invalidDocs += invalidDoc;
                        }

                        if (!String.IsNullOrEmpty(errorMsg))
                        {
                            errorInformation.Append(errorMsg + Environment.NewLine);
                        }

                        if (!String.IsNullOrEmpty(warnDoc))
                        {
                            warnDocs += warnDoc;
                        }
                    }
                    catch (BadResultException bre)
                    {
                        Messenger.ShowError(bre.Result);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        _performStep.AddDocument2Progress(document, new CResult(""));
                    }
                }

                if (warnDocs != "")
                {
                    Messenger.ShowWarning(string.Format("Dokumenty o numerach:\r\n{0}zostały już wcześniej wysłane i nie mogą zostać wysłane ponownie", warnDocs));
                }

                // One unsigned document gets a singular warning with its trimmed number; e.g. two
                // get the plural form with both numbers concatenated as returned.
                if (invalidDocCounter > 0)
                {
                    if (invalidDocCounter == 1)
                    {
                        Messenger.ShowWarning(string.Format("Dokument o numerze: {0} nie został wcześniej podpisany i nie może zostać wysłany przy obecnych ustawieniach systemu", invalidDocs.Trim()));
                    }
                    else
                    {
                        Messenger.ShowWarning(string.Format("Dokumenty o numerach:\r\n{0}nie zostały wcześniej podpisane i nie mogą zostać wysłane przy obecnych ustawieniach systemu", invalidDocs));
                    }
                }

                // Errors are joined with newlines and shown once, and only when the text is not
                // blank.
                if (errorInformation.ToString().Trim().Length > 0)
                {
                    Messenger.ShowError(errorInformation.ToString().Trim());
                }
            }


            /// <summary>
            /// Blocks Next until a recipient is chosen. It then passes the multiplicity and
            /// recipient to the way control, and the recipient to the attachment-choice control.
            /// </summary>
            private bool _AfterWizardRecipientNextClicked()
            {
                if (_ctrlRecipient.Recipient == Services.EDocumentSendRecipient.nbrNone)
                {
                    Messenger.ShowWarning("Należy wybrać odbiorcę");
                    return false;
                }

                _ctrlWay.SetParameters((_documents.Count > 1), _ctrlRecipient.Recipient);

                //Ze względu na wymóg weryfikacji poprawności załączników w poszczególnych krokach procesu
                //przy przejściu do kroku wybrania załączników - - wyłączam check boxa off wybierania całych dokumentów
                ctrlAttachmentChoise.SetCheckBoxEnabled(_ctrlRecipient);
                return true;
            }


            /// <summary>
            /// When there is no extra-files step, AfterWizardAttachmentsNextClicked never runs, so
            /// the summary's package info is set here. For the portal recipient it counts the
            /// documents presumed to go through the portal, passing no attachment map.
            /// </summary>
            private bool _AfterWizardWayNextClicked()
            {
                bool retVal = _ctrlWay.AfterWizardNextClicked();

                //Jeżeli nie ma załączników do pokazania w następnym kroku to wpisuję ewentualne informację o paczce pooh
                if (retVal && !ctrlAttachmentChoise.IsAnyAttachmentToShow)
                {
                    if (_ctrlRecipient.Recipient == Services.EDocumentSendRecipient.ePepPortal)
                    {
                        int poohDocCount = FDocumentsSending.DocumentCountPresumedToBeSendByBiznesPortal(_documents
                                                                          , null
                                                                          , _ctrlWay.Way);
                        if (poohDocCount > 0)
                        {
                            _ctrlSummary.TurnPoohPackageInfo(poohDocCount);
                        }
                        else
                        {
                            _ctrlSummary.ClearPoohPackageInfo();
                        }
                    }
                    else
                    {
                        _ctrlSummary.ClearPoohPackageInfo();
                    }
                }

                if (retVal)
                {
                    // For the email-to-folder recipient, the selected attachments are summed
                    // across documents and CheckFolder decides whether Next proceeds. Example:
                    // selections of 2 and 1 attachments give 3.
                    if (_ctrlRecipient.Recipient == Services.EDocumentSendRecipient.EmailToFolder)
                    {
                        int contInt = 0;
                        foreach (var _att in ctrlAttachmentChoise.AttachmentsToSend)
                        {
                            contInt += _att.Value.Count;
                        }

                        //jezeli nie ma zaznaczonych dokumentów nie wykonuj ostatniego WizardStep-a
                        retVal = _ctrlWay.CheckFolder(contInt);
                    }
                }

                return retVal;
            }
            /// <summary>
            /// Dodatkowy krok - głównie podsumowanie. Wykonywany tylko, gdy aplikacja wykryje kilka załączników, które mogą zostać przekazane
            /// i dzięki ostatniemu krokowi możliwie będzie wybór czy chce wykorzystać 1 czy kilka z nich
            /// </summary>
            /// <returns></returns>
            private bool AfterWizardAttachmentsNextClicked()
            {
                // A null selection is replaced with an empty map, so later lookups in
                // _GetDocumentAttachmentsToSend do not fail.
                attachmentsToSend = ctrlAttachmentChoise.AttachmentsToSend;

                if (attachmentsToSend == null)
                {
                    attachmentsToSend = new Dictionary<IIdentifier, Collection<IAttachment>>();
                }

                //jezeli krok załączników jest używany, czyli użytkownik jest w stanie na nim podejmować jakieś missensowne decyzje, to należy na nim
                //dokonać podsumowania

                if (_ctrlRecipient.Recipient == Services.EDocumentSendRecipient.ePepPortal)
                {
                    // The portal package count is recomputed with the user's actual attachment
                    // selection.
                    int poohDocCount = FDocumentsSending.DocumentCountPresumedToBeSendByBiznesPortal(_documents
                                                            , attachmentsToSend
                                                            , _ctrlWay.Way);
                    if (poohDocCount > 0)
                    {
                        _ctrlSummary.TurnPoohPackageInfo(poohDocCount);
                    }
                    else
                    {
                        _ctrlSummary.ClearPoohPackageInfo();
                    }
                }
                else
                {
                    _ctrlSummary.ClearPoohPackageInfo();
                }

                return true;
            }

            /// <summary>
            /// Returns the attachments chosen for the document, or null when it has no entry, which
            /// happens for every document when the extra-files step was skipped.
            /// </summary>
            private IEnumerable<IAttachment> _GetDocumentAttachmentsToSend(IIdentifier documentId)
            {
                if (attachmentsToSend.ContainsKey(documentId))
                    return attachmentsToSend[documentId];
                else
                    return null;
            }
        }

        #endregion

        #region Nested type: SignDocumentsWizard

        /// <summary>
        /// Queues background signing tasks for the documents. The constructor throws for any
        /// canceled invoice, before any step is built.
        /// </summary>
        public class SignDocumentsWizard : CWizard
        {
            private List<IDocument> _documents;  // dokumenty, ktore maja byc podpisane
            private bool _chooseSelection;
            private WizSelectSign _ctrlWizSelectSign;

            public SignDocumentsWizard(List<IDocument> documents)
            {
                _chooseSelection = false;
                _documents = documents;

                PerformStep = new WizardDocumentsPerformStep(_documents.Count);

                // The signing control offers a selection choice only when at least one own
                // electronic invoice is present.
                _chooseSelection = (_documents.Find(new Services.OwnElectronicInvoicesPredicate().Predicate) != null);

                foreach (var doc in _documents)
                {
                    if (new Services.CanceledInvoicePredicate().Predicate(doc))
                        throw new Exception("Nie można podpisać dokumentu anulowanego");
                }


                _ctrlWizSelectSign = new WizSelectSign(_chooseSelection, true);

                // The step is titled for stamps or for signatures, depending on the system
                // parameter.
                var fEPodpis = ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning);
                string sPodpis = "e-Pieczęć";
                if (!fEPodpis)
                    sPodpis = "e-Podpis";

                // Both branches build the same two steps; only the closing text changes between
                // singular and plural.
                if (_documents.Count < 2)
                {
                    Steps.Add(0, new CustomWizardStep<WizSelectSign>(sPodpis, _ctrlWizSelectSign, _ctrlWizSelectSign.AfterWizardNextClicked));
                    Steps.Add(1, new TextWizardStep("Zakończenie", "Kliknij zakończ aby podpisać dokument."));
                }
                else
                {
                    Steps.Add(0, new CustomWizardStep<WizSelectSign>(sPodpis, _ctrlWizSelectSign, _ctrlWizSelectSign.AfterWizardNextClicked));
                    Steps.Add(1, new TextWizardStep("Zakończenie", "Kliknij zakończ aby podpisać dokumenty."));
                }

                Title = _documents.Count < 2 ? "Podpisywanie dokumentu" : "Podpisywanie dokumentów";
                Description = "Przekazanie do wykonania w tle";

                HelpKeyWord = "160209";
            }

            /// <summary>
            /// The selection defaults to ForEachDocument and is replaced by the control's choice
            /// unless that choice is FromDocument.
            /// </summary>
            public override void Perform()
            {
                var result = new CResult("SignAgreementsWizard.Perform");
                ISign sign = null;
                var selection = SigningSelection.ForEachDocument;

                if (_ctrlWizSelectSign != null)
                {
                    sign = _ctrlWizSelectSign.SelectedSign;
                    if (_ctrlWizSelectSign.Selection != SigningSelection.FromDocument) selection = _ctrlWizSelectSign.Selection;
                }

                foreach (IDocument doc in _documents)
                {
                    var docResult = new CResult("SignDocumentsWizard.Perform.Document");
                    docResult.AddInfo(string.Format("Przetwarzanie dokumentu numer {0}", doc.Number));

                    IDocumentsType dt;
                    // A failed type lookup, an unknown type or a missing provider throws and ends
                    // the loop for the remaining documents.
                    CResult.Verify(FDocumentsTypes.GetDocumentsType(doc.TypeId, out dt));

                    if (dt == null)
                        throw new Exception("Nieznany typ dokumentu");

                    if (dt.DocumentProvider == null)
                        throw new Exception("Typ dokumentu nie posiada zarejestrowanego providera");

                    var invoice = dt.DocumentProvider.CreateDocument(doc);
                    var sendableDoc = invoice as ISendableDocument;
                    var signableDoc = invoice as ISignableDocument;
                    bool signOnly = false;

                    // Only documents that are both signable and sendable can be signed. In the
                    // Trade line they always are. Elsewhere, an unsigned document that was already
                    // sent asks for confirmation, a signed one that was sent is skipped, and an
                    // unsent one is signed. Example: sent and unsigned, and the user answers No,
                    // gives signOnly false and no task.
                    if (signableDoc != null)
                    {
                        if (sendableDoc != null)
                        {
                            if (ApplicationLineResourcesManager.Line == Symfonia.Common.Defs.EConfigurationProductLine.Trade)
                                signOnly = true;
                            else
                            {
                                if (sendableDoc.IsSent && !signableDoc.IsSigned)
                                {
                                    if (Messenger.AskYesNoWarning("Dokument został wcześniej wysłany i jego status się nie zmieni.\r\nCzy na pewno chcesz go podpisać? ") ==
                                         MessengerResult.Yes)
                                        signOnly = true;
                                    else
                                        signOnly = false;
                                }
                                else
                                    signOnly = !sendableDoc.IsSent;
                            }
                        }
                    }

                    ((WizardDocumentsPerformStep)PerformStep).AddDocument2Progress(doc, docResult);

                    // Progress is recorded before the task is registered. The first failed
                    // registration returns at once, so later documents get neither progress
                    // entries nor tasks.
                    if (signOnly)
                    {
                        if (result.Check(SignDocumentExecutor.RegisterTask(doc.Id, sign, selection)).Error) return;
                    }
                }
            }
        }

        #endregion
    }
}
