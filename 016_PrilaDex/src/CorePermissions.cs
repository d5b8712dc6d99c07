/*
 * Holds three GUID-formatted string identifiers, one each for parameters management, user
 * management and backup-restore permissions.
 */
namespace PrilaDex
{
    public static class CorePermissions
    {
        public static string ParametersManagement = "8fb2e11f-0750-410e-875f-806376204978";
        public static string UsersManagement = "44fc804f-0257-4721-99e2-694b588e439f";
        public static string BackupRestore = "769b0194-1ad2-4938-9bf5-841ec9d671ad";
    }
}
