/*
 * Data carrier for one inventory document behind IInventoryDocumentDTO: header identifiers and
 * codes, dates, currency, contractor data, status flags and a lock list, plus child collections of
 * positions and attachments. The constructor creates empty Positions and Attachments lists so
 * callers can add to them at once, while AdditionalFieldsValues, CurrentContractorInfo and
 * AppLocks start null. ExtraData has no setter and returns a dictionary created with the object,
 * so entries can be added but the dictionary itself cannot be replaced.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Interfaces.DTO.InventoryDocuments
{
    public class InventoryDocumentDTO : IInventoryDocumentDTO
    {
        /// <summary>
        /// Only these two collections are initialised; because their setters are public, a caller
        /// or deserializer that assigns them later replaces these empty lists.
        /// </summary>
        public InventoryDocumentDTO()
        {
            this.Positions = new List<IInventoryPositionDTO>();
            this.Attachments = new List<IAttachmentDTO>();
        }

        public int Id { get; set; }

        public Guid Guid { get; set; }

        public short BaseType { get; set; }

        public int? InventoryId { get; set; }

        public int? DocumentTypeId { get; set; }

        /// <summary>
        /// Separate from DocumentNumerationId below; setting one does not set the other.
        /// </summary>
        public int? DocumentNuerationId { get; set; }

        public int? KindId { get; set; }

        public int? CatalogId { get; set; }

        public string Tag { get; set; }

        public string DocumentNumber { get; set; }

        public int? DefaultSellingPriceTypeId { get; set; }

        public bool? IsGross { get; set; }

        public string Description { get; set; }

        public string Currency { get; set; }

        public decimal? CurrencyRate { get; set; }

        public DateTime? IssueDate { get; set; }

        public DateTime? OperationDate { get; set; }

        public DateTime? Deadline { get; set; }

        /// <summary>
        /// Identyfikator dostawcy
        /// </summary>
        public int? ContractorId { get; set; }

        /// <summary>
        /// Adres dostawcy
        /// </summary>
        public IContractorAddressDataDTO ContractorAddressData { get; set; }

        /// <summary>
        /// Nazwa adresu
        /// </summary>
        public string AddressName { get; set; }

        public string ContractorCode { get; set; }

        public string InventoryCode { get; set; }

        public string DocumentNumerationCode { get; set; }

        public int? DocumentNumerationId { get; set; }

        public string DocumentTypeCode { get; set; }

        public string ReceivedBy { get; set; }

        /// <summary>
        /// Pozycje na dokumencie
        /// </summary>
        public IList<IInventoryPositionDTO> Positions { get; set; }

        public bool IsDeliveryDataFromContractor { get; set; }

        public int TableId { get; set; }

        public string NoticeText { get; set; }


        /// <summary>
        /// Zalaczniki
        /// </summary>
        public IList<IAttachmentDTO> Attachments { get; set; }

        public int? SellingPriceTypeId { get; set; }

        /// <summary>
        /// Not initialised, so it is null until a caller assigns it, unlike ExtraData.
        /// </summary>
        public IDictionary<string, object> AdditionalFieldsValues { get; set; }

        private Dictionary<string, object> extraData = new Dictionary<string, object>();

        public IDictionary<string, object> ExtraData => extraData;

        public bool IsIssued { get; set; }

        public bool HmImported { get; set; }

        /// <summary>
        /// A raw short; DocumentStatusDescription is set on its own and is not derived from it
        /// here.
        /// </summary>
        public short DocumentStatus { get; set; }

        public string DocumentStatusDescription { get; set; }

        public string AccountingPattern { get; set; }

        public int ReservationType { get; set; }

        public IDocumentContractorInfoDTO CurrentContractorInfo { get; set; }

        public List<PrilaDex.Handel.Interfaces.DTO.DbLocks.IAppLock> AppLocks { get; set; }

        public bool IsArchived { get; set; }
    }
}
