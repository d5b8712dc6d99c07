/*
 * Two contexts, order and receipt, numbered 10 and 20 with Polish display texts.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum Context
	{
		[EnumDescription("Zlecenie")]
		Order = 10,

		[EnumDescription("Technologia")]
		Receipt = 20,
	}
}
