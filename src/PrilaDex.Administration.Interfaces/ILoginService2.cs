namespace PrilaDex.Administration.Interfaces
{
    public interface ILoginService2
    {
    }
}
