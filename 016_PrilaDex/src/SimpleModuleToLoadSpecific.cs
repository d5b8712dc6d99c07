/*
 * Pairs a module to load with a flag that says whether it is specific, stored in the two-slot
 * container.
 */
using Symfonia.Common.Application;

namespace PrilaDex
{
    public sealed class SimpleModuleToLoadSpecific : TwoElementContainer<IModuleToLoad, bool>, IModuleToLoadSpecific
    {
        public SimpleModuleToLoadSpecific(IModuleToLoad module, bool isSpecific) : base(module, isSpecific) { }
        /// <summary>
        /// Without the flag, the module is not specific.
        /// </summary>
        public SimpleModuleToLoadSpecific(IModuleToLoad module) : this(module, false) { }

        #region IModuleToLoadSpecific - public

        public IModuleToLoad ModuleToLoad { get { return this.Param1; } }
        public bool IsSpecific { get { return this.Param2; } }
        #endregion
    }

}
