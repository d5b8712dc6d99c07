/*
 * Wraps a module to load together with a flag that marks it as specific.
 */
using Symfonia.Common.Application;

namespace PrilaDex
{
    public interface IModuleToLoadSpecific
    {
        IModuleToLoad ModuleToLoad { get; }
        bool IsSpecific { get; }
    }
}
