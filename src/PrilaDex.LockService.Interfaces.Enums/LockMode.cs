namespace PrilaDex.LockService.Interfaces.Enums
{
    /// <summary>
    /// How a resource is locked.
    /// </summary>
    public enum LockMode
    {
        Read,
        Write,
        Exclusive,
    }
}
