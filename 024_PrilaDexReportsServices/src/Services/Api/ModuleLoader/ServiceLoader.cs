/*
 * Registers types known only at run time in the MvvmLight SimpleIoc default container by
 * reflecting its generic Register methods and closing them over the given Type objects.
 */
using System;
using System.Linq;
using System.Reflection;
using PrilaDex.Reports.Services.Interfaces.Api.ModuleLoaders;

namespace PrilaDex.Reports.Services.Services.Api.ModuleLoader
{
    public class ServiceLoader : IServiceLoader
    {
        private MethodInfo _registerTypeMethod;
        private MethodInfo _registerServiceMethod;

        public void RegisterType(Type type)
        {
            // Finds the parameterless Register<TClass>() once and caches it; First throws if no
            // such overload exists.
            if (_registerTypeMethod == null)
                _registerTypeMethod = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetType().GetMethods().First(method => method.Name == "Register"
                            && method.GetParameters().Length == 0
                            && method.GetGenericArguments().Length == 1);
            _registerTypeMethod.MakeGenericMethod(type).Invoke(GalaSoft.MvvmLight.Ioc.SimpleIoc.Default, null);
        }

        /// <summary>
        /// Method registering one specific for one interface.
        /// </summary>
        public void RegisterTypeWithInterface(Type type, Type @interface)
        {
            // Same caching for the parameterless two-argument Register; the interface is passed
            // first to MakeGenericMethod, then the implementing type.
            if (_registerServiceMethod == null)
                _registerServiceMethod = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetType().GetMethods().First(method => method.Name == "Register"
                            && method.GetParameters().Length == 0
                            && method.GetGenericArguments().Length == 2);
            _registerServiceMethod.MakeGenericMethod(@interface, type).Invoke(GalaSoft.MvvmLight.Ioc.SimpleIoc.Default, null);
        }

        public T ResolveType<T>() where T : class
        {
            // Resolves through CommonServiceLocator's current locator, not through SimpleIoc
            // directly.
            return CommonServiceLocator.ServiceLocator.Current.GetInstance<T>();
        }
    }
}
