/*
 * Order statuses valued -1 to 30, stepped by ten from Open.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum ProductionOrderStatus
	{
		[EnumDescription("Anulowane")]
		Cancelled = -1,

		[EnumDescription("Oczekujące")]
		Open = 0,

		[EnumDescription("W realizacji")]
		InProgress = 10,

		[EnumDescription("Zakończone")]
		Finished = 20,

		[EnumDescription("Rozliczone")]
		Closed = 30,

		/// <summary>
		/// All is 100000, far above every real status, so it cannot collide with one.
		/// </summary>
		[EnumDescription("Wszystkie")]
		All = 100_000,
	}
}
