/*
 * Describes a profitability document for XML serialization: a string document code and two
 * collections of ProfitabilityPosition entries, one for cost and one for base price. Each getter
 * asks the inherited GetProp for the value stored under a key spelled exactly like the property,
 * and passes a factory that builds an empty wrapper.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class Profitability : ComplexTypeWrapper
    {
        [XmlElement]public virtual ISimpleTypeWrapper<string> DocumentCode
        { 
            get
            {
                return GetProp("DocumentCode", () => new SimpleTypeWrapper<string>());
            }
        }



        [XmlElement]
        [XmlArrayItem(nameof(ProfitabilityPosition), typeof(ProfitabilityPosition))]  public virtual ICollectionTypeWrapper CostProfitabilityPositions
        { 
            get
            {
                // Besides the key, GetProp receives the item element name and item type, the same
                // pair that XmlArrayItem declares above, so the serialized items and the stored
                // items both use ProfitabilityPosition.
                return GetProp<CollectionTypeWrapper>("CostProfitabilityPositions", nameof(ProfitabilityPosition), typeof(ProfitabilityPosition), () => new CollectionTypeWrapper());
            }
        }



        [XmlElement]
        [XmlArrayItem(nameof(ProfitabilityPosition), typeof(ProfitabilityPosition))]  public virtual ICollectionTypeWrapper BasePriceProfitabilityPositions
        { 
            get
            {
                return GetProp<CollectionTypeWrapper>("BasePriceProfitabilityPositions", nameof(ProfitabilityPosition), typeof(ProfitabilityPosition), () => new CollectionTypeWrapper());
            }
        }
    }
}
