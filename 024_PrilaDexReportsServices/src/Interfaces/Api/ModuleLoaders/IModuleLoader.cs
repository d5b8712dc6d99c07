/*
 * Declares two contracts for plugging in outside code: one finds module types from a path, the
 * other registers and resolves those types.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Reports.Services.Interfaces.Api.ModuleLoaders
{
    public interface IModuleLoader
    {
        IEnumerable<Type> GetExternalModulesType(string path);
    }

    public interface IServiceLoader
    {
        void RegisterType(Type type);
        void RegisterTypeWithInterface(Type type, Type @interface);
        /// <summary>
        /// The class constraint limits resolution to reference types.
        /// </summary>
        T ResolveType<T>() where T : class;
    }
}
