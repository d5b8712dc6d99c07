namespace PrilaDex.Users.Interfaces.Services
{
    public interface IPermissionsManager
    {
    }
}
