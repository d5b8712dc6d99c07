/*
 * Reads one declaration by its id.
 */
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IDeclarationRepository
    {
        DeclarationDTO GetDeclaration(int declarationId);
    }
}
