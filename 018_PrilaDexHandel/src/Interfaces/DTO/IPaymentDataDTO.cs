/*
 * Payment settings on a document: nullable form and register ids with their name and code, and
 * PaymentFormDate as a plain int.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    /// <summary>
    /// Dane dot. płatności na dokumencie.
    /// </summary>
    public interface IPaymentDataDTO
    {
        int? PaymentFormId { get; set; }
        string PaymentFormName { get; set; }
        int PaymentFormDate { get; set; }
        string PaymentRegisterCode { get; set; }
        int? PaymentRegisterId { get; set; }
    }
}
