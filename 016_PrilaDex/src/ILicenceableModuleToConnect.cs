/*
 * Pairs a licenceable module with the functionality-operation pairs it connects.
 */
using System.Collections.Generic;

namespace PrilaDex
{
    public interface ILicenceableModuleToConnect
    {
        ILicenceableModule LicenceableModule { get; }
        IList<FunctionalityOperationPair> FuncionalityOperationPairs { get; }
    }
}
