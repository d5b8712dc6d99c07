/*
 * Names the card index views by explicit numbers, internal to this assembly.
 */
namespace PrilaDex.Handel.Dal.Repositories
{
    internal enum CardIndexViewNumber
    {
        /// <summary>
        /// default(CardIndexViewNumber) is 0, which is neither Unknown nor any named view.
        /// </summary>
        Unknown = -1,
        SaleDocuments = 1271,
        ForeignOrderDocuments = 1272,
        InventoryDocuments = 1273,
        PurchaseDocuments = 1274,
        OwnOrderDocuments = 1275,
        Contractors = 1276,
        Products = 1277,
        DeliveryDocuments = 1278,
        ReservationDocuments = 1279,
        PaymentDocuments = 1287,
        PeriodicSaleReports = 1288,
        IncorrectlyMigratedDocuments = 1289,
        Waybills = 1292,
        SalePositionsDocuments = 1293,
        ForeignOrderPositionsDocuments = 1294,
        OwnOrderPositionsDocuments = 1295,
        PriceLists = 1296,
        KSeFSendingHistory = 1297,

        /// <summary>
        /// These numbers fall among and between the list view numbers, so declaration order says
        /// nothing about value; a new member needs an unused number chosen explicitly.
        /// </summary>
        SaleDocument = 1281,
        ForeignOrderDocument = 1282,
        InventoryDocument = 1283,
        PurchaseDocument = 1284,
        OwnOrderDocument = 1285,
        ContractorDetails = 1290,
        ProductDetails = 1291,
    }
}
