/*
 * Flat plain-property counterpart of KsefPaymentDueDate. LocalProps lists all eight property names
 * in declaration order, and Props hands out that same array.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	using System;
	using System.Xml.Serialization;
	using PrilaDex.Common.Metadata.API.Services;	
	
	public class KsefPaymentDueDateLight : LightDataRow
	{
		public KsefPaymentDueDateLight() { }
		
		protected static readonly string[] LocalProps = new string[]
		{
			"Id",
			"Source",
			"DocumentId",
			"IdKsefAdditionalInfo",
			"PaymentDueDate",
			"PaymentDueDateDescription",
			"Amount",
			"Unit"
		};
		
		public static string[] Props
		{
			get
			{
				return LocalProps;
			}
		}
		/// <summary>
		/// Property types match the generic arguments of the wrappers in KsefPaymentDueDate,
		/// including the nullable IdKsefAdditionalInfo, PaymentDueDate and Amount.
		/// </summary>
		public Int32 Id { get; set; }
		public bool Source { get; set; }
		public Int32 DocumentId { get; set; }
		public Int32? IdKsefAdditionalInfo { get; set; }
		public DateTime? PaymentDueDate { get; set; }
		public string PaymentDueDateDescription { get; set; }
		public Int32? Amount { get; set; }
		public string Unit { get; set; }
		
	}
}
