namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>A field holding one value of type T.</summary>
    public interface ISimpleTypeWrapper<T> : ITypeWrapper
    {
        T Value { get; set; }

        /// <summary>The value as read from the data, before any change.</summary>
        T OriginalValue { get; }

        object ObjectValue { get; set; }
    }
}
