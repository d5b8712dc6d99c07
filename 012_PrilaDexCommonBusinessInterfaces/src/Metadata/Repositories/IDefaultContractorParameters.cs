/*
 * Supplies the default contractor kind id and catalog id, either of which may be null.
 */
namespace PrilaDex.Common.Business.Interfaces.Metadata.Repositories
{
    public interface IDefaultContractorParameters
    {
        int? GetKindId();

        int? GetCatalogId();
    }
}
