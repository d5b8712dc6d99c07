/*
 * Serializable wrapper form of a payment due date entry tied to a document. It holds integer Id
 * and DocumentId keys, a bool Source and an optional IdKsefAdditionalInfo link. It also holds an
 * optional date with a free-text description, and an optional Amount with a separate Unit string.
 * Each value sits behind a getter-only wrapper that GetProp returns under the property's own name.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	using System;
	using System.Xml.Serialization;
	using PrilaDex.Common.Metadata.API.Services;
	using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
	
	public class KsefPaymentDueDate : ComplexTypeWrapper
	{
		public KsefPaymentDueDate() { }
		
		[XmlElement("Id")]
		public virtual ISimpleTypeWrapper<Int32> Id
		{
			get
			{
				return this.GetProp("Id", () => new SimpleTypeWrapper<Int32>());			
			}
		}
		[XmlElement("Source")]
		public virtual ISimpleTypeWrapper<bool> Source
		{
			get
			{
				return this.GetProp("Source", () => new SimpleTypeWrapper<bool>());			
			}
		}
		[XmlElement("DocumentId")]
		public virtual ISimpleTypeWrapper<Int32> DocumentId
		{
			get
			{
				return this.GetProp("DocumentId", () => new SimpleTypeWrapper<Int32>());			
			}
		}
		/// <summary>
		/// Nullable Int32, unlike Id and DocumentId, so this wrapper can hold null.
		/// </summary>
		[XmlElement("IdKsefAdditionalInfo")]
		public virtual ISimpleTypeWrapper<Int32?> IdKsefAdditionalInfo
		{
			get
			{
				return this.GetProp("IdKsefAdditionalInfo", () => new SimpleTypeWrapper<Int32?>());			
			}
		}
		[XmlElement("PaymentDueDate")]
		public virtual ISimpleTypeWrapper<DateTime?> PaymentDueDate
		{
			get
			{
				return this.GetProp("PaymentDueDate", () => new SimpleTypeWrapper<DateTime?>());			
			}
		}
		[XmlElement("PaymentDueDateDescription")]
		public virtual ISimpleTypeWrapper<string> PaymentDueDateDescription
		{
			get
			{
				return this.GetProp("PaymentDueDateDescription", () => new SimpleTypeWrapper<string>());			
			}
		}
		/// <summary>
		/// Amount holds a nullable Int32, so a fractional value cannot be stored here; Unit is a
		/// separate string wrapper.
		/// </summary>
		[XmlElement("Amount")]
		public virtual ISimpleTypeWrapper<Int32?> Amount
		{
			get
			{
				return this.GetProp("Amount", () => new SimpleTypeWrapper<Int32?>());			
			}
		}
		[XmlElement("Unit")]
		public virtual ISimpleTypeWrapper<string> Unit
		{
			get
			{
				return this.GetProp("Unit", () => new SimpleTypeWrapper<string>());			
			}
		}
		
	}
}
