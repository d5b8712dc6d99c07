/*
 * Default due date of a plan: none, end of its start week, or end of its start month.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum PlanningDefaultDueDate
	{
		[EnumDescription("Brak terminu domyślnego")]
		NoDueDate = 0,

		[EnumDescription("Koniec tygodnia rozpoczęcia planu")]
		EndOfWeek = 10,

		[EnumDescription("Koniec miesiąca rozpoczęcia planu")]
		EndOfMonth = 20
	}
}
