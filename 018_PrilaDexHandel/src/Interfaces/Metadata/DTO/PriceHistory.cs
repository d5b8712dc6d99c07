/*
 * Describes a product's price history on one price list in two parallel shapes. The wrapper
 * classes build on ComplexTypeWrapper: each property is fetched through GetProp by a string key
 * and serialized under a matching XmlElement name. The light classes build on LightDataRow and
 * hold plain values. PriceHistory carries product and price-list fields plus a collection of
 * PriceHistoryRow items, each one recorded price with its user, date, time and a mistake flag. The
 * light classes mirror those fields, and their static Props arrays list the scalar property names
 * each one exposes.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Each getter passes GetProp a string key equal to its property name and its XML element name,
    /// plus a factory that supplies an empty wrapper of the right type, so adding or renaming a
    /// field means keeping all three names in step.
    /// </summary>
    public class PriceHistory: ComplexTypeWrapper
    {
        /// <summary>
        /// GetProp is keyed by the string literal, not by the C# property name, so a rename must
        /// change both.
        /// </summary>
        [XmlElement("ProductId")]
        public virtual ISimpleTypeWrapper<int> ProductId { get { return this.GetProp("ProductId", () => new SimpleTypeWrapper<int>()); } }

        [XmlElement("ProductName")]
        public virtual ISimpleTypeWrapper<string> ProductName { get { return this.GetProp("ProductName", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("ProductShortcut")]
        public virtual ISimpleTypeWrapper<string> ProductShortcut { get { return this.GetProp("ProductShortcut", () => new SimpleTypeWrapper<string>()); } }

        /// <summary>
        /// Unlike the simple fields, this is a string-typed dictionary wrapper whose constructor
        /// takes a string argument; ProductValueVAT and ProductType pass different strings, so each
        /// string must stay with its own property.
        /// </summary>
        [XmlElement("ProductCustomMeasureUnit")]
        public virtual IDictionaryTypeWrapper<string> ProductCustomMeasureUnit { get { return this.GetProp("ProductCustomMeasureUnit", () => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJTaG9ydGN1dCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0plZG5vc3RraSBtaWFyeSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); } }

        [XmlElement("ProductTypeMeasureUnit")]
        public virtual ISimpleTypeWrapper<string> ProductTypeMeasureUnit { get { return this.GetProp("ProductTypeMeasureUnit", () => new SimpleTypeWrapper<string>()); } }

        /// <summary>
        /// This and ProductType use int-typed dictionary wrappers, which is why their light
        /// counterparts are int, while ProductCustomMeasureUnit is string-typed and maps to a
        /// string.
        /// </summary>
        [XmlElement("ProductValueVAT")]
        public virtual IDictionaryTypeWrapper<int> ProductValueVAT { get { return this.GetProp("ProductValueVAT", () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdWYXRSYXRlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));  } }

        [XmlElement("ProductType")]
        public virtual IDictionaryTypeWrapper<int> ProductType { get { return this.GetProp("ProductType", () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdQcm9kdWN0VHlwZXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); } }

        [XmlElement("PriceListId")]
        public virtual ISimpleTypeWrapper<int> PriceListId { get { return this.GetProp("PriceListId", () => new SimpleTypeWrapper<int>()); } }

        [XmlElement("PriceListName")]
        public virtual ISimpleTypeWrapper<string> PriceListName { get { return this.GetProp("PriceListName", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("PriceListDescription")]
        public virtual ISimpleTypeWrapper<string> PriceListDescription { get { return this.GetProp("PriceListDescription", () => new SimpleTypeWrapper<string>()); } }

        /// <summary>
        /// This uses a GetProp overload that also takes the item element name and item type; these
        /// match the XmlArrayItem attribute above, so changing one without the other puts the
        /// getter and the attribute out of step.
        /// </summary>
        [XmlElement("PriceHistoryRows")]
        [XmlArrayItem("PriceHistoryRow", typeof(PriceHistoryRow))]
        public virtual ICollectionTypeWrapper PriceHistoryRows { get { return this.GetProp("PriceHistoryRows", "PriceHistoryRow", typeof(PriceHistoryRow), () => new CollectionTypeWrapper()); } }
    }

    /// <summary>
    /// Flat counterpart of PriceHistory, with one plain property per wrapper property under the
    /// same name, and each dictionary field held as its key type (string or int).
    /// </summary>
    public class PriceHistoryLight : LightDataRow
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductShortcut { get; set; }
        public string ProductCustomMeasureUnit { get; set; }
        public string ProductTypeMeasureUnit { get; set; }
        public int ProductValueVAT { get; set; }
        public int ProductType { get; set; }
        public int PriceListId { get; set; }
        public string PriceListName { get; set; }
        public string PriceListDescription { get; set; }
        /// <summary>
        /// Nested rows are held as PriceHistoryRowLight objects and are the one property left out
        /// of LocalProps.
        /// </summary>
        public List<PriceHistoryRowLight> PriceHistoryRows { get; set; }
        /// <summary>
        /// Lists the ten scalar properties in declaration order; nameof keeps the entries tied to
        /// the property names, so renaming a property updates this list.
        /// </summary>
        protected static readonly string[] LocalProps = {
            nameof(ProductId),
            nameof(ProductName),
            nameof(ProductShortcut),
            nameof(ProductCustomMeasureUnit),
            nameof(ProductTypeMeasureUnit),
            nameof(ProductValueVAT),
            nameof(ProductType),
            nameof(PriceListId),
            nameof(PriceListName),
            nameof(PriceListDescription),
        };
        /// <summary>
        /// Static, so callers can read the property names without an instance; it hands back the
        /// LocalProps array itself.
        /// </summary>
        public static string[] Props
        {
            get
            {
                return LocalProps;
            }
        }
    }

    /// <summary>
    /// One entry in a price history, following the same GetProp key and factory pattern as
    /// PriceHistory but with simple wrappers only.
    /// </summary>
    public class PriceHistoryRow : ComplexTypeWrapper
    {
        [XmlElement("PriceListName")]
        public virtual ISimpleTypeWrapper<string> PriceListName { get { return this.GetProp("PriceListName", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("ProductName")]
        public virtual ISimpleTypeWrapper<string> ProductName { get { return this.GetProp("ProductName", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("ProductShortcut")]
        public virtual ISimpleTypeWrapper<string> ProductShortcut { get { return this.GetProp("ProductShortcut", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("PriceType")]
        public virtual ISimpleTypeWrapper<string> PriceType { get { return this.GetProp("PriceType", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("PriceName")]
        public virtual ISimpleTypeWrapper<string> PriceName { get { return this.GetProp("PriceName", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("Currency")]
        public virtual ISimpleTypeWrapper<string> Currency { get { return this.GetProp("Currency", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("Brutto")]
        public virtual ISimpleTypeWrapper<string> Brutto { get { return this.GetProp("Brutto", () => new SimpleTypeWrapper<string>()); } }

        /// <summary>
        /// Price is the only decimal field and IsMistake the only bool; Brutto, Date and Time are
        /// typed as strings, so this type does no numeric or date parsing.
        /// </summary>
        [XmlElement("Price")]
        public virtual ISimpleTypeWrapper<decimal> Price { get { return this.GetProp("Price", () => new SimpleTypeWrapper<decimal>()); } }

        [XmlElement("UserName")]
        public virtual ISimpleTypeWrapper<string> UserName { get { return this.GetProp("UserName", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("Date")]
        public virtual ISimpleTypeWrapper<string> Date { get { return this.GetProp("Date", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("Time")]
        public virtual ISimpleTypeWrapper<string> Time { get { return this.GetProp("Time", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("IsMistake")]
        public virtual ISimpleTypeWrapper<bool> IsMistake { get { return this.GetProp("IsMistake", () => new SimpleTypeWrapper<bool>()); } }
    }

    /// <summary>
    /// Flat counterpart of PriceHistoryRow, with the same property names and value types.
    /// </summary>
    public class PriceHistoryRowLight : LightDataRow
    {
        public string PriceListName { get; set; }
        public string ProductName { get; set; }
        public string ProductShortcut { get; set; }
        public string PriceType { get; set; }
        public string PriceName { get; set; }
        public string Currency { get; set; }
        public string Brutto { get; set; }
        public decimal Price { get; set; }
        public string UserName { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public bool IsMistake { get; set; }

        /// <summary>
        /// Lists all twelve properties of the class in declaration order, since a row has no nested
        /// collection to leave out.
        /// </summary>
        protected static readonly string[] LocalProps = {
            nameof(PriceListName),
            nameof(ProductName),
            nameof(ProductShortcut),
            nameof(PriceType),
            nameof(PriceName),
            nameof(Currency),
            nameof(Brutto),
            nameof(Price),
            nameof(UserName),
            nameof(Date),
            nameof(Time),
            nameof(IsMistake),
        };
        /// <summary>
        /// Works like PriceHistoryLight.Props: a static accessor that returns LocalProps directly.
        /// </summary>
        public static string[] Props
        {
            get
            {
                return LocalProps;
            }
        }
    }
}
