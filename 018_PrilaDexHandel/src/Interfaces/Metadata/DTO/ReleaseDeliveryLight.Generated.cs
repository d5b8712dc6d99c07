/*
 * Plain, settable counterpart of ReleaseDelivery holding raw values instead of wrappers;
 * AddReleaseDelivery takes it as input.
 */
using System;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class ReleaseDeliveryLight : LightDataRow
    {
        
        public System.Int32 Id { get; set; }

        public System.Int32 PositionId { get; set; }

        public System.Decimal Quantity { get; set; }

        public System.DateTime ReleaseDate { get; set; }

        public System.Decimal Price { get; set; }

        public System.Boolean CanReserve { get; set; }

        /// <summary>
        /// Not listed in Props; it reaches the wrapper only through the Set call with
        /// ReleaseDeliveryProps.
        /// </summary>
        public DeliveryLight Delivery { get; set; }

    }
}
