using System.Collections.Generic;
using PrilaDex.Subjects.Interfaces.Contractors.Enum;

namespace PrilaDex.Subjects.Interfaces.Contractors.DTO
{
    /// <summary>
    /// A contractor as the contractors repository gives it: names, tax numbers, status, trade
    /// defaults, contact and addresses.
    /// </summary>
    public class Contractor
    {
        public int Id { get; set; }

        /// <summary>The contractor's identifier in the accounting (FK) system.</summary>
        public string IdFk { get; set; }

        /// <summary>The contractor's position in the accounting (FK) system.</summary>
        public int? PositionFk { get; set; }

        /// <summary>The internal identifier (IDWew) sent to KSeF.</summary>
        public string IDWew { get; set; }

        public int ContractorKindId { get; set; }

        public string Shortcut { get; set; }

        public string Name { get; set; }

        public string FirstName { get; set; }

        public string Surname { get; set; }

        /// <summary>The person to receive documents.</summary>
        public string Person { get; set; }

        public string NIP { get; set; }

        public string NIP_UE { get; set; }

        public string PESEL { get; set; }

        public bool VIES { get; set; }

        /// <summary>A unit of local government.</summary>
        public bool JST { get; set; }

        /// <summary>A member of a VAT group.</summary>
        public bool VATGroup { get; set; }

        public ContractorPersonKind PersonKind { get; set; }

        public ContractorStatus Status { get; set; }

        public int? PayRegistryId { get; set; }

        public int? PriceTypeId { get; set; }

        public int? SaleKindId { get; set; }

        public int? PaymentFormId { get; set; }

        /// <summary>Whether the contractor's trade credit limit is checked.</summary>
        public bool IsLimitActive { get; set; }

        public double LimitValue { get; set; }

        /// <summary>The currency of the limit; empty for PLN.</summary>
        public string LimitCurrency { get; set; }

        public ContractorContact Contact { get; set; }

        public Address DefaultAddress { get; set; }

        public List<Address> Addresses { get; set; } = new List<Address>();
    }

    /// <summary>
    /// The telephones, e-mail and web address of a contractor.
    /// </summary>
    public class ContractorContact
    {
        public string Email { get; set; }

        public string Telephone1 { get; set; }

        public string Telephone2 { get; set; }

        public string WWW { get; set; }
    }
}
