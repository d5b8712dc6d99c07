/*
 * Validates a foreign order document; the method returns nothing.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Validators.Interfaces
{
    public interface IForeignOrderValidatorService
    {
        void Validate(ForeignOrderDocument doc);
    }
}
