using System;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.App.Interfaces.Lists;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.Common.StructTree;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// A bridge to the forms, card indexes and choosers of the legacy core. The overloads that take
    /// an ILinkClient report the result back through the action callback.
    /// </summary>
    public interface IHmfNavigator
    {
        // =====================================================
        // IProducts - Klasa dostępu do operacji na kartotekach towarów
        // =====================================================
        ///<summary>
        /// Wywołuje formatkę nowego towaru
        /// <Atrybuty>SimpleType</Atrybuty>
        /// </summary>
        /// <param name="IdKind">Identyfikator rodzaju towaru - jeśli nieistniejący funkcja na odpowiedź wypełni go prawidłowym id</param>
        /// <param name="IdDirectory">Identyfikator katalogu towarowego</param>
        void NewProduct(Int32 IdKind, Int32 IdDirectory);
        /// <summary>
        /// Registers the product opener with a list server.
        /// </summary>
        void CreateProductOpener(IListServer server);
        void OpenProduct(Int32 productId, Boolean editable = false);
        void OpenProductsCardIndex();
        /// <summary>
        /// Opens the new-product form and passes the created product back through the action.
        /// </summary>
        void NewProduct(ILinkClient client, Action<UseLinkData> action);
        void OpenProduct(Int32 productId, ILinkClient client, Action<UseLinkData> action, Boolean editable = false);
        /// <summary>
        /// Opens a single-product chooser, and the result comes back through the action.
        /// </summary>
        void ChooseProduct(ILinkClient client, Action<UseLinkData> action);
        /// <summary>
        /// Wywołuje formatkę wyboru wielu towarów i zwraca identyfikatory w kolejności zaznaczenia
        /// <Atrybuty>SimpleType</Atrybuty>
        /// </summary>
        void ChooseProducts(ILinkClient client, Action<UseLinkData> action);

        // =====================================================
        // IContractors - Klasa dostępu do operacji na kartotekach kontrahentów
        // =====================================================
        ///<summary>
        /// Wywołuje formatkę nowego kontrahenta
        /// <Atrybuty>SimpleType</Atrybuty>
        /// </summary>
        /// <param name="IdKind">Identyfikator rodzaju kontrahenta - jeśli nieistniejący funkcja na odpowiedź wypełni go prawidłowym id</param>
        /// <param name="IdDirectory">Identyfikator katalogu kontrahenta</param>
        void NewContractor(Int32 IdKind, Int32 IdDirectory);
        void OpenContractor(Int32 contractorId, Boolean editable = false);
        void OpenContractorsCardIndex();
        void ChooseContractor(ILinkClient client, Action<UseLinkData> action);
        void NewContractor(ILinkClient client, Action<UseLinkData> action);
        void OpenContractor(Int32 contractorId, ILinkClient client, Action<UseLinkData> action, Boolean editable = false);
        void ChooseContractors(ILinkClient client, Action<UseLinkData> action);
        /// <summary>
        /// Chooses e-invoice departments that belong to the given contractor.
        /// </summary>
        void ChooseKsefDepartments(ILinkClient client, Action<UseLinkData> action, Int32 contractorId);
        /// <summary>
        /// Contact choosers are limited to the given contractor.
        /// </summary>
        void ChooseContacts(ILinkClient client, Action<UseLinkData> action, Int32 contractorId);
        void ChooseContact(ILinkClient client, Action<UseLinkData> action, Int32 contractorId);

        // =====================================================
        // IContractorsCatalog - Klasa dostępu do operacji na katalogu kontrahentów
        // =====================================================
        /// <summary>
        /// Zapisuje / modyfikuje nazwę katalogu kontrahentów
        /// <Atrybuty>SimpleType</Atrybuty>
        /// </summary>
        /// <param name="name">Nowa nazwa</param>
        /// <param name="id">Identyfikator edytowanego katalogu - jeżeli nieistniejący - nowy rekord</param>
        Int32 SaveContractorCatalog(String name, Int32 parentId, Int32 id);
        /// <summary>
        /// Deletes a contractor catalog by its id.
        /// </summary>
        void DeleteContractorCatalog(Int32 id);

        // =====================================================
        // IEmployees - Klasa dostępu do operacji na kartotekach pracowników
        // =====================================================
        ///<summary>
        /// Wywołuje formatkę nowego pracownika
        /// <Atrybuty>SimpleType</Atrybuty>
        /// </summary>
        void NewEmployee();
        /// <summary>
        /// Opens in edit mode by default.
        /// </summary>
        void OpenEmployee(Int32 employeeId, Boolean editMode = true);
        void OpenEmployeesCardIndex();
        void ChooseEmployee(ILinkClient client, Action<UseLinkData> action);
        void ChooseEmployees(ILinkClient client, Action<UseLinkData> action);

        // =====================================================
        // ITaxOffices - Klasa dostępu do operacji na kartotekach urzędów skarbowych
        // =====================================================
        ///<summary>
        /// Wywołuje formatkę nowego urzędu skarbowoego
        /// <Atrybuty>SimpleType</Atrybuty>
        /// </summary>
        void NewTaxOffice();
        /// <summary>
        /// Opens in edit mode by default.
        /// </summary>
        void OpenTaxOffice(Int32 officeId, Boolean editMode = true);
        void OpenTaxOfficesCardIndex();
        void ChooseTaxOffice(ILinkClient client, Action<UseLinkData> action);
        void ChooseTaxOffices(ILinkClient client, Action<UseLinkData> action);

        // =====================================================
        // IProductKinds - Klasa dostępu do operacji na kartotekach rodzajów towarów
        // =====================================================
        ///<summary>
        /// Wywołuje formatkę nowego rodzaju towaru
        /// <Atrybuty>SimpleType</Atrybuty>
        /// </summary>
        void NewProductKind();
        /// <summary>
        /// Opens the product kind form for the given kind.
        /// </summary>
        void OpenProductKind(Int32 kindId);

        // =====================================================
        // IContractorKinds - Klasa dostępu do operacji na kartotekach rodzajów kontrahentów
        // =====================================================
        void OpenContractorKind(Int32 kindId);
        ///<summary>
        /// Wywołuje formatkę nowego rodzaju kontrahenta
        /// <Atrybuty>SimpleType</Atrybuty>
        /// </summary>
        void NewContractorKind();

        // =====================================================
        // ISalesDocuments - Klasa dostępu do operacji na dokumentach sprzedaży
        // =====================================================

        /// <summary>
        /// Wywołuje formatkę nowego dokumentu sprzedaży
        /// </summary>
        void NewSalesDocument();
        /// <summary>
        /// Opens the document. Edit mode is on by default.
        /// </summary>
        void OpenSalesDocument(Int32 documentId, Boolean editMode = true);
        void ChooseSalesDocuments(ILinkClient client, Action<UseLinkData> action);
        /// <summary>
        /// Opens the document in the legacy form.
        /// </summary>
        void OpenOldSalesDocument(Int32 documentId);
        void OpenSalesDocumentsCardIndex();
        void OpenSalesDocumentsKind(Int32 kindId);
        void NewSalesDocumentsKind();

        // =====================================================
        // IPurchaseDocuments - Klasa dostępu do operacji na dokumentach zakupów
        // =====================================================
        void NewPurchaseDocument();
        /// <summary>
        /// Opens the document. Edit mode is on by default.
        /// </summary>
        void OpenPurchaseDocument(Int32 documentId, Boolean editMode = true);
        void ChoosePurchaseDocuments(ILinkClient client, Action<UseLinkData> action);
        void OpenPurchaseDocumentsCardIndex();
        void OpenPurchaseDocumentsKind(Int32 kindId);
        void NewPurchaseDocumentsKind();

        // =====================================================
        // IInventoryDocuments - Klasa dostępu do operacji na dokumentach magazynowych
        // =====================================================
        void NewInventoryDocument();
        /// <summary>
        /// Opens the document. Edit mode is on by default.
        /// </summary>
        void OpenInventoryDocument(Int32 documentId, Boolean editMode = true);
        void ChooseInventoryDocuments(ILinkClient client, Action<UseLinkData> action);
        /// <summary>
        /// Opens the document in the legacy form.
        /// </summary>
        void OpenOldInventoryDocument(Int32 documentId);
        void OpenInventoryDocumentsCardIndex();
        void OpenInventoryDocumentsKind(Int32 kindId);
        void NewInventoryDocumentsKind();

        // =====================================================
        // IPaymentDocuments - Klasa dostępu do operacji na dokumentach płatności
        // =====================================================
        void NewPaymentDocument();
        /// <summary>
        /// Opens the document. Edit mode is on by default.
        /// </summary>
        void OpenPaymentDocument(Int32 documentId, Boolean editMode = true);
        void ChoosePaymentDocuments(ILinkClient client, Action<UseLinkData> action);
        void OpenPaymentDocumentsCardIndex();

        // =====================================================
        // IForeignOrders - Klasa dostępu do operacji na dokumentach "Zamówienia obcego"
        // =====================================================
        void NewForeignOrder();
        /// <summary>
        /// Opens the order. Edit mode is on by default.
        /// </summary>
        void OpenForeignOrder(Int32 orderId, Boolean editMode = true);
        void ChooseForeignOrders(ILinkClient client, Action<UseLinkData> action);
        /// <summary>
        /// Opens the order in the legacy form.
        /// </summary>
        void OpenOldForeignOrder(Int32 orderId);
        void OpenForeignOrdersCardIndex();
        void OpenForeignOrdersKind(Int32 kindId);
        void NewForeignOrdersKind();

        // =====================================================
        // IOwnOrders - Klasa dostępu do operacji na dokumentach "Zamówienia własnego"
        // =====================================================
        void NewOwnOrder();
        /// <summary>
        /// Opens the order. Edit mode is on by default.
        /// </summary>
        void OpenOwnOrder(Int32 orderId, Boolean editMode = true);
        void ChooseOwnOrders(ILinkClient client, Action<UseLinkData> action);
        void OpenOwnOrdersCardIndex();
        void OpenOwnOrdersKind(Int32 kindId);
        void NewOwnOrdersKind();

        // =====================================================
        // ICommissions - Klasa dostępu do operacji na kartotekach zleceń produkcji
        // =====================================================

        /// <summary>
        /// Wywołuje formatkę nowego zlecenia produkcyjnego
        /// <Atrybuty>SimpleType</Atrybuty>
        /// </summary>
        void NewCommission();
        /// <summary>
        /// Opens the commission form.
        /// </summary>
        void OpenCommission(Int32 commissionId);
        void ChooseCommissions(ILinkClient client, Action<UseLinkData> action);
        void OpenCommissionsCardIndex();

        // =====================================================
        // IOffers - Klasa dostępu do operacji na dokumentach ofert
        // =====================================================
        void OpenOffer(Int32 offerId);
        /// <summary>
        /// Chooses offers, with the result returned through the action.
        /// </summary>
        void ChooseOffers(ILinkClient client, Action<UseLinkData> action);

        // =====================================================
        // IReports - Klasa dostępu do operacji na katalogach raportów
        // =====================================================
        ///<summary>
        /// Wywołuje operację nowy raport
        /// <Atrybuty>SimpleType</Atrybuty>
        /// </summary>
        void NewReport();
        /// <summary>
        /// Opens the report.
        /// </summary>
        void OpenReport(Int32 reportId);
        void OpenReportsCardIndex();

        // =====================================================
        // ISettings - Klasa dostępu do operacji na ustawieniach programu
        // =====================================================
        void OpenSettings();

        // =====================================================
        // IBI - Klasa dostępu do operacji na ustawieniach zaawansowanych programu
        // =====================================================
        void OpenBI();

        // =====================================================
        // IOverdues - Klasa dostępu do operacji na kartotekach wyliczania odsetek
        // =====================================================
        void OpenOverdueList();

        // =====================================================
        // Inne operacji Handlowych
        // =====================================================
        /// <summary>
        /// Wywołuje operację przełączenia aktywnego użytkownika
        /// <Atrybuty>SimpleType</Atrybuty>
        /// </summary>
        void SwitchUser();
        /// <summary>
        /// documentType identifies the kind of document for the VAT registry view.
        /// </summary>
        void OpenDocumentVATRegistry(Int32 documentId, Int32 documentType);

        /// <summary>
        /// Otwiera formatkę przypisania do dekretacji na podstawie dokumentu o podanym identyfikatorze
        /// </summary>
        /// <param name="documentId">Identyfikator dokumentu</param>
        void OpenDocumentAttribution(Int32 documentId, Int32 documentType);

        void PokazOknoDekretacji(Int32 documentId);
        void OpenDocumentFiscalization(Int32 documentId);
        /// <summary>
        /// These three checks verify a contractor's NIP number against separate public registers.
        /// </summary>
        void CheckNIPAccordingVATRegistration(Int32 contractorId, String sNIP);
        void CheckNIPAccordingVIESRegistration(Int32 contractorId, String sNIP);
        void CheckNIPAccordingKASRegistration(Int32 contractorId, String sNIP);

        // =====================================================
        void OpenNewPaymentDocument(Int32 dueDocumentId);
        /// <summary>
        /// przychod selects the income direction, and the result is a legacy integer code.
        /// </summary>
        Int32 OpenRelatedDocuments(Int32 KhID, Int32 documentTypeId, Int32 departmentId, Boolean przychod, Int32 id);
        /// <summary>
        /// bConnect chooses between connecting and disconnecting relations.
        /// </summary>
        Boolean EditDocumentRelations(Int32 documentId, Int32 documentTypeId, Boolean bConnect);
        void CreateFormRelated(Int32 documentId, Int32 documentType);
        void CreateCorrectionSaleDocument(Int32 saleDocumentId);
        void CreateCorrectionPurchaseDocument(Int32 purchaseDocumentId);
        void CreateCorrectionInventoryDocument(Int32 inventoryDocumentId);
        void ShowMessageOnStatusBar(String message);
        void ShowRegistryBalance(Int32 RegistryId);
        /// <summary>
        /// Integration hooks that have no parameters.
        /// </summary>
        void OnSageDriveConnection();
        void OnSageDriveProcess();
        void OnSageDriveCounter();
        Boolean OnSageDriveConfiguration();
        Boolean IsIstConfigured();
        Boolean CanEditVatRate();

        Boolean CanEditUnitsOfMeasurements();

        //API do pobierania kursu waluty
        Double GetExchangeRate(Int32 year, Int32 month, Int32 day, String waluta);

        void OpenForeignOrderVersions(Int32 documentId);
        void OpenForeignOrderReleaseState(Int32 documentId);
        void ChangeForeignOrderRealisationState(Int32 documentId);
        void OpenForeignOrderDocumentDetailsInRDF(Int32 documentId);
        /// <summary>
        /// The methods that touch the buffer return legacy integer status codes.
        /// </summary>
        Int32 SaveForeignOrderDocumentInRDF(Int32 documentId);
        Int32 DeleteSaleDocumentFromBuffer(Int32 documentId);
        Int32 DeleteForeignOrderDocumentFromBuffer(Int32 documentId);
        Int32 DeleteInventoryDocumentFromBuffer(Int32 documentId);
        Int32 DeletePurchaseDocumentFromBuffer(Int32 documentId);
        /// <summary>
        /// baseId is a Tables value.
        /// </summary>
        void PrintDocumentSubMenuClassic(Int32 documentId, UInt16 baseId);
        void OpenSaleDocumentDetailsInRDF(Int32 documentId);
        void OpenPurchaseDocumentDetailsInRDF(Int32 documentId);

        // =====================================================
        // IPricesList - Klasa dostępu do operacji na kartotekach cennika towarowego
        // =====================================================
        void NewPricesList();
        /// <summary>
        /// isEdit picks edit mode or view mode.
        /// </summary>
        void OpenPricesList(Int32 pricesId, Boolean isEdit);
        void ChangeInventoryDocumentRealisationState(Int32 documentId);
        void ChangeSaleDocumentRealisationState(Int32 documentId);
        void ChangePurchaseDocumentRealizationState(Int32 documentId);
        void DisplayContractorBankAccounts(Int32 contractorId);
        void PrintReportAutomatically(Int32 documentId, int docType);
        void ShowFPRPayments(Int32 documentId, string docName);
        /// <summary>
        /// When withUI is false, the recalculation runs without dialogs.
        /// </summary>
        Boolean RecalculateCost(Int32 docId, bool withUI = true);
        /// <summary>
        /// documentTable and baseType take Tables values.
        /// </summary>
        void ShowDocumentInFK(Int32 documentId, Int16 documentTable);
        void OpenVatRegisters(Int32 documentId, Int16 baseType, String docName);
        void AddPayment(Int32 documentId, Int16 documentTable);
        void ShowSettlement(Int32 documentId, Int16 documentTable);
        void ShowContractorDeliveryAddresses(Int32 contractorId);
        String GetReportCatalogPath(Int32 catalogReportMenu);
        void OpenDelivery(Int32 dwId);
    }
}
