/*
 * Operation kinds: labour 0 and external services 3, with no values at 1 or 2.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum OperationType
	{
		[EnumDescription("Robocizna")]
		Operations = 0,
		
		[EnumDescription("Usługi zewnętrzne")]
		ExternalServices = 3,
	}
}
