/*
 * Plain postal address; ContractorsRepository.ToAddress fills every property except Id.
 */
namespace PrilaDex.Subjects.Interfaces.Contractors.DTO
{
    /// <summary>
    /// A postal address of a contractor.
    /// </summary>
    public class Address
    {
        /// <summary>
        /// ContractorsRepository never sets this, so addresses it returns keep 0.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        public string Country { get; set; }

        public string Place { get; set; }

        public string PostalCode { get; set; }

        public string PostOffice { get; set; }

        public string Province { get; set; }

        public string Street { get; set; }

        public string HouseNo { get; set; }

        public string ApartmentNo { get; set; }
    }
}
