namespace PrilaDex.Puchatek.Core
{
    public interface IContractorData
    {
    }
}
