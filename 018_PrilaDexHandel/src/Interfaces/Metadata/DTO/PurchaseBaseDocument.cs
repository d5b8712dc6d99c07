/*
 * Describes a purchase document as a set of wrapped properties, each tied to the XML element of
 * the same name. Every getter passes GetProp the property name and a factory for an empty wrapper.
 * IssueDate, OperationDate and DocumentPositions override members of TradeBaseDocument, and the
 * rest are new virtual members that subclasses can override. BankAccountId uses a dictionary
 * wrapper built from a fixed encoded string, and document positions are typed as
 * PurchaseBasePosition.
 */
using System;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class PurchaseBaseDocument : TradeBaseDocument
	{
		/// <summary>
		/// The key passed to GetProp matches the XmlElement name. Keep the two identical when
		/// renaming, here and in every property below.
		/// </summary>
		[XmlElement("IssueDate")]
		public override ISimpleTypeWrapper<DateTime?> IssueDate => GetProp("IssueDate", () => new SimpleTypeWrapper<DateTime?>());

		[XmlElement("OperationDate")]
		public override ISimpleTypeWrapper<DateTime?> OperationDate => GetProp("OperationDate", () => new SimpleTypeWrapper<DateTime?>());

		[XmlElement("ReceivedDate")]
		public virtual ISimpleTypeWrapper<DateTime?> ReceivedDate => GetProp("ReceivedDate", () => new SimpleTypeWrapper<DateTime?>());

		[XmlElement("ForeignDocumentNumber")]
		public virtual ISimpleTypeWrapper<string> ForeignDocumentNumber => GetProp("ForeignDocumentNumber", () => new SimpleTypeWrapper<string>());

		[XmlElement("ForeignDocumentDate")]
		public virtual ISimpleTypeWrapper<DateTime?> ForeignDocumentDate => GetProp("ForeignDocumentDate", () => new SimpleTypeWrapper<DateTime?>());

		/// <summary>
		/// This and the other bool flags below use simple wrappers, so a new wrapper holds the
		/// default value false.
		/// </summary>
		[XmlElement("VoluntarySplitPayment")]
		public virtual ISimpleTypeWrapper<bool> VoluntarySplitPayment => GetProp("VoluntarySplitPayment", () => new SimpleTypeWrapper<bool>());

		[XmlElement("TaxpayerRegistry")]
		public virtual ISimpleTypeWrapper<bool> TaxpayerRegistry => GetProp("TaxpayerRegistry", () => new SimpleTypeWrapper<bool>());

		/// <summary>
		/// The fixed string is passed unchanged to the DictionaryTypeWrapper constructor. Unlike
		/// DueRegisterId, this int is handled by a dictionary wrapper rather than a simple one.
		/// </summary>
		[XmlElement("BankAccountId")]
		public virtual IDictionaryTypeWrapper<int> BankAccountId => GetProp("BankAccountId", () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDb250cmFjdG9yQmFua0FjY291bnRzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlckJ5UmVsYXRlZEZpZWxkT25TZXJ2ZXIgWFBhdGg9Ii9CYXNlRG9jdW1lbnQvQ29udHJhY3RvcklkIiBTZXJ2ZXJGaWx0ZXI9IkNvbnRyYWN0b3JJZCBlcSByZWxhdGVkLkNvbnRyYWN0b3JJZCIgLz4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));

		/// <summary>
		/// Both XmlArrayItem and the GetProp overload name the item element PurchaseBasePosition
		/// and give its type, so collection items are created as purchase positions. The attribute
		/// and the GetProp arguments must stay in agreement.
		/// </summary>
		[XmlElement("DocumentPositions")]
		[XmlArrayItem("PurchaseBasePosition", typeof(PurchaseBasePosition))]
		public override ICollectionTypeWrapper DocumentPositions => GetProp("DocumentPositions", "PurchaseBasePosition", typeof(PurchaseBasePosition), () => new CollectionTypeWrapper());

		[XmlElement("IsIssuedByBuyer")]
		public virtual ISimpleTypeWrapper<bool> IsIssuedByBuyer => GetProp("IsIssuedByBuyer", () => new SimpleTypeWrapper<bool>());

		[XmlElement("SelfTaxation")]
		public virtual ISimpleTypeWrapper<bool> SelfTaxation => GetProp("SelfTaxation", () => new SimpleTypeWrapper<bool>());

		[XmlElement("DueRegisterId")]
		public virtual ISimpleTypeWrapper<int> DueRegisterId => GetProp("DueRegisterId", () => new SimpleTypeWrapper<int>());
	}
}
