/*
 * Serializable wrapper form of the other parties attached to a document. It holds the document's
 * id and number, a read-only flag, a collection of KsefOtherParty entries, and eight flags that
 * each say whether one column is shown. Scalar values come from GetProp with a name and a wrapper
 * factory. The collection goes through a GetProp overload that also takes the item element name
 * and item type, the same two values given to XmlArrayItem.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	using System;
	using System.Xml.Serialization;
	using PrilaDex.Common.Metadata.API.Services;
	using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
	
	public class KsefRelatedParties : ComplexTypeWrapper
	{
		public KsefRelatedParties() { }
		
		[XmlElement("DocumentId")]
		public virtual ISimpleTypeWrapper<Int32> DocumentId
		{
			get
			{
				return this.GetProp("DocumentId", () => new SimpleTypeWrapper<Int32>());			
			}
		}
		/// <summary>
		/// IsReadOnly is a plain bool wrapper; nothing in this class blocks writes through the
		/// other properties when it is true.
		/// </summary>
		[XmlElement("IsReadOnly")]
		public virtual ISimpleTypeWrapper<bool> IsReadOnly
		{
			get
			{
				return this.GetProp("IsReadOnly", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("DocumentNumber")]
		public virtual ISimpleTypeWrapper<string> DocumentNumber
		{
			get
			{
				return this.GetProp("DocumentNumber", () => new SimpleTypeWrapper<string>());			
			}
		}
		/// <summary>
		/// The only member here that is not a simple typed wrapper: an untyped
		/// ICollectionTypeWrapper whose items are declared as KsefOtherParty.
		/// </summary>
		[XmlElement("OtherParties")]
		[XmlArrayItem("KsefOtherParty", typeof(KsefOtherParty))]
		public virtual ICollectionTypeWrapper OtherParties
		{
			get
			{
				return this.GetProp("OtherParties", "KsefOtherParty", typeof(KsefOtherParty), () => new CollectionTypeWrapper());			
			}
		}
		/// <summary>
		/// From here on, every property is a bool column-visibility flag built the same way. A new
		/// column needs a property whose XmlElement and GetProp names match, and its name added to
		/// KsefRelatedPartiesLight.LocalProps.
		/// </summary>
		[XmlElement("IsRoleDescriptionColumnVisible")]
		public virtual ISimpleTypeWrapper<bool> IsRoleDescriptionColumnVisible
		{
			get
			{
				return this.GetProp("IsRoleDescriptionColumnVisible", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("IsSharePercentageColumnVisible")]
		public virtual ISimpleTypeWrapper<bool> IsSharePercentageColumnVisible
		{
			get
			{
				return this.GetProp("IsSharePercentageColumnVisible", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("IsNipColumnVisible")]
		public virtual ISimpleTypeWrapper<bool> IsNipColumnVisible
		{
			get
			{
				return this.GetProp("IsNipColumnVisible", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("IsVatUeColumnVisible")]
		public virtual ISimpleTypeWrapper<bool> IsVatUeColumnVisible
		{
			get
			{
				return this.GetProp("IsVatUeColumnVisible", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("IsOtherTaxIdColumnVisible")]
		public virtual ISimpleTypeWrapper<bool> IsOtherTaxIdColumnVisible
		{
			get
			{
				return this.GetProp("IsOtherTaxIdColumnVisible", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("IsInternalIdColumnVisible")]
		public virtual ISimpleTypeWrapper<bool> IsInternalIdColumnVisible
		{
			get
			{
				return this.GetProp("IsInternalIdColumnVisible", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("IsEmailColumnVisible")]
		public virtual ISimpleTypeWrapper<bool> IsEmailColumnVisible
		{
			get
			{
				return this.GetProp("IsEmailColumnVisible", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("IsPhoneColumnVisible")]
		public virtual ISimpleTypeWrapper<bool> IsPhoneColumnVisible
		{
			get
			{
				return this.GetProp("IsPhoneColumnVisible", () => new SimpleTypeWrapper<bool>());			
			}
		}
		
	}
}
