using System;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Builds services with their dependencies from the application's container.</summary>
    public interface IServiceFactory
    {
        object ConstructService(Type serviceType);

        T Resolve<T>();

        T Resolve<T>(string name);

        bool IsRegistered(Type type, string name);
    }
}
