/*
 * Flat purchase position that adds no properties. Its Props are therefore just the base names.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class PurchaseBasePositionLight : TradeBasePositionLight
	{
		/// <summary>
		/// Because this array is empty, MergeProps receives only TradeBasePositionLight.Props.
		/// </summary>
		protected static readonly string[] LocalProps = new string[0];

		public static new string[] Props => MergeProps(LocalProps, TradeBasePositionLight.Props);
	}
}
