using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>Definition (type) of an accounting document in one year.</summary>
    public class DocumentDefinitionDTO
    {
        public string DocumentShortcut { get; set; }
        public DocumentPattern Pattern { get; set; }
        public int Flags { get; set; }
    }
}
