/*
 * Price calculation methods, implicitly 0 to 3: record price, receipt items, purchase prices, or
 * purchase prices plus costs.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum PriceCalculateType
	{
		[EnumDescription("Cena ewidencyjna")]
		Const,

		[EnumDescription("Cena z pozycji karty")]
		FromReceiptItems,

		[EnumDescription("Ceny zakupu")]
		FromStockDoc,

		[EnumDescription("Ceny zakupu + koszty")]
		FromStockDocAndOther
	}
}
