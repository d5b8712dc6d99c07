/*
 * Holds Polish labels for groups of related documents, from corrections and internal invoices to
 * payments, waybills and offers. Unlike the operation key classes, these values are literal texts,
 * not nameof results, so changing a value changes the label text itself.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public static class RelatedDocumentsTypes
    {
        public const string CorrectionDocuments = "Dokumenty korygujące";
        public const string InternalInvoice = "Faktura wewnętrzna";
        public const string InventoryDocuments = "Dokumenty magazynowe";
        public const string Orders = "Zamówienia";
        public const string Receipt = "Paragon";
        public const string OrderArchiveCopies = "Kopie archiwalne zamówienia";
        public const string AdvanceInvoices = "Faktury zaliczkowe";
        public const string SaleDocuments = "Dokumenty sprzedaży";
        public const string Payments = "Płatności";
        public const string OtherCorrections = "Inne korekty";
        public const string Waybills = "Listy przewozowe";
        public const string PurchaseDocuments = "Dokumenty zakupu";
        public const string Offers = "Oferty";
        public const string CorrectedDocuments = "Dokumenty korygowane";
    }
}
