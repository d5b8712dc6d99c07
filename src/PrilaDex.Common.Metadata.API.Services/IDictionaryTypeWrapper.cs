namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>A field whose value is chosen from a dictionary described by its relation definition.</summary>
    public interface IDictionaryTypeWrapper<T> : ISimpleTypeWrapper<T>
    {
        /// <summary>The relation definition of the dictionary, as the DTO declares it.</summary>
        string Relation { get; }
    }
}
