namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IDeclarationPatternsRepository
    {
    }
}
