namespace PrilaDex.App.Interfaces.Transactions
{
    public interface ILockBase
    {
    }
}
