/*
 * Declares the metadata shape of a composite record as a set of named properties, each tagged with
 * an XML element name and obtained from the inherited GetProp with a string key and a factory
 * lambda that builds an empty wrapper. Scalar values use SimpleTypeWrapper, lists use
 * CollectionTypeWrapper with an item element name and item type, and three lookup values use
 * DictionaryTypeWrapper built from an encoded relation string. Every property is virtual and
 * getter-only, so callers change values through the returned wrapper rather than by assigning a
 * new one. The two lock overrides return fixed numbers.
 */
using System;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;


namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Inherits GetProp and the virtual LockOwner and LockType members from ComplexTypeWrapper; the
    /// class declares no fields, so all per-instance state sits behind the string keys handed to
    /// GetProp.
    /// </summary>
    public class KsefAdditionalInfo : ComplexTypeWrapper
    {

        #region Overrides

        /// <summary>
        /// Both overrides return constants, so every instance reports lock owner 1 and lock type
        /// 160 whatever its contents.
        /// </summary>
        public override int? LockOwner { get { return 1; } }
        public override int? LockType { get { return 160; } }

        #endregion


        #region Properties


        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<System.Int32> Id
        {
            // The key "Id" equals the XmlElement name; every property here keeps those two strings
            // identical, so a rename must change both. The lambda supplies a fresh empty
            // SimpleTypeWrapper<int> of the same concrete type GetProp is asked for.
            get { return GetProp<SimpleTypeWrapper<System.Int32>>("Id", () => { return new SimpleTypeWrapper<System.Int32>(); }); }
        }


        [XmlElement("DocumentId")]
        public virtual ISimpleTypeWrapper<System.Int32> DocumentId
        {
            // Uses the same wrapper type as Id but its own key, so the two integers are held
            // separately.
            get { return GetProp<SimpleTypeWrapper<System.Int32>>("DocumentId", () => { return new SimpleTypeWrapper<System.Int32>(); }); }
        }


        [XmlElement("TermsOfDelivery")]
        public virtual ISimpleTypeWrapper<System.String> TermsOfDelivery
        {
            get { return GetProp<SimpleTypeWrapper<System.String>>("TermsOfDelivery", () => { return new SimpleTypeWrapper<System.String>(); }); }
        }


        [XmlElement("IsIntermediarySelected")]
        public virtual ISimpleTypeWrapper<System.Boolean> IsIntermediarySelected
        {
            // Boolean flag wrapper; like the other scalars it exposes only the interface, not the
            // concrete SimpleTypeWrapper.
            get { return GetProp<SimpleTypeWrapper<System.Boolean>>("IsIntermediarySelected", () => { return new SimpleTypeWrapper<System.Boolean>(); }); }
        }


        [XmlElement("DeliveryNamesForKsef")]
        public virtual ISimpleTypeWrapper<int> DeliveryNamesForKsef
        {
            // Declared with the int alias instead of System.Int32; both name the same type, so
            // this wrapper matches Id and DocumentId in type.
            get { return GetProp<SimpleTypeWrapper<int>>("DeliveryNamesForKsef", () => { return new SimpleTypeWrapper<int>(); }); }
        }




        [XmlElement("Batches")]
        [XmlArrayItem("KsefProductBatches", typeof(KsefProductBatches))]
        public virtual ICollectionTypeWrapper Batches
        {
            // Collection properties also pass GetProp the item element name and item Type, which
            // repeat the XmlArrayItem arguments above; changing the item type in only one of the
            // two places would leave the attribute and the wrapper describing different items.
            get { return GetProp<CollectionTypeWrapper>("Batches", "KsefProductBatches", typeof(KsefProductBatches), () => { return new CollectionTypeWrapper(); }); }
        }




        [XmlElement("Charges")]
        [XmlArrayItem("KsefSettlement", typeof(KsefSettlement))]
        public virtual ICollectionTypeWrapper Charges
        {
            // Charges and Deductions share the KsefSettlement item type and element name but use
            // different keys, so they are two separate lists of the same kind of item.
            get { return GetProp<CollectionTypeWrapper>("Charges", "KsefSettlement", typeof(KsefSettlement), () => { return new CollectionTypeWrapper(); }); }
        }



        [XmlElement("Deductions")]
        [XmlArrayItem("KsefSettlement", typeof(KsefSettlement))]
        public virtual ICollectionTypeWrapper Deductions
        {
            get { return GetProp<CollectionTypeWrapper>("Deductions", "KsefSettlement", typeof(KsefSettlement), () => { return new CollectionTypeWrapper(); }); }
        }


        [XmlElement("BankAccounts")]
        [XmlArrayItem("KsefBankAccount", typeof(KsefBankAccount))]
        public virtual ICollectionTypeWrapper BankAccounts
        {
            // BankAccounts and FactorBankAccounts follow the same split: one item type,
            // KsefBankAccount, held under two keys.
            get { return GetProp<CollectionTypeWrapper>("BankAccounts", "KsefBankAccount", typeof(KsefBankAccount), () => { return new CollectionTypeWrapper(); }); }
        }

        [XmlElement("FactorBankAccounts")]
        [XmlArrayItem("KsefBankAccount", typeof(KsefBankAccount))]
        public virtual ICollectionTypeWrapper FactorBankAccounts
        {
            get { return GetProp<CollectionTypeWrapper>("FactorBankAccounts", "KsefBankAccount", typeof(KsefBankAccount), () => { return new CollectionTypeWrapper(); }); }
        }

        [XmlElement("ContractualCurrency")]
        public virtual IDictionaryTypeWrapper<string> ContractualCurrency
        {
            get
            {
                return GetProp<DictionaryTypeWrapper<string>>("ContractualCurrency", () =>
                {
                    // The dictionary wrapper is built from an encoded relation string rather than
                    // an empty constructor; the string is passed unchanged and its meaning is
                    // handled inside DictionaryTypeWrapper. The key type here is string, unlike
                    // the int keys of PaymentInfo and PaymentMethod.
                    return new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDdXJyZW5jeSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXI+SXNBY3RpdmUgZXEgdHJ1ZTwvRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+");
                });
            }
        }

        [XmlElement("ContractualExchangeRate")]
        public virtual ISimpleTypeWrapper<decimal?> ContractualExchangeRate
        {
            // Nullable decimal, so an absent rate can be told apart from a rate of zero.
            get { return GetProp<SimpleTypeWrapper<decimal?>>("ContractualExchangeRate", () => { return new SimpleTypeWrapper<decimal?>(); }); }
        }

        [XmlElement("Contracts")]
        [XmlArrayItem("KsefContractOrder", typeof(KsefContractOrder))]
        public virtual ICollectionTypeWrapper Contracts
        {
            // Contracts and Orders both hold KsefContractOrder items, kept apart only by their
            // keys.
            get { return GetProp<CollectionTypeWrapper>("Contracts", "KsefContractOrder", typeof(KsefContractOrder), () => { return new CollectionTypeWrapper(); }); }
        }

        [XmlElement("Orders")]
        [XmlArrayItem("KsefContractOrder", typeof(KsefContractOrder))]
        public virtual ICollectionTypeWrapper Orders
        {
            get { return GetProp<CollectionTypeWrapper>("Orders", "KsefContractOrder", typeof(KsefContractOrder), () => { return new CollectionTypeWrapper(); }); }
        }

        [XmlElement("PaymentInfo")]
        public virtual IDictionaryTypeWrapper<int> PaymentInfo
        {
            get
            {
                return GetProp<DictionaryTypeWrapper<int>>("PaymentInfo", () =>
                {
                    // Built like ContractualCurrency but typed DictionaryTypeWrapper<int>, with
                    // its own encoded relation string.
                    return new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+DQogICAgICAgICAgICBTaG9ydGN1dCBlcSAnS1NlRlBheW1lbnRJbmZvJw0KICAgICAgICAgIDwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4=");
                });
            }
        }

        [XmlElement("PaymentDate")]
        public virtual ISimpleTypeWrapper<DateTime?> PaymentDate
        {
            // Nullable DateTime, so the date may be unset rather than forced to a default value.
            get { return GetProp<SimpleTypeWrapper<DateTime?>>("PaymentDate", () => { return new SimpleTypeWrapper<DateTime?>(); }); }
        }

        [XmlElement("PartialPaymentDate")]
        public virtual ISimpleTypeWrapper<DateTime?> PartialPaymentDate
        {
            // Separate key from PaymentDate; the class links neither this date to
            // PartialPaymentAmount nor requires one when the other is set.
            get { return GetProp<SimpleTypeWrapper<DateTime?>>("PartialPaymentDate", () => { return new SimpleTypeWrapper<DateTime?>(); }); }
        }

        [XmlElement("PartialPaymentAmount")]
        public virtual ISimpleTypeWrapper<decimal?> PartialPaymentAmount
        {
            // Nullable decimal, so a missing amount stays distinct from zero.
            get { return GetProp<SimpleTypeWrapper<decimal?>>("PartialPaymentAmount", () => { return new SimpleTypeWrapper<decimal?>(); }); }
        }

        [XmlElement("PaymentMethod")]
        public virtual IDictionaryTypeWrapper<int> PaymentMethod
        {
            get
            {
                return GetProp<DictionaryTypeWrapper<int>>("PaymentMethod", () =>
                {
                    // Same int-keyed dictionary form as PaymentInfo, with a different encoded
                    // relation string, so the two lookups are configured independently.
                    return new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+DQogICAgICAgICAgICBTaG9ydGN1dCBlcSAnS1NlRlBheW1lbnRNZXRob2QnDQogICAgICAgICAgPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==");
                });
            }
        }

        [XmlElement("OtherPaymentDescription")]
        public virtual ISimpleTypeWrapper<string> OtherPaymentDescription
        {
            // Plain string wrapper; nothing in this class ties it to the value held by
            // PaymentMethod.
            get { return GetProp<SimpleTypeWrapper<string>>("OtherPaymentDescription", () => { return new SimpleTypeWrapper<string>(); }); }
        }

        [XmlElement("DiscountTerms")]
        public virtual ISimpleTypeWrapper<string> DiscountTerms
        {
            get { return GetProp<SimpleTypeWrapper<string>>("DiscountTerms", () => { return new SimpleTypeWrapper<string>(); }); }
        }

        [XmlElement("DiscountAmount")]
        public virtual ISimpleTypeWrapper<decimal?> DiscountAmount
        {
            // Nullable decimal held apart from the DiscountTerms text, so either can be set
            // without the other.
            get { return GetProp<SimpleTypeWrapper<decimal?>>("DiscountAmount", () => { return new SimpleTypeWrapper<decimal?>(); }); }
        }

        [XmlElement("PaymentDueDates")]
        [XmlArrayItem("KsefPaymentDueDate", typeof(KsefPaymentDueDate))]
        public virtual ICollectionTypeWrapper PaymentDueDates
        {
            // Collection of KsefPaymentDueDate items, held independently of the single PaymentDate
            // value above.
            get { return GetProp<CollectionTypeWrapper>("PaymentDueDates", "KsefPaymentDueDate", typeof(KsefPaymentDueDate), () => { return new CollectionTypeWrapper(); }); }
        }

        [XmlElement("TransportOrders")]
        [XmlArrayItem("KsefTransportOrder", typeof(KsefTransportOrder))]
        public virtual ICollectionTypeWrapper TransportOrders
        {
            // Collection of KsefTransportOrder items, with the same item type passed to both the
            // attribute and GetProp.
            get { return GetProp<CollectionTypeWrapper>("TransportOrders", "KsefTransportOrder", typeof(KsefTransportOrder), () => { return new CollectionTypeWrapper(); }); }
        }

        
        [XmlElement("IsOtherTransportSelected")]
        public virtual ISimpleTypeWrapper<System.Boolean> IsOtherTransportSelected
        {
            // Each boolean flag from here down is stored under its own key, so the class sets no
            // relation among them and any combination of true values can be held at once.
            get { return GetProp<SimpleTypeWrapper<System.Boolean>>("IsOtherTransportSelected", () => { return new SimpleTypeWrapper<System.Boolean>(); }); }
        }

        [XmlElement("IsCargoDescriptionOtherSelected")]
        public virtual ISimpleTypeWrapper<System.Boolean> IsCargoDescriptionOtherSelected
        {
            get { return GetProp<SimpleTypeWrapper<System.Boolean>>("IsCargoDescriptionOtherSelected", () => { return new SimpleTypeWrapper<System.Boolean>(); }); }
        }

        [XmlElement("IsCarrierTaxIdentifierTypeOtherSelected")]
        public virtual ISimpleTypeWrapper<System.Boolean> IsCarrierTaxIdentifierTypeOtherSelected
        {
            get { return GetProp<SimpleTypeWrapper<System.Boolean>>("IsCarrierTaxIdentifierTypeOtherSelected", () => { return new SimpleTypeWrapper<System.Boolean>(); }); }
        }

        [XmlElement("IsCarrierTaxIdentifierTypeVatEuSelected")]
        public virtual ISimpleTypeWrapper<System.Boolean> IsCarrierTaxIdentifierTypeVatEuSelected
        {
            get { return GetProp<SimpleTypeWrapper<System.Boolean>>("IsCarrierTaxIdentifierTypeVatEuSelected", () => { return new SimpleTypeWrapper<System.Boolean>(); }); }
        }

        /// <summary>
        /// Same SimpleTypeWrapper&lt;bool&gt; pattern as the flags above; its key differs from the
        /// VatEu and Other variants only by its suffix, so the three strings must be kept distinct
        /// when editing.
        /// </summary>
        [XmlElement("IsCarrierTaxIdentifierTypeSelected")]
        public virtual ISimpleTypeWrapper<System.Boolean> IsCarrierTaxIdentifierTypeSelected
        {
            get { return GetProp<SimpleTypeWrapper<System.Boolean>>("IsCarrierTaxIdentifierTypeSelected", () => { return new SimpleTypeWrapper<System.Boolean>(); }); }
        }

        #endregion Properties
    }
}
