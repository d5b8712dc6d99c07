using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Helpers that navigate product sets. A set is a header position plus element positions,
    /// linked by tree node ids.
    /// </summary>
    public interface IProductSetHelperService
    {
        /// <summary>
        /// Pobiera elementy zestawu produkcyjnego, czyli pozycje, których identyfikator <see cref="SaleBasePosition.ProductSetPositionId"/>
        /// i nie jest pozycją zestawu, czyli <see cref="SaleBasePosition.IsProductSet"/> jest równy false
        /// </summary>
        /// <typeparam name="T">Typ oczekiwanych elementów zestawu produkcyjnego</typeparam>
        /// <param name="document">Dokument</param>
        /// <param name="nodeId">Identyfikator węzła drzewa, który oznacza główną pozycję zestawu produkcyjnego (<see cref="SaleBasePosition.IsProductSet"/> jest równy true)</param>
        IEnumerable<T> GetElementsOfSet<T>(BaseDocument document, int nodeId) where T : BasePosition;

        /// <summary>
        /// Pobiera elementy zestawu produkcyjnego, czyli pozycje, których identyfikator <see cref="SaleBasePosition.ProductSetPositionId"/>
        /// i nie jest pozycją zestawu, czyli <see cref="SaleBasePosition.IsProductSet"/> jest równy false
        /// </summary>
        /// <param name="document">Dokument</param>
        /// <param name="nodeId">Identyfikator węzła drzewa, który oznacza główną pozycję zestawu produkcyjnego (<see cref="SaleBasePosition.IsProductSet"/> jest równy true)</param>
        /// <param name="includeCorrected">Czy uwzględnić pozycje skorygowane usunięte, domyślnie false</param>
        IEnumerable<SaleBasePositionLight> GetElementsOfSetLight(SaleBaseDocument document, int nodeId, bool includeCorrected = false);
        
        /// <summary>
        /// Pobiera elementy zestawu produkcyjnego na podstawie opakowań.
        /// <para>
        /// Gdy długość opakowania w pełni pokrywa długość pozycji zestawu, to do wyniku zostanie dodany element <see cref="Packing.Packs"/>.
        /// </para>
        /// <para>
        /// Gdy długość opakowania nie pokrywa danego towaru, to do wyniku dodany zostanie element <see cref="Packing.Elements"/>.
        /// </para>
        /// </summary>
        /// <param name="document">Dokument</param>
        /// <param name="nodeId">Identyfikator węzła drzewa, który oznacza główną pozycję zestawu produkcyjnego (<see cref="SaleBasePosition.IsProductSet"/> jest równy true)</param>
        /// <param name="includeCorrected">Czy uwzględnić pozycje skorygowane usunięte, domyślnie false</param>
        IEnumerable<SalePositionLight> GetElementsOfSetLightExtended(SaleBaseDocument document, int nodeId, bool includeCorrected = false);

        /// <summary>
        /// Pobiera pozycję główną (nagłowek) zestawu produkcyjnego, czyli pozycja, dla której <see cref="SaleBasePosition.IsProductSet"/> jest równy true
        /// </summary>
        /// <typeparam name="T">Typ oczekiwanej pozycji zestawu główenego</typeparam>
        /// <param name="document">Dokument</param>
        /// <param name="parentId">Identyfikator węzła drzewa, który oznacza pozycję, która powinna należeć do zestawu produkcyjnego</param>
        T GetProductSet<T>(BaseDocument document, int parentId) where T : BasePosition;

        /// <summary>
        /// Pobiera pozycję główną (nagłowek) zestawu produkcyjnego, czyli pozycja, dla której <see cref="SaleBasePosition.IsProductSet"/> jest równy true
        /// </summary>
        /// <param name="document">Dokument</param>
        /// <param name="nodeId">Identyfikator węzła drzewa, który oznacza pozycję, która powinna należeć do zestawu produkcyjnego</param>
        SaleBasePositionLight GetProductSetLight(SaleBaseDocument document, int nodeId);
    }
}
