/*
 * Adds optional payment register, payment method and client payment form ids, inherited by the
 * purchase and sale-base kinds.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class TradeBaseDocumentKind : DocumentKind
    {
        public int? PaymentRegisterId { get; set; }
        public int? PaymentMethodId { get; set; }
        public int? PaymentFormClientId { get; set; }
    }
}
