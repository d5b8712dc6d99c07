/*
 * Computes VAT: it takes a VatCalculationRequest and returns a VatCalculationResult.
 */
using PrilaDex.Handel.Interfaces.DTO.VAT;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface ICalculateVat
    {
        VatCalculationResult Calculate(VatCalculationRequest request);
    }
}
