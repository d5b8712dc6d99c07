/*
 * Purchase position with Value and ValueGross overridden as decimal wrappers. It also converts a
 * light row back to its full position.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class PurchaseBasePosition : TradeBasePosition
	{
		[XmlElement("Value")]
		public override ISimpleTypeWrapper<decimal> Value => GetProp("Value", () => new SimpleTypeWrapper<decimal>());

		[XmlElement("ValueGross")]
		public override ISimpleTypeWrapper<decimal> ValueGross => GetProp("ValueGross", () => new SimpleTypeWrapper<decimal>());

		/// <summary>
		/// The conversion returns the light row's source row, read back as a PurchaseBasePosition
		/// through GetXSourceRow.
		/// </summary>
		public static explicit operator PurchaseBasePosition(PurchaseBasePositionLight purchaseBasePositionLight)
		{
			return purchaseBasePositionLight.GetXSourceRow<PurchaseBasePosition>();
		}
	}
}
