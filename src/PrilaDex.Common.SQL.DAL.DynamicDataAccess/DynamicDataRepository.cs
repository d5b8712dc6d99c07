namespace PrilaDex.Common.SQL.DAL.DynamicDataAccess
{
    public class DynamicDataRepository
    {
    }
}
