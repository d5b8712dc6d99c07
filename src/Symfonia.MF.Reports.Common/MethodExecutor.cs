using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Symfonia.MF.Reports.Common
{
    /// <summary>
    /// Runs the methods of a service, each named by a value of <typeparamref name="TMethod"/> and called
    /// with the arguments given after it. A method that fails is traced with its name and arguments; its
    /// exception goes on to the caller unchanged.
    /// </summary>
    public class MethodExecutor<TMethod> where TMethod : struct
    {
        private static void Failed(TMethod method, object[] args, Exception e) =>
            Trace.WriteLine($"[{typeof(TMethod).Name}] {method}({string.Join(", ", args ?? new object[0])}): {e}");

        public void ExecuteMethod(Action action, TMethod methodName, params object[] args)
        {
            try { action(); }
            catch (Exception e) { Failed(methodName, args, e); throw; }
        }

        public T ExecuteMethod<T>(Func<T> function, TMethod methodName, params object[] args)
        {
            try { return function(); }
            catch (Exception e) { Failed(methodName, args, e); throw; }
        }

        public async Task ExecuteMethodAsync(Func<Task> function, TMethod methodName, params object[] args)
        {
            try { await function().ConfigureAwait(true); }
            catch (Exception e) { Failed(methodName, args, e); throw; }
        }

        public async Task<T> ExecuteMethodAsync<T>(Func<Task<T>> function, TMethod methodName, params object[] args)
        {
            try { return await function().ConfigureAwait(true); }
            catch (Exception e) { Failed(methodName, args, e); throw; }
        }
    }
}
