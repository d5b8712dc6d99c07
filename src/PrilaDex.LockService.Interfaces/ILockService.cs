namespace PrilaDex.LockService.Interfaces
{
    public interface ILockService
    {
    }
}
