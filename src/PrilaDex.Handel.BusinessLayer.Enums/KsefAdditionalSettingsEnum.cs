// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum KsefAdditionalSettingsEnum
    {
        AdditionalFieldsOfItems_CN,
        Usługa_GTIN_AdditionalFields,
        AdditionalFieldsOfItems_PKWiU,
        AdditionalFieldsOfItems,
        BuyerGlnFromCustomerField,
        BuyerEoriFromCustomerField,
        PkobOfItem,
        ExciseTaxAmount,
        SellerGlnField,
        SellerEoriField,
        TaxpayerStatus,
        ClientNumber,
        CorrespondenceAddress,
        BankAccount,
        DocumentDescription,
        KSEF_DOCUMENT_SUPPLIER_TYPE,
        XmlGenerationExtensions,
        PercentDiscount,
        ContactInformation,
        KSEF_FA3_START_DATE,
        SaleDocumentFooter,
        InvoiceRelatedDocuments,
        CorrectionRowsOrdering,
        Receiver,
        UniquePositionIdentifier,
        Packages,
        KSEF_XML_IMPORT_EXTENSIONS,
        RelatedDocumentsForSaleDocument,
        ContractorDepartmentNameForThirdParty,
        DocumentOwnInvoicingFooter,
        DeliveryNames,
        ExternalReleasesRelatedDocuments,
        KSEF_ADDITIONAL_INFORMATION,
        DeliveryAddress,
        FA3TypIDocuments,
        Transaction_JST_UG_Receiver_NipOrIdentifier,
        KSEF_odczyt_numerow_obcych_zamowien_powiazanych_z_dokumentu,
        KSEF_odczyt_rachunkow_bankowych_z_dokumentu_zakupowego_dostawcy,
        // The KSeF settings screens save each setting under the first name and the e-invoice services and the
        // KSeF readers (001, 017) read it under these: one setting each (the same selector enum or fields).
        InvoiceDirection = KSEF_DOCUMENT_SUPPLIER_TYPE,
        TaxAuthorizationCoherence = Receiver,
        EoriFromAdditionalFieldId = BuyerEoriFromCustomerField,
        GlnFromAdditionalFieldId = BuyerGlnFromCustomerField,
        EoriForCompanyValue = SellerEoriField,
        GlnForCompanyValue = SellerGlnField,
        OwnInvoicingDocumentSelectedFooters = DocumentOwnInvoicingFooter,
        ForeginOrdersForRelatedDocuments = InvoiceRelatedDocuments,
        KsefFa3DateTime = KSEF_FA3_START_DATE,
        PositionsDelivery = DeliveryNames,
        SendPercentDiscountsInCorrections = PercentDiscount,
        AddDocumentDescription = DocumentDescription,
        KsefXmlGenerationExtensionsMode = XmlGenerationExtensions,
        KsefAdditionalSettingsUniquePositionIdentifierEnum = UniquePositionIdentifier,
        TextStopka = SaleDocumentFooter,
        SendClientNumber = ClientNumber,
        EInvoiceTextFooter = SaleDocumentFooter,
        WyświetlajRabatProcentowySeparatorniku = PercentDiscount,
        SalesInvoicesRelatedDocumentsExternalReleases = ExternalReleasesRelatedDocuments,
        OrderFromCorrectedInvoice = CorrectionRowsOrdering,
        Contact = ContactInformation,
        KsefBranchNameAccordingTo = ContractorDepartmentNameForThirdParty,
        KSEF_dodatkowe_informacje = KSEF_ADDITIONAL_INFORMATION,
        KSeFImportProcessing = KSEF_XML_IMPORT_EXTENSIONS,
        /// <summary>The V2 e-invoice service's name of the foreign orders setting.</summary>
        ForeginOrdersRelatedDocuments = ForeginOrdersForRelatedDocuments,
        // The items' additional-fields settings screen loads each setting under its first name and saves its
        // chosen field under the second (KsefAdditionalSettingsAdditionalFieldsOfItemsViewModel): one setting.
        GtinOfItem = Usługa_GTIN_AdditionalFields,
        PkwiuOfItem = AdditionalFieldsOfItems_PKWiU,
        CnOfItem = AdditionalFieldsOfItems_CN,
        IndexOfItem = AdditionalFieldsOfItems,
        // The e-invoice's items' additional data service reads the same settings under these names.
        Dodatkowe_dane_towarowe_rozbudowane_GTIN = Usługa_GTIN_AdditionalFields,
        Dodatkowe_dane_towarowe_rozbudowane_PKOB = PkobOfItem,
        Dodatkowe_dane_towarowe_rozbudowane_PKWiU = AdditionalFieldsOfItems_PKWiU,
        Dodatkowe_dane_towarowe_rozbudowane_Index = AdditionalFieldsOfItems,
        Dodatkowe_dane_towarowe_rozbudowane_CN = AdditionalFieldsOfItems_CN,
        Dodatkowe_dane_towarowe_rozbudowane_Akcyza_wartość = ExciseTaxAmount
    }
}
