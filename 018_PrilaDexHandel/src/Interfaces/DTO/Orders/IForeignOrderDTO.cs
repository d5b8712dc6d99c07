/*
 * Foreign order contract that builds on ICommonSaleDocumentDTO and ISalePositionsDTO. It adds the
 * amount to pay, an address name, a reservation type and a split payment flag. The other listed
 * interfaces are already inherited through ICommonSaleDocumentDTO.
 */
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.DTO.Notices;
using PrilaDex.Handel.Interfaces.DTO.Positions;

namespace PrilaDex.Handel.Interfaces.DTO.Orders
{
    public interface IForeignOrderDTO : IDocumentDTO
                                      , IAttachmentsDTO
                                      , INoticeDTO
                                      , IAdditionalFieldsDTO
                                      , IExtraData
                                      , IContractorData
                                      , ISalePositionsDTO
                                      , ICommonSaleDocumentDTO
                                      , IDeliveryData
                                      , IPaymentDataDTO
    {
        decimal? AmountToPay { get; set; }
        string AddressName { get; set; }
        int ReservationType { get; set; }
        /// <summary>
        /// SplitPayment is a bool here, whereas IDocumentContractorInfoDTO.SplitPayment is a
        /// nullable short.
        /// </summary>
        bool SplitPayment { get; set; }
    }
}
