namespace PrilaDex.Common.SQL.DAL.DynamicDataAccess
{
    public interface IDynamicQueryGenerator
    {
    }
}
