// Stand-in for Prism 7+ dependency injection (Prism.Ioc, Prism.Unity): the container abstraction that
// modules register into and resolve from, handed on to one Unity 5 container.
using System;
using Unity;
using Unity.Lifetime;

namespace Prism.Ioc
{
    /// <summary>
    /// Prism's registry also has named registrations and IsRegistered; this stub keeps only these
    /// three members.
    /// </summary>
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry Register(Type from, Type to);
        IContainerRegistry RegisterInstance(Type type, object instance);
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);
        object Resolve(Type type, string name);
    }

    /// <summary>
    /// Prism's IContainerExtension also declares FinalizeExtension, which is called after
    /// registration; this stub has none.
    /// </summary>
    public interface IContainerExtension : IContainerRegistry, IContainerProvider
    {
    }

    public interface IContainerExtension<out TContainer> : IContainerExtension
    {
        TContainer Instance { get; }
    }

    public static class IocExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
        public static T Resolve<T>(this IContainerProvider provider, string name) => (T)provider.Resolve(typeof(T), name);
        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.RegisterSingleton(typeof(TFrom), typeof(TTo));
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.Register(typeof(TFrom), typeof(TTo));
        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance) =>
            registry.RegisterInstance(typeof(T), instance);
    }
}

namespace Prism.Unity
{
    using Prism.Ioc;

    public class UnityContainerExtension : IContainerExtension<IUnityContainer>
    {
        public UnityContainerExtension() : this(new UnityContainer()) { }

        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
            Instance.RegisterInstance<IContainerExtension>(this, new ExternallyControlledLifetimeManager());
            Instance.RegisterInstance<IContainerRegistry>(this, new ExternallyControlledLifetimeManager());
            Instance.RegisterInstance<IContainerProvider>(this, new ExternallyControlledLifetimeManager());
            // Modules written for the old Unity resolve the same container under its old interface.
            // The extension holds it: the container keeps only a weak reference to an externally controlled instance.
            oldContainer = new Microsoft.Practices.Unity.UnityContainer(Instance);
            Instance.RegisterInstance<Microsoft.Practices.Unity.IUnityContainer>(oldContainer, new ExternallyControlledLifetimeManager());
        }

        private readonly Microsoft.Practices.Unity.IUnityContainer oldContainer;

        public IUnityContainer Instance { get; }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            Instance.RegisterType(from, to, new ContainerControlledLifetimeManager());
            return this;
        }

        public IContainerRegistry Register(Type from, Type to)
        {
            Instance.RegisterType(from, to);
            return this;
        }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            Instance.RegisterInstance(type, instance);
            return this;
        }

        public object Resolve(Type type) => Instance.Resolve(type);
        public object Resolve(Type type, string name) => Instance.Resolve(type, name);
    }

    public static class PrismIocExtensions
    {
        public static IUnityContainer GetContainer(this IContainerProvider containerProvider) =>
            ((IContainerExtension<IUnityContainer>)containerProvider).Instance;

        public static IUnityContainer GetContainer(this IContainerExtension containerExtension) =>
            ((IContainerExtension<IUnityContainer>)containerExtension).Instance;
    }

    public abstract class PrismBootstrapper : PrismBootstrapperBase
    {
        protected override IContainerExtension CreateContainerExtension() => new UnityContainerExtension();
    }
}
