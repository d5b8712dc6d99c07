using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>The loaded modules, in the order they registered, found by kind.</summary>
    public class ModulesContainer : IModulesContainer
    {
        private readonly List<object> modules = new List<object>();

        public void Register(object module)
        {
            if (!modules.Contains(module))
                modules.Add(module);
        }

        public IEnumerable<T> ResolveAll<T>() => modules.OfType<T>().ToList();
    }
}
