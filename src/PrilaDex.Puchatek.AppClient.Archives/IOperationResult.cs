namespace PrilaDex.Puchatek.AppClient.Archives
{
    public interface IOperationResult
    {
    }
}
