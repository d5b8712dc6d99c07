/*
 * Position kinds 0 to 6 with Polish display texts; Receipt is shown as a semi-product, and
 * SemiProduct as a planned semi-product.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum PositionType
	{
		[EnumDescription("Surowiec")]
		Material = 0,

		[EnumDescription("Operacja")]
		Operation = 1,

		[EnumDescription("Odpad")]
		Trash = 2,

		[EnumDescription("Półprodukt")]
		Receipt = 3,

		[EnumDescription("Półprodukt zaplanowany")]
		SemiProduct = 4,

		[EnumDescription("Koszt")]
		Cost = 5,

		[EnumDescription("Produkt główny")]
		MainProduct = 6,
	}
}
