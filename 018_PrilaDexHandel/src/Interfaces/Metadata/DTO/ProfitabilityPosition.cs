/*
 * Describes one profitability line as a serializable object whose thirteen values are not kept in
 * fields of its own but fetched through the base class's GetProp, each under a string key equal to
 * the property name. Every getter hands GetProp that key and a lambda that builds an empty
 * SimpleTypeWrapper of the value's type, and returns the result as ISimpleTypeWrapper. There are
 * no setters, so values are read and changed through the returned wrapper. The XmlElement
 * attributes give each value an XML element of the same name, and ProfitabilityPositionLight lists
 * the same thirteen names in the same order.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Inherits its property store from ComplexTypeWrapper; the getters are virtual, so a subclass
    /// can override how any single value is fetched.
    /// </summary>
    public class ProfitabilityPosition : ComplexTypeWrapper   
    {

       //Default constructor must be public!
       public ProfitabilityPosition() { }


       #region Properties
       
        /// <summary>
        /// The XmlElement name, the key passed to GetProp and the property name are the same string
        /// in every property below, and the same name appears in
        /// ProfitabilityPositionLight.LocalProps; changing one of them without the others makes
        /// them disagree.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id
        {
            // The lambda only builds a new empty wrapper; whether and when it runs is up to
            // GetProp.
            get { return GetProp<SimpleTypeWrapper<int>>("Id", () => { return new SimpleTypeWrapper<int>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("OrdinalNumber")]
        public virtual ISimpleTypeWrapper<int> OrdinalNumber
        {
            get { return GetProp<SimpleTypeWrapper<int>>("OrdinalNumber", () => { return new SimpleTypeWrapper<int>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("Code")]
        public virtual ISimpleTypeWrapper<string> Code
        {
            get { return GetProp<SimpleTypeWrapper<string>>("Code", () => { return new SimpleTypeWrapper<string>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("Description")]
        public virtual ISimpleTypeWrapper<string> Description
        {
            get { return GetProp<SimpleTypeWrapper<string>>("Description", () => { return new SimpleTypeWrapper<string>(); }); }
        }
    
        /// <summary>
        /// Quantity is a double, while every price and amount value below is a decimal; the light
        /// row keeps the same split.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Quantity")]
        public virtual ISimpleTypeWrapper<double> Quantity
        {
            get { return GetProp<SimpleTypeWrapper<double>>("Quantity", () => { return new SimpleTypeWrapper<double>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("BasePrice")]
        public virtual ISimpleTypeWrapper<decimal> BasePrice
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>("BasePrice", () => { return new SimpleTypeWrapper<decimal>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("PurchasePrice")]
        public virtual ISimpleTypeWrapper<decimal> PurchasePrice
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>("PurchasePrice", () => { return new SimpleTypeWrapper<decimal>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("SellingPrice")]
        public virtual ISimpleTypeWrapper<decimal> SellingPrice
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>("SellingPrice", () => { return new SimpleTypeWrapper<decimal>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("PurchaseCost")]
        public virtual ISimpleTypeWrapper<decimal> PurchaseCost
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>("PurchaseCost", () => { return new SimpleTypeWrapper<decimal>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("Margin")]
        public virtual ISimpleTypeWrapper<decimal> Margin
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>("Margin", () => { return new SimpleTypeWrapper<decimal>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("Overhead")]
        public virtual ISimpleTypeWrapper<decimal> Overhead
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>("Overhead", () => { return new SimpleTypeWrapper<decimal>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("NetValue")]
        public virtual ISimpleTypeWrapper<decimal> NetValue
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>("NetValue", () => { return new SimpleTypeWrapper<decimal>(); }); }
        }
    
        [System.Xml.Serialization.XmlElement("NetProfit")]
        public virtual ISimpleTypeWrapper<decimal> NetProfit
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>("NetProfit", () => { return new SimpleTypeWrapper<decimal>(); }); }
        }

            #endregion Properties
    }
}
