/*
 * Wraps a link to an order position for XML serialization: a nullable position id and a decimal
 * quantity, each fetched from the inherited GetProp under its property name.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class RelatedOrderPosition : ComplexTypeWrapper
    {
        /// <summary>
        /// The id is int?, so it can hold no position at all, while Quantity stays a non-nullable
        /// decimal.
        /// </summary>
        [XmlElement]public virtual ISimpleTypeWrapper<int?> OrderPositionId
        { 
            get
            {
                return GetProp("OrderPositionId", () => new SimpleTypeWrapper<int?>());
            }
        }



        [XmlElement]public virtual ISimpleTypeWrapper<decimal> Quantity
        { 
            get
            {
                return GetProp("Quantity", () => new SimpleTypeWrapper<decimal>());
            }
        }
    }
}
