/*
 * Builds fake implementations of an interface for the tests, using a RealProxy subclass. Every
 * call on the returned transparent proxy reaches Answering.Invoke, which looks the method up by
 * name in the given answers. A call with no answer gets a default value. The two factories differ
 * only in whether list-like return types get an empty List instead of null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace PrilaDex.Tests
{
    /// <summary>
    /// Company-database repositories answered by the tests: an interface answering each method by name from the
    /// answers given, else with an empty value of its type (null for a reference, or an empty list where asked for).
    /// </summary>
    static class Fakes
    {
        /// <summary>
        /// Duplicate method names in the answers make ToDictionary throw. Overloads share one
        /// answer, because the lookup uses the name alone.
        /// </summary>
        public static T Fake<T>(params (string method, Func<object[], object> answer)[] answers) where T : class
        {
            return (T)new Answering(typeof(T), answers.ToDictionary(a => a.method, a => a.answer), false).GetTransparentProxy();
        }

        public static T FakeWithEmptyLists<T>(params (string method, Func<object[], object> answer)[] answers) where T : class
        {
            return (T)new Answering(typeof(T), answers.ToDictionary(a => a.method, a => a.answer), true).GetTransparentProxy();
        }

        private sealed class Answering : RealProxy
        {
            private readonly Dictionary<string, Func<object[], object>> answers;
            private readonly bool emptyLists;

            public Answering(Type type, Dictionary<string, Func<object[], object>> answers, bool emptyLists) : base(type)
            {
                this.answers = answers;
                this.emptyLists = emptyLists;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var type = ((MethodInfo)call.MethodBase).ReturnType;
                // The given answer wins. Otherwise a value type gets its default (void is
                // excluded, since it cannot be instantiated). With emptyLists, a return type such
                // as IEnumerable<string> gets a new List<string>, since it is assignable from that
                // list. Anything else gets null.
                object result = answers.TryGetValue(call.MethodName, out var answer) ? answer(call.Args)
                    : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type)
                    : emptyLists && type.IsGenericType && type.GetGenericArguments().Length == 1 && type.IsAssignableFrom(typeof(List<>).MakeGenericType(type.GetGenericArguments()))
                        ? Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments())) : null;
                // No out arguments are passed back, so out parameters of faked methods stay unset.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
