namespace PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces
{
    public class MultiCompanyDatabaseRecord
    {
    }
}
