namespace PrilaDex.App.Interfaces
{
    public interface IProductLineInfo
    {
    }
}
