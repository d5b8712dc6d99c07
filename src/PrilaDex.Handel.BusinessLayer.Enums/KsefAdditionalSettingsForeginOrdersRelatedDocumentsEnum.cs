// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// Where the foreign order numbers and dates of an e-invoice are read from (the selector of the KSeF setting
    /// ForeginOrdersForRelatedDocuments). The callers of the e-invoice services (V2, V3), the additional-info
    /// window and the settings view name the same four choices differently; the names here are those of all of them.
    /// </summary>
    public enum KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum : short
    {
        /// <summary>Nothing is read.</summary>
        BrakPobierania = 0,
        /// <summary>The two own fields (number, date) of the invoice itself.</summary>
        CustomFields = 1,
        CustomField = CustomFields,
        FromInvoiceOwnFields = CustomFields,
        ZPolaDowolnegoZF = CustomFields,
        /// <summary>Number and date of every related foreign order.</summary>
        RelatedDocuments = 2,
        ZWszystkichPowiazanychZONaPodstawieKursorzyZF = RelatedDocuments,
        /// <summary>The two own fields (number, date) of every related foreign order.</summary>
        RelatedDocumentsWithOwnFields = 3,
        FromForeginOrdersOwnFields = RelatedDocumentsWithOwnFields,
        ZWszystkichPowiazanychDokumentowMATwFK = RelatedDocumentsWithOwnFields
    }
}
