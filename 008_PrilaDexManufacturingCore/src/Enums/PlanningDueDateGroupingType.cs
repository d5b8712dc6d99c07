/*
 * Due-date grouping periods: daily 0, weekly 1 and monthly 2.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum PlanningDueDateGroupingType
	{
		[EnumDescription("Dzienne")]
		Daily = 0,
		
		[EnumDescription("Tygodniowe")]
		Weekly = 1,
		
		[EnumDescription("Miesięczne")]
		Monthly = 2
	}
}
