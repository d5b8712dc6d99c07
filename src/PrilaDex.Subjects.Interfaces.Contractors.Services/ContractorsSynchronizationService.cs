using System;
using PrilaDex.Subjects.Interfaces.TaxPayer.DTO;
using PrilaDex.Subjects.Interfaces.TaxPayer.Enums;

namespace PrilaDex.Subjects.Interfaces.Contractors.Services
{
    /// <summary>
    /// Stand-in for the clients of the public registries (GUS, the KAS taxpayer registry, VIES):
    /// outside web services that are not here. Each query answers with no data and a message that
    /// says so, which the callers show as a registry that could not be asked; a VAT status, being a value, cannot
    /// be left empty (its default would read as an active taxpayer), so that query throws with the message.
    /// </summary>
    public class ContractorsSynchronizationService : IContractorsSynchronizationService
    {
        public TaxPayerRegistryResponse<TaxPayerDataDTO> GetContractorDataFromGUS(TaxPayerId taxPayerId) => NotHere<TaxPayerDataDTO>("GUS");

        public TaxPayerRegistryResponse<TaxPayerDataDTO> GetContractorDataFromTaxPayerRegistry(TaxPayerId taxPayerId, DateTime date) => NotHere<TaxPayerDataDTO>("KAS");

        public TaxPayerRegistryResponse<TaxPayerStatus> GetContractorStatusVatFromVatRegistry(string nip) => throw new NotSupportedException(NotHere<TaxPayerStatus>("KAS").ErrorMessage);

        public TaxPayerRegistryResponse<ViesInfoDTO> GetContractorStatusViesFromVatRegistry(string nip) => NotHere<ViesInfoDTO>("VIES");

        internal static TaxPayerRegistryResponse<T> NotHere<T>(string registry) => new TaxPayerRegistryResponse<T>
        {
            ErrorMessage = $"Rejestr {registry} jest usługą zewnętrzną, z którą ten program się tu nie łączy."
        };
    }
}
