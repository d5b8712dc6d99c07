/*
 * Where a plan starts: at the beginning of the next day, week or month, numbered 0 to 2.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum PlanningStartType
	{
		[EnumDescription("Początek następnego dnia")]
		BeginOfDay = 0,

		[EnumDescription("Początek następnego tygodnia")]
		BeginOfWeek = 1,
		
		[EnumDescription("Początek następnego miesiąca")]
		BeginOfMonth = 2
	}
}
