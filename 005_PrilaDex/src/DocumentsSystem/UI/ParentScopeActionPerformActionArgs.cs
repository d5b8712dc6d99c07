using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// Argumenty dodatkowe wywoływane w <see cref="IDisplayElementDefinition.PerformAction"/>
    /// </summary>
    public class ParentScopeActionWithFilterSetPerformActionArgs : ParentScopeActionPerformActionArgs
    {
        private IListedDetailedElementFeatureFilterSet filterSet = null;
        /// <summary>
        /// Kontstruktor
        /// </summary>
        public ParentScopeActionWithFilterSetPerformActionArgs(IIdentifier actionScopeIdentifier, IListedDetailedElementFeatureFilterSet filterSet) : base(actionScopeIdentifier)
        {
            this.filterSet = filterSet;
        }

        /// <summary>
        /// Zestaw filtrów aktywnych w widoku
        /// </summary>
        public IListedDetailedElementFeatureFilterSet FilterSet => filterSet;
    }

    /// <summary>
    /// Argumenty dodatkowe wywoływane w <see cref="IDisplayElementDefinition.PerformAction"/>
    /// </summary>
    public class ParentScopeActionPerformActionArgs : PerformActionArgs
    {
        IIdentifier scope;
        /// <summary>
        /// Kontstruktor
        /// </summary>
        public ParentScopeActionPerformActionArgs(IIdentifier actionScopeIdentifier)
        {
            scope = actionScopeIdentifier;
        }

        /// <summary>
        /// Identyfikator zasobu (instancji) nadrzędnego w widoku <see cref="IScopeView"/>
        /// </summary>
        public IIdentifier ActionScopeIdentifier => scope;
    }
}
