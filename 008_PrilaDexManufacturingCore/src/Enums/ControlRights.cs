namespace PrilaDex.Manufacturing.Core.Enums
{
	/// <summary>
	/// Rights applied to a form control; numeric values may be persisted.
	/// </summary>
	public enum ControlRights
	{
		ControlRightNone = 0,
		ControlRightWrite = 1,
		ControlRightReadOnly = 2,
		ControlRightHidden = 3
	}
}
