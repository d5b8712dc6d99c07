namespace PrilaDex.JPK_SF.Interfaces.Repositories
{
    public interface IDeclarationParametersRepository
    {
    }
}
