/*
 * Mutable data holder implementing IOfferDocumentDTO with auto-properties: the generic document
 * fields, contractor data, and the offer's contact, status and currency. The collections start as
 * empty instances, so a new DTO can be filled without creating them first. Scalars and references
 * start at their defaults.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;

namespace Contacts.BusinessLayer.DTOs.NewOffer
{
    /// <summary>
    /// An offer document (a row of the trade program's HM.OfferDocuments) as its form edits it.
    /// </summary>
    public class OfferDocumentDTO : IOfferDocumentDTO
    {
        public int Id { get; set; }
        public Guid Guid { get; set; }
        public short BaseType { get; set; }
        public string Description { get; set; }
        public int TableId { get; set; }
        public string Tag { get; set; }
        public bool IsIssued { get; set; }
        /// <summary>
        /// NewOfferService fills this from the repository's DocumentNumerationShortcut.
        /// </summary>
        public string DocumentNumerationCode { get; set; }
        public short DocumentStatus { get; set; }
        public string DocumentStatusDescription { get; set; }
        public int? CatalogId { get; set; }
        public int? KindId { get; set; }
        public int? DocumentNumerationId { get; set; }
        public string DocumentNumber { get; set; }
        public string DocumentTypeCode { get; set; }
        public int? DocumentTypeId { get; set; }
        public List<IAppLock> AppLocks { get; set; } = new List<IAppLock>();
        public bool HmImported { get; set; }
        public bool IsArchived { get; set; }
        public IList<IAttachmentDTO> Attachments { get; set; } = new List<IAttachmentDTO>();
        public string NoticeText { get; set; }
        public IDictionary<string, object> AdditionalFieldsValues { get; set; } = new Dictionary<string, object>();
        /// <summary>
        /// ExtraData has no setter, so the dictionary instance stays the same for the DTO's whole
        /// life and can only be filled or cleared.
        /// </summary>
        public IDictionary<string, object> ExtraData { get; } = new Dictionary<string, object>();
        public int? ContractorId { get; set; }
        public string ContractorCode { get; set; }
        public IDocumentContractorInfoDTO CurrentContractorInfo { get; set; }
        public IContractorAddressDataDTO ContractorAddressData { get; set; }
        /// <summary>
        /// ContactId and OfferStatusId are nullable, so an offer may have no contact or status. The
        /// form's view model sets ContactId through SetContact and when copying an offer.
        /// </summary>
        public int? ContactId { get; set; }
        public int? OfferStatusId { get; set; }
        /// <summary>
        /// This holds a currency shortcut text, not an id. OfferAndOfferDtoMapHelper copies it into
        /// OfferEntity.Currency and leaves CurrencyId untouched.
        /// </summary>
        public string Currency { get; set; }
    }
}
