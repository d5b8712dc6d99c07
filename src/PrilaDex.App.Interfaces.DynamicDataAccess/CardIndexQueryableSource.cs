namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    public class CardIndexQueryableSource<T>
    {
    }
}
