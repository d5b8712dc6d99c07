namespace PrilaDex.Manufacturing.Core.Enums
{
	/// <summary>
	/// Edit state of a control; numeric values may be persisted.
	/// </summary>
	public enum ControlState
	{
		None = 0,
		NewOnly = 1,
		Read_Only = 2,
		Reversed = 3,
	}
}
