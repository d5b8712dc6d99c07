using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    ///  Serwerowy odpowiednik typu złożonego OfferDocumentKind
    /// </summary>
    public class OfferDocumentKind : ComplexTypeWrapper
    {
        /// <summary>
        /// Id
        /// </summary>
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id
            => GetProp<SimpleTypeWrapper<int>>(nameof(Id), () => new SimpleTypeWrapper<int>());
        /// <summary>
        /// Name
        /// </summary>
        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name
            => GetProp<SimpleTypeWrapper<string>>(nameof(Name), () => new SimpleTypeWrapper<string>());
        /// <summary>
        /// BaseType
        /// </summary>
        [XmlElement("BaseType")]
        public virtual ISimpleTypeWrapper<short> BaseType
            => GetProp<SimpleTypeWrapper<short>>(nameof(BaseType), () => new SimpleTypeWrapper<short>());
        /// <summary>
        /// DocumentType
        /// </summary>
        [XmlElement("DocumentType")]
        public virtual IDictionaryTypeWrapper<string> DocumentType
            => GetProp<DictionaryTypeWrapper<string>>(nameof(DocumentType), () => new DictionaryTypeWrapper<string>(
  "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdPZmZlckRvY3VtZW50VHlwZXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));
        /// <summary>
        /// DocumentSeries
        /// </summary>
        [XmlElement("DocumentSeries")]
        public virtual IDictionaryTypeWrapper<string> DocumentSeries
            => GetProp<DictionaryTypeWrapper<string>>(nameof(DocumentSeries), () => new DictionaryTypeWrapper<string>(
  "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPEZpbHRlcj5Jc0FjdGl2ZSBlcSB0cnVlPC9GaWx0ZXI+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdEb2N1bWVudE51bWVyYXRpb25zJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvT2ZmZXJEb2N1bWVudEtpbmQvRG9jdW1lbnRUeXBlIj5Eb2N1bWVudFR5cGVTaG9ydGN1dCBlcSByZWxhdGVkLlNob3J0Y3V0PC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));
        /// <summary>
        /// PaymentRegistryId
        /// </summary>
        [XmlElement("PaymentRegistryId")]
        public virtual IDictionaryTypeWrapper<int> PaymentRegistryId
            => GetProp<DictionaryTypeWrapper<int>>(nameof(PaymentRegistryId), () => new DictionaryTypeWrapper<int>(
  "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDdXJyZW50VXNlclBheW1lbnRSZWdpc3RyaWVzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkT25TZXJ2ZXIgWFBhdGg9Ii9PZmZlckRvY3VtZW50S2luZC9JZCIgU2VydmVyRmlsdGVyPSJJZCBlcSByZWxhdGVkLklkIiAvPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
        /// <summary>
        /// PaymentFormId
        /// </summary>
        [XmlElement("PaymentFormId")]
        public virtual IDictionaryTypeWrapper<int> PaymentFormId
            => GetProp<DictionaryTypeWrapper<int>>(nameof(PaymentFormId), () => new DictionaryTypeWrapper<int>(
  "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IkNsaWVudCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5Ij5TaG9ydGN1dCBlcSAnUGF5bWVudEZvcm1zJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvT2ZmZXJEb2N1bWVudEtpbmQvUGF5bWVudFJlZ2lzdHJ5SWQiPlJlZ2lzdHJ5VHlwZSBlcSByZWxhdGVkLlJlZ2lzdHJ5VHlwZSBvciBSZWdpc3RyeVR5cGUgZXEgLTE8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlRGF5czwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));
        /// <summary>
        /// PriceTypeId
        /// </summary>
        [XmlElement("PriceTypeId")]
        public virtual IDictionaryTypeWrapper<int> PriceTypeId
            => GetProp<DictionaryTypeWrapper<int>>(nameof(PriceTypeId), () => new DictionaryTypeWrapper<int>(
  "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdTZWxsaW5nUHJpY2VUeXBlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
        /// <summary>
        /// PriceKind
        /// </summary>
        [XmlElement("PriceKind")]
        public virtual IDictionaryTypeWrapper<int> PriceKind
            => GetProp<DictionaryTypeWrapper<int>>(nameof(PriceKind), () => new DictionaryTypeWrapper<int>(
  "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdQcmljZUtpbmRzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));
        /// <summary>
        /// Currency
        /// </summary>
        [XmlElement("Currency")]
        public virtual IDictionaryTypeWrapper<int> Currency
            => GetProp<DictionaryTypeWrapper<int>>(nameof(Currency), () => new DictionaryTypeWrapper<int>(
  "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDdXJyZW5jeSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXI+SXNBY3RpdmUgZXEgdHJ1ZTwvRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
        /// <summary>
        /// Marker
        /// </summary>
        [XmlElement("Marker")]
        public virtual IDictionaryTypeWrapper<string> Marker
            => GetProp<DictionaryTypeWrapper<string>>(nameof(Marker), () => new DictionaryTypeWrapper<string>(
  "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJTaG9ydGN1dCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1puYWN6bmlraTogb2ZlcnR5JzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));
        /// <summary>
        /// DepartmentId
        /// </summary>
        [XmlElement("DepartmentId")]
        public virtual IDictionaryTypeWrapper<int> DepartmentId
            => GetProp<DictionaryTypeWrapper<int>>(nameof(DepartmentId), () => new DictionaryTypeWrapper<int>(
  "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdEZXBhcnRtZW50cyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
    }
}
