namespace PrilaDex.Users.Interfaces.Services
{
    public interface ILoginService
    {
    }
}
