/*
 * Adapts the Handel factory resolver to the common metadata IXFactoryResolver interface by keeping
 * the injected resolver and forwarding GetXFactory to it.
 */
using PrilaDex.Common.Metadata.API.Interfaces;
using IHandelXFactoryResolver = PrilaDex.Handel.Interfaces.HmfInterop.IXFactoryResolver;

namespace PrilaDex.Handel.ApplicationLayer.Adapters
{
    public class XFactoryResolverAdapter : IXFactoryResolver
    {
        private readonly IHandelXFactoryResolver xFactoryResolver;

        public XFactoryResolverAdapter(IHandelXFactoryResolver xFactoryResolver)
        {
            this.xFactoryResolver = xFactoryResolver;
        }

        /// <summary>
        /// Returns whatever the wrapped resolver returns on each call, with no caching or
        /// conversion.
        /// </summary>
        public object GetXFactory()
        {
            return xFactoryResolver.GetXFactory();
        }
    }
}
