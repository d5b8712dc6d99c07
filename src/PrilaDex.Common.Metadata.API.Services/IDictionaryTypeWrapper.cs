namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>A field whose value is chosen from a dictionary.</summary>
    public interface IDictionaryTypeWrapper<T> : ISimpleTypeWrapper<T>
    {
    }
}
