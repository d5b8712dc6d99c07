/*
 * Maps string keys to declaration model types: models are registered by type and later obtained by
 * key.
 */
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces
{
    public interface IDeclarationModelProvider
    {
        IDeclarationModel GetDeclarationModel(string declarationKey);
        /// <summary>
        /// Registers a type, not an instance.
        /// </summary>
        void RegisterDeclarationModel<T>(string key) where T : IDeclarationModel;
    }
}
