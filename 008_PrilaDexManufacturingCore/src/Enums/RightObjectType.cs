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
		ControlGroup,
		// The names the front end (020) asks GetRight with.
		Form,
		Window = Form, Control = Button, BarItems = Menu, BusinessObject = Field
	}
}
