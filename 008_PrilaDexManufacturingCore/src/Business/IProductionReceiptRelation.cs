/*
 * Declares a link from a predecessor operation line to another line of one receipt, with a
 * relation type and a decimal Delay.
 */
namespace PrilaDex.Manufacturing.Core.Business
{
	using DevExpress.Xpo;
	using PrilaDex.Manufacturing.Core.Enums;

	public interface IProductionReceiptRelation
	{
		int ID { get; set; }
		IProductionReceipt Receipt { get; set; }
		IProductionReceiptOperation Predecesor { get; set; }
		IProductionReceiptOperation OperationLine { get; set; }
		OperationRelationType RelationType { get; set; }
		decimal Delay { get; set; }
	}
}
