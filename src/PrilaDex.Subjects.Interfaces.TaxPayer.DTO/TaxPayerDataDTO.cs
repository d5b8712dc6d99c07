using System.Collections.Generic;
using PrilaDex.Subjects.Interfaces.TaxPayer.Enums;

namespace PrilaDex.Subjects.Interfaces.TaxPayer.DTO
{
    /// <summary>
    /// The data of a taxpayer as a public registry (GUS, the KAS taxpayer registry) gives it.
    /// </summary>
    public class TaxPayerDataDTO
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public TaxPayerStatus StatusVat { get; set; }

        public List<TaxPayerAddressDTO> Addresses { get; set; } = new List<TaxPayerAddressDTO>();
    }
}
