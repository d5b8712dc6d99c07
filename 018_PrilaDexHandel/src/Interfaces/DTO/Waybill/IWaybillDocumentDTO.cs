/*
 * Extends the common document contract with contractor data, attachments, notices, additional
 * fields and extra data, and adds the waybill's code and optional id.
 */
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.Notices;

namespace PrilaDex.Handel.Interfaces.DTO.Waybill
{
    public interface IWaybillDocumentDTO : IDocumentDTO, IAttachmentsDTO, INoticeDTO, IAdditionalFieldsDTO, IExtraData, IContractorData
    {
        string WaybillCode { get; set; }
        int? WaybillId { get; set; }
    }
}
