/*
 * Groups three VAT-modification flags with a collection of ModifiedPositionVatValue items. The
 * flags use the plain GetProp overload. Positions uses an overload that also receives the item
 * element name and item type before the factory for an empty CollectionTypeWrapper.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class ModifiedPositionVatValues : ComplexTypeWrapper
	{
		
		[System.Xml.Serialization.XmlElement("IsVatModified")]
		public virtual ISimpleTypeWrapper<bool> IsVatModified { get { return GetProp<SimpleTypeWrapper<bool>>("IsVatModified", () => new SimpleTypeWrapper<bool>()); } }
		
		[System.Xml.Serialization.XmlElement("IsGrossPrice")]
		public virtual ISimpleTypeWrapper<bool> IsGrossPrice { get { return GetProp<SimpleTypeWrapper<bool>>("IsGrossPrice", () => new SimpleTypeWrapper<bool>()); } }
		
		[System.Xml.Serialization.XmlElement("IsCurrency")]
		public virtual ISimpleTypeWrapper<bool> IsCurrency { get { return GetProp<SimpleTypeWrapper<bool>>("IsCurrency", () => new SimpleTypeWrapper<bool>()); } }
		
		/// <summary>
		/// XmlArrayItem names each element ModifiedPositionVatValue and maps it to that type. The
		/// same name and type are passed to GetProp.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Positions"), System.Xml.Serialization.XmlArrayItem("ModifiedPositionVatValue", typeof(ModifiedPositionVatValue))]
		public virtual ICollectionTypeWrapper Positions { get { return GetProp<CollectionTypeWrapper>("Positions", "ModifiedPositionVatValue", typeof(ModifiedPositionVatValue), () => new CollectionTypeWrapper()); } }

	}
}
