namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>A path of a field in form data, as handed to focus callbacks.</summary>
    public sealed class XPath
    {
        public XPath(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public override string ToString()
        {
            return Value;
        }
    }
}
