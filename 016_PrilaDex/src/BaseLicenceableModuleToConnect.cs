/*
 * Stores a list of functionality-operation pairs together with a module in the two-slot container,
 * and exposes both through ILicenceableModuleToConnect.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public abstract class BaseLicenceableModuleToConnect: TwoElementContainer<List<FunctionalityOperationPair>, ILicenceableModule>, ILicenceableModuleToConnect
    {
        protected BaseLicenceableModuleToConnect(List<FunctionalityOperationPair> funcinalities, ILicenceableModule module) : base(funcinalities, module) { }

        #region ILicenceableModuleToConnect Members
        public ILicenceableModule LicenceableModule { get { return this.Param2; } }
        /// <summary>
        /// AsReadOnly gives a view that callers cannot change, yet it still shows later additions
        /// made to the list through Param1.
        /// </summary>
        public IList<FunctionalityOperationPair> FuncionalityOperationPairs { get { return this.Param1.AsReadOnly(); } }
        #endregion
    }
}
