/*
 * Priorities valued 0, 5 and 10, so a higher value means a higher priority.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum PlanningPriority
	{
		[EnumDescription("Niski")]
		Low = 0,
		
		[EnumDescription("Normalny")]
		Normal = 5,

		[EnumDescription("Wysoki")]
		High = 10
	}
}
