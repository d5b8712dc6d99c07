/*
 * Resolves services from the Unity container given at construction. Every method passes straight
 * through to the container, so which types resolve, and with what lifetime, is decided by its
 * registrations.
 */
using System;
using PrilaDex.Common.Metadata.API.Services;
using Unity;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>The service factory over the Unity container of the application.</summary>
    public class ServiceFactory : IServiceFactory
    {
        private readonly IUnityContainer container;

        public ServiceFactory(IUnityContainer container)
        {
            this.container = container;
        }

        public object ConstructService(Type serviceType)
        {
            return container.Resolve(serviceType);
        }

        public T Resolve<T>()
        {
            return container.Resolve<T>();
        }

        public T Resolve<T>(string name)
        {
            // The name picks one of several registrations of the same type.
            return container.Resolve<T>(name);
        }

        public bool IsRegistered(Type type, string name)
        {
            // Lets callers test for a named registration before resolving, instead of catching a
            // resolution failure.
            return container.IsRegistered(type, name);
        }
    }
}
