/*
 * Declares the serializable wrapper form of an invoice update confirmation. It holds one text
 * detail and four boolean flags. Each one is a getter-only wrapper that the base class GetProp
 * returns by name, rather than a plain field.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	using System.Xml.Serialization;
	using PrilaDex.Common.Metadata.API.Services;
	using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
	
	/// <summary>
	/// None of the properties has a setter, so callers change a value through the returned
	/// ISimpleTypeWrapper instead of assigning the property.
	/// </summary>
	public class KsefInvoiceUpdateConfirmation : ComplexTypeWrapper
	{
		public KsefInvoiceUpdateConfirmation() { }
		
		/// <summary>
		/// In every property here, the string given to GetProp is the same as the XmlElement name.
		/// </summary>
		[XmlElement("Details")]
		public virtual ISimpleTypeWrapper<string> Details
		{
			get
			{
				return this.GetProp("Details", () => new SimpleTypeWrapper<string>());			
			}
		}
		[XmlElement("ApplyToAllInvoicesInBatch")]
		public virtual ISimpleTypeWrapper<bool> ApplyToAllInvoicesInBatch
		{
			get
			{
				return this.GetProp("ApplyToAllInvoicesInBatch", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("IsBatchMode")]
		public virtual ISimpleTypeWrapper<bool> IsBatchMode
		{
			get
			{
				return this.GetProp("IsBatchMode", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("CanCancelOperation")]
		public virtual ISimpleTypeWrapper<bool> CanCancelOperation
		{
			get
			{
				return this.GetProp("CanCancelOperation", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("IsDetailsVisible")]
		public virtual ISimpleTypeWrapper<bool> IsDetailsVisible
		{
			get
			{
				return this.GetProp("IsDetailsVisible", () => new SimpleTypeWrapper<bool>());			
			}
		}
		
	}
}
