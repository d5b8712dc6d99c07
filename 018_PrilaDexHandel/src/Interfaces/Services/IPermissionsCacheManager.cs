/*
 * Declares one check whether access is granted for a named permission.
 */
namespace PrilaDex.Handel.Interfaces.Services
{
    public interface IPermissionsCacheManager
    {
        bool VerifyAccess(string permission);
    }
}
