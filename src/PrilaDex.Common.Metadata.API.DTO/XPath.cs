namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>What a path points at.</summary>
    public enum XPathType
    {
        DataItem,
        DetailDataItem
    }

    /// <summary>A path of a field in form data, as handed to focus callbacks.</summary>
    public sealed class XPath
    {
        public XPath(string value)
        {
            Value = value;
        }

        public XPath(string value, XPathType type)
            : this(value)
        {
            Type = type;
        }

        public string Value { get; }

        public XPathType Type { get; }

        public override string ToString()
        {
            return Value;
        }
    }
}
