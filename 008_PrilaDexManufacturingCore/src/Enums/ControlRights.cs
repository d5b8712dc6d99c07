/*
 * Four control rights valued 0 to 3, followed by aliases that reuse those same values.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	public enum ControlRights
	{
		ControlRightNone = 0,
		ControlRightWrite = 1,
		ControlRightReadOnly = 2,
		ControlRightHidden = 3,
		// The names the front end (020) compares GetRight's result with.
		NoAccess = ControlRightNone, Undefined = ControlRightNone,
		/// <summary>
		/// All these aliases equal ControlRightWrite (1), so a switch cannot list two of them as
		/// separate cases, and ToString may return any one of the names.
		/// </summary>
		Edit = ControlRightWrite, Write = ControlRightWrite, ReadWrite = ControlRightWrite,
		Full = ControlRightWrite, Allow = ControlRightWrite, Enable = ControlRightWrite, Use = ControlRightWrite, fromUserRight = ControlRightWrite,
		ReadOnly = ControlRightReadOnly, Readonly = ControlRightReadOnly,
		Hidden = ControlRightHidden, HiddenValues = ControlRightHidden
	}
}
