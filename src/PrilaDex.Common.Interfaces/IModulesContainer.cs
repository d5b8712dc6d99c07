using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Holds the loaded modules so that others can find those of a kind.
    /// </summary>
    public interface IModulesContainer
    {
        void Register(object module);

        IEnumerable<T> ResolveAll<T>();
    }
}
