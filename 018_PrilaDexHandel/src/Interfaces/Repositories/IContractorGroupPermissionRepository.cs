/*
 * Checks a contractor group permission for a contractor id, which may be null.
 */
namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IContractorGroupPermissionRepository
    {
        bool HasPermission(int? contractorId);
    }
}
