namespace PrilaDex.Handel.Interfaces.DTO
{
    /// <summary>
    /// A row of HM.DocumentTransformationTemplates: the XSL template with which a document changes its
    /// type or another document is generated from it.
    /// </summary>
    public class DocumentTransformationTemplate
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }

        public string Template { get; set; }

        public DocumentTransformationType TransformationType { get; set; }
    }
}
