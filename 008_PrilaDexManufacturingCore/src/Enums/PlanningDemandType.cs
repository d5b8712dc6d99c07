/*
 * Sources of planning demand, 0 to 4: manual, order, min-max, imported and automatic.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum PlanningDemandType
	{
		[EnumDescription("Manualna")]
		Manual = 0,
		
		[EnumDescription("Zamówienie")]
		Order = 1,
		
		[EnumDescription("Min Max")]
		MinMax = 2,
		
		[EnumDescription("Importowana")]
		Import = 3,

		[EnumDescription("Automatyczna")]
		Auto = 4
	}
}
