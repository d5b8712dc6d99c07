/*
 * Defines the advance-invoice parameters as a wrapped, XML-serializable data type. Each of its
 * fourteen read-only properties returns a wrapper obtained from the inherited GetProp by a string
 * key. Each call also passes a factory that builds a new, empty wrapper. Plain values use
 * SimpleTypeWrapper of string, DateTime or decimal, and three selectable values use
 * DictionaryTypeWrapper of int, each built with its own fixed descriptor string. For every
 * property, the property name, the XmlElement name and the GetProp key are the same text.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// The properties have getters only, so a value is changed through the returned wrapper rather
    /// than by assigning the property. All properties are virtual, so a derived type can replace
    /// any of them.
    /// </summary>
    public class AdvanceInvoiceParametersBase : ComplexTypeWrapper
    {
        /// <summary>
        /// The XmlElement name equals the GetProp key below. Renaming only one of the two would
        /// make the serialized element name differ from the key this property uses.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DocumentNumber")]
        public virtual ISimpleTypeWrapper<string> DocumentNumber
        {
            get
            {
                // The lambda only describes how to build a fresh wrapper for this key. The wrapper
                // is created unset, with no default value.
                return GetProp("DocumentNumber", () =>
                {
                    var tmp = new SimpleTypeWrapper<string>();
                    return tmp;
                });
            }
        }

        /// <summary>
        /// Typed as DateTime, unlike the string properties around it, so the wrapper carries a date
        /// value rather than text.
        /// </summary>
        [System.Xml.Serialization.XmlElement("OperationDate")]
        public virtual ISimpleTypeWrapper<System.DateTime> OperationDate
        {
            get
            {
                return GetProp("OperationDate", () =>
                {
                    var tmp = new SimpleTypeWrapper<System.DateTime>();
                    return tmp;
                });
            }
        }

        [System.Xml.Serialization.XmlElement("ContractorName")]
        public virtual ISimpleTypeWrapper<string> ContractorName
        {
            get
            {
                return GetProp("ContractorName", () =>
                {
                    var tmp = new SimpleTypeWrapper<string>();
                    return tmp;
                });
            }
        }

        /// <summary>
        /// This total is held as a string, not a decimal, while the amount properties further down
        /// are decimal.
        /// </summary>
        [System.Xml.Serialization.XmlElement("TotalAmountWithCurrency")]
        public virtual ISimpleTypeWrapper<string> TotalAmountWithCurrency
        {
            get
            {
                return GetProp("TotalAmountWithCurrency", () =>
                {
                    var tmp = new SimpleTypeWrapper<string>();
                    return tmp;
                });
            }
        }

        [System.Xml.Serialization.XmlElement("Currency")]
        public virtual ISimpleTypeWrapper<string> Currency
        {
            get
            {
                return GetProp("Currency", () =>
                {
                    var tmp = new SimpleTypeWrapper<string>();
                    return tmp;
                });
            }
        }

        /// <summary>
        /// This is the first of three properties typed IDictionaryTypeWrapper of int rather than
        /// ISimpleTypeWrapper. The light row mirrors it as a plain int.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AdvanceInvoiceDescriptionType")]
        public virtual IDictionaryTypeWrapper<int> AdvanceInvoiceDescriptionType
        {
            get
            {
                return GetProp("AdvanceInvoiceDescriptionType", () =>
                {
                    // The constructor argument is a fixed descriptor string specific to this
                    // property. The three dictionary properties each pass a different string, so
                    // copying one string to another property changes what that wrapper is built
                    // with.
                    var tmp = new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdBZHZhbmNlSW52b2ljZURlc2NyaXB0aW9uVHlwZSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+");
                    return tmp;
                });
            }
        }

        [System.Xml.Serialization.XmlElement("DefaultDescription")]
        public virtual ISimpleTypeWrapper<string> DefaultDescription
        {
            get
            {
                return GetProp("DefaultDescription", () =>
                {
                    var tmp = new SimpleTypeWrapper<string>();
                    return tmp;
                });
            }
        }

        /// <summary>
        /// Despite the word Amount in its name, this is a dictionary-backed int selection, not a
        /// decimal amount.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AdvanceInvoicePaymentAmount")]
        public virtual IDictionaryTypeWrapper<int> AdvanceInvoicePaymentAmount
        {
            get
            {
                return GetProp("AdvanceInvoicePaymentAmount", () =>
                {
                    // This descriptor string differs from the ones used by
                    // AdvanceInvoiceDescriptionType and AdvanceInvoicePaymentBreakdown.
                    var tmp = new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdBZHZhbmNlSW52b2ljZVBheW1lbnRBbW91bnQnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==");
                    return tmp;
                });
            }
        }

        /// <summary>
        /// This is one of the decimal-valued amounts, together with DeclaredAmount,
        /// AdvanceInvoiceAmount and RemainingAmount.
        /// </summary>
        [System.Xml.Serialization.XmlElement("UnsettledAmount")]
        public virtual ISimpleTypeWrapper<decimal> UnsettledAmount
        {
            get
            {
                return GetProp("UnsettledAmount", () =>
                {
                    var tmp = new SimpleTypeWrapper<decimal>();
                    return tmp;
                });
            }
        }

        [System.Xml.Serialization.XmlElement("DeclaredAmount")]
        public virtual ISimpleTypeWrapper<decimal> DeclaredAmount
        {
            get
            {
                return GetProp("DeclaredAmount", () =>
                {
                    var tmp = new SimpleTypeWrapper<decimal>();
                    return tmp;
                });
            }
        }

        /// <summary>
        /// A decimal wrapper like the amounts. The code sets no range on the percentage value.
        /// </summary>
        [System.Xml.Serialization.XmlElement("OrderValuePercent")]
        public virtual ISimpleTypeWrapper<decimal> OrderValuePercent
        {
            get
            {
                return GetProp("OrderValuePercent", () =>
                {
                    var tmp = new SimpleTypeWrapper<decimal>();
                    return tmp;
                });
            }
        }

        /// <summary>
        /// This is the third and last dictionary-backed int property.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AdvanceInvoicePaymentBreakdown")]
        public virtual IDictionaryTypeWrapper<int> AdvanceInvoicePaymentBreakdown
        {
            get
            {
                return GetProp("AdvanceInvoicePaymentBreakdown", () =>
                {
                    // This property has its own descriptor string, distinct from the other two
                    // dictionary properties.
                    var tmp = new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdBZHZhbmNlSW52b2ljZVBheW1lbnRCcmVha2Rvd24nPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==");
                    return tmp;
                });
            }
        }

        /// <summary>
        /// A plain decimal wrapper, unlike the dictionary-backed AdvanceInvoicePaymentAmount.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AdvanceInvoiceAmount")]
        public virtual ISimpleTypeWrapper<decimal> AdvanceInvoiceAmount
        {
            get
            {
                return GetProp("AdvanceInvoiceAmount", () =>
                {
                    var tmp = new SimpleTypeWrapper<decimal>();
                    return tmp;
                });
            }
        }

        /// <summary>
        /// This is the last property, and it matches the last entry of the light row's
        /// property-name list.
        /// </summary>
        [System.Xml.Serialization.XmlElement("RemainingAmount")]
        public virtual ISimpleTypeWrapper<decimal> RemainingAmount
        {
            get
            {
                return GetProp("RemainingAmount", () =>
                {
                    var tmp = new SimpleTypeWrapper<decimal>();
                    return tmp;
                });
            }
        }
    }
}
