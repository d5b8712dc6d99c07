/*
 * Receipt statuses: canceled -1, working 0 and approved 10, the same values as plan statuses.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum ReceiptStatus
	{
		[EnumDescription("Anulowana")]
		Canceled = -1,

		[EnumDescription("Robocza")]
		Working = 0,

		[EnumDescription("Zatwierdzona")]
		Aproved = 10,
	}
}
