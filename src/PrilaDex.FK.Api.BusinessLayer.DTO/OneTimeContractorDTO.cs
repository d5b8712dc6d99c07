/*
 * Plain data of a one-time contractor: name, tax number (Nip) and address parts, each settable and
 * unchecked.
 */
namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>A one-time (incidental) contractor of a year.</summary>
    public class OneTimeContractorDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Nip { get; set; }
        public string Place { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string ZipCode { get; set; }
    }
}
