/*
 * Days start at Monday = 1 and follow implicitly to Sunday = 7, unlike System.DayOfWeek, where
 * Sunday is 0.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum WeekDay
	{
		[EnumDescription("Poniedziałek")]
		Monday = 1,

		[EnumDescription("Wtorek")]
		Tuesday,

		[EnumDescription("Środa")]
		Wednsday,

		[EnumDescription("Czwartek")]
		Thursday,

		[EnumDescription("Piątek")]
		Friday,

		[EnumDescription("Sobota")]
		Saturday,

		[EnumDescription("Niedziela")]
		Sunday
	}
}
