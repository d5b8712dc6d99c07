/*
 * Module link with exactly one functionality-operation pair, added to a new list once the base
 * constructor has stored that list.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public class SingleFuncionalityLicenceableModuleToConnect : BaseLicenceableModuleToConnect
    {
        public SingleFuncionalityLicenceableModuleToConnect(FunctionalityOperationPair funcionality, ILicenceableModule module)
            : base(new List<FunctionalityOperationPair>(), module) { this.Param1.Add(funcionality); }
    }
}
