using System.Xml.Linq;

namespace PrilaDex.JPK_SF.Interfaces.Repositories
{
    /// <summary>
    /// The parameters of the tax declarations, kept as XML.
    /// </summary>
    public interface IDeclarationParametersRepository
    {
        XDocument ReadDeclarationParameters();

        void UpdateDeclarationParameters(string declarationParameters);
    }
}
