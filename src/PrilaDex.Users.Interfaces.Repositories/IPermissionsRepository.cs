namespace PrilaDex.Users.Interfaces.Repositories
{
    public interface IPermissionsRepository
    {
    }
}
