/*
 * Declares a lookup that returns the data plugin for a declaration key.
 */
namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces
{
    public interface IDataPluginForDeclarationProvider
    {
        IDeclarationDataPlugin GetDataPluginForDeclaration(string declarationKey);
    }
}
