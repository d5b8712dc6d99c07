namespace PrilaDex.Common.SQL.DAL
{
    public class BaseDbContext
    {
    }
}
