/*
 * Names the operations a base document view model can expose: adding related elements, contractor
 * and position views, toolbar entries, issuing and printing steps, delivery lookups, and
 * conversion and saving through BIORec. Almost every value comes from nameof, so the string equals
 * the constant's name, and renaming a constant also changes the operation key.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    /// <summary>
    /// Klasa zawierająca stałe odpowiadające operacjom typu PrilaDex.Common.Application.Operation w BaseDocumentViewModel
    /// </summary>
    public static class BaseDocumentOperations
    {
        /// <summary>
        /// Each constant is an operation key compared as an ordinary string, so two equal values
        /// would be indistinguishable; every value in this class is currently different.
        /// </summary>
        public const string ShowPositionsDimensions = nameof(ShowPositionsDimensions);
        public const string ShowRelatedDocument = nameof(ShowRelatedDocument);
        public const string ShowRelatedElement = nameof(ShowRelatedElement);
        public const string ClearContractorId = nameof(ClearContractorId);
        public const string ShowContractorAddress = nameof(ShowContractorAddress);
        public const string ShowContractorDetails = nameof(ShowContractorDetails);
        /// <summary>
        /// Removal has this single key, whereas adding has a generic AddRelatedElement key plus one
        /// key per element kind, from contractor through branch.
        /// </summary>
        public const string RemoveRelatedElements = nameof(RemoveRelatedElements);
        public const string AddRelatedElement = nameof(AddRelatedElement);
        public const string AddRelatedContractor = nameof(AddRelatedContractor);
        public const string AddRelatedSaleDocument = nameof(AddRelatedSaleDocument);
        public const string AddRelatedProduct = nameof(AddRelatedProduct);
        public const string AddRelatedInventoryDocument = nameof(AddRelatedInventoryDocument);
        public const string AddRelatedPurchaseDocument = nameof(AddRelatedPurchaseDocument);
        public const string AddRelatedForeignOrder = nameof(AddRelatedForeignOrder);
        public const string AddRelatedOwnOrder = nameof(AddRelatedOwnOrder);
        public const string AddRelatedEmployee = nameof(AddRelatedEmployee);
        public const string AddRelatedTaxOffice = nameof(AddRelatedTaxOffice);
        public const string AddRelatedCommission = nameof(AddRelatedCommission);
        public const string AddRelatedPayment = nameof(AddRelatedPayment);
        public const string AddRelatedOffer = nameof(AddRelatedOffer);
        public const string AddRelatedBranch = nameof(AddRelatedBranch);
        public const string ChangeDocumentNumber = nameof(ChangeDocumentNumber);
        public const string DisplayProduct = nameof(DisplayProduct);
        public const string CancelDocument = nameof(CancelDocument);
        public const string MainOperations = nameof(MainOperations);
        /// <summary>
        /// The three status checks are separate keys, one each for VAT, VAT VIES and KAS, so each
        /// can be offered or handled on its own.
        /// </summary>
        public const string CheckStatusInVat = nameof(CheckStatusInVat);
        public const string CheckStatusInVatVies = nameof(CheckStatusInVatVies);
        public const string CheckStatusInKas = nameof(CheckStatusInKas);
		public const string OperationsToolbar = nameof(OperationsToolbar);
        public const string OperationNote = nameof(OperationNote);
        public const string ShowRecord = "RemoveCorrectionItems";
        public const string ShowAccountAssignments = nameof(ShowAccountAssignments);
        public const string ShowDefaultPositionDimensioning = nameof(ShowDefaultPositionDimensioning);
        public const string ShowPositionDetails = nameof(ShowPositionDetails);
        /// <summary>
        /// Items can come in from the card index or the clipboard, and CopyItemsToClipboard goes
        /// the other way; DeleteFromBuffer is the only key in this class that names the buffer.
        /// </summary>
        public const string AddItemsFromCardIndex = nameof(AddItemsFromCardIndex);
        public const string AddItemsFromClipboard = nameof(AddItemsFromClipboard);
        public const string CopyItemsToClipboard = nameof(CopyItemsToClipboard);
        public const string DeleteFromBuffer = nameof(DeleteFromBuffer);
        public const string DocCorrection = nameof(DocCorrection);
        public const string IncompleteReservation = nameof(IncompleteReservation);
        public const string ReplaceDocumentPosition = nameof(ReplaceDocumentPosition);
        /// <summary>
        /// BeforeIssueValidation is a different key from BeforeIssue in the issuing region below,
        /// so the two are not interchangeable.
        /// </summary>
        public const string BeforeIssueValidation = nameof(BeforeIssueValidation);
        public const string ContractorDeliveryAddresses = nameof(ContractorDeliveryAddresses);
        /// <summary>
        /// Judging by their names, these three keys concern toolbar buttons for product sets: a set
        /// itself, a set position and a set not yet saved.
        /// </summary>
        public const string SetToolbarButton = nameof(SetToolbarButton);
        public const string AddSetPositionToolbarButton = nameof(AddSetPositionToolbarButton);
        public const string AddNotSavedSetToolbarButton = nameof(AddNotSavedSetToolbarButton);


        #region Operacje ogólne dla wszystkich dokumentów(np. na toolbar) [BORDO-21871]
        public const string DisplayPackage = nameof(DisplayPackage);
        /// <summary>
        /// Prześlij załączniki do FileHub
        /// </summary>
        public const string SendAttachmentsToFileHub = nameof(SendAttachmentsToFileHub);
        /// <summary>
        /// Historia zmian
        /// </summary>
        public const string ChangeHistory = nameof(ChangeHistory);
        /// <summary>
        /// Operacje Ksef
        /// </summary>
        public const string KsefOperations = nameof(KsefOperations);
        public const string DummyClose = nameof(DummyClose);
        #endregion

        #region Odbiór dostawy - Dokument ogólny
        /// <summary>
        /// Pobranie danych dostawy przyjmowanej z rezerwacji
        /// </summary>
        public const string ShowDeliveryFromReservations = nameof(ShowDeliveryFromReservations);
        /// <summary>
        /// Pobranie danych dostawy przyjmowanej ze sprzedaży magazynowej
        /// </summary>
        public const string ShowDeliveryFromSaleReleases = nameof(ShowDeliveryFromSaleReleases);
        /// <summary>
        /// Pobranie danych dostawy przyjmowanej z wydania magazynowego
        /// </summary>
        public const string ShowDeliveryFromInventoryReleases = nameof(ShowDeliveryFromInventoryReleases);
        /// <summary>
        /// This is the only key in the delivery region that speaks of a release rather than a
        /// delivery.
        /// </summary>
        public const string ShowReleaseFromPositionReleases = nameof(ShowReleaseFromPositionReleases);
        #endregion

        /// <summary>
        /// These keys cover XML data metadata: showing it in an AmBasic form, translating it to a
        /// BIORec, and then saving, or saving and issuing, through a BIORec.
        /// </summary>
        public const string ShowXMLDMwithAMBasicForm = nameof(ShowXMLDMwithAMBasicForm);
        public const string TranslationXMLDataMetadataToBIORec = nameof(TranslationXMLDataMetadataToBIORec);
        public const string SaveViaBIORec = nameof(SaveViaBIORec);
        public const string SaveAndIssueDocumentViaBIORec = nameof(SaveAndIssueDocumentViaBIORec);
        public const string CompareDocuments = nameof(CompareDocuments);
        /// <summary>
        /// System related elements have their own add and remove pair, separate from
        /// AddRelatedElement and RemoveRelatedElements.
        /// </summary>
        public const string AddSystemRelatedElementToList = nameof(AddSystemRelatedElementToList);
        public const string RemoveSystemRelatedElementFromList = nameof(RemoveSystemRelatedElementFromList);

        #region Wystawienie dokumentu
        /// <summary>
        /// Issuing is split into three keys, so work before the issue, the issue itself and work
        /// after it can be told apart; the printing keys follow in the same region.
        /// </summary>
        public const string BeforeIssue = nameof(BeforeIssue);
        public const string Issue = nameof(Issue);
        public const string AfterIssue = nameof(AfterIssue);
        /// <summary>
        /// Wydrukowanie dokumentu
        /// </summary>
        public const string PrintDocument = nameof(PrintDocument);
        /// <summary>
        /// Submenu drukowania dokumentu
        /// </summary>
        public const string PrintDocumentSubMenuClassic = nameof(PrintDocumentSubMenuClassic);
        /// <summary>
        /// Wydrukowanie wydruku
        /// </summary>
        public const string PrintReport = nameof(PrintReport);
        /// <summary>
        /// Zapisanie wydruku do pliku
        /// </summary>
        public const string PrintReportToFile = nameof(PrintReportToFile);
        #endregion
        public const string PublishDocToolbar = nameof(PublishDocToolbar);
        /// <summary>
        /// Operacja odpowiadająca za zmianę stanu realizacji na dokumencie.
        /// </summary>
        public const string ChangeDocRealisationState = nameof(ChangeDocRealisationState);
        /// <summary>
        /// Last key in the class; the order of constant declarations has no effect on their values.
        /// </summary>
        public const string GotoBarCode = nameof(GotoBarCode);

    }
}
