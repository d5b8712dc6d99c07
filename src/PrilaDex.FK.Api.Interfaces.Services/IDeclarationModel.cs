using System.Xml.Serialization;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    /// <summary>A declaration model that is serialized to the e-declaration XML.</summary>
    public interface IDeclarationModel
    {
        XmlSerializerNamespaces GetDeclarationModelNamespaces();
    }
}
