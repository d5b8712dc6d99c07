using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Symfonia.MF.Reports.Common
{
    /// <summary>
    /// Runs the methods of a service, each named by a value of <typeparamref name="TMethod"/>. A method
    /// that fails is traced with its name; its exception goes on to the caller unchanged.
    /// </summary>
    public class MethodExecutor<TMethod> where TMethod : struct
    {
        private static void Failed(TMethod method, Exception e) => Trace.WriteLine($"[{typeof(TMethod).Name}] {method}: {e}");

        public void ExecuteMethod(Action action, TMethod method)
        {
            try { action(); }
            catch (Exception e) { Failed(method, e); throw; }
        }

        public T ExecuteMethod<T>(Func<T> function, TMethod method)
        {
            try { return function(); }
            catch (Exception e) { Failed(method, e); throw; }
        }

        public async Task ExecuteMethodAsync(Func<Task> function, TMethod method)
        {
            try { await function().ConfigureAwait(true); }
            catch (Exception e) { Failed(method, e); throw; }
        }

        public async Task<T> ExecuteMethodAsync<T>(Func<Task<T>> function, TMethod method)
        {
            try { return await function().ConfigureAwait(true); }
            catch (Exception e) { Failed(method, e); throw; }
        }
    }
}
