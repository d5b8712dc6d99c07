/*
 * Holds eight split-delivery settings: Quantity, DeliveryTemplate, NewDeliveryCount,
 * FirstNumberForNewDeliviery, IsUniqueCheck, UnitOfMeasure, ProductId and Number. They are
 * getter-only wrapper properties serialized as XML elements of the same names. Each getter passes
 * its name and a factory to the inherited GetProp, which supplies the wrapper object. All
 * properties but DeliveryTemplate use a SimpleTypeWrapper; DeliveryTemplate uses a
 * DictionaryTypeWrapper built from an encoded definition string. SplitDeliveryLight mirrors all
 * eight names with plain types, DeliveryTemplate there being a plain string.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    #region Namespace Imports
    using System;
    using System.Xml.Serialization;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
    #endregion

    /// <summary>
    /// Complex type <b>SplitDelivery</b>.
    /// </summary>
    public class SplitDelivery : ComplexTypeWrapper
    {
        #region Public Properties

        /// <summary>
        /// Static definition: SimpleTypeWrapper{decimal} Quantity
        /// </summary>
        /// <value>Quantiy</value>
        [XmlElementAttribute("Quantity")]
        public virtual ISimpleTypeWrapper<decimal> Quantity
        {
            get
            {
                // Quantity is decimal, matching SplitDeliveryLight.Quantity, so a change to either
                // type must be made on both sides.
                return GetProp<SimpleTypeWrapper<decimal>>("Quantity", () => new SimpleTypeWrapper<decimal>());
            }
        }

        /// <summary>
        /// Static definition: DictionaryTypeWrapper{string} DeliveryTemplate
        /// </summary>
        /// <value>Type of template</value>
        [XmlElementAttribute("DeliveryTemplate")]
        public virtual IDictionaryTypeWrapper<string> DeliveryTemplate
        {
            get
            {
                // Unlike the simple wrappers, this factory passes a fixed encoded definition
                // string to DictionaryTypeWrapper<string>. Carry that argument over unchanged when
                // editing. The string type argument matches the Light side, where DeliveryTemplate
                // is a plain string.
                return GetProp<DictionaryTypeWrapper<string>>("DeliveryTemplate", () => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdEZWxpdmVyeVRlbXBsYXRlS2luZHMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{int} NewDeliveryCount
        /// </summary>
        /// <value>Delivery count</value>
        [XmlElementAttribute("NewDeliveryCount")]
        public virtual ISimpleTypeWrapper<int> NewDeliveryCount
        {
            get
            {
                return GetProp<SimpleTypeWrapper<int>>("NewDeliveryCount", () => new SimpleTypeWrapper<int>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{int} FirstNumberForNewDeliviery
        /// </summary>
        /// <value>First number</value>
        [XmlElementAttribute("FirstNumberForNewDeliviery")]
        public virtual ISimpleTypeWrapper<int> FirstNumberForNewDeliviery
        {
            get
            {
                // The key keeps the FirstNumberForNewDeliviery spelling. It appears identically in
                // the XmlElement name, the GetProp key and SplitDeliveryLight's property and
                // LocalProps entry, so correcting the spelling in one place alone would leave the
                // names out of step.
                return GetProp<SimpleTypeWrapper<int>>("FirstNumberForNewDeliviery", () => new SimpleTypeWrapper<int>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{bool} IsUniqueCheck
        /// </summary>
        /// <value>Is unique check</value>
        [XmlElementAttribute("IsUniqueCheck")]
        public virtual ISimpleTypeWrapper<bool> IsUniqueCheck
        {
            get
            {
                // IsUniqueCheck is the only bool setting here; SplitDeliveryLight holds it as a
                // plain bool under the same name.
                return GetProp<SimpleTypeWrapper<bool>>("IsUniqueCheck", () => new SimpleTypeWrapper<bool>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{string} UnitOfMeasure
        /// </summary>
        /// <value>Unit of measure</value>
        [XmlElementAttribute("UnitOfMeasure")]
        public virtual ISimpleTypeWrapper<string> UnitOfMeasure
        {
            get
            {
                return GetProp<SimpleTypeWrapper<string>>("UnitOfMeasure", () => new SimpleTypeWrapper<string>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{int} ProductId
        /// </summary>
        /// <value>Product Id</value>
        [XmlElementAttribute("ProductId")]
        public virtual ISimpleTypeWrapper<int> ProductId
        {
            get
            {
                return GetProp<SimpleTypeWrapper<int>>("ProductId", () => new SimpleTypeWrapper<int>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{int} Number
        /// </summary>
        /// <value>Number</value>
        [XmlElementAttribute("Number")]
        public virtual ISimpleTypeWrapper<int> Number
        {
            get
            {
                // Number is a separate int from NewDeliveryCount and FirstNumberForNewDeliviery,
                // each under its own key, so none of them shares a wrapper.
                return GetProp<SimpleTypeWrapper<int>>("Number", () => new SimpleTypeWrapper<int>());
            }
        }

        #endregion
    }
}
