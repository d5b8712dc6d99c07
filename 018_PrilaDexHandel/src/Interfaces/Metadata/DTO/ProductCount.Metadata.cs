/*
 * Wraps a named product count as three XML-named values: a text Name, a decimal Count and an IsSet
 * flag, each built through the inherited GetProp from a factory lambda, as in PriceType.
 */
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Linq.Expressions;
using System.Xml;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ProductCount : ComplexTypeWrapper
    {
        #region Name property

        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name => GetProp(() => new SimpleTypeWrapper<string>());
        #endregion

        #region Count property

        [XmlElement("Count")]
        public virtual ISimpleTypeWrapper<decimal> Count => GetProp(() => new SimpleTypeWrapper<decimal>());
        #endregion

        #region IsSet property

        [XmlElement("IsSet")]
        public virtual ISimpleTypeWrapper<bool> IsSet => GetProp(() => new SimpleTypeWrapper<bool>());
        #endregion

    }
}
