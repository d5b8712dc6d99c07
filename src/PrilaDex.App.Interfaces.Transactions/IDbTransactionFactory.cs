namespace PrilaDex.App.Interfaces.Transactions
{
    public interface IDbTransactionFactory
    {
    }
}
