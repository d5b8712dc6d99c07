namespace PrilaDex.Manufacturing.Core.Enums
{
	/// <summary>
	/// Kind of UI element a right applies to; Field starts at 0.
	/// </summary>
	public enum RightObjectType
	{
		Field = 0,
		Button,
		Menu,
		ControlGroup
	}
}
