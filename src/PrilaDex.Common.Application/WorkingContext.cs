namespace PrilaDex.Common.Application
{
    public class WorkingContext
    {
    }
}
