/*
 * Declares a trash entry of a receipt: an inventory item with quantity, unit, price and
 * destination site, plus three get-only computed values.
 */
namespace PrilaDex.Manufacturing.Core.Business
{
	using DevExpress.Xpo;
	using PrilaDex.Manufacturing.Core.Enums;

	public interface IProductionReceiptTrash
	{
		int ID { get; set; }
		IProductionReceipt Receipt { get; set; }
		int LP { get; set; }
		IProductionInventoryItem Item { get; set; }
		decimal ItemQTY { get; set; }
		string ItemUoM { get; set; }
		decimal ItemPrice { get; set; }
		IProductionSites DestSite { get; set; }
		string Comments { get; set; }
		decimal ItemValue { get; }
		decimal CalculationQTY { get; }
		decimal CalculationValue { get; }
	}
}
