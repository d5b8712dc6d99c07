/*
 * One additional party on a KSeF document, tied to that document by DocumentId. The party may
 * point at a branch, a contractor or an employee through three nullable ids. It also carries its
 * role, with a free-text description, an optional share percentage, an identifier kind beside
 * several identifier fields, and address and contact data.
 */
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.DTO
{
    public class KsefOtherPartyDto
    {
        public int Id { get; set; }
        public int DocumentId { get; set; }
        public KsefOtherPartyType PartyType { get; set; }
        public int? BranchId { get; set; }
        public int? ContractorId { get; set; }
        public int? EmployeeId { get; set; }
        public string Name { get; set; }
        public KsefOtherPartyRole Role { get; set; }
        public string RoleDescription { get; set; }
        /// <summary>
        /// Nullable, so a party can exist with no share percentage at all.
        /// </summary>
        public decimal? SharePercentage { get; set; }
        /// <summary>
        /// The identifier kind is stored next to Nip, NipUE, OtherTaxId and InternalId; which of
        /// those fields are filled is up to the code that builds the row.
        /// </summary>
        public PartyIdentifierType IdentifierType { get; set; }
        public string Nip { get; set; }
        public string NipUE { get; set; }
        public string OtherTaxId { get; set; }
        public string InternalId { get; set; }
        public string Eori { get; set; }
        public string CountryCode { get; set; }
        public string Address { get; set; }
        public string Gln { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public bool AddedByUser { get; set; }
        public bool IsAutomaticRowDeleted { get; set; }
    }
}
