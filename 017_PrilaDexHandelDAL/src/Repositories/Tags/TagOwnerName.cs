/*
 * String constants used as tag owner names, compiled into every caller as literals.
 */
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Dal.Repositories.Tags
{
    public static class TagOwnerName
    {
        public const string Contractor = "Contractor";
        public const string ForeignOrder = "ForeignOrder";
        /// <summary>
        /// nameof makes these equal the Tables member names, for example "Product", and follows a
        /// rename of that member; the other constants are fixed literals.
        /// </summary>
        public const string InventoryDocument = nameof(Tables.InventoryDocument);
        public const string Offer = nameof(Tables.Offer);
        public const string OwnOrder = "OwnOrder";
        public const string Payment = "Payment";
        public const string Product = nameof(Tables.Product);
        public const string PurchaseDocument = nameof(Tables.PurchaseDocument);
        public const string SaleDocument = nameof(Tables.SaleDocument);
        public const string PricesList = nameof(Tables.PricesList);
    }
}
