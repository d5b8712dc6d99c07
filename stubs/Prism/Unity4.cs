// Stand-in for the old Unity (Microsoft.Practices.Unity, before version 5): its container interface and
// registration members, handed on to one Unity 5 container, so old modules and new share registrations.
using System;
using System.Collections.Generic;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Microsoft.Practices.Unity
{
    /// <summary>
    /// The old Unity interface declares RegisterType, RegisterInstance, Resolve, child containers
    /// and more; this one has only Inner and Registrations. Old modules' calls bind to the
    /// extension methods below, which pass them to Inner.
    /// </summary>
    public interface IUnityContainer : IDisposable
    {
        /// <summary>The Unity 5 container that holds the registrations.</summary>
        global::Unity.IUnityContainer Inner { get; }

        /// <summary>The registrations made so far (type, name, mapped type, lifetime).</summary>
        IEnumerable<IContainerRegistration> Registrations { get; }
    }

    public class UnityContainer : IUnityContainer
    {
        public UnityContainer() : this(new global::Unity.UnityContainer()) { }

        public UnityContainer(global::Unity.IUnityContainer inner)
        {
            Inner = inner;
            if (!inner.IsRegistered<IUnityContainer>())
                inner.RegisterInstance<IUnityContainer>(this, new ExternallyControlledLifetimeManager());
        }

        public global::Unity.IUnityContainer Inner { get; }

        public IEnumerable<IContainerRegistration> Registrations => Inner.Registrations;

        /// <summary>
        /// Disposing this wrapper disposes the Unity 5 container that it shares with Prism's
        /// extension.
        /// </summary>
        public void Dispose() => Inner.Dispose();
    }

    public class ContainerControlledLifetimeManager : global::Unity.Lifetime.ContainerControlledLifetimeManager
    {
    }

    public class InjectionProperty : global::Unity.Injection.InjectionProperty
    {
        public InjectionProperty(string propertyName, object propertyValue) : base(propertyName, propertyValue) { }
    }

    public class InjectionConstructor : global::Unity.Injection.InjectionConstructor
    {
        public InjectionConstructor(params object[] parameterValues) : base(parameterValues) { }
    }

    public class InjectionMethod : global::Unity.Injection.InjectionMethod
    {
        public InjectionMethod(string methodName, params object[] methodParameters) : base(methodName, methodParameters) { }
    }

    public static class UnityContainerExtensions
    {
        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, params InjectionMember[] injectionMembers) where TTo : TFrom =>
            container.RegisterType<TFrom, TTo>(null, null, injectionMembers);

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, ITypeLifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) where TTo : TFrom =>
            container.RegisterType<TFrom, TTo>(null, lifetimeManager, injectionMembers);

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, string name, params InjectionMember[] injectionMembers) where TTo : TFrom =>
            container.RegisterType<TFrom, TTo>(name, null, injectionMembers);

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, string name, ITypeLifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            container.Inner.RegisterType(typeof(TFrom), typeof(TTo), name, lifetimeManager, injectionMembers);
            return container;
        }

        public static IUnityContainer RegisterType<T>(this IUnityContainer container, params InjectionMember[] injectionMembers) =>
            container.RegisterType<T, T>(null, null, injectionMembers);

        public static IUnityContainer RegisterType<T>(this IUnityContainer container, ITypeLifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) =>
            container.RegisterType<T, T>(null, lifetimeManager, injectionMembers);

        public static IUnityContainer RegisterType<T>(this IUnityContainer container, string name, params InjectionMember[] injectionMembers) =>
            container.RegisterType<T, T>(name, null, injectionMembers);

        public static IUnityContainer RegisterInstance<T>(this IUnityContainer container, T instance) =>
            container.RegisterInstance(null, instance);

        public static IUnityContainer RegisterInstance<T>(this IUnityContainer container, string name, T instance)
        {
            container.Inner.RegisterInstance(typeof(T), name, instance, new ContainerControlledLifetimeManager());
            return container;
        }

        /// <summary>
        /// Old Unity's Resolve also takes resolver overrides; these overloads take none.
        /// </summary>
        public static T Resolve<T>(this IUnityContainer container) => (T)container.Inner.Resolve(typeof(T), null);

        public static T Resolve<T>(this IUnityContainer container, string name) => (T)container.Inner.Resolve(typeof(T), name);

        public static object Resolve(this IUnityContainer container, Type type) => container.Inner.Resolve(type, null);

        public static bool IsRegistered<T>(this IUnityContainer container) => container.Inner.IsRegistered(typeof(T), null);
    }
}
