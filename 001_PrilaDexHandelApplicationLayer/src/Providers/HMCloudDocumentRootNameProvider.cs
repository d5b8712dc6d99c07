/*
 * Maps a cloud document type to its root name string, returning an empty string for any type other
 * than the two listed.
 */
using Symfonia.Business.Cloud.Interfaces.Consts;
using Symfonia.Business.Cloud.Interfaces.Providers;

namespace PrilaDex.Handel.ApplicationLayer.Providers
{
    public class HMCloudDocumentRootNameProvider : ICloudDocumentRootNameProvider
    {
        public string GetDocumentRootName(CloudDocumentType type)
        {
            return type switch
            {
                CloudDocumentType.SoDDocument => "SodDocument",
                CloudDocumentType.KSeFDocument => "KSeFDocument",
                _ => string.Empty,
            };
        }
    }
}
