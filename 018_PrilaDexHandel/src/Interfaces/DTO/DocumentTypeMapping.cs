/*
 * Links a source document type to a target document type and names the transformation template
 * used between the two.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class DocumentTypeMapping
    {
        public int Id { get; set; }
        public int SourceTypeId { get; set; }
        public int TargetTypeId { get; set; }
        public int TransformationTemplateId { get; set; }
    }
}
