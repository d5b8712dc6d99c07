/*
 * Wraps a single integer ZpId for XML serialization, read through the inherited GetProp under the
 * key "ZpId" with a factory that builds an empty int wrapper.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class RelationZp : ComplexTypeWrapper
    {
        [XmlElement]public virtual ISimpleTypeWrapper<int> ZpId
        { 
            get
            {
                return GetProp("ZpId", () => new SimpleTypeWrapper<int>());
            }
        }
    }
}
