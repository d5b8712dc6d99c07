/*
 * Holds a single boolean layout setting. Its wrapper is fetched through GetProp under the key
 * "AutoToggleNetGrossColumns", which is also its XML element name.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class LayoutManagerParameters : ComplexTypeWrapper
	{
		[System.Xml.Serialization.XmlElement("AutoToggleNetGrossColumns")]
		public virtual ISimpleTypeWrapper<bool> AutoToggleNetGrossColumns { get { return GetProp<SimpleTypeWrapper<bool>>("AutoToggleNetGrossColumns", () => new SimpleTypeWrapper<bool>()); } }

	}
}
