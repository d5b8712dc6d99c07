/*
 * Which unit of measure is selected by default: the register one, additional one or two, or
 * Default 3.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum UoMDefaultSelected
	{
		[EnumDescription("Ewidencyjna")]
		Register = 0,
		
		[EnumDescription("Dodatkowa 1")]
		Additional1 = 1,
		
		[EnumDescription("Dodatkowa 2")]
		Additional2 = 2,
		
		[EnumDescription("Domyślna")]
		Default = 3		
	}
}
