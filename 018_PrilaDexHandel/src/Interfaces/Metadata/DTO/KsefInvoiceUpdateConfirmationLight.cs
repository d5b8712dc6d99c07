/*
 * Flat plain-property counterpart of KsefInvoiceUpdateConfirmation. LocalProps names its five
 * properties in the order they are declared.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	using System.Xml.Serialization;
	using PrilaDex.Common.Metadata.API.Services;	
	
	public class KsefInvoiceUpdateConfirmationLight : LightDataRow
	{
		public KsefInvoiceUpdateConfirmationLight() { }
		
		protected static readonly string[] LocalProps = new string[]
		{
			"Details",
			"ApplyToAllInvoicesInBatch",
			"IsBatchMode",
			"CanCancelOperation",
			"IsDetailsVisible"
		};
		
		/// <summary>
		/// Returns the shared static array itself, so a caller that writes into it changes
		/// LocalProps for every user.
		/// </summary>
		public static string[] Props
		{
			get
			{
				return LocalProps;
			}
		}
		public string Details { get; set; }
		public bool ApplyToAllInvoicesInBatch { get; set; }
		public bool IsBatchMode { get; set; }
		public bool CanCancelOperation { get; set; }
		public bool IsDetailsVisible { get; set; }
		
	}
}
