/*
 * Plain data holder describing one document kind: its type, numbering and shortcuts, department,
 * inventory publishing and reservation modes, payment register and method, price source and
 * accounting pattern.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class DocumentsKinds
	{
		#region public properties
		public int Id { get; set; }
		public string DocumentTypeShortcut { get; set; }

		public short BaseType { get; set; }
		public string NumerationShortcut { get; set; }

		public short Tag { get; set; }
		public string Shortcut { get; set; }
		/// <summary>
		/// The nullable ids here and below may be unset, while the short mode fields default to
		/// zero.
		/// </summary>
		public int? DepartmentId { get; set; }
		public short PublishInventoryDocumentMode { get; set; }

		public short ReservationType { get; set; }

		public int? PaymentRegisterId { get; set; }
		public int? PaymentMethodId { get; set; }

		public short PriceKind { get; set; }
		public int? PriceTypeId { get; set; }
		public bool NoOperationDate { get; set; }
		public string AccountingPattern { get; set; }
		public string AccountFk {get;set;}
		#endregion public properties 
		public DocumentsKinds() { }
	}
}
