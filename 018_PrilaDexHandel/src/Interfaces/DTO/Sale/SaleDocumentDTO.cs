using Newtonsoft.Json;
using PrilaDex.Common.Metadata.API.Properties;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.DTO.Positions;
using PrilaDex.Handel.Interfaces.DTO.Notices;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using PrilaDex.Common.Interfaces.Serializable;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.DTO.Sale
{
    [Serializable]
    public class SaleDocumentDTO
        : ISaleDocumentDTO
    {
        /// <summary>
        /// This dictionary is created once per instance and exposed through the get-only ExtraData,
        /// so callers add entries to it instead of replacing it.
        /// </summary>
        private Dictionary<string, object> extraData = new Dictionary<string, object>();
        
        /// <summary>
        /// Positions and Attachments start as empty lists, so a new document never has null
        /// collections. A deserializer or caller can still assign null later.
        /// </summary>
        public SaleDocumentDTO()
        {
            Positions = new List<ISalePositionDTO>();
            Attachments = new List<IAttachmentDTO>();
        }

        public int Id { get; set; }
        public short BaseType { get; set; }
        public int? DepartmentId { get; set; }
        public int? DocumentTypeId { get; set; }
        public int? DocumentNuerationId { get; set; }
        public int? KindId { get; set; }
        public int? CatalogId { get; set; }
        public string Tag { get; set; }
        public string SageConnectStatus { get; set; }
        public string DocumentNumber { get; set; }
        public int? DefaultSellingPriceTypeId { get; set; }
        public bool? IsGross { get; set; }
        public string Description { get; set; }
        public string Currency { get; set; }
        public decimal? CurrencyRate { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? SaleDate { get; set; }
        public DateTime? InRegisterDate { get; set; }
        public DateTime? Deadline { get; set; }
        public int? ContractorId { get; set; }
        public IContractorAddressDataDTO ContractorAddressData { get; set; }
        /// <summary>
        /// Interface-typed members are excluded from XML serialization because XmlSerializer cannot
        /// create an interface type. They must be carried some other way.
        /// </summary>
        [XmlIgnore]
        public IContractorAddressDataDTO ReceiverAddressData { get; set; }
        public int? PaymentRegisterId { get; set; }
        public int? PaymentFormId { get; set; }
        [XmlIgnore]
        public IDocumentContractorInfoDTO CurrentContractorInfo { get; set; }

        public string AddressName { get; set; }
        public string ContractorCode { get; set; }

        public string DepartmentCode { get; set; }
        public string DocumentNumerationCode { get; set; }
        public int? DocumentNumerationId { get; set; }
        public string DocumentTypeCode { get; set; }
        public string PaymentRegisterCode { get; set; }
        public string ReceivedBy { get; set; }
        public short FiscalizationState { get; set; }
        public int? ReceiverId { get; set; }
        public string PaymentFormName { get; set; }
        public int PaymentFormDate { get; set; }

        /// <summary>
        /// Positions are left out of the XML form, so a document read back from XML has none unless
        /// they are filled in separately.
        /// </summary>
        [XmlIgnore]
        public IList<ISalePositionDTO> Positions { get; set; }

        //Delivery Data
        public bool IsDeliveryDataFromContractor { get; set; }
        public string ReceiverCode { get; set; }

        public int TableId {get; set; }

        public string NoticeText { get; set; }
        [XmlIgnore]
        public IList<IAttachmentDTO> Attachments { get; set; }
        public int? SellingPriceTypeId { get;  set; }

        [XmlIgnore]
        public IDictionary<string, object> AdditionalFieldsValues { get; set; }

        /// <summary>
        /// There is no setter, so any deserialized content can only reach the existing instance.
        /// </summary>
        [XmlElement("ExtraData", typeof(Dictionary<string,object>))]
        public IDictionary<string, object> ExtraData => extraData;

        public decimal? AmountToPay { get;  set; }
        public bool IsIssued { get; set; }
        public short DocumentStatus { get; set; }
        public string DocumentStatusDescription { get; set; }
        public decimal ValueNet { get; set; }
        public decimal ValueVat { get; set; }
        public decimal ValueNetInCurrency { get; set; }
        public decimal ValueGrossInCurrency { get; set; }
        public bool IsCanceled { get; set; }
        public bool HmImported { get; set; }
        public short CalculateVatMethod { get; set; }
        public bool FromFiscalReceipt { get; set; }
        public bool SplitPayment { get; set; }
        public string JpkV7 { get; set; }
        public bool IsSettled { get; set; }
        public string PeriodicSaleReportCode { get; set; }
        public string AccountingPattern { get; set; }
        public int ReservationType { get; set; }
        public short PublishInventoryDocumentMode { get; set; }
        public Guid Guid { get; set; }

        /// <summary>
        /// Locks are runtime state and are never written to XML.
        /// </summary>
        [XmlIgnore]
        public List<IAppLock> AppLocks { get; set; }
        public bool IsArchived { get; set; }
        public bool ZeroVatRate { get; set; }
        public bool IsSmeProcedure { get; set; }
    }
}
