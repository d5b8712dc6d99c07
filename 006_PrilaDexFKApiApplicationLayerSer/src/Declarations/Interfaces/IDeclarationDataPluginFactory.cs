/*
 * Resolves a declaration data plugin of a requested subtype by declaration key.
 */
namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces
{
    public interface IDeclarationDataPluginFactory
    {
        T TryResolve<T>(string declarationKey) where T : class, IDeclarationDataPlugin;
    }
}
