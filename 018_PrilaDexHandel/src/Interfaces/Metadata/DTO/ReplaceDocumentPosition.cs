/*
 * Wraps a position renumbering request as a ComplexTypeWrapper holding two integers. Each is read
 * through GetProp under a key equal to its XML element name, with a lambda that supplies a new
 * empty SimpleTypeWrapper<int>.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
namespace PrilaDex.Handel.Interfaces.Metadata.DTO {

    public class ReplaceDocumentPosition : ComplexTypeWrapper {

        [XmlElement("NewPositionNumber")]
        public virtual ISimpleTypeWrapper<int> NewPositionNumber => GetProp(
            "NewPositionNumber",
            () => new SimpleTypeWrapper<int>()
        );

        [XmlElement("MaxPositionNumber")]
        public virtual ISimpleTypeWrapper<int> MaxPositionNumber => GetProp(
            "MaxPositionNumber",
            () => new SimpleTypeWrapper<int>()
        );
    }
}
