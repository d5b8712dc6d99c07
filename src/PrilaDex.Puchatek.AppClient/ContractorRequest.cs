namespace PrilaDex.Puchatek.AppClient
{
    public class ContractorRequest
    {
    }
}
