/*
 * Declares one operation line of a production receipt. It has settable links to its receipt,
 * operation, machine center, machine and tool, plus time, price and quantity values. It also
 * exposes get-only computed values and three child lists. Both relation lists hold
 * IProductionReceiptRelation entries, whose Predecesor and OperationLine each point at an
 * operation line, so lines can be chained into a precedence graph.
 */
namespace PrilaDex.Manufacturing.Core.Business
{
	using DevExpress.Xpo;
	using PrilaDex.Manufacturing.Core.Enums;
	using System.Collections.Generic;
	using System.Drawing;

	public interface IProductionReceiptOperation
	{
		int ID { get; set; }
		IProductionReceipt Receipt { get; set; }
		int OperationSequence { get; set; }
		IProductionOperation Operation { get; set; }
		string Description { get; set; }
		decimal SetupTime { get; set; }
		decimal UnitTime { get; set; }
		string UnitTimeUoM { get; set; }
		decimal UnitPrice { get; set; }
		string Comments { get; set; }
		bool FixedTime { get; set; }
		IProductionMachineCenter MachineCenter { get; set; }
		IProductionMachine Machine { get; set; }
		decimal OutputQTY { get; set; }
		string Tools { get; set; }
		IProductionTool ToolID { get; set; }
		Image Picture { get; set; }
		decimal UnitQTY { get; set; }
		int MaxEntities { get; set; }
		/// <summary>
		/// These five have no setter, so implementations must compute them rather than store them.
		/// </summary>
		decimal ItemValue { get; }
		decimal CalculationTime { get; }
		decimal CalculationValue { get; }
		decimal UnitTimeHRS { get; }
		decimal SetupTimeHRS { get; }
		IList<IProductionReceiptBOM> ProductionReceiptBOMs { get; }
		IList<IProductionReceiptRelation> ProductionReceiptRelationsPredecesors { get; }
		IList<IProductionReceiptRelation> ProductionReceiptRelationsOperations { get; }
	}
}
