/*
 * Data carrier for one foreign order document behind IForeignOrderDTO: header identifiers and
 * codes, dates, currency and rate, contractor, receiver and address data, payment register and
 * form, totals, status flags, locks, and split-payment and zero-VAT switches. The constructor
 * creates empty Positions and Attachments lists, and other reference members start null. ExtraData
 * has no setter and returns a dictionary created with the object, so entries can be added but the
 * dictionary cannot be replaced. Totals are plain properties and are not computed from Positions.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.DTO.Notices;
using PrilaDex.Handel.Interfaces.DTO.Positions;

namespace PrilaDex.Handel.Interfaces.DTO.Orders
{
    public class ForeignOrderDTO : IForeignOrderDTO
    {
        /// <summary>
        /// Positions here are ISalePositionDTO items, unlike the IInventoryPositionDTO list on the
        /// inventory document.
        /// </summary>
        public ForeignOrderDTO()
        {
            this.Positions = new List<ISalePositionDTO>();
            this.Attachments = new List<IAttachmentDTO>();
        }

        public int Id { get; set; }

        public short BaseType { get; set; }

        public int? DepartmentId { get; set; }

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


        public DateTime? SaleDate { get; set; }

        public DateTime? InRegisterDate { get; set; }

        public int ReservationType { get; set; }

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
        /// Bierzaca informacja o dostawcy
        /// </summary>
        public IDocumentContractorInfoDTO CurrentContractorInfo { get; set; }

        /// <summary>
        /// Adres odbiorcy
        /// </summary>
        public IContractorAddressDataDTO ReceiverAddressData { get; set; }

        public int? PaymentRegisterId { get; set; }

        public int? PaymentFormId { get; set; }

        /// <summary>
        /// Nazwa adresu
        /// </summary>
        public string AddressName { get; set; }

        public string ContractorCode { get; set; }

        public string DepartmentCode { get; set; }

        public string DocumentNumerationCode { get; set; }

        public int? DocumentNumerationId { get; set; }
        public string DocumentTypeCode { get; set; }

        public string PaymentRegisterCode { get; set; }

        public string ReceivedBy { get; set; }
        /// <summary>
        /// Identyfikator kontrahenta odbiorcy
        /// </summary>
        public int? ReceiverId { get; set; }

        public string PaymentFormName { get; set; }
        /// <summary>
        /// A plain int beside the form name; nothing here ties it to PaymentFormId or to Deadline.
        /// </summary>
        public int PaymentFormDate { get; set; }

        /// <summary>
        /// Pozycje na dokumencie
        /// </summary>
        public IList<ISalePositionDTO> Positions { get; set; }

        public bool IsDeliveryDataFromContractor { get; set; }

        public string ReceiverCode { get; set; }

        public int TableId { get; set; }

        public string NoticeText { get; set; }

        /// <summary>
        /// Zalaczniki
        /// </summary>
        public IList<IAttachmentDTO> Attachments { get; set; }


        public IDictionary<string, object> AdditionalFieldsValues { get; set; }

        public int? SellingPriceTypeId { get; set; }
        Dictionary<string, object> extraData = new Dictionary<string, object>();

        public IDictionary<string, object> ExtraData => extraData;

        /// <summary>
        /// Nullable, so an unset amount is null rather than 0.
        /// </summary>
        public decimal? AmountToPay { get; set; }

        public bool IsIssued { get; set; }

        public string DocumentStatusDescription { get; set; }

        public short DocumentStatus { get; set; }

        /// <summary>
        /// ValueNet, ValueVat, ValueNetInCurrency and ValueGrossInCurrency are independent setters;
        /// this class checks no relation between them, such as net plus VAT equalling gross.
        /// </summary>
        public decimal ValueNet { get; set; }

        public decimal ValueVat { get; set; }

        public decimal ValueNetInCurrency { get; set; }

        public decimal ValueGrossInCurrency { get; set; }

        public bool IsCanceled { get; set; }

        public bool HmImported { get; set; }

        public short CalculateVatMethod { get; set; }


        public Guid Guid { get; set; }

        public List<PrilaDex.Handel.Interfaces.DTO.DbLocks.IAppLock> AppLocks { get; set; }

        public bool SplitPayment { get; set; }

        public bool IsArchived { get; set; }

        /// <summary>
        /// The explicit false matches the bool default and is assigned before any object
        /// initializer runs, so initializers can still change it.
        /// </summary>
        public bool ZeroVatRate { get; set; } = false;
    }
}
