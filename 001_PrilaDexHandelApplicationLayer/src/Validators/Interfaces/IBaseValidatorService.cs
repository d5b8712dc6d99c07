/*
 * Contract for services that validate a base document, returning nothing.
 */
namespace PrilaDex.Handel.ApplicationLayer.Validators.Interfaces
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IBaseValidatorService
    {
        void Validate(BaseDocument doc);
    }
}
