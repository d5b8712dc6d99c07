namespace PrilaDex.Common.Metadata.API.Interfaces
{
    /// <summary>
    /// Hands the legacy host's object factory (xFactory) to metadata code and customization scripts as an
    /// untyped object; the trade layer's XFactoryResolverAdapter supplies it from the host interop resolver.
    /// </summary>
    public interface IXFactoryResolver
    {
        object GetXFactory();
    }
}
