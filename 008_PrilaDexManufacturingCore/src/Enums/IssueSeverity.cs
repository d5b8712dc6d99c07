/*
 * Three severities, implicitly 0 to 2, from critical down to info.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	public enum IssueSeverity
	{
		CriticalIssue,
		WarningIssue,
		InfoIssue
	}
}
