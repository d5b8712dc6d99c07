/*
 * Three values, numbered implicitly 0, 1 and 2, with Undefined last.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	public enum HKType
	{
		Local,
		Network,
		Undefined,
	}
}
