/*
 * Three cooperant states, 0 to 2, shown in Polish as none, awaiting and closed.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum CooperantState
	{
		[EnumDescription("Brak")]
		NoStart = 0,

		[EnumDescription("Oczekujący")]
		Awaiting = 1,

		[EnumDescription("Zakończony")]
		Closed = 2,
	}
}
