using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.ContactPersons.Enums;

namespace PrilaDex.Common.Business.Interfaces.ContactPersons.DTO
{
    /// <summary>
    /// A contact person of a contractor: the name, address and contact details (e-mail, phones).
    /// </summary>
    public class ContractorContactPersonDTO
    {
        public int Id { get; set; }

        /// <summary>False for a person marked inactive.</summary>
        public bool IsActive { get; set; }

        /// <summary>The contractor the person belongs to; none for a person without a contractor.</summary>
        public int? ContractorId { get; set; }

        /// <summary>The user who supervises the person.</summary>
        public int? SupervisorId { get; set; }

        public string FirstName { get; set; }

        public string SurName { get; set; }

        public string Country { get; set; }

        public string Place { get; set; }

        public string PostalCode { get; set; }

        public string Street { get; set; }

        public string HouseNo { get; set; }

        public string ApartmentNo { get; set; }

        public List<ContractorContactDetailDTO> ContactDetails { get; set; } = new List<ContractorContactDetailDTO>();
    }

    /// <summary>
    /// A contact detail of a contact person: its kind, content and whether it is the default one.
    /// </summary>
    public class ContractorContactDetailDTO
    {
        public ContactDetailType Type { get; set; }

        public string Content { get; set; }

        public bool IsDefault { get; set; }
    }
}
