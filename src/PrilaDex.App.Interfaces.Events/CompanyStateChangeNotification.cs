namespace PrilaDex.App.Interfaces.Events
{
    public class CompanyStateChangeNotification
    {
    }
}
