/*
 * Wraps a single boolean filter setting, ShowAllProducts, for XML serialization. The getter takes
 * it from the inherited GetProp under the key of the same name, with a factory that builds an
 * empty bool wrapper.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class RelatedProductFilter : ComplexTypeWrapper
    {
        [XmlElement]public virtual ISimpleTypeWrapper<bool> ShowAllProducts
        { 
            get
            {
                return GetProp("ShowAllProducts", () => new SimpleTypeWrapper<bool>());
            }
        }
    }
}
