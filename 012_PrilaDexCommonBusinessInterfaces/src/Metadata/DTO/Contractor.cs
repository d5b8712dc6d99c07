/*
 * Describes a contractor record as a ComplexTypeWrapper subclass whose data fields are wrapper
 * objects obtained through the base class's GetProp, keyed by each property's own name. Simple
 * values use SimpleTypeWrapper, lookups into related entries use DictionaryTypeWrapper built with
 * a fixed string argument, nested records use Address and Contact, and lists use
 * CollectionTypeWrapper with an item element name and type. The only logic of its own is IsActive,
 * which maps a boolean onto the text held in Status, plus constant overrides for the notification
 * name and lock settings.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;
using System;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    public class Contractor : ComplexTypeWrapper
    {
        /// <summary>
        /// These two constants are the only values the IsActive setter ever writes into Status;
        /// reading compares against ActiveStatus alone, so InactiveStatus is never consulted on the
        /// read side.
        /// </summary>
        private const string ActiveStatus = "Aktywny";
        private const string InactiveStatus = "Nieaktywny";
        /// <summary>
        /// Not stored on its own: it is computed from Status on every read and written through to
        /// Status, so changing either one changes the other.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // string.Compare with ignoreCase true returns 0 only on a case-insensitive match,
                // so a stored "AKTYWNY" reads as true, while null, empty, the inactive constant or
                // any other text reads as false; a null Value compares as less than any string
                // instead of throwing.
                return string.Compare(this.Status.Value, Contractor.ActiveStatus, true) == 0;
            }
            set
            {
                // Always writes one of the two constants in its declared casing, so reading a
                // lowercase active status and assigning it back normalizes the text; assigning
                // false then reading gives false, because InactiveStatus does not match
                // ActiveStatus.
                this.Status.Value = value ? Contractor.ActiveStatus : Contractor.InactiveStatus;
            }
        }

        /// <summary>
        /// Returns base.Validate() unchanged, so a contractor passes or fails exactly as the base
        /// class decides, with no extra checks on any field declared here.
        /// </summary>
        public override bool Validate()
        {
            return base.Validate();
        }

        /// <summary>
        /// A fixed name returned for every instance, whatever its data.
        /// </summary>
        public override string NotificationDataName { get { return "BKontrahent"; } }

        /// <summary>
        /// Always returns 1 and never null, even though the declared type allows null.
        /// </summary>
        public override int? LockOwner
        {
            get { return 1; }
        }

        /// <summary>
        /// Also a constant and never null, so every contractor instance reports the same lock type.
        /// </summary>
        public override int? LockType
        {
            get { return 11202; }
        }

        /// <summary>
        /// Every data property follows one pattern: a getter-only virtual wrapper fetched from
        /// GetProp with nameof(property) as the key and a lambda that builds a new wrapper of the
        /// declared type. Renaming a property therefore changes the key passed to GetProp, while
        /// the XmlElement name stays as written.
        /// </summary>
        [XmlElement("Guid")]
        public virtual ISimpleTypeWrapper<Guid> Guid { get { return this.GetProp(nameof(Guid), () => new SimpleTypeWrapper<Guid>()); } }
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id { get { return this.GetProp(nameof(Id), () => new SimpleTypeWrapper<int>()); } }
        [XmlElement("Subject")]
        public virtual ISimpleTypeWrapper<string> Subject { get { return this.GetProp(nameof(Subject), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("Shortcut")]
        public virtual ISimpleTypeWrapper<string> Shortcut { get { return this.GetProp(nameof(Shortcut), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name { get { return this.GetProp(nameof(Name), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("IsUsedOnDocuments")]
        public virtual ISimpleTypeWrapper<bool> IsUsedOnDocuments { get { return this.GetProp(nameof(IsUsedOnDocuments), () => new SimpleTypeWrapper<bool>()); } }
        [XmlElement("FirstName")]
        public virtual ISimpleTypeWrapper<string> FirstName { get { return this.GetProp(nameof(FirstName), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("SurName")]
        public virtual ISimpleTypeWrapper<string> SurName { get { return this.GetProp(nameof(SurName), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("Nip")]
        public virtual ISimpleTypeWrapper<string> Nip { get { return this.GetProp(nameof(Nip), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("NipUE")]
        public virtual ISimpleTypeWrapper<string> NipUE { get { return this.GetProp(nameof(NipUE), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("Regon")]
        public virtual ISimpleTypeWrapper<string> Regon { get { return this.GetProp(nameof(Regon), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("Pesel")]
        public virtual ISimpleTypeWrapper<string> Pesel { get { return this.GetProp(nameof(Pesel), () => new SimpleTypeWrapper<string>()); } }
        /// <summary>
        /// Vies, VatPayerActive, LinkedUnit, VatGroup and Jst are independent boolean wrappers;
        /// nothing in this class derives one from another or from the tax identifiers above.
        /// </summary>
        [XmlElement("Vies")]
        public virtual ISimpleTypeWrapper<bool> Vies { get { return this.GetProp(nameof(Vies), () => new SimpleTypeWrapper<bool>()); } }
        [XmlElement("VatPayerActive")]
        public virtual ISimpleTypeWrapper<bool> VatPayerActive { get { return this.GetProp(nameof(VatPayerActive), () => new SimpleTypeWrapper<bool>()); } }
        /// <summary>
        /// Both of these hold plain text; WLValidAt is a string, not a DateTime, so any parsing or
        /// formatting is left to the code that reads or fills it.
        /// </summary>
        [XmlElement("WLCheckStatus")]
        public virtual ISimpleTypeWrapper<string> WLCheckStatus { get { return this.GetProp(nameof(WLCheckStatus), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("WLValidAt")]
        public virtual ISimpleTypeWrapper<string> WLValidAt { get { return this.GetProp(nameof(WLValidAt), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("LinkedUnit")]
        public virtual ISimpleTypeWrapper<bool> LinkedUnit { get { return this.GetProp(nameof(LinkedUnit), () => new SimpleTypeWrapper<bool>()); } }
        [XmlElement("VatGroup")]
        public virtual ISimpleTypeWrapper<bool> VatGroup { get { return this.GetProp(nameof(VatGroup), () => new SimpleTypeWrapper<bool>()); } }
        [XmlElement("Jst")]
        public virtual ISimpleTypeWrapper<bool> Jst { get { return this.GetProp(nameof(Jst), () => new SimpleTypeWrapper<bool>()); } }
        /// <summary>
        /// Address and Contact are nested complex objects rather than simple wrappers; their
        /// factories build them with parameterless constructors, and the two addresses are separate
        /// instances, not shared.
        /// </summary>
        [XmlElement("MainAddress")]
        public virtual Address MainAddress { get { return this.GetProp(nameof(MainAddress), () => new Address()); } }
        [XmlElement("CorespondenceAddress")]
        public virtual Address CorespondenceAddress { get { return this.GetProp(nameof(CorespondenceAddress), () => new Address()); } }
        /// <summary>
        /// Collection properties pass GetProp two extra arguments, the item element name and item
        /// type, which repeat the XmlArrayItem attribute above; changing one without the other lets
        /// the two descriptions of the items disagree.
        /// </summary>
        [XmlElement("BankAccounts")]
        [XmlArrayItem("BankAccount", typeof(BankAccount))]
        public virtual ICollectionTypeWrapper BankAccounts { get { return this.GetProp(nameof(BankAccounts), "BankAccount", typeof(BankAccount), () => new CollectionTypeWrapper()); } }
        [XmlElement("ContactPerson")]
        public virtual Contact ContactPerson { get { return this.GetProp(nameof(ContactPerson), () => new Contact()); } }
        [XmlElement("ContactPersonList")]
        [XmlArrayItem("ContractorContactPerson", typeof(ContractorContactPerson))]
        public virtual ICollectionTypeWrapper ContactPersonList { get { return this.GetProp(nameof(ContactPersonList), "ContractorContactPerson", typeof(ContractorContactPerson), () => new CollectionTypeWrapper()); } }
        /// <summary>
        /// Dictionary-backed properties hold the key of a related entry. The long literal is handed
        /// to the DictionaryTypeWrapper constructor and nothing in this file reads it, so it should
        /// only be edited together with whatever interprets it.
        /// </summary>
        [XmlElement("PayRegistryId")]
        public virtual IDictionaryTypeWrapper<int> PayRegistryId { get { return this.GetProp(nameof(PayRegistryId), () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPCEtLUVsZW1lbnQgJ0RhdGFSZWxhdGlvbicgb2tyZZxsYSwgv2UgdyBiaWW/uWN5bSBwb2x1IG1hbXkgcmVsYWNq6iBkbyBkYW55Y2ggbyB0eXBpZQ0KICAgICAgICAgICAgb2tyZZxsb255bSBhdHJ5YnV0ZW0gJ0RhdGFUeXBlJyBkbyBwb2xhIG9rcmWcbG9uZWdvIGF0cnlidXRlbSAnRmllbGQnLS0+DQogIDxGaWx0ZXJzPg0KICAgIDwhLS1XICdGaWx0ZXJzJyBzuSBmaWx0cnkgemF36r9hamFjZSByZWZlcmVuY2pvbm93YW5lIGRhbmUgbnAuIGVsZW1lbnR5IHR5bGtvIHplIHdza2F6YW5lZ28gc7Nvd25pa2EtLT4NCiAgICA8IS0tV2FydG+c5iBmaWx0cmEgZGVmaW5pb3dhbmEgamVzdCBqYWsgdyBPRGF0YSwgbnA6IEdFVCBzZXJ2aWNlUm9vdC9QZW9wbGU/JGZpbHRlcj1GaXJzdE5hbWUgZXEgJ1Njb3R0Jy0tPg0KICAgIDwhLS1Qb25pv2VqIGZpbHRyIHBvIHBvbGFjaCBzs293bmlrYSwgZG8ga3TzcmVnbyBlbGVtZW50IG1hIHJlbGFjauotLT4NCiAgICA8UmVsYXRlZERhdGFGaWx0ZXIgRGF0YVR5cGU9IlRyYWRlRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0NvbnRyYWN0b3JQYXltZW50UmVnaXN0cmllcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); } }
        /// <summary>
        /// Each dictionary property carries its own literal; none is shared, so changing one
        /// affects only that property.
        /// </summary>
        [XmlElement("PaymentFormId")]
        public virtual IDictionaryTypeWrapper<int> PaymentFormId { get { return this.GetProp(nameof(PaymentFormId), () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdQYXltZW50Rm9ybXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8IS0tRmlsdHIgd2cgd2FydG+cY2kgdyBpbm55bSBwb2x1LS0+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkIFhQYXRoPSIvQ29udHJhY3Rvci9QYXlSZWdpc3RyeUlkIj5SZWdpc3RyeVR5cGUgZXEgcmVsYXRlZC5SZWdpc3RyeVR5cGUgb3IgUmVnaXN0cnlUeXBlIGVxIC0xPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); } }
        /// <summary>
        /// A plain int with no link to PaymentFormId here; the two are stored and read separately.
        /// </summary>
        [XmlElement("PaymentFormDeadline")]
        public virtual ISimpleTypeWrapper<int> PaymentFormDeadline { get { return this.GetProp(nameof(PaymentFormDeadline), () => new SimpleTypeWrapper<int>()); } }
        [XmlElement("PriceTypeId")]
        public virtual IDictionaryTypeWrapper<int> PriceTypeId { get { return this.GetProp(nameof(PriceTypeId), () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdTZWxsaW5nUHJpY2VUeXBlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); } }
        [XmlElement("SaleKindId")]
        public virtual IDictionaryTypeWrapper<int> SaleKindId { get { return this.GetProp(nameof(SaleKindId), () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdQcmljZUtpbmRzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4=")); } }
        [XmlElement("DiscountPercent")]
        public virtual ISimpleTypeWrapper<double> DiscountPercent { get { return this.GetProp(nameof(DiscountPercent), () => new SimpleTypeWrapper<double>()); } }
        /// <summary>
        /// IsLimitActive and LimitValue are not tied together in this class, so LimitValue keeps
        /// whatever it holds even when IsLimitActive is false.
        /// </summary>
        [XmlElement("IsLimitActive")]
        public virtual ISimpleTypeWrapper<bool> IsLimitActive { get { return this.GetProp(nameof(IsLimitActive), () => new SimpleTypeWrapper<bool>()); } }
        [XmlElement("LimitValue")]
        public virtual ISimpleTypeWrapper<double> LimitValue { get { return this.GetProp(nameof(LimitValue), () => new SimpleTypeWrapper<double>()); } }
        /// <summary>
        /// Unlike the Id-suffixed lookups, this dictionary wrapper is typed on string, so its
        /// stored key is text rather than an integer.
        /// </summary>
        [XmlElement("LimitCurrency")]
        public virtual IDictionaryTypeWrapper<string> LimitCurrency { get { return this.GetProp(nameof(LimitCurrency), () => new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDdXJyZW5jeSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); } }
        [XmlElement("PriceNegotiation")]
        public virtual ISimpleTypeWrapper<bool> PriceNegotiation { get { return this.GetProp(nameof(PriceNegotiation), () => new SimpleTypeWrapper<bool>()); } }
        [XmlElement("RequestMppTransfers")]
        public virtual ISimpleTypeWrapper<string> RequestMppTransfers { get { return this.GetProp(nameof(RequestMppTransfers), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("ContractorKindId")]
        public virtual IDictionaryTypeWrapper<int> ContractorKindId { get { return this.GetProp(nameof(ContractorKindId), () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1JvZHphaktoJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4=")); } }
        [XmlElement("CatalogId")]
        public virtual IDictionaryTypeWrapper<int> CatalogId { get { return this.GetProp(nameof(CatalogId), () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdLYXRhbG9nS2gnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); } }
        [XmlElement("MarkerId")]
        public virtual IDictionaryTypeWrapper<int> MarkerId { get { return this.GetProp(nameof(MarkerId), () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1puYWN6bmlrS2gnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); } }
        [XmlElement("FkMarkerId")]
        public virtual IDictionaryTypeWrapper<int> FkMarkerId { get { return this.GetProp(nameof(FkMarkerId), () => new DictionaryTypeWrapper<int>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRktEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJEaWN0aW9uYXJ5Ij5TaG9ydGN1dCBlcSAnWm5hY3puaWtpOiBrb250cmFoZW5jaSAoeiBwdXN0eW0pJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4=")); } }
        /// <summary>
        /// Status is the backing store for IsActive, but it is a free string: text other than the
        /// two constants can be assigned here directly and will then read as inactive.
        /// </summary>
        [XmlElement("Status")]
        public virtual ISimpleTypeWrapper<string> Status { get { return this.GetProp(nameof(Status), () => new SimpleTypeWrapper<string>()); } }
        [XmlElement("IdFk")]
        public virtual ISimpleTypeWrapper<string> IdFk { get { return this.GetProp(nameof(IdFk), () => new SimpleTypeWrapper<string>()); } }
        /// <summary>
        /// Declared with int? rather than int, so unlike Id this wrapper can hold no value at all.
        /// </summary>
        [XmlElement("PositionFk")]
        public virtual ISimpleTypeWrapper<int?> PositionFk { get { return this.GetProp(nameof(PositionFk), () => new SimpleTypeWrapper<int?>()); } }
        [XmlElement("IDWew")]
        public virtual ISimpleTypeWrapper<string> IDWew { get { return this.GetProp(nameof(IDWew), () => new SimpleTypeWrapper<string>()); } }
        /// <summary>
        /// Another string-keyed dictionary wrapper, like LimitCurrency, with its own literal
        /// argument.
        /// </summary>
        [XmlElement("AccountantParameter")]
        public virtual IDictionaryTypeWrapper<string> AccountantParameter { get { return this.GetProp(nameof(AccountantParameter), () => new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlRpdGxlIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJEaWN0aW9uYXJ5Ij5TaG9ydGN1dCBlcSAnQWNjb3VudGluZ1BhdHRlcm5zJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlcj5Eb2N1bWVudFR5cGVJZCBlcSAnOTE0MSc8L0ZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); } }
        /// <summary>
        /// Receivables and Liabilities are plain double wrappers with no computation in this class;
        /// their values come only from whatever code assigns them.
        /// </summary>
        [XmlElement("Receivables")]
        public virtual ISimpleTypeWrapper<double> Receivables { get { return this.GetProp(nameof(Receivables), () => new SimpleTypeWrapper<double>()); } }
        [XmlElement("Liabilities")]
        public virtual ISimpleTypeWrapper<double> Liabilities { get { return this.GetProp(nameof(Liabilities), () => new SimpleTypeWrapper<double>()); } }
        /// <summary>
        /// Same collection pattern as BankAccounts: item name and type passed to GetProp must match
        /// the XmlArrayItem attribute.
        /// </summary>
        [XmlElement("Attachments")]
        [XmlArrayItem("Attachment", typeof(Attachment))]
        public virtual ICollectionTypeWrapper Attachments { get { return this.GetProp(nameof(Attachments), "Attachment", typeof(Attachment), () => new CollectionTypeWrapper()); } }
        /// <summary>
        /// Follows the same collection pattern again; the item name and type given here must stay
        /// in step with the attribute above.
        /// </summary>
        [XmlElement("ContractorsGroupPermissions")]
        [XmlArrayItem("ContractorsGroupPermission", typeof(ContractorsGroupPermission))]
        public virtual ICollectionTypeWrapper ContractorsGroupPermissions { get { return this.GetProp(nameof(ContractorsGroupPermissions), "ContractorsGroupPermission", typeof(ContractorsGroupPermission), () => new CollectionTypeWrapper()); } }
        /// <summary>
        /// A free-text string wrapper, read and written as is with no checks in this class.
        /// </summary>
        [XmlElement("Note")]
        public virtual ISimpleTypeWrapper<string> Note { get { return this.GetProp(nameof(Note), () => new SimpleTypeWrapper<string>()); } }
    }
}
