/*
 * Wraps one realization record of a document position (Id, Quantity, DocumentDate, DocumentNumber)
 * as ComplexTypeWrapper properties. These are exposed as ISimpleTypeWrapper values and serialized
 * as XML elements of the same names. Each getter passes the property name and a factory for an
 * empty wrapper to the inherited GetProp, so the wrapper objects come through the base class
 * rather than from fields of this class. BasePositionDetailRealizationLight carries the same four
 * names as plain int, decimal, DateTime and string properties.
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
    /// Complex type <b>BasePositionDetailRealization</b>.
    /// </summary>
    public class BasePositionDetailRealization : ComplexTypeWrapper
    {
        #region Public Properties

        /// <summary>
        /// Static definition: SimpleTypeWrapper{int} Id
        /// </summary>
        /// <value>Numer identyfikacyjny rekordu.</value>
        [XmlElementAttribute("Id")]
        public virtual ISimpleTypeWrapper<int> Id
        {
            get
            {
                // The key passed to GetProp is the same text as the XmlElement name and the
                // matching Light property and LocalProps entry, so keep all of them identical when
                // renaming.
                return GetProp<SimpleTypeWrapper<int>>("Id", () => new SimpleTypeWrapper<int>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{decimal} Quantity
        /// </summary>
        /// <value>Ilość indywidualna.</value>
        [XmlElementAttribute("Quantity")]
        public virtual ISimpleTypeWrapper<decimal> Quantity
        {
            get
            {
                // Quantity is a decimal here and in BasePositionDetailRealizationLight, so the two
                // sides hold the same numeric type.
                return GetProp<SimpleTypeWrapper<decimal>>("Quantity", () => new SimpleTypeWrapper<decimal>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{DateTime} DocumentDate
        /// </summary>
        /// <value>Data dokumentu.</value>
        [XmlElementAttribute("DocumentDate")]
        public virtual ISimpleTypeWrapper<DateTime> DocumentDate
        {
            get
            {
                return GetProp<SimpleTypeWrapper<DateTime>>("DocumentDate", () => new SimpleTypeWrapper<DateTime>());
            }
        }

        /// <summary>
        /// Static definition: SimpleTypeWrapper{string} DocumentNumber
        /// </summary>
        /// <value>Numer identyfikacyjny dokumentu.</value>
        [XmlElementAttribute("DocumentNumber")]
        public virtual ISimpleTypeWrapper<string> DocumentNumber
        {
            get
            {
                // With no setter on any property, callers change DocumentNumber through the
                // returned wrapper rather than by assigning a new one.
                return GetProp<SimpleTypeWrapper<string>>("DocumentNumber", () => new SimpleTypeWrapper<string>());
            }
        }

        #endregion
    }
}
