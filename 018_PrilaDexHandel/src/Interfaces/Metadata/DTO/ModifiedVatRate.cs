/*
 * Extends VatRate with the original net, VAT and gross amounts as decimal wrappers. Each is
 * fetched through GetProp under its XmlElement name, with a factory for an empty wrapper. The
 * three amounts are stored independently, and nothing here keeps them consistent.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class ModifiedVatRate : VatRate
	{
		
		[System.Xml.Serialization.XmlElement("OriginalValue")]
		public virtual ISimpleTypeWrapper<decimal> OriginalValue { get { return GetProp<SimpleTypeWrapper<decimal>>("OriginalValue", () => new SimpleTypeWrapper<decimal>()); } }
		
		[System.Xml.Serialization.XmlElement("OriginalValueVat")]
		public virtual ISimpleTypeWrapper<decimal> OriginalValueVat { get { return GetProp<SimpleTypeWrapper<decimal>>("OriginalValueVat", () => new SimpleTypeWrapper<decimal>()); } }
		
		[System.Xml.Serialization.XmlElement("OriginalValueGross")]
		public virtual ISimpleTypeWrapper<decimal> OriginalValueGross { get { return GetProp<SimpleTypeWrapper<decimal>>("OriginalValueGross", () => new SimpleTypeWrapper<decimal>()); } }

	}
}
