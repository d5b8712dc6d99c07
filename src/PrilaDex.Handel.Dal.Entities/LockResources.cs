namespace PrilaDex.Handel.Dal.Entities
{
    /// <summary>
    /// Owners under which document locks are recorded: a lock taken as an SQL application lock
    /// (LockContext.CreateAppLock) belongs to the application lock, owner 1, as the other document
    /// lock repositories write it.
    /// </summary>
    public static class LockResources
    {
        public const int AppLock = 1;
    }
}
