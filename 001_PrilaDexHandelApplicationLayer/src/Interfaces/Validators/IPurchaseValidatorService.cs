/*
 * Validates a purchase document; the method returns nothing.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces.Validators
{
    public interface IPurchaseValidatorService
    {
        void Validate(PurchaseDocument doc);
    }
}
