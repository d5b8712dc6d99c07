/*
 * Licence kinds 0 to 6; Nieokreślona, at 0, is the enum's default value.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	public enum KindOfLicence
	{
		Nieokreślona = 0,
		Demo = 1,
		Edukacyjna = 2,
		Beta = 3,
		Developerska = 4,
		Seryjna = 5,
		Proforma = 6,
	}
}
