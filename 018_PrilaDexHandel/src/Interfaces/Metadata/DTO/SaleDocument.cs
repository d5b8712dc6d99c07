/*
 * Describes a sale document as an XML-serializable data object on top of SaleBaseDocument, with
 * fixed identifiers, wrapped field values and rules about what may change on the document. Every
 * field is a wrapper obtained through GetProp. Each call passes GetProp an expression naming the
 * property and a factory for a default wrapper. Dictionary-backed fields hand their wrapper an
 * encoded relation definition, and collection fields also pass an element name and item type. The
 * override methods read the current wrapper values, such as IsIssued, Payments or the document
 * type, to answer questions the base class asks about editing, VAT, registers and KSeF XML
 * generation.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Most members override base-class hooks. Wrapper values are read through .Value, so the rule
    /// methods below reflect whatever the wrappers hold when they are called, not a snapshot taken
    /// earlier.
    /// </summary>
    public class SaleDocument : SaleBaseDocument
    {
        /// <summary>
        /// Returns the same code as the Tables.DK value from GetDocumentTable. Keep the two
        /// consistent if either changes.
        /// </summary>
        public override string NotificationDataName
        {
            get { return "DK"; }
        }

        /// <summary>
        /// Lock owner and lock type are fixed constants for every sale document. Any code that
        /// compares or stores lock identifiers relies on these exact values.
        /// </summary>
        public override int? LockOwner
        {
            get { return 1; }
        }

        public override int? LockType
        {
            get { return 16; }
        }

        /// <summary>
        /// Overrides the base BaseType with a plain short wrapper. The XmlElement name matches the
        /// property name, as it does for the other fields here.
        /// </summary>
        [XmlElement("BaseType")]
        public override ISimpleTypeWrapper<short> BaseType
        {
            // The lambda tells GetProp which property is being resolved. The factory supplies a
            // default wrapper, so callers reach .Value without checking for null.
            get { return GetProp(() => BaseType, () => new SimpleTypeWrapper<short>()); }
        }

        [XmlElement("DocumentTypeShortcut")]
        public override IDictionaryTypeWrapper<string> DocumentTypeShortcut
        {
            // The relation definition is passed as an opaque encoded string to
            // DictionaryTypeWrapper. Change it only as a whole value, because the wrapper
            // interprets it and this class does not.
            get { return GetProp(() => DocumentTypeShortcut, () => new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdTYWxlRG9jdW1lbnRUeXBlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZE9uU2VydmVyIFhQYXRoPSIvQmFzZURvY3VtZW50L0Jhc2VUeXBlIiBTZXJ2ZXJGaWx0ZXI9IkJhc2VUeXBlIGVxIHJlbGF0ZWQuU2hvcnRjdXQiIC8+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkT25TZXJ2ZXIgWFBhdGg9Ii9CYXNlRG9jdW1lbnQvSXNJc3N1ZWQiIFNlcnZlckZpbHRlcj0iSXNJc3N1ZWQgZXEgcmVsYXRlZC5TaG9ydGN1dCIgLz4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGRPblNlcnZlciBYUGF0aD0iL0Jhc2VEb2N1bWVudC9Jc1NldHRsZW1lbnRBZHZhbmNlcyIgU2VydmVyRmlsdGVyPSJJc1NldHRsZW1lbnRBZHZhbmNlcyBlcSByZWxhdGVkLlNob3J0Y3V0IiAvPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZE9uU2VydmVyIFhQYXRoPSIvQmFzZURvY3VtZW50L0NyZWF0ZWRGcm9tUmVjZWlwdCIgU2VydmVyRmlsdGVyPSJDcmVhdGVkRnJvbVJlY2VpcHQgZXEgcmVsYXRlZC5TaG9ydGN1dCIgLz4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGRPblNlcnZlciBYUGF0aD0iL0Jhc2VEb2N1bWVudC9IYXNQYXltZW50cyIgU2VydmVyRmlsdGVyPSJIYXNQYXltZW50cyBlcSByZWxhdGVkLlNob3J0Y3V0IiAvPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); }
        }

        [XmlElement("KindId")]
        public override IDictionaryTypeWrapper<int> KindId
        {
            get { return GetProp(() => KindId, () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdTYWxlRG9jdW1lbnRLaW5kcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); }
        }

        [XmlElement("CatalogId")]
        public override IDictionaryTypeWrapper<int> CatalogId
        {
            get { return GetProp(() => CatalogId, () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdTYWxlRG9jdW1lbnRDYXRhbG9nJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4=")); }
        }

        [XmlElement("Marker")]
        public override IDictionaryTypeWrapper<string> Marker
        {
            get { return GetProp(() => Marker, () => new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJTaG9ydGN1dCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1puYWN6bmlraTogc3ByemVkYb8nPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); }
        }

        /// <summary>
        /// Declared virtual rather than override, so FiscalizationState and the fields that follow
        /// are introduced at this level, not inherited from SaleBaseDocument.
        /// </summary>
        [XmlElement("FiscalizationState")]
        public virtual ISimpleTypeWrapper<short> FiscalizationState
        {
            get { return GetProp(() => FiscalizationState, () => new SimpleTypeWrapper<short>()); }
        }

        /// <summary>
        /// GetDocumentRegister returns the Value of this wrapper. Editing its relation definition
        /// changes which registers are offered, but the register-reading logic stays the same.
        /// </summary>
        [XmlElement("SaleRegister")]
        public virtual IDictionaryTypeWrapper<int> SaleRegister
        {
            get { return GetProp(() => SaleRegister, () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdWYXRSZWdpc3RlcnMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8IS0tVVdBR0E6IFRlbiBzYW0gZmlsdHIsIGNvIHcgcG96eWNqaQ0KICAgICAgICAgIEtvbnRla3N0IGJpem5lc293eToNCiAgICAgICAgICBEbGEgcmFjaHVua3UgbHViIHJhY2h1bmt1IHcgd2FsdWNpZSB0eWxrbyByZWplc3RyeSBOUA0KICAgICAgICAgICgocmVsYXRlZC5WYWx1ZSBlcSA3OSBvciByZWxhdGVkLlZhbHVlIGVxIDgwIG9yIHJlbGF0ZWQuVmFsdWUgZXEgMTI2IG9yIHJlbGF0ZWQuVmFsdWUgZXEgMTI3KSBhbmQgUmVnaXN0cnlUeXBlIGVxIDApDQogICAgICAgICAgb3INCiAgICAgICAgICBEbGEgV0RUIGkgREVYIHdzenlzdGtpZSBvcHLzY3ogTlANCiAgICAgICAgICAoKHJlbGF0ZWQuVmFsdWUgZXEgMTE0IG9yIHJlbGF0ZWQuVmFsdWUgZXEgNDUgb3IgcmVsYXRlZC5WYWx1ZSBlcSA0NikgYW5kIFJlZ2lzdHJ5VHlwZSBuZSAwKQ0KICAgICAgICAgIG9yDQogICAgICAgICAgRGxhIHBvem9zdGGzeWNoIHJlamVzdHJ5IHNwcnplZGG/eQ0KICAgICAgICAgICgocmVsYXRlZC5WYWx1ZSBuZSA3OSBvciByZWxhdGVkLlZhbHVlIG5lIDgwIG9yIHJlbGF0ZWQuVmFsdWUgbmUgMTI2IG9yIHJlbGF0ZWQuVmFsdWUgbmUgMTI3IG9yIHJlbGF0ZWQuVmFsdWUgbmUgMTE0IG9yIHJlbGF0ZWQuVmFsdWUgbmUgNDUgb3IgcmVsYXRlZC5WYWx1ZSBuZSA0NikgYW5kIChSZWdpc3RyeVR5cGUgZXEgMSBvciBSZWdpc3RyeVR5cGUgZXEgMTgxKSkNCiAgICAgICAgICAtLT4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGQgWFBhdGg9Ii9TYWxlRG9jdW1lbnQvQmFzZVR5cGUiPnJlbGF0ZWQuVmFsdWUgbmUgNzkgYW5kIHJlbGF0ZWQuVmFsdWUgbmUgODAgYW5kIHJlbGF0ZWQuVmFsdWUgbmUgMTI2IGFuZCByZWxhdGVkLlZhbHVlIG5lIDEyNyBvciBSZWdpc3RyeVR5cGUgZXEgMDwvRmlsdGVyQnlSZWxhdGVkRmllbGQ+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvU2FsZURvY3VtZW50L0Jhc2VUeXBlIj5yZWxhdGVkLlZhbHVlIG5lIDExNCBhbmQgcmVsYXRlZC5WYWx1ZSBuZSA0NSBhbmQgcmVsYXRlZC5WYWx1ZSBuZSA0NiBvciBSZWdpc3RyeVR5cGUgbmUgMDwvRmlsdGVyQnlSZWxhdGVkRmllbGQ+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvU2FsZURvY3VtZW50L0Jhc2VUeXBlIj5yZWxhdGVkLlZhbHVlIGVxIDc5IG9yIHJlbGF0ZWQuVmFsdWUgZXEgODAgb3IgcmVsYXRlZC5WYWx1ZSBlcSAxMjYgb3IgcmVsYXRlZC5WYWx1ZSBlcSAxMjcgb3IgcmVsYXRlZC5WYWx1ZSBlcSAxMTQgb3IgcmVsYXRlZC5WYWx1ZSBlcSA0NSBvciByZWxhdGVkLlZhbHVlIGVxIDQ2IG9yIFJlZ2lzdHJ5VHlwZSBlcSAxIG9yIFJlZ2lzdHJ5VHlwZSBlcSAxODE8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); }
        }

        [XmlElement("Description")]
        public virtual IDictionaryTypeWrapper<string> Description
        {
            get { return GetProp(() => Description, () => new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdTYWxlRG9jdW1lbnREZXNjcmlwdGlvbnMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8RmlsdGVyPklzQWN0aXZlIGVxIHRydWU8L0ZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); }
        }

        [XmlElement("CorrectionCause")]
        public virtual IDictionaryTypeWrapper<string> CorrectionCause
        {
            get { return GetProp(() => CorrectionCause, () => new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdTYWxlRG9jdW1lbnRDb3JyZWN0aW9uRGVzY3JpcHRpb25zJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+U2hvcnRjdXQ8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4=")); }
        }

        /// <summary>
        /// The XmlArrayItem name and type must match the element name and type passed to GetProp on
        /// the getter. Both describe SalePosition items, and a mismatch would split how
        /// serialization and the wrapper name the items.
        /// </summary>
        [XmlElement("DocumentPositions")]
        [XmlArrayItem("SalePosition", typeof(SalePosition))]
        public override ICollectionTypeWrapper DocumentPositions
        {
            // This is the collection overload of GetProp, which takes the item element name and
            // item type besides the selector and factory.
            get { return GetProp(() => DocumentPositions, "SalePosition", typeof (SalePosition), () => new CollectionTypeWrapper()); }
        }

        /// <summary>
        /// Uses the same collection pattern as DocumentPositions, with RefundableDeposit items.
        /// ShouldCalculateRefundableDeposits below returns true, so the base logic is told to
        /// compute deposits for this document.
        /// </summary>
        [XmlElement("RefundableDeposits")]
        [XmlArrayItem("RefundableDeposit", typeof(RefundableDeposit))]
        public virtual ICollectionTypeWrapper RefundableDeposits
        {
            get { return GetProp(() => RefundableDeposits, "RefundableDeposit", typeof(RefundableDeposit), () => new CollectionTypeWrapper()); }
        }

        [XmlElement("AccountingPattern")]
        public override IDictionaryTypeWrapper<string> AccountingPattern
        {
            get { return GetProp(() => AccountingPattern, () => new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdTYWxlQWNjb3VudGluZ1BhdHRlcm4nPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8RmlsdGVyPklzQWN0aXZlIGVxIHRydWU8L0ZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); }
        }

        /// <summary>
        /// ContractorLimitFlag, ContractorLimitValue and ContractorLimitCurrency form a group.
        /// ClearContractor resets all three together, so a new limit field added to this group
        /// should also be reset there.
        /// </summary>
        [XmlElement("ContractorLimitFlag")]
        public virtual ISimpleTypeWrapper<bool> ContractorLimitFlag
        {
            get { return GetProp(() => ContractorLimitFlag, () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("ContractorLimitValue")]
        public virtual ISimpleTypeWrapper<decimal> ContractorLimitValue
        {
            get { return GetProp(() => ContractorLimitValue, () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("ContractorLimitCurrency")]
        public virtual ISimpleTypeWrapper<string> ContractorLimitCurrency
        {
            get { return GetProp(() => ContractorLimitCurrency, () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("CanContractorNegotiatePrices")]
        public virtual ISimpleTypeWrapper<bool> CanContractorNegotiatePrices
        {
            get { return GetProp(() => CanContractorNegotiatePrices, () => new SimpleTypeWrapper<bool>()); }
        }
        
        [XmlElement("ReceiptNumber")]
        public virtual ISimpleTypeWrapper<string> ReceiptNumber
        {
            get { return GetProp(() => ReceiptNumber, () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("UniqueCashBoxNumber")]
        public virtual ISimpleTypeWrapper<string> UniqueCashBoxNumber
        {
            get { return GetProp(() => UniqueCashBoxNumber, () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("IsCurrencyRateCorrected")]
        public virtual ISimpleTypeWrapper<bool> IsCurrencyRateCorrected
        {
            get { return GetProp(() => IsCurrencyRateCorrected, () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("CurrencyRateCorrected")]
        public virtual ISimpleTypeWrapper<decimal> CurrencyRateCorrected
        {
            get { return GetProp(() => CurrencyRateCorrected, () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("RelatedForeignOrderDocumentId")]
        public virtual ISimpleTypeWrapper<int> RelatedForeignOrderDocumentId
        {
            get { return GetProp(() => RelatedForeignOrderDocumentId, () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("RelatedForeignOrderVersionId")]
        public virtual ISimpleTypeWrapper<int> RelatedForeignOrderVersionId
        {
            get { return GetProp(() => RelatedForeignOrderVersionId, () => new SimpleTypeWrapper<int>()); }
        }

        /// <summary>
        /// AdvanceInvoiceAmount and the SettlementAdvances net, VAT and gross fields hold decimal
        /// amounts. ShouldReCalculateSettlementOfAdvanceInvoices uses IsSettlementAdvances to
        /// decide whether recalculation applies.
        /// </summary>
        [XmlElement("AdvanceInvoiceAmount")]
        public virtual ISimpleTypeWrapper<decimal> AdvanceInvoiceAmount
        {
            get { return GetProp(() => AdvanceInvoiceAmount, () => new SimpleTypeWrapper<decimal>()); }
        }
        
        [XmlElement("CompatibleCurrencies")]
        public virtual ISimpleTypeWrapper<bool> CompatibleCurrencies
        {
            get { return GetProp(() => CompatibleCurrencies, () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("RelatedForeignOrderCurrency")]
        public virtual ISimpleTypeWrapper<string> RelatedForeignOrderCurrency
        {
            get { return GetProp(() => RelatedForeignOrderCurrency, () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("CompatibleVAT")]
        public virtual ISimpleTypeWrapper<bool> CompatibleVAT
        {
            get { return GetProp(() => CompatibleVAT, () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("IsSettlementAdvances")]
        public virtual ISimpleTypeWrapper<bool> IsSettlementAdvances
        {
            get { return GetProp(() => IsSettlementAdvances, () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("SettlementAdvancesNet")]
        public virtual ISimpleTypeWrapper<decimal> SettlementAdvancesNet
        {
            get { return GetProp(() => SettlementAdvancesNet, () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("SettlementAdvancesVat")]
        public virtual ISimpleTypeWrapper<decimal> SettlementAdvancesVat
        {
            get { return GetProp(() => SettlementAdvancesVat, () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("SettlementAdvancesGross")]
        public virtual ISimpleTypeWrapper<decimal> SettlementAdvancesGross
        {
            get { return GetProp(() => SettlementAdvancesGross, () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("RelatedToForeignOrder")]
        public virtual ISimpleTypeWrapper<bool> RelatedToForeignOrder
        {
            get { return GetProp(() => RelatedToForeignOrder, () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("RelatedForeignOrderBaseType")]
        public virtual ISimpleTypeWrapper<short> RelatedForeignOrderBaseType
        {
            get { return GetProp(() => RelatedForeignOrderBaseType, () => new SimpleTypeWrapper<short>()); }
        }

        [XmlElement("HasPayments")]
        public virtual ISimpleTypeWrapper<bool> HasPayments
        {
            get { return GetProp(() => HasPayments, () => new SimpleTypeWrapper<bool>()); }
        }

        /// <summary>
        /// OssShippingCountryId and OssDeliveryCountryId are built from the same relation
        /// definition, so both offer the same set of entries. Their type is int? so an unset
        /// country can be represented.
        /// </summary>
        [XmlElement("OssShippingCountryId")]
        public virtual IDictionaryTypeWrapper<int?> OssShippingCountryId
        {
            get { return GetProp(() => OssShippingCountryId, () => new DictionaryTypeWrapper<int?>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0tyYWplJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4=")); }
        }

        [XmlElement("OssDeliveryCountryId")]
        public virtual IDictionaryTypeWrapper<int?> OssDeliveryCountryId
        {
            get { return GetProp(() => OssDeliveryCountryId, () => new DictionaryTypeWrapper<int?>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0tyYWplJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4=")); }
        }

        [XmlElement("IsOssProcedure")]
        public virtual ISimpleTypeWrapper<bool> IsOssProcedure
        {
            get { return GetProp(() => IsOssProcedure, () => new SimpleTypeWrapper<bool>()); }
        }

        /// <summary>
        /// Drives both ShouldReCalculateSettlementOfAdvanceInvoices and IsZeroValueAllowed, so
        /// changing how it is set affects both rules.
        /// </summary>
        [XmlElement("ForeignOrderWithAdvanceInvoiceExists")]
        public virtual ISimpleTypeWrapper<bool> ForeignOrderWithAdvanceInvoiceExists
        {
            get { return GetProp(() => ForeignOrderWithAdvanceInvoiceExists, () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("HasRelationParToFvs")]
        public virtual ISimpleTypeWrapper<bool> HasRelationParToFvs
        {
            get { return GetProp(() => HasRelationParToFvs, () => new SimpleTypeWrapper<bool>()); }
        }

        /// <summary>
        /// These three display strings are fixed Polish texts returned as-is, with no localization
        /// lookup at this level.
        /// </summary>
        public override string AmBasicReportName
        {
            get { return "Procedury dokumentu sprzedaży"; }
        }

        public override string TradeViewName
        {
            get { return "Dokument sprzedaży"; }
        }

        public override string OperationDateAdjective
        {
            get { return "sprzedaży"; }
        }

        /// <summary>
        /// The return value of base.Validate() is not used. The result comes only from
        /// IsDataValidationError(), which is checked after base validation has run, so the call
        /// order here matters.
        /// </summary>
        public override bool Validate()
        {
            base.Validate();

            return !this.IsDataValidationError();
        }

        /// <summary>
        /// Pairs with NotificationDataName and GetDocumentBaseTypeEnum, and identifies this
        /// document's table and base type to shared code.
        /// </summary>
        public override Tables GetDocumentTable()
        {
            return Tables.DK;
        }

        public override DocumentBaseTypeEnum GetDocumentBaseTypeEnum()
        {
            return DocumentBaseTypeEnum.SaleDocument;
        }

        /// <summary>
        /// All four conditions must hold. For example, base allows it, the document is not created
        /// from a foreign order, it is not an advance invoice, and Payments.Count is 0, so the
        /// result is true. A single payment entry makes it false.
        /// </summary>
        public override bool CanChangeContractor()
        {
            return base.CanChangeContractor() && (!IsCreatedFromForeignOrder.Value) && (!IsAdvanceInvoice()) && Payments.Count == 0;
        }

        /// <summary>
        /// Because of how the expression groups, an issued document may change its receiver even
        /// when it was created from a foreign order or is related to an inventory document. For
        /// example, with IsCreatedFromForeignOrder true and IsIssued true, the inner part is (false
        /// || true), which is true. Advance invoices are excluded in every case, and the base check
        /// must also pass.
        /// </summary>
        public override bool CanChangeReceiver()
        {
            return base.CanChangeReceiver() && ((!(IsCreatedFromForeignOrder.Value || RelatedToInventoryDocument.Value) || IsIssued.Value) && !IsAdvanceInvoice());
        }

        /// <summary>
        /// Reads the SaleRegister wrapper's current value. The base class gets the register through
        /// this override rather than through a field of its own.
        /// </summary>
        public override int GetDocumentRegister()
        {
            return SaleRegister.Value;
        }

        /// <summary>
        /// Returns false for any of the four correction document types, whether sale, purchase or
        /// order corrections, and returns true for every other type.
        /// </summary>
        public override bool ShouldVatBeSubjected()
        {
            return !IsOfDocumentType(DocumentTypeEnum.CorrectionToSale) &&
                    !IsOfDocumentType(DocumentTypeEnum.CorrectionToPurchase) &&
                    !IsOfDocumentType(DocumentTypeEnum.CorrectionToOrderSale) &&
                    !IsOfDocumentType(DocumentTypeEnum.CorrectionToOrderPurchase);
        }

        public override bool ShouldUpdateContractorCountry()
        {
            return true;
        }

        /// <summary>
        /// Returns true for exactly four document types, checked one by one. Any type not listed
        /// returns false.
        /// </summary>
        public override bool IsSmeRegisterAllowed()
        {
            return
                IsOfDocumentType(DocumentTypeEnum.Menu) ||
                IsOfDocumentType(DocumentTypeEnum.Prepayment) ||
                IsOfDocumentType(DocumentTypeEnum.Finance) ||
                IsOfDocumentType(DocumentTypeEnum.Waybill);
        }

        /// <summary>
        /// The base clearing runs first, then the contractor limit fields are reset. Without these
        /// resets, a limit flag, amount or currency from the previous contractor would stay on the
        /// document.
        /// </summary>
        public override void ClearContractor(int? oldContractorId = null)
        {
            base.ClearContractor(oldContractorId);

            ContractorLimitFlag.Value = false;
            // The value is reset to zero and the currency to an empty string, not null, so later
            // readers of these wrappers get non-null defaults.
            ContractorLimitValue.Value = 0.0M;
            ContractorLimitCurrency.Value = string.Empty;
        }

        /// <summary>
        /// Both flags must be true. A document that settles advances but has no foreign order with
        /// an advance invoice returns false.
        /// </summary>
        public override bool ShouldReCalculateSettlementOfAdvanceInvoices()
        {
            return ForeignOrderWithAdvanceInvoiceExists.Value && IsSettlementAdvances.Value;
        }

        /// <summary>
        /// Prefers the operation date and falls back to the issue date when the operation date is
        /// null. If both are null the result is null.
        /// </summary>
        public override DateTime? GetCurrencyExchangeRateDateForPit()
        {
            return OperationDate.Value ?? IssueDate.Value;
        }

        public override bool ShouldCalculateRefundableDeposits()
        {
            return true;
        }

        /// <summary>
        /// The base logic is asked to produce KSeF XML only for documents that are issued and not
        /// canceled. A canceled issued document gives false.
        /// </summary>
        public override bool GenerateKSeFDocumentXml
        {
            get { return IsIssued.Value && !Canceled.Value; }
        }

        /// <summary>
        /// Advance invoices report no tax category id, and every other document reports one.
        /// </summary>
        public override bool HasTaxCategoryId
        {
            get { return !IsAdvanceInvoice(); }
        }

        /// <summary>
        /// Unconditionally permits non-positive values for services on this document type.
        /// </summary>
        public override bool IsNonPositiveValueAllowedForService()
        {
            return true;
        }

        /// <summary>
        /// Zero values are allowed only when a foreign order with an advance invoice exists, and
        /// this follows the same flag used for advance-settlement recalculation.
        /// </summary>
        public override bool IsZeroValueAllowed()
        {
            return ForeignOrderWithAdvanceInvoiceExists.Value;
        }

        /// <summary>
        /// The root element name for this document type. It matches the SaleDocument prefix used in
        /// XPath expressions.
        /// </summary>
        public const string RootXPath = "SaleDocument";

        /// <summary>
        /// This field is declared after the methods but is serialized like the other fields. It has
        /// its own XmlElement name and uses the same GetProp pattern.
        /// </summary>
        [XmlElement("IsFinalAdvanceInvoice")]
        public virtual ISimpleTypeWrapper<bool> IsFinalAdvanceInvoice
        {
            get { return GetProp(() => IsFinalAdvanceInvoice, () => new SimpleTypeWrapper<bool>()); }
        }
    }
}
