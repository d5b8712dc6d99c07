/*
 * Carries a contractor's address as plain settable strings: name, NIP, street, house and flat
 * numbers, postal code, city, country symbol and address name.
 */
namespace PrilaDex.Handel.Interfaces.DTO.Contractors
{
    public interface IContractorAddressDataDTO
    {
        string CountrySymbol { get; set; }
        string FlatNumber { get; set; }
        string HouseNumber { get; set; }
        string Name { get; set; }
        string NIP { get; set; }
        string PostalCode { get; set; }
        string Street { get; set; }
        string City { get; set; }
        string AddressName { get; set; }
    }
}
