/*
 * Carries a contractor's name, NIP and postal address as plain strings behind
 * IContractorAddressDataDTO; marked Serializable for runtime serializers that require that
 * attribute.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Contractors
{
    [Serializable]
    public class ContractorAddressDataDTO : IContractorAddressDataDTO
    {
        public string Name { get; set; }
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string FlatNumber { get; set; }
        public string NIP { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string CountrySymbol { get; set; }
        public string AddressName { get; set; }
    }
}
