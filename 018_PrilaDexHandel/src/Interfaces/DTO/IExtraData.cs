using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO
{
    /// <summary>
    /// Definiuje obiekt przechowujacy dodatkowe dane
    /// </summary>
    public interface IExtraData
    {
        /// <summary>
        /// Dodatkowe informacje zawarte w docu
        /// </summary>
        /// <remarks>Klucz - w postaci stringa, będzie wykorzystywany do sortowania dodatkowych danych względem siebie</remarks>
        IDictionary<string, object> ExtraData { get; }
    }
}
