using Symfonia.Business.Cloud.Interfaces.Consts;

namespace Symfonia.Business.Cloud.Interfaces.Providers
{
    /// <summary>The name of the root element of a cloud document of the type.</summary>
    public interface ICloudDocumentRootNameProvider
    {
        string GetDocumentRootName(CloudDocumentType type);
    }
}
