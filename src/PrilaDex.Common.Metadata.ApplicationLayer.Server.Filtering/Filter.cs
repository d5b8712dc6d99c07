namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>A filter a form hands to a read: an OData expression on the data, e.g. "Shortcut eq 'VAT'".</summary>
    public class Filter
    {
        public string Value { get; set; }
    }

    /// <summary>A filter on the data related to the read data (e.g. the dictionary of dictionary elements).</summary>
    public class RelatedDataFilter : Filter
    {
        public string DataType { get; set; }
    }

    /// <summary>Names of the operation parameters of a filtered read.</summary>
    public static class ODataParams
    {
        public const string Filters = "Filters";
    }

    /// <summary>The comparison operators of the filter expressions.</summary>
    public static class ODataOperators
    {
        public const string Equal = "eq";
    }
}
