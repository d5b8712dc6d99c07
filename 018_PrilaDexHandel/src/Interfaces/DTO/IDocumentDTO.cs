/*
 * Base document contract extended by the sale, inventory and foreign order DTOs. It combines
 * attachments, notice text, additional fields, extra data and contractor data with identity,
 * numbering, type, status and catalog fields.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.DTO.Notices;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO
{
    public interface IDocumentDTO : IAttachmentsDTO
                                            , INoticeDTO
                                            , IAdditionalFieldsDTO
                                            , IExtraData
                                            , IContractorData
    {
        int Id { get; set; }
        Guid Guid { get; set; }
        short BaseType { get; set; }
        string Description { get; set; }
        int TableId { get; set; }
        string Tag { get; set; }
        bool IsIssued { get; set; }
        string DocumentNumerationCode { get; set; }
        short DocumentStatus { get; set; }
        string DocumentStatusDescription { get; set; }
        /// <summary>
        /// CatalogId, KindId, DocumentNumerationId and DocumentTypeId are nullable and may be
        /// unset. Id, Guid, BaseType and TableId are plain values that always hold something.
        /// </summary>
        int? CatalogId { get; set; }
        int? KindId { get; set; }
        int? DocumentNumerationId { get; set; }
        string DocumentNumber { get; set; }
        string DocumentTypeCode { get; set; }
        int? DocumentTypeId { get; set; }
        /// <summary>
        /// Each IAppLock entry is get-only, so changing a lock through this contract means
        /// replacing entries in the list.
        /// </summary>
        List<IAppLock> AppLocks { get; set; }

        /// <summary>
        /// Dokument został zaimportowany z HM.
        /// </summary>
        bool HmImported { get; set; }

        bool IsArchived { get; set; }
        
    }
}
