/*
 * Models a trade document position as a set of XML-serialized properties on top of BasePosition,
 * each returning a typed wrapper instead of a raw value. Every getter follows one pattern: it
 * calls the inherited GetProp with a string key and an anonymous delegate that builds a new
 * wrapper, and GetProp decides when that delegate runs. Decimal amounts, bool flags and one string
 * use SimpleTypeWrapper built with no arguments. The three dictionary-backed fields use
 * DictionaryTypeWrapper built from an encoded relation string. An explicit cast turns a
 * TradeBasePositionLight into this type through its GetXSourceRow method.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Derives from BasePosition and overrides its Price and Value members, so code holding a
    /// BasePosition reference gets the wrapper implementations below.
    /// </summary>
    public class TradeBasePosition : BasePosition
    {
        /// <summary>
        /// In this property and in every other one in the class, the XmlElement name, the property
        /// name and the key passed to GetProp are the same text. A rename that changes only one of
        /// them breaks that match.
        /// </summary>
        [XmlElement("VatRateId")]
        public virtual IDictionaryTypeWrapper<int> VatRateId
        {
            get
            {
                // The type argument is the concrete DictionaryTypeWrapper<int>, but the property
                // returns the interface. The concrete wrapper must keep implementing
                // IDictionaryTypeWrapper<int> for this to compile.
                return GetProp<DictionaryTypeWrapper<int>>(
                    "VatRateId",
                    delegate
                    {
                        // The verbatim string goes unchanged to the wrapper constructor. Nothing
                        // in this class reads or checks its content, so treat it as one whole
                        // value when editing.
                        return new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdWYXRSYXRlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL0Jhc2VQb3NpdGlvbi9CYXNlVHlwZSI+cmVsYXRlZC5WYWx1ZSBuZSA0NiBvciBJc05wIGVxIHRydWUgb3IgSXNaZXJvIGVxIHRydWU8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL0Jhc2VQb3NpdGlvbi9CYXNlVHlwZSI+cmVsYXRlZC5WYWx1ZSBuZSAxMTQgb3IgSXNOcCBlcSB0cnVlIG9yIElzWmVybyBlcSB0cnVlPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGQgWFBhdGg9Ii9CYXNlUG9zaXRpb24vQmFzZVR5cGUiPnJlbGF0ZWQuVmFsdWUgbmUgNDUgb3IgSXNOcCBlcSB0cnVlIG9yIElzWmVybyBlcSB0cnVlPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGQgWFBhdGg9Ii9CYXNlUG9zaXRpb24vQmFzZVR5cGUiPnJlbGF0ZWQuVmFsdWUgbmUgMTIwIG9yIElzTnAgZXEgdHJ1ZSBvciBJc1plcm8gZXEgdHJ1ZTwvRmlsdGVyQnlSZWxhdGVkRmllbGQ+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvQmFzZVBvc2l0aW9uL0Jhc2VUeXBlIj5yZWxhdGVkLlZhbHVlIG5lIDk3IG9yIElzTnAgZXEgdHJ1ZTwvRmlsdGVyQnlSZWxhdGVkRmllbGQ+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvQmFzZVBvc2l0aW9uL0Jhc2VUeXBlIj5yZWxhdGVkLlZhbHVlIG5lIDk4IG9yIElzTnAgZXEgdHJ1ZTwvRmlsdGVyQnlSZWxhdGVkRmllbGQ+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvQmFzZVBvc2l0aW9uL0Jhc2VUeXBlIj5yZWxhdGVkLlZhbHVlIG5lIDk5IG9yIElzUlIgZXEgdHJ1ZTwvRmlsdGVyQnlSZWxhdGVkRmllbGQ+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvQmFzZVBvc2l0aW9uL0Jhc2VUeXBlIj5yZWxhdGVkLlZhbHVlIG5lIDEwMCBvciBJc1JSIGVxIHRydWU8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iLi4vLi4vSXNTbWVQcm9jZWR1cmUiPnJlbGF0ZWQuVmFsdWUgbmUgdHJ1ZSBvciBJc05wIGVxIHRydWU8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+");
                    });
            }
        }

        /// <summary>
        /// Uses int? rather than int, so unlike VatRateId this dictionary reference can be left
        /// without an id.
        /// </summary>
        [XmlElement("TaxCategoryId")]
        public virtual IDictionaryTypeWrapper<int?> TaxCategoryId
        {
            get
            {
                return GetProp<DictionaryTypeWrapper<int?>>(
                    "TaxCategoryId",
                    delegate
                    {
                        // Built the same way as VatRateId: a dictionary wrapper over a fixed
                        // encoded relation string, created inside the delegate only when GetProp
                        // invokes it.
                        return new DictionaryTypeWrapper<int?>(
                            @"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCIgUmVhZEV4dGVuZGVkQXR0cmlidXRlcz0idHJ1ZSI+DQogIDxGaWx0ZXJzPg0KICAgIDwhLS1Ts293bmlrICJLYXRlZ29yaWUgcG9kYXRrb3dlIFZBVCItLT4NCiAgICA8UmVsYXRlZERhdGFGaWx0ZXIgRGF0YVR5cGU9IkRpY3Rpb25hcnkiPkd1aWQgZXEgJzJFMDJBQTQ3LTRBMDEtNEMyRS1CMjg4LTJBQjMzREQ5OUEyRCc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL1RyYWRlQmFzZVBvc2l0aW9uL1ZhdFJhdGVJZCI+cmVsYXRlZC5Jc1plcm8gZXEgdHJ1ZSBvciBJc05wIGVxIHRydWU8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL1RyYWRlQmFzZVBvc2l0aW9uL1ZhdFJhdGVJZCI+cmVsYXRlZC5Jc05wIGVxIHRydWUgb3IgSXNaZXJvIGVxIHRydWU8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+");
                    });
            }
        }

        /// <summary>
        /// Overrides the base Price with the same GetProp pattern under the key "Price", starting
        /// from an empty decimal wrapper.
        /// </summary>
        [XmlElement("Price")]
        public override ISimpleTypeWrapper<decimal> Price
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>(
                    "Price",
                    delegate
                    {
                        return new SimpleTypeWrapper<decimal>();
                    });
            }
        }

        /// <summary>
        /// Several amounts have a PLN-suffixed twin, such as Price and PricePLN or PriceGross and
        /// PriceGrossPLN. Each twin is stored under its own key, and nothing in this class derives
        /// one from the other, so keeping a pair in step is left to whoever sets them.
        /// </summary>
        [XmlElement("PricePLN")]
        public virtual ISimpleTypeWrapper<decimal> PricePLN
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>(
                    "PricePLN",
                    delegate
                    {
                        return new SimpleTypeWrapper<decimal>();
                    });
            }
        }

        /// <summary>
        /// Stored separately from Price; no gross amount is computed from a net amount here.
        /// </summary>
        [XmlElement("PriceGross")]
        public virtual ISimpleTypeWrapper<decimal> PriceGross
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>(
                    "PriceGross",
                    delegate
                    {
                        return new SimpleTypeWrapper<decimal>();
                    });
            }
        }

        [XmlElement("PriceGrossPLN")]
        public virtual ISimpleTypeWrapper<decimal> PriceGrossPLN
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>(
                    "PriceGrossPLN",
                    delegate
                    {
                        return new SimpleTypeWrapper<decimal>();
                    });
            }
        }

        /// <summary>
        /// Overrides the base Value. Together with ValueVat and ValueGross it forms a net, VAT and
        /// gross group, each stored under its own key and none computed from the others in this
        /// class.
        /// </summary>
        [XmlElement("Value")]
        public override ISimpleTypeWrapper<decimal> Value
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>(
                    "Value",
                    delegate
                    {
                        return new SimpleTypeWrapper<decimal>();
                    });
            }
        }

        /// <summary>
        /// The VAT amount is held as its own wrapper, not derived from VatRateId or Value.
        /// </summary>
        [XmlElement("ValueVat")]
        public virtual ISimpleTypeWrapper<decimal> ValueVat
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>(
                    "ValueVat",
                    delegate
                    {
                        return new SimpleTypeWrapper<decimal>();
                    });
            }
        }

        [XmlElement("ValueGross")]
        public virtual ISimpleTypeWrapper<decimal> ValueGross
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>(
                    "ValueGross",
                    delegate
                    {
                        return new SimpleTypeWrapper<decimal>();
                    });
            }
        }

        [XmlElement("ValuePLN")]
        public virtual ISimpleTypeWrapper<decimal> ValuePLN
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>(
                    "ValuePLN",
                    delegate
                    {
                        return new SimpleTypeWrapper<decimal>();
                    });
            }
        }

        [XmlElement("ValueVatPLN")]
        public virtual ISimpleTypeWrapper<decimal> ValueVatPLN
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>(
                    "ValueVatPLN",
                    delegate
                    {
                        return new SimpleTypeWrapper<decimal>();
                    });
            }
        }

        [XmlElement("ValueGrossPLN")]
        public virtual ISimpleTypeWrapper<decimal> ValueGrossPLN
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>(
                    "ValueGrossPLN",
                    delegate
                    {
                        return new SimpleTypeWrapper<decimal>();
                    });
            }
        }

        /// <summary>
        /// Flag properties start from SimpleTypeWrapper&lt;bool&gt; built with no arguments, so the
        /// starting state is whatever that constructor sets.
        /// </summary>
        [XmlElement("IsGroupCorrection")]
        public virtual ISimpleTypeWrapper<bool> IsGroupCorrection
        {
            get
            {
                return GetProp<SimpleTypeWrapper<bool>>(
                    "IsGroupCorrection",
                    delegate
                    {
                        return new SimpleTypeWrapper<bool>();
                    });
            }
        }

        /// <summary>
        /// The only string-valued simple property; its wrapper is also built empty.
        /// </summary>
        [XmlElement("StockStatus")]
        public virtual ISimpleTypeWrapper<string> StockStatus
        {
            get
            {
                return GetProp<SimpleTypeWrapper<string>>(
                    "StockStatus",
                    delegate
                    {
                        return new SimpleTypeWrapper<string>();
                    });
            }
        }

        [XmlElement("NoEditStockElementOfSet")]
        public virtual ISimpleTypeWrapper<bool> NoEditStockElementOfSet
        {
            get
            {
                return GetProp<SimpleTypeWrapper<bool>>(
                    "NoEditStockElementOfSet",
                    delegate
                    {
                        return new SimpleTypeWrapper<bool>();
                    });
            }
        }

        /// <summary>
        /// A second non-nullable int dictionary reference, with its own encoded relation string
        /// distinct from the one used by VatRateId.
        /// </summary>
        [XmlElement("VatRegister")]
        public virtual IDictionaryTypeWrapper<int> VatRegister
        {
            get
            {
                return GetProp<DictionaryTypeWrapper<int>>(
                    "VatRegister",
                    delegate
                    {
                        // Passed as a whole to the constructor like the other relation strings;
                        // this class never inspects it.
                        return new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4=");
                    });
            }
        }

        /// <summary>
        /// Serialized under the element name OO and follows the same bool flag pattern as
        /// IsGroupCorrection.
        /// </summary>
        [XmlElement("OO")]
        public virtual ISimpleTypeWrapper<bool> OO
        {
            get
            {
                return GetProp<SimpleTypeWrapper<bool>>(
                    "OO",
                    delegate
                    {
                        return new SimpleTypeWrapper<bool>();
                    });
            }
        }

        /// <summary>
        /// The property has no setter, so callers change this flag, like the others, through the
        /// wrapper that GetProp returns.
        /// </summary>
        [XmlElement("IsVatModifiedManually")]
        public virtual ISimpleTypeWrapper<bool> IsVatModifiedManually
        {
            get
            {
                return GetProp<SimpleTypeWrapper<bool>>(
                    "IsVatModifiedManually",
                    delegate
                    {
                        return new SimpleTypeWrapper<bool>();
                    });
            }
        }

        /// <summary>
        /// Declared explicit, so a cast is required at the call site. The whole result comes from
        /// GetXSourceRow&lt;TradeBasePosition&gt;() on the light object, and this operator adds no
        /// copying or checks of its own.
        /// </summary>
        public static explicit operator TradeBasePosition(TradeBasePositionLight tradeBasePositionLight) => tradeBasePositionLight.GetXSourceRow<TradeBasePosition>();
    }
}
