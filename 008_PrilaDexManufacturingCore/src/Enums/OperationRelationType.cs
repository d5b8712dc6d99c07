/*
 * Relation kinds between operation lines: delay 0 and overlay 1.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum OperationRelationType
	{
		[EnumDescription("Opóźnienie")]
		Delay = 0,

		[EnumDescription("Nakładka")]
		Overlay = 1,
	}
}
