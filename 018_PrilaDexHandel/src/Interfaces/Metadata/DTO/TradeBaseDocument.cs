/*
 * Holds the data of a trade document as typed, XML-serialized properties on top of BaseDocument,
 * plus the logic that keeps the receiver and the non-payer contractor in step with the document's
 * main contractor. Every property getter asks GetProp for its wrapper by property name and
 * supplies a factory that builds an empty simple, dictionary or collection wrapper. SetContractor
 * and ClearContractor first let the base class update the main contractor. They then use the two
 * ShouldUpdate checks to decide whether the receiver and the non-payer should follow. Many virtual
 * methods return fixed defaults that derived document types can override.
 */
using System;
using System.Linq;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer;
using PrilaDex.Common.Metadata.ApplicationLayer.Server;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.Contractors;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Trade-document layer over BaseDocument: adds receiver and non-payer contractor data, amounts
    /// in two currency sets, payment, VAT and register settings, and the positions, payments and
    /// VAT-rate collections.
    /// </summary>
    public class TradeBaseDocument : BaseDocument
    {
        /// <summary>
        /// Each XmlElement name repeats the property name, so the serialized element and the key
        /// handed to GetProp through nameof stay identical; renaming a property changes both.
        /// </summary>
        [XmlElement("ReceiverId")]
        public virtual ISimpleTypeWrapper<int?> ReceiverId
        {
            get
            {
                // The lambda is only a factory for an empty wrapper of the right value type;
                // GetProp is given it together with the property name.
                return GetProp(nameof(ReceiverId), () => (new SimpleTypeWrapper<int?>()));
            }
        }

        /// <summary>
        /// Receiver address name is a dictionary-backed string; ClearReceiver resets it to an empty
        /// string rather than null, and SetReceiverAddress fills it from the chosen address's Name.
        /// </summary>
        [XmlElement("ReceiverAddressName")]
        public virtual IDictionaryTypeWrapper<string> ReceiverAddressName
        {
            get
            {
                // The long string argument is an encoded relation definition handed to
                // DictionaryTypeWrapper unchanged; edit it only as a whole, since its content is
                // not interpreted here.
                return GetProp(nameof(ReceiverAddressName),
                      () => (new DictionaryTypeWrapper<string>(
                                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlRpdGxlIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdBZGRyZXNzZXNDYXRhbG9nJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkT25TZXJ2ZXIgWFBhdGg9Ii9UcmFkZUJhc2VEb2N1bWVudC9SZWNlaXZlcklkIiBTZXJ2ZXJGaWx0ZXI9IkNvbnRyYWN0b3JJZCBlcSBsb2NhbC5JZCIgLz4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="
                                ))
                        );
            }
        }

        /// <summary>
        /// Receiver name, NIP, address and department data live in this DocumentContractorData;
        /// ClearReceiver, SetReceiver and CopyContractorToReceiver are the methods in this class
        /// that write to it.
        /// </summary>
        [XmlElement("ReceiverData")]
        public virtual DocumentContractorData ReceiverData
        {
            get
            {
                return GetProp(nameof(ReceiverData), () => new DocumentContractorData());
            }
        }

        /// <summary>
        /// Nullable so that "no non-payer chosen" is distinct from any id;
        /// ShouldUpdateNonPayerContractorFromContractor treats null as free to be overwritten.
        /// </summary>
        [XmlElement("NonPayerContractorId")]
        public virtual ISimpleTypeWrapper<int?> NonPayerContractorId
        {
            get
            {
                return GetProp(nameof(NonPayerContractorId), () => (new SimpleTypeWrapper<int?>()));
            }
        }

        /// <summary>
        /// Filled by SetNonPayerContractorAddress from the address's Name and reset to an empty
        /// string by ClearNonPayerContractor.
        /// </summary>
        [XmlElement("NonPayerContractorAddressName")]
        public virtual IDictionaryTypeWrapper<string> NonPayerContractorAddressName
        {
            get
            {
                return GetProp(nameof(NonPayerContractorAddressName),
                      () => (new DictionaryTypeWrapper<string>(
                                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlRpdGxlIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdBZGRyZXNzZXNDYXRhbG9nJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkT25TZXJ2ZXIgWFBhdGg9Ii9UcmFkZUJhc2VEb2N1bWVudC9Ob25QYXllckNvbnRyYWN0b3JJZCIgU2VydmVyRmlsdGVyPSJDb250cmFjdG9ySWQgZXEgbG9jYWwuSWQiIC8+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="
                                ))
                        );
            }
        }

        /// <summary>
        /// Counterpart of ReceiverData for the non-payer; unlike the receiver, the code here never
        /// copies department data into it.
        /// </summary>
        [XmlElement("NonPayerContractorData")]
        public virtual DocumentContractorData NonPayerContractorData
        {
            get
            {
                return GetProp(nameof(NonPayerContractorData), () => new DocumentContractorData());
            }
        }

        [XmlElement("IsNonPayerContractorDocument")]
        public virtual ISimpleTypeWrapper<bool> IsNonPayerContractorDocument
        {
            get
            {
                return GetProp(nameof(IsNonPayerContractorDocument), () => (new SimpleTypeWrapper<bool>()));
            }
        }

        /// <summary>
        /// Integer dictionary value whose choices come from the encoded relation string given to
        /// the wrapper.
        /// </summary>
        [XmlElement("PayRegistryId")]
        public virtual IDictionaryTypeWrapper<int> PayRegistryId
        {
            get { return GetProp(nameof(PayRegistryId),
                    () => (new DictionaryTypeWrapper<int>(
                        "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPCEtLUVsZW1lbnQgJ0RhdGFSZWxhdGlvbicgb2tyZZxsYSwgv2UgdyBiaWW/uWN5bSBwb2x1IG1hbXkgcmVsYWNq6iBkbyBkYW55Y2ggbyB0eXBpZQ0KICAgICAgICAgICAgb2tyZZxsb255bSBhdHJ5YnV0ZW0gJ0RhdGFUeXBlJyBkbyBwb2xhIG9rcmWcbG9uZWdvIGF0cnlidXRlbSAnRmllbGQnLS0+DQogIDxGaWx0ZXJzPg0KICAgIDwhLS1XICdGaWx0ZXJzJyBzuSBmaWx0cnkgemF36r9hamFjZSByZWZlcmVuY2pvbm93YW5lIGRhbmUgbnAuIGVsZW1lbnR5IHR5bGtvIHplIHdza2F6YW5lZ28gc7Nvd25pa2EtLT4NCiAgICA8IS0tV2FydG+c5iBmaWx0cmEgZGVmaW5pb3dhbmEgamVzdCBqYWsgdyBPRGF0YSwgbnA6IEdFVCBzZXJ2aWNlUm9vdC9QZW9wbGU/JGZpbHRlcj1GaXJzdE5hbWUgZXEgJ1Njb3R0Jy0tPg0KICAgIDwhLS1Qb25pv2VqIGZpbHRyIHBvIHBvbGFjaCBzs293bmlrYSwgZG8ga3TzcmVnbyBlbGVtZW50IG1hIHJlbGFjauotLT4NCiAgICA8UmVsYXRlZERhdGFGaWx0ZXIgRGF0YVR5cGU9IlRyYWRlRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0RlcGFydG1lbnRQYXltZW50UmVnaXN0cmllcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZE9uU2VydmVyIFhQYXRoPSIvVHJhZGVCYXNlRG9jdW1lbnQvSWQiIFNlcnZlckZpbHRlcj0iSWQgZXEgcmVsYXRlZC5JZCIgLz4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGRPblNlcnZlciBYUGF0aD0iL1RyYWRlQmFzZURvY3VtZW50L0RlcGFydG1lbnRJZCIgU2VydmVyRmlsdGVyPSJEZXBhcnRtZW50SWQgZXEgcmVsYXRlZC5JZCIgLz4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="
                        ))); }
        }

        /// <summary>
        /// Dictionary-backed payment form; its wrapper is configured by its own encoded relation
        /// string.
        /// </summary>
        [XmlElement("PaymentFormClientId")]
        public virtual IDictionaryTypeWrapper<int> PaymentFormClientId
        {
            get
            {
                return GetProp(nameof(PaymentFormClientId),
                    () => (new DictionaryTypeWrapper<int>(
                        "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IkNsaWVudCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5Ij5TaG9ydGN1dCBlcSAnUGF5bWVudEZvcm1zJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPCEtLUZpbHRyIHdnIHdhcnRvnGNpIHcgaW5ueW0gcG9sdS0tPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL1RyYWRlQmFzZURvY3VtZW50L1BheVJlZ2lzdHJ5SWQiPlJlZ2lzdHJ5VHlwZSBlcSByZWxhdGVkLlJlZ2lzdHJ5VHlwZSBvciBSZWdpc3RyeVR5cGUgZXEgLTE8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlRGF5czwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="
                        )));
            }
        }
        [XmlElement("PaymentDeadline")]
        public virtual ISimpleTypeWrapper<DateTime?> PaymentDeadline
        {
            get
            {
                return GetProp(nameof(PaymentDeadline), () => (new SimpleTypeWrapper<DateTime?>()));
            }
        }

        /// <summary>
        /// Overrides the base Value so this class's getter supplies the wrapper under the same
        /// "Value" key.
        /// </summary>
        [XmlElement("Value")]
        public override ISimpleTypeWrapper<decimal> Value
        {
            get
            {
                return GetProp(nameof(Value), () => (new SimpleTypeWrapper<decimal>()));
            }
        }

        /// <summary>
        /// Value, ValueVat and ValueGross each have a twin with the PLN suffix below; nothing in
        /// this class sets or derives any of these six amounts.
        /// </summary>
        [XmlElement("ValueVat")]
        public virtual ISimpleTypeWrapper<decimal> ValueVat
        {
            get
            {
                return GetProp(nameof(ValueVat), () => (new SimpleTypeWrapper<decimal>()));
            }
        }

        [XmlElement("ValueGross")]
        public virtual ISimpleTypeWrapper<decimal> ValueGross
        {
            get
            {
                return GetProp(nameof(ValueGross), () => (new SimpleTypeWrapper<decimal>()));
            }
        }

        [XmlElement("ValuePLN")]
        public virtual ISimpleTypeWrapper<decimal> ValuePLN
        {
            get
            {
                return GetProp(nameof(ValuePLN), () => (new SimpleTypeWrapper<decimal>()));
            }
        }

        [XmlElement("ValueVatPLN")]
        public virtual ISimpleTypeWrapper<decimal> ValueVatPLN
        {
            get
            {
                return GetProp(nameof(ValueVatPLN), () => (new SimpleTypeWrapper<decimal>()));
            }
        }

        [XmlElement("ValueGrossPLN")]
        public virtual ISimpleTypeWrapper<decimal> ValueGrossPLN
        {
            get
            {
                return GetProp(nameof(ValueGrossPLN), () => (new SimpleTypeWrapper<decimal>()));
            }
        }

        /// <summary>
        /// Integer dictionary value for the price kind, configured by the encoded relation string
        /// passed to its wrapper.
        /// </summary>
        [XmlElement("PriceKind")]
        public virtual IDictionaryTypeWrapper<int> PriceKind
        {
            get
            {
                return GetProp(nameof(PriceKind),
                    () => (new DictionaryTypeWrapper<int>(
                        "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdQcmljZUtpbmRzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="
                        )));
            }
        }

        [XmlElement("JPK_V7")]
        public virtual ISimpleTypeWrapper<string> JPK_V7
        {
            get
            {
                return GetProp(nameof(JPK_V7), () => (new SimpleTypeWrapper<string>()));
            }
        }

        [XmlElement("JPK")]
        public virtual ISimpleTypeWrapper<short> JPK
        {
            get
            {
                return GetProp(nameof(JPK), () => (new SimpleTypeWrapper<short>()));
            }
        }

        /// <summary>
        /// Currency is a string dictionary value; ExchangeRate and ExchangeRatePIT are separate
        /// nullable decimal dictionary values with their own relation strings.
        /// </summary>
        [XmlElement("Currency")]
        public virtual IDictionaryTypeWrapper<string> Currency
        {
            get
            {
                return GetProp(nameof(Currency),
                           () => (new DictionaryTypeWrapper<string>(
                                        "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDdXJyZW5jeSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXI+SXNBY3RpdmUgZXEgdHJ1ZTwvRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"
                                        ))
                        );
            }
        }

        [XmlElement("ExchangeRate")]
        public virtual IDictionaryTypeWrapper<decimal?> ExchangeRate
        {
            get
            {
                return GetProp(nameof(ExchangeRate),
                           () => (new DictionaryTypeWrapper<decimal?>(
                                        "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IkN1cnJlbmN5VmFsdWUyIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdFeGNoYW5nZVJhdGVzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvVHJhZGVCYXNlRG9jdW1lbnQvQ3VycmVuY3kiPlNob3J0Y3V0IGVxIHJlbGF0ZWQuU2hvcnRjdXQgPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5DdXJyZW5jeVZhbHVlMjwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="
                                        ))
                        );
            }
        }

        /// <summary>
        /// The stored integer is compared with CalculateVatMethods.Summative by
        /// IsSummativeVATCalculationMethod further down.
        /// </summary>
        [XmlElement("CalculateVatMethod")]
        public virtual IDictionaryTypeWrapper<int> CalculateVatMethod
        {
            get
            {
                return GetProp(nameof(CalculateVatMethod),
                    () => (new DictionaryTypeWrapper<int>(
                                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDYWxjdWxhdGVWYXRNZXRob2RzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+U2hvcnRjdXQ8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="
                                ))
                        );
            }
        }

        [XmlElement("InventorySettlementStatus")]
        public virtual ISimpleTypeWrapper<short> InventorySettlementStatus
        {
            get
            {
                return GetProp(nameof(InventorySettlementStatus), () => (new SimpleTypeWrapper<short>()));
            }
        }

        [XmlElement("InRegisterDate")]
        public virtual ISimpleTypeWrapper<DateTime?> InRegisterDate
        {
            get
            {
                return GetProp(nameof(InRegisterDate), () => (new SimpleTypeWrapper<DateTime?>()));
            }
        }

        [XmlElement("RegisterMethod")]
        public virtual IDictionaryTypeWrapper<int> RegisterMethod
        {
            get
            {
                return GetProp(nameof(RegisterMethod),
                           () => (new DictionaryTypeWrapper<int>(
                                        "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdSZWdpc3Rlck1ldGhvZHMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="
                                ))
                        );
            }
        }

        [XmlElement("CashSettled")]
        public virtual ISimpleTypeWrapper<short> CashSettled
        {
            get
            {
                return GetProp(nameof(CashSettled), () => (new SimpleTypeWrapper<short>()));
            }
        }

        [XmlElement("PublishInventoryDocumentMode")]
        public virtual ISimpleTypeWrapper<short> PublishInventoryDocumentMode
        {
            get
            {
                return GetProp(nameof(PublishInventoryDocumentMode), () => (new SimpleTypeWrapper<short>()));
            }
        }

        [XmlElement("SplitPayment")]
        public virtual ISimpleTypeWrapper<bool> SplitPayment
        {
            get
            {
                return GetProp(nameof(SplitPayment), () => (new SimpleTypeWrapper<bool>()));
            }
        }

        [XmlElement("CorrectionCause")]
        public virtual ISimpleTypeWrapper<string> CorrectionCause
        {
            get
            {
                return GetProp(nameof(CorrectionCause), () => (new SimpleTypeWrapper<string>()));
            }
        }

        /// <summary>
        /// Overrides the base positions collection; besides the name, GetProp receives the XML item
        /// element name and the item type, matching the XmlArrayItem attribute above.
        /// </summary>
        [XmlElement("DocumentPositions")]
        [XmlArrayItem("TradeBasePosition", typeof(TradeBasePosition))]
        public override ICollectionTypeWrapper DocumentPositions
        {
            get
            {
                // The item name and type passed here must stay equal to the XmlArrayItem values on
                // this property, otherwise reading and writing items can disagree.
                return GetProp(nameof(DocumentPositions), "TradeBasePosition", typeof(TradeBasePosition), () => (new CollectionTypeWrapper()));
            }
        }

        /// <summary>
        /// Collection of Payment items, registered with GetProp the same way as the positions.
        /// </summary>
        [XmlElement("Payments")]
        [XmlArrayItem("Payment", typeof(Payment))]
        public virtual ICollectionTypeWrapper Payments
        {
            get
            {
                return GetProp(nameof(Payments), "Payment", typeof(Payment), () => (new CollectionTypeWrapper()));
            }
        }

        /// <summary>
        /// Collection of VatRate items; the same name-and-type pairing with XmlArrayItem applies.
        /// </summary>
        [XmlElement("VatRates")]
        [XmlArrayItem("VatRate", typeof(VatRate))]
        public virtual ICollectionTypeWrapper VatRates
        {
            get
            {
                return GetProp(nameof(VatRates), "VatRate", typeof(VatRate), () => (new CollectionTypeWrapper()));
            }
        }

        [XmlElement("StatusKsef")]
        public virtual ISimpleTypeWrapper<int?> StatusKsef
        {
            get
            {
                return GetProp(nameof(StatusKsef), () => (new SimpleTypeWrapper<int?>()));
            }
        }
        [XmlElement("NumberKsef")]
        public virtual ISimpleTypeWrapper<string> NumberKsef
        {
            get
            {
                return GetProp(nameof(NumberKsef), () => (new SimpleTypeWrapper<string>()));
            }
        }

        [XmlElement("DataWystawieniaKsef")]
        public virtual ISimpleTypeWrapper<DateTime?> DataWystawieniaKsef
        {
            get
            {
                return GetProp(nameof(DataWystawieniaKsef), () => (new SimpleTypeWrapper<DateTime?>()));
            }
        }
        [XmlElement("IsGuidEarchFilled")]
        public virtual ISimpleTypeWrapper<bool> IsGuidEarchFilled
        {
            get
            {
                return GetProp(nameof(IsGuidEarchFilled), () => (new SimpleTypeWrapper<bool>()));
            }
        }

        [XmlElement("DigitalInvoice")]
        public virtual ISimpleTypeWrapper<short> DigitalInvoice
        {
            get
            {
                return GetProp(nameof(DigitalInvoice), () => (new SimpleTypeWrapper<short>()));
            }
        }

        [XmlElement("IsGroupCorrection")]
        public virtual ISimpleTypeWrapper<bool> IsGroupCorrection
        {
            get
            {
                return GetProp(nameof(IsGroupCorrection), () => (new SimpleTypeWrapper<bool>()));
            }
        }

        [XmlElement("IsBonusCorrection")]
        public virtual ISimpleTypeWrapper<bool> IsBonusCorrection
        {
            get
            {
                return GetProp(nameof(IsBonusCorrection), () => (new SimpleTypeWrapper<bool>()));
            }
        }
        [XmlElement("RDFStatus")]
        public virtual ISimpleTypeWrapper<short> RDFStatus
        {
            get
            {
                return GetProp(nameof(RDFStatus), () => (new SimpleTypeWrapper<short>()));
            }
        }
        [XmlElement("ExchangeRatePIT")]
        public virtual IDictionaryTypeWrapper<decimal?> ExchangeRatePIT
        {
            get
            {
                return GetProp(nameof(ExchangeRatePIT),
                           () => (new DictionaryTypeWrapper<decimal?>(
                                        "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IkN1cnJlbmN5VmFsdWUyIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdFeGNoYW5nZVJhdGVzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvVHJhZGVCYXNlRG9jdW1lbnQvQ3VycmVuY3kiPlNob3J0Y3V0IGVxIHJlbGF0ZWQuU2hvcnRjdXQ8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPkN1cnJlbmN5VmFsdWUyPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"
                                        ))
                        );
            }
        }

        [XmlElement("ToPay")]
        public virtual ISimpleTypeWrapper<decimal> ToPay
        {
            get
            {
                return GetProp(nameof(ToPay), () => (new SimpleTypeWrapper<decimal>()));
            }
        }
        [XmlElement("PaymentsSum")]
        public virtual ISimpleTypeWrapper<decimal> PaymentsSum
        {
            get
            {
                return GetProp(nameof(PaymentsSum), () => (new SimpleTypeWrapper<decimal>()));
            }
        }
        /// <summary>
        /// When true, both ShouldUpdate checks return false, so changing or clearing the main
        /// contractor leaves the receiver and the non-payer untouched.
        /// </summary>
        [XmlElement("RelatedToInventoryDocument")]
        public virtual ISimpleTypeWrapper<bool> RelatedToInventoryDocument
        {
            get
            {
                return GetProp(nameof(RelatedToInventoryDocument), () => (new SimpleTypeWrapper<bool>()));
            }
        }
        [XmlElement("IsVatModifiedManually")]
        public virtual ISimpleTypeWrapper<bool> IsVatModifiedManually
        {
            get
            {
                return GetProp(nameof(IsVatModifiedManually), () => new SimpleTypeWrapper<bool>());
            }
        }

        [XmlElement("TypeExternal")]
        public virtual ISimpleTypeWrapper<int> TypeExternal
        {
            get
            {
                return GetProp(nameof(TypeExternal), () => new SimpleTypeWrapper<int>());
            }
        }
        [XmlElement("IdExternal")]
        public virtual ISimpleTypeWrapper<int?> IdExternal
        {
            get
            {
                return GetProp(nameof(IdExternal), () => new SimpleTypeWrapper<int?>());
            }
        }
        [XmlElement("Id2External")]
        public virtual ISimpleTypeWrapper<string> Id2External
        {
            get
            {
                return GetProp(nameof(Id2External), () => new SimpleTypeWrapper<string>());
            }
        }
        [XmlElement("IsSmeProcedure")]
        public virtual ISimpleTypeWrapper<bool> IsSmeProcedure
        {
            get
            {
                return GetProp(nameof(IsSmeProcedure), () => new SimpleTypeWrapper<bool>());
            }
        }

        /// <summary>
        /// The receiver follows the main contractor only when it is unset, still equal to the
        /// previous contractor, or already equal to the current one. Example: ReceiverId 3, old
        /// contractor 3, new 8 gives true, so the receiver moves to 8. ReceiverId 5 with old 3 and
        /// current 8 gives false, and a receiver chosen separately is kept.
        /// </summary>
        public bool ShouldUpdateReceiverFromContractor(int? oldContractorId)
        {
            // Nullable int comparisons are used, so an oldContractorId of null matches only when
            // ReceiverId is null as well, and that case is already true through the first test.
            return !RelatedToInventoryDocument.Value
                && (ReceiverId.Value == null || ReceiverId.Value == oldContractorId
                || ReceiverId.Value == ContractorId.Value);
        }

        /// <summary>
        /// Same rule as the receiver check, applied to NonPayerContractorId; both depend on
        /// RelatedToInventoryDocument in the same way.
        /// </summary>
        public bool ShouldUpdateNonPayerContractorFromContractor(int? oldContractorId)
        {
            return !RelatedToInventoryDocument.Value
               && (NonPayerContractorId.Value == null || NonPayerContractorId.Value == oldContractorId
               || NonPayerContractorId.Value == ContractorId.Value);
        }

        /// <summary>
        /// Clears the main contractor through the base class, then clears the receiver and
        /// non-payer only where they were tied to that contractor.
        /// </summary>
        public override void ClearContractor(int? oldContractorId = null)
        {
            // Runs first, so the checks below compare against whatever ContractorId holds after
            // the base call.
            base.ClearContractor(oldContractorId);

            // Without an explicit old id, the original value of ContractorId stands in as the
            // previous contractor, so a receiver equal to the initially loaded contractor is still
            // recognised.
            if (ShouldUpdateReceiverFromContractor(oldContractorId != null ? oldContractorId : ContractorId.GetOriginalValue()))
                ClearReceiver();

            if (ShouldUpdateNonPayerContractorFromContractor(oldContractorId != null ? oldContractorId : ContractorId.GetOriginalValue()))
                ClearNonPayerContractor();
        }

        /// <summary>
        /// Applies a new main contractor and lets the receiver and non-payer follow it under the
        /// ShouldUpdate rules; contractor is dereferenced by SetReceiver and SetNonPayerContractor,
        /// so it must not be null when either check is true.
        /// </summary>
        public override void SetContractor(Contractor contractor, int? oldContractorId = null)
        {
            // Only the contractor is passed to the base call; oldContractorId is used solely by
            // the checks in this method.
            base.SetContractor(contractor);

            // Resolved once here and reused for both checks, falling back to ContractorId's
            // original value when the caller gives none.
            oldContractorId = oldContractorId != null ? oldContractorId : ContractorId.GetOriginalValue();

            if (ShouldUpdateReceiverFromContractor(oldContractorId))
                SetReceiver(contractor);

            if (ShouldUpdateNonPayerContractorFromContractor(oldContractorId))
                SetNonPayerContractor(contractor);
        }

        /// <summary>
        /// Receiver changes are refused on a document that is either Corrected or a correction
        /// itself; derived types may relax or tighten this.
        /// </summary>
        public virtual bool CanChangeReceiver()
        {
            return (!this.Corrected.Value && !this.IsCorrection.Value);
        }

        /// <summary>
        /// Resets every receiver field; the address name becomes an empty string, not null, and the
        /// department data is cleared by passing null.
        /// </summary>
        public void ClearReceiver()
        {
            ReceiverId.Value = null;
            ReceiverData.Name.Value = null;
            ReceiverData.NIP.Value = null;
            ReceiverData.Address.Clear();
            ReceiverAddressName.Value = "";
            ReceiverData.CopyFromKSefDepartment(null);
        }

        /// <summary>
        /// Copies id, name and NIP directly, but picks the address by looking up the default
        /// address's name among all addresses, so the department data comes with it.
        /// </summary>
        public void SetReceiver(Contractor contractor)
        {
            ReceiverId.Value = contractor.Id;
            ReceiverData.Name.Value = contractor.Name;
            ReceiverData.NIP.Value = contractor.NIP;
            // Going through the name lookup, not DefaultAddress directly, is what pulls in the
            // department and the IDWew fallback in SetReceiverAddress.
            SetReceiverAddress(contractor, contractor.DefaultAddress.Name);
        }

        /// <summary>
        /// Writes address, address name and department together; a null address leaves all three
        /// unchanged, including any earlier department data.
        /// </summary>
        private void SetReceiverAddress(PrilaDex.Subjects.Interfaces.Contractors.DTO.Address address, KsefDepartmentDTO ksefDepartment)
        {
            if (address != null)
            {
                ReceiverData.Address.CopyFrom(address);
                ReceiverAddressName.Value = address.Name;

                ReceiverData.CopyFromKSefDepartment(ksefDepartment);
            }
        }

        /// <summary>
        /// Selects the contractor's address whose Name equals contractorAddressName (ordinal,
        /// case-sensitive) and applies it with its department. Returns at once for a null
        /// contractor.
        /// </summary>
        public void SetReceiverAddress(Contractor contractor, string contractorAddressName)
        {
            if (contractor == null) return;

            // FirstOrDefault takes the first address with that name, so with duplicate names only
            // the earliest one is used; with no match the receiver address is not touched.
            var addressDTO = contractor.Addresses.FirstOrDefault(a => a.Name.Equals(contractorAddressName));

            if (addressDTO != null)
            {
                // The null-conditional calls pass a null department when ServiceFactory is missing
                // or the repository cannot be resolved, instead of failing.
                SetReceiverAddress(addressDTO, ServiceFactory?.Resolve<PrilaDex.Handel.Interfaces.Repositories.Sales.IKSefDepartmentsRepository>()?.GetKsefDepartment(addressDTO.Id));
            }

            // Runs even when no address matched, so a receiver whose department value is null or
            // empty still gets the contractor's IDWew; a value already present is kept.
            if (string.IsNullOrEmpty(ReceiverData.KsefDepartmentValue.Value))
            {
                ReceiverData.KsefDepartmentValue.Value = contractor.IDWew;
            }
        }

        /// <summary>
        /// Same rule as CanChangeReceiver: no changes on corrected documents or on corrections.
        /// </summary>
        public virtual bool CanChangeNonPayerContractor()
        {
            return (!this.Corrected.Value && !this.IsCorrection.Value);
        }

        /// <summary>
        /// Mirror of ClearReceiver without the department step, since the non-payer holds no
        /// department data here.
        /// </summary>
        public void ClearNonPayerContractor()
        {
            NonPayerContractorId.Value = null;
            NonPayerContractorData.Name.Value = null;
            NonPayerContractorData.NIP.Value = null;
            NonPayerContractorData.Address.Clear();
            NonPayerContractorAddressName.Value = "";
        }

        /// <summary>
        /// Unlike SetReceiver, this applies contractor.DefaultAddress directly, with no lookup by
        /// name and no department.
        /// </summary>
        public void SetNonPayerContractor(Contractor contractor)
        {
            NonPayerContractorId.Value = contractor.Id;
            NonPayerContractorData.Name.Value = contractor.Name;
            NonPayerContractorData.NIP.Value = contractor.NIP;
            SetNonPayerContractorAddress(contractor.DefaultAddress);
        }

        /// <summary>
        /// A null address leaves the non-payer's address and address name as they were.
        /// </summary>
        public void SetNonPayerContractorAddress(PrilaDex.Subjects.Interfaces.Contractors.DTO.Address address)
        {
            if (address != null)
            {
                NonPayerContractorData.Address.CopyFrom(address);
                NonPayerContractorAddressName.Value = address.Name;
            }
        }

        /// <summary>
        /// Delivery addresses are taken from the receiver, and 0 stands for "no receiver" when
        /// ReceiverId is null.
        /// </summary>
        public override int GetDeliveryAddressesContractorId()
        {
            return ReceiverId.Value != null ? ReceiverId.Value.Value : 0;
        }

        /// <summary>
        /// Default of true for every trade document; derived types override where VAT does not
        /// apply.
        /// </summary>
        public virtual bool ShouldVatBeSubjected()
        {
            return true;
        }

        public virtual bool IsSmeRegisterAllowed()
        {
            return false;
        }

        /// <summary>
        /// Compares the main contractor with the receiver by formatted full address first, then
        /// name, then NIP, stopping at the first difference; ids are not compared.
        /// </summary>
        public bool AreContractorAndReceiverIdentical()
        {
            // String Equals is ordinal and case-sensitive, so addresses that differ only in letter
            // case or spacing count as different.
            if (!ContractorData.Address.GetFullAddress().Equals(ReceiverData.Address.GetFullAddress()))
                return false;
            // Null names are treated as empty strings, so a null name and an empty one compare
            // equal, for example null versus "" gives a match.
            string contractorName = ContractorData.Name.Value != null ? ContractorData.Name.Value : "";
            string reciveName = ReceiverData.Name.Value != null ? ReceiverData.Name.Value : "";
            if (!contractorName.Equals(reciveName))
                return false;

            string contractorNip = ContractorData.NIP.Value != null ? ContractorData.NIP.Value : "";
            string reciveNip = ReceiverData.NIP.Value != null ? ReceiverData.NIP.Value : "";

            return contractorNip.Equals(reciveNip);
        }

        /// <summary>
        /// Same three-step comparison as AreContractorAndReceiverIdentical, against the non-payer
        /// data.
        /// </summary>
        public bool AreContractorAndNonPayerContractorIdentical()
        {
            if (!ContractorData.Address.GetFullAddress().Equals(NonPayerContractorData.Address.GetFullAddress()))
                return false;
            string contractorName = ContractorData.Name.Value != null ? ContractorData.Name.Value : "";
            string reciveName = NonPayerContractorData.Name.Value != null ? NonPayerContractorData.Name.Value : "";
            if (!contractorName.Equals(reciveName))
                return false;

            string contractorNip = ContractorData.NIP.Value != null ? ContractorData.NIP.Value : "";
            string reciveNip = NonPayerContractorData.NIP.Value != null ? NonPayerContractorData.NIP.Value : "";

            return contractorNip.Equals(reciveNip);
        }

        /// <summary>
        /// Replaces the receiver's whole XML with the contractor's, renaming the outer element so
        /// it serializes under the receiver's element name; an empty string results when the names
        /// cannot be located.
        /// </summary>
        public void CopyContractorToReceiver()
        {
            ReceiverData.Xml = DuplicateXml(ContractorData.Xml,
                ContractorData.ElementName,
                ReceiverData.ElementName);
        }

        /// <summary>
        /// Same XML copy as CopyContractorToReceiver, targeted at the non-payer element.
        /// </summary>
        public void CopyContractorToNonPayerContractor()
        {
            NonPayerContractorData.Xml = DuplicateXml(ContractorData.Xml,
                ContractorData.ElementName,
                NonPayerContractorData.ElementName);
        }

        /// <summary>
        /// duplicates xml, substitutes srcElementName with dstElementName
        /// </summary>
        private string DuplicateXml(string srcXml, string srcElementName, string dstElementName)
        {
            // The first occurrence of the source name is taken as the opening element name.
            int firstIndex = srcXml.IndexOf(srcElementName);
            // The search for the closing name starts at Length minus name length minus 1, so only
            // a name ending just before the final '>' is found. Trailing whitespace after the
            // closing tag makes this -1.
            int lastIndex = srcXml.IndexOf(srcElementName, srcXml.Length - srcElementName.Length - 1);

            // Either name missing produces an empty string instead of a partial copy.
            if (firstIndex == -1 || lastIndex == -1) return "";

            // Example: "<A><x/></A>" with "A" to "B" gives firstIndex 1 and lastIndex 9. The
            // result is "<" + "B" + "><x/></" + "B" + ">", which is "<B><x/></B>".
            return
                srcXml.Substring(0, firstIndex) +
                dstElementName +
                srcXml.Substring(firstIndex + srcElementName.Length, lastIndex - firstIndex - srcElementName.Length) +
                dstElementName +
                srcXml.Substring(lastIndex + srcElementName.Length);
        }

        public virtual bool IsCurrencyDocumentAndNotInvoice()
        {
            return false;
        }

        /// <summary>
        /// By default this delegates to IsCurrencyDocumentAndNotInvoice, so both return false
        /// unless a derived type overrides one of them.
        /// </summary>
        public virtual bool IsCurrencyDocument()
        {
            return IsCurrencyDocumentAndNotInvoice();
        }

        /// <summary>
        /// True when any related document has DocumentTypeId equal to 16; an empty related-document
        /// collection yields false.
        /// </summary>
        public bool HasRelatedSaleDocuments()
        {
            return RelatedDocuments.GetItems<RelatedDocument>().Any(x => x.DocumentTypeId.Value == 16);
        }

        public virtual bool HasRelatedDocuments()
        {
            return RelatedDocuments.GetItems<RelatedDocument>().Any();
        }

        /// <summary>
        /// The base trade document reports an unknown register; derived types are expected to
        /// return their own.
        /// </summary>
        public virtual int GetDocumentRegister()
        {
            return (int)RegisterType.Unknown;
        }

        /// <summary>
        /// By default details are shown only once the document is issued.
        /// </summary>
        public virtual bool CanShowDocumentDetailsInRdf()
        {
            return IsIssued.Value;
        }

        /// <summary>
        /// Positions of trade documents are stored in the DP table by default.
        /// </summary>
        public override Tables GetDocumentPositionsTable()
        {
            return Tables.DP;
        }

        /// <summary>
        /// Both property lists come from TradeBasePositionLightPropertyHelper; derived documents
        /// can override to supply their own.
        /// </summary>
        public virtual string[] GetPricesProperties()
        {
            return PrilaDex.Handel.Interfaces.Metadata.Helpers.TradeBasePositionLightPropertyHelper.GetPricesProperties;
        }

        public virtual string[] GetCalculationProperties()
        {
            return PrilaDex.Handel.Interfaces.Metadata.Helpers.TradeBasePositionLightPropertyHelper.CalculationProperties;
        }

        /// <summary>
        /// True only when the stored method id equals the Summative enum value cast to int.
        /// </summary>
        public virtual bool IsSummativeVATCalculationMethod
        {
            get { return CalculateVatMethod.Value == (int)CalculateVatMethods.Summative; }
        }

        public virtual bool ShouldUpdateContractorCountry()
        {
            return false;
        }

        /// <summary>
        /// VAT exchange-rate date defaults to the issue date, and can be null when the issue date
        /// is unset.
        /// </summary>
        public virtual DateTime? GetCurrencyExchangeRateDateForVat()
        {
            // DEFAULT - ISSSUE DATE
            return this.IssueDate.Value;
        }

        public virtual bool ShouldReCalculateSettlementOfAdvanceInvoices()
        {
            return false;
        }

        /// <summary>
        /// PIT exchange-rate date has no default; derived types that need one override this.
        /// </summary>
        public virtual DateTime? GetCurrencyExchangeRateDateForPit()
        {
            // DEFAULT - NO DATE
            return null;
        }

        /// <summary>
        /// KSeF document XML generation is off unless a derived type overrides this property.
        /// </summary>
        public virtual bool GenerateKSeFDocumentXml
        {
            get { return false; }
        }

        /// <summary>
        /// Non-positive service values and zero values are both disallowed by default; each has its
        /// own override point.
        /// </summary>
        public virtual bool IsNonPositiveValueAllowedForService()
        {
            return false;
        }

        public virtual bool IsZeroValueAllowed()
        {
            return false;
        }
    }
}
