/*
 * Module link with many functionality-operation pairs, copied into a new list at construction so
 * later changes to the source are not seen.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public class MultiFuncionalityLicenceableModuleToConnect : BaseLicenceableModuleToConnect
    {
        public MultiFuncionalityLicenceableModuleToConnect(IEnumerable<FunctionalityOperationPair> funcionalities, ILicenceableModule module)
            : base(new List<FunctionalityOperationPair>(funcionalities), module) { }
    }
}
