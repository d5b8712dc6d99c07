/*
 * Wraps a release flag and a collection of PositionRemainingQuantity rows in one metadata wrapper
 * type, and PositionsRemainingQuantityLight is its plain-value counterpart.
 */
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Tools;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class PositionsRemainingQuantity : ComplexTypeWrapper
    {
        /// <summary>
        /// IsRelease.
        /// </summary>
        [System.Xml.Serialization.XmlElement("IsRelease")]
        public virtual ISimpleTypeWrapper<bool> IsRelease
        {
            get { return GetProp(nameof(IsRelease), () => new SimpleTypeWrapper<bool>()); }
        }

        /// <summary>
        /// Positions.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Positions")]
        [System.Xml.Serialization.XmlArrayItem("PositionRemainingQuantity", typeof(PositionRemainingQuantity))]
        public virtual ICollectionTypeWrapper Positions
        {
            // This GetProp overload also receives the item element name and item type, matching
            // the XmlArrayItem attribute, and a factory for an empty CollectionTypeWrapper.
            get { return GetProp(nameof(Positions), nameof(PositionRemainingQuantity), typeof(PositionRemainingQuantity), () => new CollectionTypeWrapper()); }
        }
    }
}
