/*
 * Plan statuses: canceled -1, in progress 0 and approved 10.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum PlanningStatus
	{
		[EnumDescription("Anulowany")]
		Canceled = -1,

		[EnumDescription("Roboczy")]
		InProgress = 0,

		[EnumDescription("Zatwierdzony")]
		Aproved = 10,
	}
}
