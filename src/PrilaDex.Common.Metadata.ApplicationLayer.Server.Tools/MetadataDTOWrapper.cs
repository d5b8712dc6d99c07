namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>The base of the DTO wrappers that stand for an element of the form data with fields of its own.</summary>
    public abstract class MetadataDTOWrapper : TypeWrapper
    {
    }
}
