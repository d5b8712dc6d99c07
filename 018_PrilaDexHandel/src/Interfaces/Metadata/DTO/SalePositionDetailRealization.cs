namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    using System;
    using System.Xml.Serialization;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

    /// <summary>
    /// Reprezentuje wiersz pozycji za pomocą którego zrealizowano pozycję sprzedaży
    /// </summary>
    public class SalePositionDetailRealization : ComplexTypeWrapper
    {
        /// <summary>
        /// Unikalny numer wiersza
        /// </summary>
        /// <returns>Identyfikator obiektu</returns>
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id
        {
            get
            {
                // The key passed to GetProp matches the property and XmlElement name, so each
                // wrapper is stored and serialized under that name; the factory runs only when no
                // value is stored yet.
                return this.GetProp<SimpleTypeWrapper<int>>("Id", () => new SimpleTypeWrapper<int>());
            }
        }

        /// <summary>
        /// Ilość użyta do realizacji
        /// </summary>
        /// <returns>Owrapowana właściwość</returns>
        [XmlElement("Quantity")]
        public virtual ISimpleTypeWrapper<decimal> Quantity
        {
            get
            {
                // Quantity is the amount of this row used for the sale position, not the row's
                // full quantity.
                return this.GetProp<SimpleTypeWrapper<decimal>>("Quantity", () => new SimpleTypeWrapper<decimal>());
            }
        }

        /// <summary>
        /// Data dokumentu zawierającego pozycję sprzedaży
        /// </summary>
        /// <returns>Opakowana właściwość</returns>
        [XmlElement("DocumentDate")]
        public virtual ISimpleTypeWrapper<DateTime> DocumentDate
        {
            get
            {
                // DocumentDate and DocumentNumber describe the document holding the sale position,
                // not this row.
                return this.GetProp<SimpleTypeWrapper<DateTime>>("DocumentDate", () => new SimpleTypeWrapper<DateTime>());
            }
        }

        /// <summary>
        /// Numer dokumentu zawierającego pozycję sprzedaży
        /// </summary>
        /// <returns>Opakowana właściwość</returns>
        [XmlElement("DocumentNumber")]
        public virtual ISimpleTypeWrapper<string> DocumentNumber
        {
            get
            {
                return this.GetProp<SimpleTypeWrapper<string>>("DocumentNumber", () => new SimpleTypeWrapper<string>());
            }
        }
    }
}
