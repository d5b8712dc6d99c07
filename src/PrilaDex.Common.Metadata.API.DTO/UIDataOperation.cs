namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>An operation of a form's user interface, with the names of the interface's own operations.</summary>
    public class UIDataOperation : DataOperation
    {
        public const string AfterLoad = "AfterLoad";
        public const string ValueChanged = "ValueChanged";
        public const string Validation = "Validation";
        public const string Update = "Update";

        public UIDataOperation(string dataXPath, string name, params string[] categories)
            : base(dataXPath, name, categories)
        {
        }
    }
}
