/*
 * Plain data holder for one production receipt with a current Code and an OldCode; each nullable
 * number stays null until set.
 */
namespace PrilaDex.Manufacturing.Core.Models
{
	public class ProductionReceiptToReplaceDetails
	{
		public int ReceiptID { get; set; }
		public string Code { get; set; }
		public string OldCode { get; set; }
		public double? Przelicznik { get; set; }
		public double? IloscIndeksuPodmienianego { get; set; }
		public double? IloscIndeksuNowego { get; set; }
		public int? Magazyn { get; set; }
		public string UoM_Nowy { get; set; }
	}
}
