/*
 * Serializes a declaration model either to a file at a given path or into a returned string.
 */
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces
{
    public interface IDeclarationSerializer
    {
        void SerializeToFile(IDeclarationModel declarationModel, string xmlPath);
        string SerializeToString(IDeclarationModel declarationModel);
    }
}
