// Stand-in for Prism 7+ modularity (Prism.Modularity): module contract and attributes, a catalog of
// module types, and a manager that creates and initialises the modules of both Prism generations
// (Prism 4's Microsoft.Practices.Prism.Modularity.IModule too) in the order of their dependencies.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
        void OnInitialized(IContainerProvider containerProvider);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ModuleAttribute : Attribute
    {
        public string ModuleName { get; set; }
        public bool OnDemand { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string moduleName) { ModuleName = moduleName; }
        public string ModuleName { get; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<Type> Modules { get; }
        IModuleCatalog AddModule(Type moduleType);
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<Type> modules = new List<Type>();
        public IEnumerable<Type> Modules => modules;

        public IModuleCatalog AddModule(Type moduleType)
        {
            if (!modules.Contains(moduleType)) modules.Add(moduleType);
            return this;
        }
    }

    public interface IModuleManager
    {
        void Run();
    }

    public class ModuleManager : IModuleManager
    {
        private readonly IContainerExtension container;
        private readonly IModuleCatalog catalog;
        private readonly HashSet<Type> initialized = new HashSet<Type>();

        public ModuleManager(IContainerExtension container, IModuleCatalog catalog)
        {
            this.container = container;
            this.catalog = catalog;
        }

        /// <summary>The name a module is known by: its attribute's ModuleName, else the class name.</summary>
        public static string GetModuleName(Type type)
        {
            var name = type.GetCustomAttributes(false).Select(a =>
                (a as ModuleAttribute)?.ModuleName ?? (a as Microsoft.Practices.Prism.Modularity.ModuleAttribute)?.ModuleName)
                .FirstOrDefault(n => n != null);
            return name ?? type.Name;
        }

        public static IEnumerable<string> GetDependencies(Type type) =>
            type.GetCustomAttributes(false).Select(a =>
                (a as ModuleDependencyAttribute)?.ModuleName ?? (a as Microsoft.Practices.Prism.Modularity.ModuleDependencyAttribute)?.ModuleName)
                .Where(n => n != null);

        private static bool IsOnDemand(Type type) =>
            type.GetCustomAttributes(false).Any(a => (a as ModuleAttribute)?.OnDemand == true
                || (a as Microsoft.Practices.Prism.Modularity.ModuleAttribute)?.OnDemand == true);

        public void Run()
        {
            var byName = catalog.Modules.ToDictionary(GetModuleName);
            var order = new List<Type>();
            var visiting = new HashSet<Type>();
            void Visit(Type t)
            {
                if (order.Contains(t)) return;
                if (!visiting.Add(t)) throw new InvalidOperationException("Cyclic module dependency at " + GetModuleName(t));
                foreach (var dep in GetDependencies(t))
                {
                    if (!byName.TryGetValue(dep, out var d))
                        throw new InvalidOperationException($"Module {GetModuleName(t)} depends on {dep}, which is not in the catalog.");
                    Visit(d);
                }
                order.Add(t);
            }
            // A module loaded on demand still comes first when another module depends on it.
            foreach (var t in catalog.Modules.Where(t => !IsOnDemand(t))) Visit(t);
            foreach (var t in order) InitializeModule(t);
        }

        private void InitializeModule(Type type)
        {
            if (!initialized.Add(type)) return;
            var module = container.Resolve(type);
            if (module is IModule m)
            {
                m.RegisterTypes(container);
                m.OnInitialized(container);
            }
            else if (module is Microsoft.Practices.Prism.Modularity.IModule old)
                old.Initialize();
            else
                throw new InvalidOperationException(type + " is not a module.");
        }
    }
}

namespace Prism.Regions
{
    // The parts import this namespace but use none of its types.
    internal static class NamespaceAnchor { }
}

namespace Prism.Mvvm
{
    // The parts import this namespace but use none of its types.
    internal static class NamespaceAnchor { }
}

namespace Prism.Services.Dialogs
{
    // The parts import this namespace but use none of its types.
    internal static class NamespaceAnchor { }
}

namespace Prism.Logging
{
    // The parts import this namespace but use none of its types.
    internal static class NamespaceAnchor { }
}
