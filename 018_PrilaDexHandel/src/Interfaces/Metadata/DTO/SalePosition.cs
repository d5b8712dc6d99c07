/*
 * Defines the sale-position data object on top of SaleBasePosition. Each property reads its typed
 * wrapper through the inherited GetProp call, passing a key equal to its XML element name and a
 * lambda that builds a default wrapper. Plain values use SimpleTypeWrapper, dictionary lookups use
 * DictionaryTypeWrapper built from a constant definition string, and lists use
 * CollectionTypeWrapper with an item element name and item type. An explicit conversion turns a
 * SalePositionLight into a SalePosition, and ValidateCompletedToRemove combines three inherited
 * values into a single yes/no answer.
 */
using System;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Extends SaleBasePosition with sale-specific fields; two members replace base versions
    /// (AccountingPattern and VatRegister), and the rest are new virtual properties that subclasses
    /// can override.
    /// </summary>
    public class SalePosition : SaleBasePosition
    {
        /// <summary>
        /// Overrides the base AccountingPattern; the wrapper is keyed by string, unlike VatRegister
        /// and DomesticVatRateId, which are keyed by int.
        /// </summary>
        [XmlElement("AccountingPattern")]
        public override IDictionaryTypeWrapper<string> AccountingPattern
        {
            get
            {
                // The first argument to GetProp repeats the XmlElement name, and every property
                // here keeps that pairing, so rename both together; the lambda only describes how
                // to build a default wrapper, and GetProp decides when to run it.
                return GetProp<DictionaryTypeWrapper<string>>("AccountingPattern", () =>
                {
                    // The constant string passed to the constructor is the only thing that
                    // separates this dictionary wrapper from the other dictionary properties;
                    // changing it changes what the wrapper is configured with.
                    return new DictionaryTypeWrapper<string>(
                        "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0I" +
                        "j4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPl" +
                        "Nob3J0Y3V0IGVxICdTYWxlQWNjb3VudGluZ1BhdHRlcm4nPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8RmlsdGV" +
                        "yPklzQWN0aXZlIGVxIHRydWU8L0ZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRG" +
                        "lzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==");
                });
            }

        }
        /// <summary>
        /// New virtual dictionary property with a string key; it is built the same way as
        /// AccountingPattern but with its own constant definition string.
        /// </summary>
        [XmlElement("JPK_V7")]
        public virtual IDictionaryTypeWrapper<string> JPK_V7
        {
            get
            {
                return GetProp<DictionaryTypeWrapper<string>>("JPK_V7", () =>
                {
                    return new DictionaryTypeWrapper<string>(
                        "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJTaG9ydGN1dCI+DQogIDxGaWx0" +
                        "ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0pQS1" +
                        "9WNyBHcnVweSB0b3dhcm93ZSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYm" +
                        "VyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+");
                });
            }

        }
        /// <summary>
        /// Overrides the base VatRegister with an int-keyed dictionary wrapper; its definition
        /// string is the longest in the class, so edit it only as a complete value.
        /// </summary>
        [XmlElement("VatRegister")]
        public override IDictionaryTypeWrapper<int> VatRegister
        {
            get
            {
                return GetProp<DictionaryTypeWrapper<int>>("VatRegister", () =>
                {
                    return new DictionaryTypeWrapper<int>(
                        "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRl" +
                        "cnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICd" +
                        "WYXRSZWdpc3RlcnNXaXRoUmF0ZXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGQ" +
                        "gWFBhdGg9Ii9UcmFkZUJhc2VQb3NpdGlvbi9WYXRSYXRlSWQiPkRpY3Rpb25hcnlJZCBlcSByZWxhdGVkLklkPC9GaWx0" +
                        "ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgICA8IS0tVVdBR0E6IFRlbiBzYW0gZmlsdHIsIGNvIHcgbmFns/N3a3UgZG9rdW1lbn" +
                        "R1DQogICAgICAgICAgICBLb250ZWtzdCBiaXpuZXNvd3k6DQogICAgICAgICAgICBEbGEgcmFjaHVua3UgbHViIHJhY2h1b" +
                        "mt1IHcgd2FsdWNpZSB0eWxrbyByZWplc3RyeSBOUA0KICAgICAgICAgICAgKChyZWxhdGVkLlZhbHVlIGVxIDc5IG9yIHJlbG" +
                        "F0ZWQuVmFsdWUgZXEgODAgb3IgcmVsYXRlZC5WYWx1ZSBlcSAxMjYgb3IgcmVsYXRlZC5WYWx1ZSBlcSAxMjcpIGFuZCBSZWd" +
                        "pc3RyeVR5cGUgZXEgMCkNCiAgICAgICAgICAgIG9yDQogICAgICAgICAgICBEbGEgV0RUIGkgREVYIHdzenlzdGtpZSBvcHLzY3" +
                        "ogTlANCiAgICAgICAgICAgICgocmVsYXRlZC5WYWx1ZSBlcSAxMTQgb3IgcmVsYXRlZC5WYWx1ZSBlcSA0NSBvciByZWxhdGVkL" +
                        "lZhbHVlIGVxIDQ2KSBhbmQgUmVnaXN0cnlUeXBlIG5lIDApDQogICAgICAgICAgICBvcg0KICAgICAgICAgICAgRGxhIHBvem" +
                        "9zdGGzeWNoIHJlamVzdHJ5IHNwcnplZGG/eQ0KICAgICAgICAgICAgKChyZWxhdGVkLlZhbHVlIG5lIDc5IGFuZCByZWxhdGV" +
                        "kLlZhbHVlIG5lIDgwIGFuZCByZWxhdGVkLlZhbHVlIG5lIDEyNiBhbmQgcmVsYXRlZC5WYWx1ZSBuZSAxMjcgYW5kIHJlbGF0Z" +
                        "WQuVmFsdWUgbmUgMTE0IGFuZCByZWxhdGVkLlZhbHVlIG5lIDQ1IGFuZCByZWxhdGVkLlZhbHVlIG5lIDQ2KSBhbmQgKFJlZ2" +
                        "lzdHJ5VHlwZSBlcSAxIG9yIFJlZ2lzdHJ5VHlwZSBlcSAxODEpKQ0KICAgICAgICAgICAgb3INCiAgICAgICAgICAgIFRvIHN0" +
                        "YXdrYSBuaWVwb2RsZWdharljYSBWQVQgKHByemVmaWx0cm93YW5lIHpvc3RhbrkgcHJ6ZXogd2FydW5layB6IGRyb3BlbSBWYXR" +
                        "SYXRlSWQpDQogICAgICAgICAgICBJc05wIGVxIHRydWUNCiAgICAgICAgICAtLT4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGQ" +
                        "gWFBhdGg9Ii9CYXNlUG9zaXRpb24vQmFzZVR5cGUiPnJlbGF0ZWQuVmFsdWUgbmUgNzkgYW5kIHJlbGF0ZWQuVmFsdWUgbmUgODA" +
                        "gYW5kIHJlbGF0ZWQuVmFsdWUgbmUgMTI2IGFuZCByZWxhdGVkLlZhbHVlIG5lIDEyNyBvciBSZWdpc3RyeVR5cGUgZXEgMCBvciB" +
                        "Jc05wIGVxIHRydWU8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL0Jhc2V" +
                        "Qb3NpdGlvbi9CYXNlVHlwZSI+cmVsYXRlZC5WYWx1ZSBuZSAxMTQgYW5kIHJlbGF0ZWQuVmFsdWUgbmUgNDUgYW5kIHJlbGF0ZWQ" +
                        "uVmFsdWUgbmUgNDYgb3IgUmVnaXN0cnlUeXBlIG5lIDAgb3IgSXNOcCBlcSB0cnVlPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiA" +
                        "gICA8RmlsdGVyQnlSZWxhdGVkRmllbGQgWFBhdGg9Ii9CYXNlUG9zaXRpb24vQmFzZVR5cGUiPnJlbGF0ZWQuVmFsdWUgZXEgNzk" +
                        "gb3IgcmVsYXRlZC5WYWx1ZSBlcSA4MCBvciByZWxhdGVkLlZhbHVlIGVxIDEyNiBvciByZWxhdGVkLlZhbHVlIGVxIDEyNyBvci" +
                        "ByZWxhdGVkLlZhbHVlIGVxIDExNCBvciByZWxhdGVkLlZhbHVlIGVxIDQ1IG9yIHJlbGF0ZWQuVmFsdWUgZXEgNDYgb3IgUmVnaXN0" +
                        "cnlUeXBlIGVxIDEgb3IgUmVnaXN0cnlUeXBlIGVxIDE4MSBvciBJc05wIGVxIHRydWU8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0K" +
                        "ICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+");
                });
            }

        }
        /// <summary>
        /// Boolean flag wrapper; the factory uses the parameterless SimpleTypeWrapper constructor,
        /// so no initial value is supplied here.
        /// </summary>
        [XmlElement("VatUE")]
        public virtual ISimpleTypeWrapper<bool> VatUE
        {
            get
            {
                return GetProp<SimpleTypeWrapper<bool>>("VatUE", () =>
                {
                    return new SimpleTypeWrapper<bool>();
                });
            }

        }
        /// <summary>
        /// Another boolean flag, built the same way as VatUE.
        /// </summary>
        [XmlElement("ServiceExport")]
        public virtual ISimpleTypeWrapper<bool> ServiceExport
        {
            get
            {
                return GetProp<SimpleTypeWrapper<bool>>("ServiceExport", () =>
                {
                    return new SimpleTypeWrapper<bool>();
                });
            }

        }
        /// <summary>
        /// Int-keyed dictionary wrapper that gets its own definition string, separate from the one
        /// VatRegister uses.
        /// </summary>
        [XmlElement("DomesticVatRateId")]
        public virtual IDictionaryTypeWrapper<int> DomesticVatRateId
        {
            get
            {
                return GetProp<DictionaryTypeWrapper<int>>("DomesticVatRateId", () =>
                {
                    return new DictionaryTypeWrapper<int>(
                        "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZp" +
                        "bHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxIC" +
                        "dWYXRSYXRlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0P" +
                        "C9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+");
                });
            }

        }
        /// <summary>
        /// Non-nullable decimal; compare it with the two advance-invoice values further down, which
        /// use decimal? instead.
        /// </summary>
        [XmlElement("ForSettlement")]
        public virtual ISimpleTypeWrapper<decimal> ForSettlement
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>("ForSettlement", () =>
                {
                    return new SimpleTypeWrapper<decimal>();
                });
            }

        }
        /// <summary>
        /// This and the next three properties are plain int wrappers for related identifiers; at
        /// the wrapper type level, none of them can tell an unset value from zero.
        /// </summary>
        [XmlElement("RelatedForeignOrderPositionId")]
        public virtual ISimpleTypeWrapper<int> RelatedForeignOrderPositionId
        {
            get
            {
                return GetProp<SimpleTypeWrapper<int>>("RelatedForeignOrderPositionId", () =>
                {
                    return new SimpleTypeWrapper<int>();
                });
            }

        }
        /// <summary>
        /// Int wrapper whose key and element name both carry the ForSalePosition suffix; keep the
        /// two identical to the string used in GetProp.
        /// </summary>
        [XmlElement("RelatedForeignOrderPositionIdForSalePosition")]
        public virtual ISimpleTypeWrapper<int> RelatedForeignOrderPositionIdForSalePosition
        {
            get
            {
                return GetProp<SimpleTypeWrapper<int>>("RelatedForeignOrderPositionIdForSalePosition", () =>
                {
                    return new SimpleTypeWrapper<int>();
                });
            }

        }
        /// <summary>
        /// Int wrapper for a related order identifier, built the same way as the position
        /// identifiers around it.
        /// </summary>
        [XmlElement("RelatedForeignOrderIdForSalePosition")]
        public virtual ISimpleTypeWrapper<int> RelatedForeignOrderIdForSalePosition
        {
            get
            {
                return GetProp<SimpleTypeWrapper<int>>("RelatedForeignOrderIdForSalePosition", () =>
                {
                    return new SimpleTypeWrapper<int>();
                });
            }

        }
        /// <summary>
        /// Int wrapper built with the same parameterless default as the other related-id
        /// properties.
        /// </summary>
        [XmlElement("RelatedPositionIdForDropdown")]
        public virtual ISimpleTypeWrapper<int> RelatedPositionIdForDropdown
        {
            get
            {
                return GetProp<SimpleTypeWrapper<int>>("RelatedPositionIdForDropdown", () =>
                {
                    return new SimpleTypeWrapper<int>();
                });
            }

        }
        /// <summary>
        /// Collection property: XmlArrayItem names the item element RelationZp with item type
        /// RelationZp, and the GetProp call below repeats both.
        /// </summary>
        [XmlElement("RelationsZp")]
        [XmlArrayItem(ElementName = "RelationZp", Type = typeof(RelationZp))]
        public virtual ICollectionTypeWrapper RelationsZp
        {
            get
            {
                // This GetProp overload also takes the item element name and item type; they must
                // match the XmlArrayItem attribute above so both describe the same items.
                return GetProp<CollectionTypeWrapper>("RelationsZp", "RelationZp", typeof(RelationZp), () =>
                {
                    return new CollectionTypeWrapper();
                });
            }

        }
        /// <summary>
        /// Collection of AdvanceInvoiceSettlementPosition items, with the same attribute-to-GetProp
        /// pairing as RelationsZp.
        /// </summary>
        [XmlElement("AdvanceInvoiceSettlementPositions")]
        [XmlArrayItem(ElementName = "AdvanceInvoiceSettlementPosition", Type = typeof(AdvanceInvoiceSettlementPosition))]
        public virtual ICollectionTypeWrapper AdvanceInvoiceSettlementPositions
        {
            get
            {
                // The item name and type here repeat the XmlArrayItem attribute on this property.
                return GetProp<CollectionTypeWrapper>("AdvanceInvoiceSettlementPositions", "AdvanceInvoiceSettlementPosition", typeof(AdvanceInvoiceSettlementPosition), () =>
                {
                    return new CollectionTypeWrapper();
                });
            }

        }
        /// <summary>
        /// Uses decimal? so an absent amount can be told apart from zero, unlike ForSettlement and
        /// ExchangeRate.
        /// </summary>
        [XmlElement("AdvanceInvoiceValueGross")]
        public virtual ISimpleTypeWrapper<decimal?> AdvanceInvoiceValueGross
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal?>>("AdvanceInvoiceValueGross", () =>
                {
                    return new SimpleTypeWrapper<decimal?>();
                });
            }

        }
        /// <summary>
        /// Nullable decimal, built the same way as AdvanceInvoiceValueGross.
        /// </summary>
        [XmlElement("AdvanceInvoiceSettlementValueGross")]
        public virtual ISimpleTypeWrapper<decimal?> AdvanceInvoiceSettlementValueGross
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal?>>("AdvanceInvoiceSettlementValueGross", () =>
                {
                    return new SimpleTypeWrapper<decimal?>();
                });
            }

        }
        /// <summary>
        /// Boolean flag wrapper with a parameterless default, built the same way as VatUE and
        /// ServiceExport.
        /// </summary>
        [XmlElement("IsOssService")]
        public virtual ISimpleTypeWrapper<bool> IsOssService
        {
            get
            {
                return GetProp<SimpleTypeWrapper<bool>>("IsOssService", () =>
                {
                    return new SimpleTypeWrapper<bool>();
                });
            }

        }


        /// <summary>
        /// Non-nullable decimal, so an unset rate and a rate of zero look the same at the wrapper
        /// type level.
        /// </summary>
        [XmlElement("ExchangeRate")]
        public virtual ISimpleTypeWrapper<decimal> ExchangeRate
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>("ExchangeRate", () =>
                {
                    return new SimpleTypeWrapper<decimal>();
                });
            }

        }
        /// <summary>
        /// Collection of RelatedOrderPosition items; the XmlArrayItem values and the GetProp
        /// arguments must stay in step.
        /// </summary>
        [XmlElement("RelatedOrderPositions")]
        [XmlArrayItem(ElementName = "RelatedOrderPosition", Type = typeof(RelatedOrderPosition))]
        public virtual ICollectionTypeWrapper RelatedOrderPositions
        {
            get
            {
                return GetProp<CollectionTypeWrapper>("RelatedOrderPositions", "RelatedOrderPosition", typeof(RelatedOrderPosition), () =>
                {
                    return new CollectionTypeWrapper();
                });
            }

        }




        /// <summary>
        /// Explicit only, so callers must write a cast such as (SalePosition)light; the whole
        /// conversion is handed to GetXSourceRow with SalePosition as the target type.
        /// </summary>
        public static explicit operator SalePosition(SalePositionLight salePositionLight)
        {

            // The result is whatever GetXSourceRow produces for SalePosition; no fields are copied
            // or checked in this operator.
            return salePositionLight.GetXSourceRow<SalePosition>();
        }


        /// <summary>
        /// Overrides the base check using only the inherited CompletedQuantity, IsService and
        /// ProductId values.
        /// </summary>
        public override bool ValidateCompletedToRemove()
        {
            // Short-circuit OR: if CompletedQuantity is 0 the other two are never read. For
            // example, quantity 3, IsService false and ProductId 17 gives false; the same values
            // with ProductId 0 give true, and quantity 3 with IsService true also gives true.
            return CompletedQuantity.Value == 0 || IsService.Value || ProductId.Value == 0;
        }
    }
}
