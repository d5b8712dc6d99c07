/*
 * Groups the versions of one foreign order with the document's number, issue date and contractor
 * name, all held by the ComplexTypeWrapper base under string keys. The three scalar getters pass a
 * factory for an empty simple wrapper. DocumentVersions instead asks for a collection whose items
 * are tagged ForeignOrderVersion and typed as that class.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    using System;
    using System.Xml.Serialization;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

    /// <summary>
    /// Informacje o wersjach zamówienia obcego.
    /// </summary>
    public class ForeignOrderVersions : ComplexTypeWrapper
    {
        /// <summary>
        /// Numer dokumentu.
        /// </summary>
        [XmlElement("DocumentNumber")]
        public virtual ISimpleTypeWrapper<System.String> DocumentNumber
        {
            get
            {
                // Each key in this class equals its property name and its XmlElement name.
                return base.GetProp<SimpleTypeWrapper<System.String>>("DocumentNumber",
                    () => { return new SimpleTypeWrapper<System.String>(); });
            }
        }

        /// <summary>
        /// Data wystawienia dokumentu.
        /// </summary>
        [XmlElement("OperationDate")]
        public virtual ISimpleTypeWrapper<System.DateTime> OperationDate
        {
            get
            {
                return base.GetProp<SimpleTypeWrapper<System.DateTime>>("OperationDate",
                    () => { return new SimpleTypeWrapper<System.DateTime>(); });
            }
        }

        /// <summary>
        /// Kontrahent powiązany z dokumentem.
        /// </summary>
        [XmlElement("ContractorName")]
        public virtual ISimpleTypeWrapper<System.String> ContractorName
        {
            get
            {
                return base.GetProp<SimpleTypeWrapper<System.String>>("ContractorName",
                    () => { return new SimpleTypeWrapper<System.String>(); });
            }
        }

        /// <summary>
        /// Lista wersji dokumentu.
        /// </summary>
        [XmlElement("DocumentVersions")]
        [XmlArrayItem("ForeignOrderVersion", typeof(ForeignOrderVersion))]
        public virtual ICollectionTypeWrapper DocumentVersions
        {
            get
            {
                // This GetProp overload also takes the item element name and the item type,
                // matching the XmlArrayItem attribute, so the collection is tied to
                // ForeignOrderVersion entries. The factory supplies an empty
                // CollectionTypeWrapper.
                return base.GetProp<CollectionTypeWrapper>("DocumentVersions", "ForeignOrderVersion", typeof(ForeignOrderVersion),
                    () => { return new CollectionTypeWrapper(); });
            }
        }
    }
}
