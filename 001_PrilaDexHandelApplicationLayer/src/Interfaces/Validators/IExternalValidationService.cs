/*
 * Returns validation errors for a sale document identified by id, as a string.
 */
namespace PrilaDex.Handel.ApplicationLayer.Interfaces.Validators
{
    public interface IExternalValidationService
    {
        string GetValidationErrorsForSaleDocument(int id);
    }
}
