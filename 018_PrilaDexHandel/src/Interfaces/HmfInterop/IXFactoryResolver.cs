/*
 * Returns the factory typed as object, so callers must cast it to the type they expect.
 */
namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IXFactoryResolver
    {
        object GetXFactory();
    }
}
