using PrilaDex.Common.Metadata.ApplicationLayer.Server.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories
{
    /// <summary>
    /// The program's form layouts: one document a data name (resources/metadata/ui/NAME.xml, embedded
    /// as PrilaDex.Metadata.UI.NAME.xml). A name with no document gives null.
    /// </summary>
    public class UIMetadataRepository : IUIMetadataRepository
    {
        public string GetUIMetadata(string dataName)
        {
            return DataMetadataService.ReadDocument("UI", dataName);
        }
    }
}
