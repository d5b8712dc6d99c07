/*
 * Wraps one release-state document header: four simple properties and a DocumentPositions
 * collection. Each is fetched from the ComplexTypeWrapper base through GetProp, using a key and a
 * factory that builds an empty wrapper.
 */
using System;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class ReleaseState : ComplexTypeWrapper
    {
        /// <summary>
        /// Getter only; the value is changed through the returned wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DocumentNumber")]
        public virtual ISimpleTypeWrapper<System.String> DocumentNumber
        {
            get => GetProp<SimpleTypeWrapper<System.String>>("DocumentNumber", () => new SimpleTypeWrapper<System.String>());
        }

        [System.Xml.Serialization.XmlElement("OperationDate")]
        public virtual ISimpleTypeWrapper<System.DateTime> OperationDate
        {
            get => GetProp<SimpleTypeWrapper<System.DateTime>>("OperationDate", () => new SimpleTypeWrapper<System.DateTime>());
        }

        [System.Xml.Serialization.XmlElement("ContractorName")]
        public virtual ISimpleTypeWrapper<System.String> ContractorName
        {
            get => GetProp<SimpleTypeWrapper<System.String>>("ContractorName", () => new SimpleTypeWrapper<System.String>());
        }

        [System.Xml.Serialization.XmlElement("DocumentStatusDescription")]
        public virtual ISimpleTypeWrapper<System.String> DocumentStatusDescription
        {
            get => GetProp<SimpleTypeWrapper<System.String>>("DocumentStatusDescription", () => new SimpleTypeWrapper<System.String>());
        }

        /// <summary>
        /// The collection overload of GetProp also receives the item element name and item type.
        /// Both match the XmlArrayItem attribute, tying the collection to ReleaseStatePosition
        /// entries, so changing one without the other makes them disagree.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DocumentPositions")]
        [System.Xml.Serialization.XmlArrayItem("ReleaseStatePosition", typeof(ReleaseStatePosition))]
        public virtual ICollectionTypeWrapper DocumentPositions
        {
            get => GetProp<CollectionTypeWrapper>("DocumentPositions", "ReleaseStatePosition", typeof(ReleaseStatePosition), () => new CollectionTypeWrapper());
        }


    }
}
