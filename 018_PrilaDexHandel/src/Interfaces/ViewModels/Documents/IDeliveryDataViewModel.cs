/*
 * View-model contract for a delivery receiver: id, names, NIP and address parts are settable, and
 * an incidental receiver is set from and read back as an address DTO.
 */
using PrilaDex.Handel.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
    public interface IDeliveryDataViewModel
    {
        void SetIncidentalReceiver(IContractorAddressDataDTO deliveryData);
        IContractorAddressDataDTO GetReceiverAddressData();
        bool IsIncidentalReceiver { get; set; }
        string ReceiverAddressName { get; set; }
        int? ReceiverId { get; set; }
        string ReceiverShortcut { get; set; }
        string ReceiverName { get; set; }
        string ReceiverNip { get; set; }
        string ReceiverStreet { get; set; }
        string ReceiverStreetNumber { get; set;}
        string ReceiverFlatNumber { get; set; }
        string ReceiverPostalCode { get; set; }
        string ReceiverCity { get; set; }
        string ReceiverCountry { get; set; }
        /// <summary>
        /// The only property without a setter; the individual address parts are all writable.
        /// </summary>
        string ReceiverFullAddress { get; }
    }
}
