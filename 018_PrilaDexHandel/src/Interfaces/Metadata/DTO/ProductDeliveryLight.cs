/*
 * Flat row form of a product delivery, adding IsSelected and State to the fields of DeliveryLight.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ProductDeliveryLight : DeliveryLight
    {        
        protected static new readonly string[] LocalProps = new string[]
        {
            nameof(IsSelected),
            nameof(State)
        };

        public bool IsSelected { get; set; }
        public decimal State { get; set; }
        /// <summary>
        /// Joins this class's two names with DeliveryLight.Props through MergeProps; `new` hides
        /// the base members.
        /// </summary>
        public new static string[] Props => LightDataRow.MergeProps(LocalProps, DeliveryLight.Props);
    }
}
