/*
 * Stock document corrections: quantity 0 and value 1.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum StockDocCorrectionType
	{
		[EnumDescription("Korekta ilości")]
		QuantityCorrection = 0,

		[EnumDescription("Korekta wartości")]
		ValueCorrection = 1,
	}
}
