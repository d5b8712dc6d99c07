namespace PrilaDex.Database.Interfaces
{
    public interface IDatabaseManager
    {
    }
}
