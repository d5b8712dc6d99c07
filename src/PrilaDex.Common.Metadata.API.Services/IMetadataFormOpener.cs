using PrilaDex.Common.Interfaces.CardIndex;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Opens metadata forms from card indexes (provided by the shell).</summary>
    public interface IMetadataFormOpener
    {
        void CardIndexOpenForm(OpenEditFormArgs args);
    }
}
