/*
 * Adds a ReleaseDelivery to a wrapper collection from its light row: AddItem copies the scalar
 * fields, then Set copies the nested delivery fields.
 */
using PrilaDex.Common.Metadata.API.Services;
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class ReleaseDelivery
    {
        public static readonly DTODescriptor Descriptor = DTODescriptor.OfItems(typeof(BasePositionDetail), typeof(ReleaseDelivery));

        /// <summary>
        /// nameof keeps only the last identifier, so this holds "Id", "Date", "Price",
        /// "InventoryId", "CountryId", "Name" and "AvailableQuantity", the names passed to Set on
        /// the nested Delivery.
        /// </summary>
        private static readonly string[] ReleaseDeliveryProps =
        {
            nameof(Id),
            nameof(Delivery.Date),
            nameof(Delivery.Price),
            nameof(Delivery.InventoryId),
            nameof(Delivery.CountryId),
            nameof(Delivery.Name),
            nameof(Delivery.AvailableQuantity)
        };
        public static ReleaseDelivery AddReleaseDelivery(ICollectionTypeWrapper parent, ReleaseDeliveryLight releaseDelivery)
        {
            // Props names only the six scalar fields, so Delivery is left to the later step, which
            // reads the item at index Count - 1 as the one just appended.
            parent.AddItem<ReleaseDeliveryLight, ReleaseDelivery>(releaseDelivery, ReleaseDeliveryLight.Props);

            //Uzupełnianie właściwości przez AddItem
            ReleaseDelivery appReleaseDelivery = parent.Get<ReleaseDelivery>(parent.Count - 1);
            // A null row or a null Delivery skips the copy, leaving the nested wrapper without
            // delivery fields.
            if (releaseDelivery?.Delivery != null)
                appReleaseDelivery.Delivery.Set(releaseDelivery?.Delivery, ReleaseDeliveryProps);

            return appReleaseDelivery;
        }
    }
}
