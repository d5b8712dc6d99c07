namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>What changed on a form: the field, its path in the data and the old and new values.</summary>
    public class ExecuteEventOperationParams
    {
        public string FieldName { get; set; }

        public string FieldPath { get; set; }

        public object OldValue { get; set; }

        public object NewValue { get; set; }
    }
}
