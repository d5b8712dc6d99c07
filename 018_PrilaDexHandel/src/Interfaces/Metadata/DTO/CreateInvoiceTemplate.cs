/*
 * Holds an invoice-template creation record as XML-serializable wrapped fields. Each get-only
 * property asks the base GetProp for the entry under its own key, passing a factory that builds an
 * empty wrapper, and XmlElement names the element after the property. Dates and integers use
 * simple wrappers, while Interval uses a dictionary wrapper over int.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class CreateInvoiceTemplate : ComplexTypeWrapper
    {
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id
        {
            // The key passed to GetProp matches both the property name and the XmlElement name, as
            // it does in every property of this class.
            get => GetProp<SimpleTypeWrapper<int>>("Id", () => new SimpleTypeWrapper<int>());
        }
        [XmlElement("IdDk")]
        public virtual ISimpleTypeWrapper<int> IdDk
        {
            get => GetProp<SimpleTypeWrapper<int>>("IdDk", () => new SimpleTypeWrapper<int>());
        }
        [XmlElement("StartDate")]
        public virtual ISimpleTypeWrapper<DateTime> StartDate
        {
            get => GetProp<SimpleTypeWrapper<DateTime>>("StartDate", () => new SimpleTypeWrapper<DateTime>());
        }
        [XmlElement("EndDate")]
        public virtual ISimpleTypeWrapper<DateTime> EndDate
        {
            get => GetProp<SimpleTypeWrapper<DateTime>>("EndDate", () => new SimpleTypeWrapper<DateTime>());
        }
        [XmlElement("Interval")]
        public virtual IDictionaryTypeWrapper<int> Interval
        {
            // Unlike the other factories, this one passes DictionaryTypeWrapper a fixed encoded
            // string argument. The wrapper's value type is int, which is why the flat row stores
            // Interval as an int.
            get => GetProp<DictionaryTypeWrapper<int>>("Interval", () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdJbnZvaWNlVGVtcGxhdGVJbnRlcnZhbCc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXI+SXNBY3RpdmUgZXEgdHJ1ZTwvRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
        }
        [XmlElement("SaleDateType")]
        public virtual ISimpleTypeWrapper<int> SaleDateType
        {
            // SaleDateType is a plain int with no dictionary behind it, so this class does not
            // restrict its values.
            get => GetProp<SimpleTypeWrapper<int>>("SaleDateType", () => new SimpleTypeWrapper<int>());
        }
        [XmlElement("SaleDate")]
        public virtual ISimpleTypeWrapper<DateTime> SaleDate
        {
            get => GetProp<SimpleTypeWrapper<DateTime>>("SaleDate", () => new SimpleTypeWrapper<DateTime>());
        }
    }
}
