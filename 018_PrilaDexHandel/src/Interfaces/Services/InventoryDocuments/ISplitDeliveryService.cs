/*
 * Declares splitting the delivery at an index of a position's delivery detail, which returns an
 * int, and mapping a delivery number to its visible number.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.InventoryDocuments
{
    public interface ISplitDeliveryService
    {
        int SplitSelectedDelivery(PositionDeliveryDetail positionDeliveryDetail, int index, SplitDelivery splitParameters);
        int GetVisibleDeliveryNumber(int deliveryNumber);
    }
}
