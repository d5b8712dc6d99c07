/*
 * Gives each document kind a nested class whose XPath is the root element name of that document's
 * form data. The ForeignOrderDocument and OfferDocument values equal those classes' RootXPath
 * constants, so each pair must change together.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Data paths of the document forms (the element name of each document DTO).</summary>
    public static class DocumentConstants
    {
        public static class SaleDocument
        {
            public const string XPath = "SaleDocument";
        }

        public static class ForeignOrderDocument
        {
            public const string XPath = "ForeignOrderDocument";
        }

        public static class InventoryDocument
        {
            public const string XPath = "InventoryDocument";
        }

        public static class PurchaseDocument
        {
            public const string XPath = "PurchaseDocument";
        }

        public static class OfferDocument
        {
            public const string XPath = "OfferDocument";
        }
    }
}
