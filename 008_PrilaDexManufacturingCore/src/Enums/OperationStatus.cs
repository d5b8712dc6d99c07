namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	/// <summary>
	/// Steady is displayed as "planned"; values 0 to 4 may be stored.
	/// </summary>
	public enum OperationStatus
	{
		[EnumDescription("Zaplanowana")]
		Steady = 0,

		[EnumDescription("Rozpoczęta")]
		Running = 1,

		[EnumDescription("Zatrzymana")]
		Waiting = 2,

		[EnumDescription("Anulowana")]
		Cancelled = 3,

		[EnumDescription("Zakończona")]
		Done = 4,
		// The names the front end (020) gives a started and a finished operation.
		[EnumDescription("Rozpoczęta")]
		Started = Running,
		[EnumDescription("Zakończona")]
		Finished = Done,
	}
}
