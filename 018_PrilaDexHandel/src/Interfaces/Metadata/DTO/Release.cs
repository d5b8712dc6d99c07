/*
 * Describes one release of a position as a serializable object whose twelve values are held by the
 * ComplexTypeWrapper base and reached through GetProp, each under a key equal to the property
 * name. Each getter passes that key and a lambda building an empty SimpleTypeWrapper of the
 * value's type, and has no setter, so changes go through the returned wrapper. Unlike
 * ProfitabilityPosition it also carries a static Descriptor built from BasePositionDetail and
 * Release itself, and ReleaseLight lists the same twelve names in the same order.
 */
using System;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class Release : ComplexTypeWrapper   
    {
        /// <summary>
        /// Created once, during static initialization of Release, from the two types passed to
        /// DTODescriptor.OfItems; nothing in this class reads it.
        /// </summary>
        public static readonly DTODescriptor Descriptor = DTODescriptor.OfItems(typeof(BasePositionDetail), typeof(Release));


       //Default constructor must be public!
       public Release() { }


       #region Properties
       
        /// <summary>
        /// The XmlElement name, the GetProp key and the property name are the same string here and
        /// in every property below, and match the entries of ReleaseLight.LocalProps.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id
        {
            get { return GetProp<SimpleTypeWrapper<int>>("Id", () => { return new SimpleTypeWrapper<int>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("PositionId")]
        public virtual ISimpleTypeWrapper<int> PositionId
        {
            get { return GetProp<SimpleTypeWrapper<int>>("PositionId", () => { return new SimpleTypeWrapper<int>(); }); }
        }
    
        /// <summary>
        /// Settled is a double, like Quantity in ProfitabilityPosition, while Price is a decimal.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Settled")]
        public virtual ISimpleTypeWrapper<double> Settled
        {
            get { return GetProp<SimpleTypeWrapper<double>>("Settled", () => { return new SimpleTypeWrapper<double>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("InventoryName")]
        public virtual ISimpleTypeWrapper<string> InventoryName
        {
            get { return GetProp<SimpleTypeWrapper<string>>("InventoryName", () => { return new SimpleTypeWrapper<string>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("Price")]
        public virtual ISimpleTypeWrapper<decimal> Price
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>("Price", () => { return new SimpleTypeWrapper<decimal>(); }); }
        }
    
        /// <summary>
        /// DateTime values use SimpleTypeWrapper&lt;DateTime&gt; in the same way; ReleaseLight
        /// keeps them as non-nullable DateTime.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DeliveryDate")]
        public virtual ISimpleTypeWrapper<DateTime> DeliveryDate
        {
            get { return GetProp<SimpleTypeWrapper<DateTime>>("DeliveryDate", () => { return new SimpleTypeWrapper<DateTime>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("DeliveryDocument")]
        public virtual ISimpleTypeWrapper<string> DeliveryDocument
        {
            get { return GetProp<SimpleTypeWrapper<string>>("DeliveryDocument", () => { return new SimpleTypeWrapper<string>(); }); }
        }
    
        /// <summary>
        /// DeliveryId and ReleaseDocumentId are int values beside the strings DeliveryDocument and
        /// ReleaseDocument, so each document comes as a text value plus a separate number.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DeliveryId")]
        public virtual ISimpleTypeWrapper<int> DeliveryId
        {
            get { return GetProp<SimpleTypeWrapper<int>>("DeliveryId", () => { return new SimpleTypeWrapper<int>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("Country")]
        public virtual ISimpleTypeWrapper<string> Country
        {
            get { return GetProp<SimpleTypeWrapper<string>>("Country", () => { return new SimpleTypeWrapper<string>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("ReleaseDate")]
        public virtual ISimpleTypeWrapper<DateTime> ReleaseDate
        {
            get { return GetProp<SimpleTypeWrapper<DateTime>>("ReleaseDate", () => { return new SimpleTypeWrapper<DateTime>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("ReleaseDocument")]
        public virtual ISimpleTypeWrapper<string> ReleaseDocument
        {
            get { return GetProp<SimpleTypeWrapper<string>>("ReleaseDocument", () => { return new SimpleTypeWrapper<string>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("ReleaseDocumentId")]
        public virtual ISimpleTypeWrapper<int> ReleaseDocumentId
        {
            get { return GetProp<SimpleTypeWrapper<int>>("ReleaseDocumentId", () => { return new SimpleTypeWrapper<int>(); }); }
        }

            #endregion Properties
    }
}
