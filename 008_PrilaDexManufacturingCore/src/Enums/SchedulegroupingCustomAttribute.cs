/*
 * Which custom attribute groups a schedule: list one or two, or text field one or two, valued 0 to
 * 3.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum SchedulegroupingCustomAttribute
	{
		[EnumDescription("Lista numer 1")]
		FirstList = 0,

		[EnumDescription("Lista numer 2")]
		SecondList = 1,

		[EnumDescription("Pole tekst nr 1")]
		FirstString = 2,

		[EnumDescription("Pole tekst nr 2")]
		SecondString = 3,
	}
}
