/*
 * Identifies a production department by a string code and name only.
 */
namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionDepartment
    {
        string Code { get; set; }
        string Name { get; set; }
    }
}
