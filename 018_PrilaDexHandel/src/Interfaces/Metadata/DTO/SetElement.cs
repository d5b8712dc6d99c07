/*
 * Describes one element of a product set (ProductId, ProductPartId, Name, Amount, UnitOfMeasure)
 * as getter-only wrapper properties serialized to XML elements of the same names. Each getter
 * passes its name and an empty-wrapper factory to the inherited GetProp. Callers therefore read
 * and change values through the returned ISimpleTypeWrapper, never by replacing it.
 * SetElementLight mirrors the five names as plain properties and lists them in its LocalProps.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    #region Namespace Imports
    using System.Xml.Serialization;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
    #endregion

    /// <summary>
    /// Complex type <b>SetElement</b>.
    /// </summary>
    public class SetElement : ComplexTypeWrapper
    {
        #region Public Properties

        /// <summary>
        /// Static definition: SimpleTypeWrapper{int} ProductId
        /// </summary>
        /// <value>ProductId.</value>
        [XmlElementAttribute("ProductId")]
        public virtual ISimpleTypeWrapper<int> ProductId
        {
            get
            {
                // The string key must stay equal to the XmlElement name and to the matching
                // SetElementLight property and LocalProps entry, since the same name ties all of
                // them together.
                return GetProp<SimpleTypeWrapper<int>>("ProductId", () => new SimpleTypeWrapper<int>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{int} ProductPartId
        /// </summary>
        /// <value>ProductPartId.</value>
        [XmlElementAttribute("ProductPartId")]
        public virtual ISimpleTypeWrapper<int> ProductPartId
        {
            get
            {
                // ProductPartId is a separate int from ProductId, and each has its own key, so the
                // two values never share a wrapper.
                return GetProp<SimpleTypeWrapper<int>>("ProductPartId", () => new SimpleTypeWrapper<int>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{string} Name
        /// </summary>
        /// <value>Name.</value>
        [XmlElementAttribute("Name")]
        public virtual ISimpleTypeWrapper<string> Name
        {
            get
            {
                return GetProp<SimpleTypeWrapper<string>>("Name", () => new SimpleTypeWrapper<string>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{double} Amount
        /// </summary>
        /// <value>Amount.</value>
        [XmlElementAttribute("Amount")]
        public virtual ISimpleTypeWrapper<double> Amount
        {
            get
            {
                // Amount is a double, unlike the decimal quantities of the other wrapper types
                // here. SetElementLight.Amount is double as well, so both sides keep the same
                // type; change them together.
                return GetProp<SimpleTypeWrapper<double>>("Amount", () => new SimpleTypeWrapper<double>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{string} UnitOfMeasure
        /// </summary>
        /// <value>UnitOfMeasure.</value>
        [XmlElementAttribute("UnitOfMeasure")]
        public virtual ISimpleTypeWrapper<string> UnitOfMeasure
        {
            get
            {
                return GetProp<SimpleTypeWrapper<string>>("UnitOfMeasure", () => new SimpleTypeWrapper<string>());
            }
        }

        #endregion
    }
}
