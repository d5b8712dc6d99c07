using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrilaDex.Manufacturing.Core.Application;

namespace PrilaDex.Manufacturing.Api
{
    /// <summary>Where an extension action is offered (flags; the windows test them with HasFlag).</summary>
    [Flags]
    public enum ApiActionTarget
    {
        None = 0,
        Menu = 1 << 0,
        Toolbar = 1 << 1,
        Form = 1 << 2,
        Document = 1 << 3,
        Row = 1 << 4,
        Details = 1 << 5,
        ContextMenuItem = 1 << 6,
        ControlButton = 1 << 7,
        GlyphButton = 1 << 8,
        GridRow = 1 << 9,
        ListViewMenu = 1 << 10,
        OptimisationFormBarButton = 1 << 11,
        StockDoc = 1 << 12,
        UIListView = 1 << 13,
        WindowControl = 1 << 14,
        menuonlement = 1 << 15,
    }

    /// <summary>On what an extension action works (flags): one object, a detail row, a structure, a list ...</summary>
    [Flags]
    public enum ApiActionMode
    {
        None = 0,
        Single = 1 << 0,
        Detail = 1 << 1,
        Structure = 1 << 2,
        Button = 1 << 3,
        List = 1 << 4,
        Menu = 1 << 5,
        All = Single | Detail | Structure | Button | List | Menu,
    }

    /// <summary>
    /// Marks a class of an extension library as the API of the business class LookUpType: its public
    /// methods marked with <see cref="Action"/> are offered as buttons on that class's windows.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class ApiAttribute : Attribute
    {
        public ApiAttribute(Type lookUpType)
        {
            LookUpType = lookUpType;
        }

        /// <summary>The business class (ProductionOrder, ProductionReceipt ...) the API serves.</summary>
        public Type LookUpType { get; }

        /// <summary>The class that carries this attribute; set when the API is found.</summary>
        public Type ApiType { get; internal set; }

        /// <summary>The actions of the API class, each knowing its class (ApiType) and method.</summary>
        public List<Action> GetActions()
        {
            if (ApiType == null)
                return new List<Action>();
            var actions = new List<Action>();
            foreach (var method in ApiType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                foreach (Action action in method.GetCustomAttributes(typeof(Action), false))
                {
                    action.ApiType = ApiType;
                    action.Method = method;
                    if (action.LookUpType == null)
                        action.LookUpType = LookUpType;
                    actions.Add(action);
                }
            }
            return actions;
        }
    }

    /// <summary>
    /// An extension action: a method of an API class, offered under Name where Target says, for the
    /// objects Mode says. Invoke calls the method on an instance of ApiType with the context.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class Action : Attribute
    {
        public Action(string name, ApiActionTarget target, ApiActionMode mode)
        {
            Name = name;
            Target = target;
            Mode = mode;
        }

        public string Name { get; set; }

        public ApiActionTarget Target { get; set; }

        public ApiActionMode Mode { get; set; }

        /// <summary>A disabled or hidden action gets no button.</summary>
        public bool IsDisableOrHidden { get; set; }

        /// <summary>The business class of the window that offers the action.</summary>
        public Type LookUpType { get; set; }

        /// <summary>The API class that declares the method.</summary>
        public Type ApiType { get; internal set; }

        public MethodInfo Method { get; internal set; }

        /// <summary>Calls the action's method on instance, passing the context when the method takes one.</summary>
        public object Invoke(object instance, ApiContext context)
        {
            if (Method == null)
                throw new InvalidOperationException($"Akcja '{Name}' nie ma metody.");
            var parameters = Method.GetParameters();
            object[] args = parameters.Length == 0 ? new object[0] : new object[] { context };
            return Method.Invoke(Method.IsStatic ? null : instance, args);
        }
    }

    /// <summary>What an extension action works on: the chosen objects and the session.</summary>
    public class ApiContext
    {
        public ApiContext(IList items, SessionData session)
        {
            Items = items;
            Session = session;
        }

        public IList Items { get; }

        public SessionData Session { get; }
    }

    /// <summary>
    /// Finds the APIs of a business class in the loaded assemblies (the extension libraries loaded by
    /// the program): every class carrying an ApiAttribute for that class.
    /// </summary>
    public static class ApiCollection
    {
        public static ApiAttribute[] GetApi(Type lookUpType)
        {
            var result = new List<ApiAttribute>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                catch { continue; }
                foreach (var type in types)
                {
                    foreach (ApiAttribute api in type.GetCustomAttributes(typeof(ApiAttribute), false))
                    {
                        if (api.LookUpType == lookUpType)
                        {
                            api.ApiType = type;
                            result.Add(api);
                        }
                    }
                }
            }
            return result.ToArray();
        }
    }
}
