/*
 * Defines a contract with one void Validate operation taking a SaleBaseDocument.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Validators.Interfaces
{
    public interface ISaleBaseValidatorService
    {
        void Validate(SaleBaseDocument doc);        
    }
}
