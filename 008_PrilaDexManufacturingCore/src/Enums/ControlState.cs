/*
 * Control states: Normal and Write equal None (0), and Disable equals Read_Only (2).
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	public enum ControlState
	{
		None = 0,
		NewOnly = 1,
		Read_Only = 2,
		Reversed = 3,
		Normal = None,
		Write = None,
		Disable = Read_Only,
		ReadOnlyIfIncomplate = 4,
		DisabledInListEvenInNew = 5,
		Required = 6,
	}
}
