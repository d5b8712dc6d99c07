using System;
using PrilaDex.Subjects.Interfaces.TaxPayer.DTO;
using PrilaDex.Subjects.Interfaces.TaxPayer.Enums;

namespace PrilaDex.Subjects.Interfaces.Contractors.Services
{
    /// <summary>
    /// Reads a contractor's data and VAT status from the public registries (GUS, the KAS taxpayer
    /// registry, VIES).
    /// </summary>
    public interface IContractorsSynchronizationService
    {
        TaxPayerRegistryResponse<TaxPayerDataDTO> GetContractorDataFromGUS(TaxPayerId taxPayerId);

        TaxPayerRegistryResponse<TaxPayerDataDTO> GetContractorDataFromTaxPayerRegistry(TaxPayerId taxPayerId, DateTime date);

        TaxPayerRegistryResponse<TaxPayerStatus> GetContractorStatusVatFromVatRegistry(string nip);

        TaxPayerRegistryResponse<ViesInfoDTO> GetContractorStatusViesFromVatRegistry(string nip);
    }
}
