namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IVAT_UEDeclarationRepository
    {
    }
}
