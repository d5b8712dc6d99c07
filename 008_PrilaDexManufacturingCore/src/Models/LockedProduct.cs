/*
 * Plain data holder pairing a product code and name with a workstation ID and a user ID.
 */
namespace PrilaDex.Manufacturing.Core.Models
{
	public class LockedProduct
	{
		public string ProductCode { set; get; }
		public string ProductName { set; get; }
		public string WorkstationID { set; get; }
		public string UserID { set; get; }
	}
}
