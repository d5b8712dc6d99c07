namespace PrilaDex.Subjects.Interfaces.TaxPayer.DTO
{
    /// <summary>
    /// An address of a taxpayer from a registry: the whole address text and, when the registry
    /// matched it (IsAddressMatched), its parts.
    /// </summary>
    public class TaxPayerAddressDTO
    {
        public string Address { get; set; }

        public bool IsAddressMatched { get; set; }

        public string Street { get; set; }

        public string HouseNumber { get; set; }

        public string ApartmentNumber { get; set; }

        public string PostalCode { get; set; }

        public string City { get; set; }

        public string Province { get; set; }

        public string CountryCode { get; set; }
    }
}
