namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    public interface IColumnDynamicPropertyData
    {
    }
}
