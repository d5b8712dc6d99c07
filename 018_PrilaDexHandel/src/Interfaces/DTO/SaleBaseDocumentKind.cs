/*
 * Adds sale settings (shortcut, price type id, a no-operation-date flag, AccountFk) shared by the
 * sale, offer and foreign order kinds.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class SaleBaseDocumentKind : TradeBaseDocumentKind
    {
        public string Shortcut { get; set; }
        public int? PriceTypeId { get; set; }
        public bool NoOperationDate { get; set; }
        public string AccountFk { get; set; }
    }
}
