/*
 * A value-type record of one document position, holding its gross value and the part of that value
 * already settled.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
	public struct AdvanceInvoicePositionsDTO
	{
		public int DocumentId { get; set; }
		public int PositionId { get; set; }
		public decimal PositionValueGross { get; set; }
		public decimal PositionSettledValueGross { get; set; }
	}
}
