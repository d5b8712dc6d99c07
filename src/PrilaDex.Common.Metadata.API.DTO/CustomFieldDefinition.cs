namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>A custom field of a form DTO: a dimension of the classification that its data metadata names.</summary>
    public class CustomFieldDefinition
    {
        /// <summary>The id of the dimension (what the settings that point at a custom field keep).</summary>
        public int Id { get; set; }

        public string Symbol { get; set; }

        /// <summary>The field is read-only on the form; its value is not written back.</summary>
        public bool IsReadOnly { get; set; }
    }
}
