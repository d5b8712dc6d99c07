/*
 * Names a production cost category with an ID and a Predefined flag.
 */
namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionCostType
    {
        int ID { get; set; }
        string Description { get; set; }
        bool Predefined { get; set; }
    }
}
