/*
 * Describes a discount applied to selected positions of a sale document: the position ids, the
 * kind and value of the discount, the precomputed value sum of those positions, a field path and a
 * group-correction flag.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
	public class SetDiscountRequest
	{
		public SaleBaseDocument Document { get; set; }
		public IEnumerable<int> SelectedPositions { get; set; }
		public DiscountKind DiscountKind { get; set; }
		public decimal DiscountValue { get; set; }
		public decimal SelectedPositionsValueSum { get; set; }
		public string FieldPath { get; set; }
		public bool IsGroupCorrection { get; set; }
	}
}
