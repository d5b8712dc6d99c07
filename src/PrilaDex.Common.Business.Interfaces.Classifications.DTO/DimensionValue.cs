/*
 * A dimension value type that declares no members and carries no data.
 */
namespace PrilaDex.Common.Business.Interfaces.Classifications.DTO
{
    public class DimensionValue
    {
    }
}
