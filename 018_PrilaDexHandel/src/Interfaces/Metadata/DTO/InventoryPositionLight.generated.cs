/*
 * Light row for an inventory position. It extends BasePositionLight with delivery, cost and link
 * fields and reports its property names by merging its own list with the base list.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class InventoryPositionLight : BasePositionLight
    {
        protected static readonly string[] LocalProps = { "ForeignCode", "IsNewDelivery", "IsSplitDelivery", "DeliveryName", "DeliveryIdPW", "IsApprovedProductValue", "PurchaseCost", "ReleasedQuantity", "HasRelatedPriceChangeDocument", "TradePositionId", "RelatedOrderPositionId" };

        /// <summary>
        /// The new modifier hides BasePositionLight.Props, so the merged list is returned only when
        /// Props is read through this type.
        /// </summary>
        public static new string[] Props
        {
            get
            {
                return LightDataRow.MergeProps(LocalProps, BasePositionLight.Props);
            }
        }

        public string ForeignCode { get; set; }
        
        public bool IsNewDelivery { get; set; }
        
        public bool IsSplitDelivery { get; set; }
        
        public string DeliveryName { get; set; }
        
        public int DeliveryIdPW { get; set; }
        
        public bool IsApprovedProductValue { get; set; }
        
        /// <summary>
        /// PurchaseCost is nullable and can stay unset, while ReleasedQuantity always holds a
        /// decimal.
        /// </summary>
        public decimal? PurchaseCost { get; set; }

        public decimal ReleasedQuantity { get; set; }

        /// <summary>
        /// Deliveries and ReleasesDelivery are lists of nested rows and do not appear in
        /// LocalProps.
        /// </summary>
        public List<DeliveryLight> Deliveries { get; set; }

        public List<ReleaseDeliveryLight> ReleasesDelivery { get; set; }

        public bool HasRelatedPriceChangeDocument { get; set; }

        public int TradePositionId { get; set; }

        public int RelatedOrderPositionId { get; set; }

        /// <summary>
        /// Requests the quantity check only when IsSet is false; for a row whose IsSet is true it
        /// returns false.
        /// </summary>
        public override bool ShouldValidateQuantityEqualOrBelow0()
        {
            return !IsSet;
        }
    }
}
