/*
 * Receipt groups: AllGroups 0, shown as other, semi-products 1 and products 2.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum ReceiptGroup
	{
		[EnumDescription("Inne")]
		AllGroups = 0,

		[EnumDescription("Półprodukty")]
		SemiProducts = 1,

		[EnumDescription("Wyroby gotowe")]
		Products = 2,
	}
}
