/*
 * Inventory document contract built on IDocumentDTO. It adds the inventory, currency rate, dates,
 * receiver, accounting pattern, reservation type and a list of inventory positions. The interfaces
 * listed after IDocumentDTO add no members, because IDocumentDTO already inherits each of them.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.DTO.Notices;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.InventoryDocuments
{
    public interface IInventoryDocumentDTO : IDocumentDTO
                                           , IAttachmentsDTO
                                           , INoticeDTO
                                           , IAdditionalFieldsDTO
                                           , IExtraData
                                           , IContractorData
    {
        string InventoryCode { get; set; }
        int? InventoryId { get; set; }
        decimal? CurrencyRate { get; set; }
        DateTime? Deadline { get; set; }
        int? DefaultSellingPriceTypeId { get; set; }
        bool IsDeliveryDataFromContractor { get; set; }
        DateTime? IssueDate { get; set; }
        string ReceivedBy { get; set; }
        DateTime? OperationDate { get; set; }
        string AccountingPattern { get; set; }
        /// <summary>
        /// ReservationType is an int here, while each position in Positions declares its own
        /// ReservationType as a short.
        /// </summary>
        int ReservationType { get; set; }
        IList<IInventoryPositionDTO> Positions { get; set; }
    }
}
