/*
 * User rights rising from Disable 0 through Read 1 to Edit 2.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	public enum UserRight
	{
		Disable = 0,
		Read = 1,
		Edit = 2
	}
}
