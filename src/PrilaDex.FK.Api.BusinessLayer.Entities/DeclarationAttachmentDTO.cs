using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>A declaration attached to another declaration: its id and kind.</summary>
    public class DeclarationAttachmentDTO
    {
        public int DeclarationId { get; set; }
        public DeclarationType DeclarationType { get; set; }
    }
}
