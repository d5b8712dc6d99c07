/*
 * Carries the inputs for changing a discount: the amount, its kind and the value sum of the
 * selected positions. ChangeDiscount exposes them as wrappers fetched from GetProp.
 * ChangeDiscountLight holds the same three values as plain fields, whose names are listed in
 * LocalProps.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ChangeDiscount : ComplexTypeWrapper
    {
        [XmlElement("Discount")]
        public virtual ISimpleTypeWrapper<decimal> Discount
        {
            get { return GetProp("Discount", () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("DiscountKind")]
        public virtual IDictionaryTypeWrapper<int> DiscountKind
        {
            get
            {
                // Unlike the simple wrappers, the kind is a dictionary-backed int. Its factory
                // passes a fixed encoded descriptor string to the DictionaryTypeWrapper
                // constructor, and that text must stay intact byte for byte.
                return GetProp("DiscountKind",
                               () =>
                               new DictionaryTypeWrapper<int>(
                                   "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdEaXNjb3VudEtpbmQnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); }
        }

        [XmlElement("SelectedPositionsValueSum")]
        public virtual ISimpleTypeWrapper<decimal> SelectedPositionsValueSum
        {
            get { return GetProp("SelectedPositionsValueSum", () => new SimpleTypeWrapper<decimal>()); }
        }
    }

    public class ChangeDiscountLight : LightDataRow
    {
        #region properties

        protected static readonly string[] LocalProps = new[]
            {
                "Discount",
                "DiscountKind",
                "SelectedPositionsValueSum"
            };

        public static string[] Props
        {
            get { return LocalProps; }
        }

        #endregion properties

        public decimal Discount { get; set; }
        /// <summary>
        /// Stored here as the bare int key, with no descriptor. Any display text for the kind is
        /// not part of the light row.
        /// </summary>
        public int DiscountKind { get; set; }
        public decimal SelectedPositionsValueSum { get; set; }
    }
}
