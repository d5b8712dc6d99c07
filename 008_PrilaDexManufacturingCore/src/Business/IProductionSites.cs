/*
 * Declares a site record with a code, description and production-use flag.
 */
namespace PrilaDex.Manufacturing.Core.Business
{
	using DevExpress.Xpo;

	public interface IProductionSites
	{
		int ID { get; set; }
		string SiteCode { get; set; }
		string Description { get; set; }
		bool UseInProduction { get; set; }
	}
}
