/*
 * Declares a tool record holding an int ID, a code and a name.
 */
namespace PrilaDex.Manufacturing.Core.Business
{
	using DevExpress.Xpo;

	public interface IProductionTool
	{
		int ID { get; set; }
		string Code { get; set; }
		string Name { get; set; }
	}
}
