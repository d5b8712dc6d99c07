namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public class WorkParametersChangedEventArgs
    {
    }
}
