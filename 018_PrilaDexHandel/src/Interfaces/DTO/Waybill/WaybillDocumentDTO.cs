/*
 * Carries one waybill document and implements several narrow interfaces (document, attachments,
 * notices, additional fields, extra data, contractor data), so code written against any of them
 * can take it. The constructor gives Attachments an empty list, and ExtraData is created with the
 * object and has no setter, so both start non-null. AppLocks and AdditionalFieldsValues stay null
 * until they are assigned. Most ids and dates are nullable.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.DTO.Notices;

namespace PrilaDex.Handel.Interfaces.DTO.Waybill
{
    public class WaybillDocumentDTO : IWaybillDocumentDTO, IDocumentDTO, IAttachmentsDTO, INoticeDTO, IAdditionalFieldsDTO, IExtraData, IContractorData
    {
        public WaybillDocumentDTO()
        {
            Attachments = new List<IAttachmentDTO>();
        }

        public int Id { get; set; }
        public Guid Guid { get; set; }
        public short BaseType { get; set; }
        public int? DocumentTypeId { get; set; }
        /// <summary>
        /// DocumentNuerationId and DocumentNumerationId are separate properties; setting one leaves
        /// the other unchanged.
        /// </summary>
        public int? DocumentNuerationId { get; set; }
        public int? KindId { get; set; }
        public int? CatalogId { get; set; }
        public string Tag { get; set; } // Znacznik
        public string DocumentNumber { get; set; }
        public int? DefaultSellingPriceTypeId { get; set; }
        /// <summary>
        /// Nullable, so besides gross and net it can also be left unset.
        /// </summary>
        public bool? IsGross { get; set; }
        public string Description { get; set; }
        public string Currency { get; set; }
        public decimal? CurrencyRate { get; set; }
        public DateTime? IssueDate { get; set; } // Data wystawienia
        public DateTime? OperationDate { get; set; }
        public DateTime? Deadline { get; set; }
        public int? ContractorId { get; set; }
        public IContractorAddressDataDTO ContractorAddressData { get; set; }
        public string AddressName { get; set; }
        public string ContractorCode { get; set; }
        public string InventoryCode { get; set; }
        public string DocumentNumerationCode { get; set; }
        public int? DocumentNumerationId { get; set; }
        public string DocumentTypeCode { get; set; }
        public string ReceivedBy { get; set; }
        public bool IsDeliveryDataFromContractor { get; set; }
        public int TableId { get; set; }
        public string NoticeText { get; set; }
        public int? SellingPriceTypeId { get; set; }
        public bool IsIssued { get; set; }
        public bool HmImported { get; set; }
        public short DocumentStatus { get; set; }
        public string DocumentStatusDescription { get; set; }
        public string AccountingPattern { get; set; }
        /// <summary>
        /// An int here, while DocumentKind.ReservationType is a short; copying from a kind widens
        /// implicitly.
        /// </summary>
        public int ReservationType { get; set; }
        public bool IsArchived { get; set; }

        public List<IAppLock> AppLocks { get; set; }

        /// <summary>
        /// Starts as an empty list, but it has a setter, so a caller can still replace it or set it
        /// to null later.
        /// </summary>
        public IList<IAttachmentDTO> Attachments { get; set; }

        public IDictionary<string, object> AdditionalFieldsValues { get; set; }

        /// <summary>
        /// Get-only: callers can add or change entries but cannot replace the dictionary itself.
        /// </summary>
        public IDictionary<string, object> ExtraData { get; } = new Dictionary<string, object>();

        public IDocumentContractorInfoDTO CurrentContractorInfo { get; set; }

        public string WaybillCode { get; set; }

        public int? WaybillId { get; set; }
    }
}
