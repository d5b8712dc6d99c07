namespace PrilaDex.Puchatek.AppClient
{
    public class ContractorResponse
    {
    }
}
