using System.Collections.Generic;

namespace PrilaDex.Common.Business.Interfaces.Common
{
    /// <summary>
    /// Zwraca wynik nałożenia markerów na wiersze (najczęściej - w grupowaniu).
    /// </summary>
    public interface IMarkerSelectionService<T>
    {
        /// <summary>
        /// Applies a marker to the given row ids; returns false when nothing was applied.
        /// </summary>
        bool SelectMarker(IEnumerable<int> selectedIds);    
    }
}
