/*
 * Kinds of inventory position: product 0, material 1 and trash 2.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum InventoryPositionType
	{
		[EnumDescription("Produkt")]
		Product = 0,
	
		[EnumDescription("Materiał")]
		Material = 1,

		[EnumDescription("Odpad")]
		Trash = 2,
	}
}
