/*
 * Props returns the same LocalProps array on every call, naming the six scalar fields AddItem
 * copies; Delivery is not listed.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class ReleaseDeliveryLight
    {
        public static string[] Props => LocalProps;


        protected static readonly string[] LocalProps =
        {
            nameof(Id),
            nameof(PositionId),
            nameof(Quantity),
            nameof(ReleaseDate),
            nameof(Price),
            nameof(CanReserve)
        };
    }
}
