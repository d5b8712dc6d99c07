/*
 * Reservation modes stepped by ten: none 0, due date 10, priority 20, and both combined 30.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum LadderReservation
	{
		[EnumDescription("Brak")]
		NoResrvation = 0,

		[EnumDescription("Termin")]
		DueDate = 10,

		[EnumDescription("Priorytet")]
		Priority = 20,

		[EnumDescription("Termin i priorytet")]
		DueDateAndPriority = 30
		
	}
}
