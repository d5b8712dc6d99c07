/*
 * Holds the receiver's nullable id, code and address, mirroring the contractor fields in
 * IContractorData.
 */
using PrilaDex.Handel.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Interfaces.DTO
{
    public interface IDeliveryData
    {
        int? ReceiverId { get; set; }
        string ReceiverCode { get; set; }
        IContractorAddressDataDTO ReceiverAddressData { get; set; }
    }
}
