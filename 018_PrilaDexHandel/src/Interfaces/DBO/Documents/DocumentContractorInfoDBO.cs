/*
 * Carries a snapshot of a contractor's identity, address, payment and pricing settings as kept
 * with a document. The order, inventory and sale document objects nest it as Contractor.
 */
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class DocumentContractorInfoDBO
    {
        /// <summary>
        /// All setters except NaturalPerson's are private, so code outside this class can't change
        /// these values once the object exists.
        /// </summary>
        public int Id { get; private set; }

        public string Name { get; private set; }

        public string Code { get; private set; }

        public bool CanNegotiatePrice { get; private set; }

        public string Nip { get; private set; }

        public string ContactPerson { get; private set; }

        public string City { get; private set; }

        public string CountryName { get; private set; }

        public string PostCode { get; private set; }

        public string Street { get; private set; }

        public string HouseNumber { get; private set; }

        public string FlatNumber { get; private set; }

        public int? ElementId { get; private set; }

        public System.Guid? ElementGuid { get; private set; }

        public int? PaymentFormId { get; private set; }

        public int? PaymentRegistryId { get; private set; }

        public short? SplitPayment { get; private set; }

        /// <summary>
        /// PriceKind is the enum type here, while the document headers keep a short also named
        /// PriceKind.
        /// </summary>
        public PriceKind PriceKind { get; private set; }

        public short? PriceTypeId { get; private set; }

        public string Note { get; private set; }
        public byte? NaturalPerson { get; set; }
    }
}
