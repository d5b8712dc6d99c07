using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;

namespace PrilaDex.Handel.Interfaces.Repositories.Inventories
{
    /// <summary>
    /// Reads inventory documents, their settlements, reservations and deliveries, and takes
    /// database locks. Locks come from GetInventoryDocumentLock, whose default mode is Exclusive,
    /// and must be released with ReleaseInventoryDocumentLocks using the same WorkingContext.
    /// Otherwise the documents stay locked. GetQueryable builds its query from the working context,
    /// so it should be used with the context that is current. The state and cancelled values are
    /// returned as raw short codes, not enums. IsDocumentWithEarlierIssueDate compares against
    /// documents of the same numeration shortcut, which matters when dates and numbers must stay in
    /// order.
    /// </summary>
    public interface IInventoryDocumentsRepository
    {
        /// <summary>
        /// Zwraca queryable z pobranymi danymi dla dokumentu dla dokumentu o zwiazanymi z fabula business objects
        /// </summary>
        /// <param name="workingContext">Working context</param>
        /// <returns>IQueryable[InventoryDocumentDBO]</returns>
        IQueryable<InventoryDocumentDBO> GetQueryable(WorkingContext workingContext);

        /// <summary>
        /// Zwraca pojedynczy obiekt dokumentu o kluczu głównym zadanym w parametrze
        /// </summary>
        /// <param name="id">KLucz główny dokumentu</param>
        /// <returns>InventoryDocumentDBO</returns>
        InventoryDocumentDBO Get(int id);

        /// <summary>
        /// Zwraca rozrachunki dla pozycji dokumentu
        /// </summary>
        /// <param name="inventoryPositionId">KLucz główny pozycji</param>
        /// <returns>IList[InventoryPositionSettlementDBO]</returns>
        IList<InventoryPositionSettlementDBO> GetInventoryPositionSettlements(int inventoryPositionId);
        
        /// <summary>
        /// Zwraca rezerwacje dla pozycji dokumentu
        /// </summary>
        /// <param name="inventoryPositionId">KLucz główny pozycji</param>
        /// <returns>IList[DocumentReservationSettlementDBO]</returns>
        IList<DocumentReservationSettlementDBO> GetInventoryPositionReservationSettlements(int inventoryPositionId);

        /// <summary>
        /// Zwraca dostawy magazynowe dla towaru i magazynu.
        /// </summary>
        /// <param name="productId">Key of product.</param>
        /// <param name="inventoryId">Key of inventory.</param>
        /// <returns>IList[WarehouseDeliveryDBO]</returns>
        IList<WarehouseDeliveryDBO> GetProductDeliveriesFromInventory(int productId, int inventoryId);

        /// <summary>
        /// Zwraca blokadę na dokument w BD
        /// </summary>
        /// <param name="workingContext">Aktualny kontekst </param>
        /// <param name="documentId">Id dokumentu do zablokowania</param>
        /// <param name="lockMode">Rodzaj blokady (np. do zapisu)</param>
        /// <returns>IAppLock</returns>
        IAppLock GetInventoryDocumentLock(WorkingContext workingContext, int documentId, LockModes lockMode = LockModes.Exclusive);

        /// <summary>
        /// Zwalnia blokadę dokumentu
        /// </summary>
        /// <param name="workingContext">Aktualny kontekst </param>
        /// <param name="appLocks">Zbiór blokad</param>
        void ReleaseInventoryDocumentLocks(WorkingContext workingContext, IEnumerable<IAppLock> appLocks);

        /// <summary>
        /// Zwraca status dokumentu
        /// </summary>
        /// <param name="id">Id dokumentu</param>
        /// <returns>Status dokumentu</returns>
        short GetInventoryDocumentStateById(int id);

        /// <summary>
        /// Zwraca czu dokument jest anulowany
        /// </summary>
        /// <param name="id">Id dokumentu</param>
        /// <returns>Czy dokument jest anulowany</returns>
        short GetInventoryDocumentCancelledById(int id);

        /// <summary>
        /// Pobiera początkowy dokument MZ danego rodzaju, posego
        /// </summary>
        /// <param name="kindId">Rodzaj MZ </param>
        /// <returns>Dokument</returns>
        InventoryDocumentDBO GetInitialInventoryDocumentByKind(int kindId);

        /// <summary>
        /// Pobiera rezerwacje dokumenty magazynowego
        /// </summary>
        /// <param name="positionGuid">Id pozycji koszyka</param>
        /// <returns>Rezerwacje dla dokumentu</returns>
        IList<DocumentReservationSettlementDBO> GetCartPositionReservations(System.Guid positionGuid);

        /// <summary>
        /// Pobiera czy jest obecny dokumnet z wczesniejsza data wystawienia
        /// </summary>
        /// <param name="issueDate">Data dokumentu</param>
        /// <param name="documentNumerationShortcut">Numeracja dokumentu</param>
        /// <returns>Czy istnieje dokument z wczesniejszą datą</returns>
        bool IsDocumentWithEarlierIssueDate(System.DateTime issueDate, string documentNumerationShortcut);

		/// <summary>
		/// Takes a document id and returns an int.
		/// </summary>
		int GetCorrectionFromBuff(int docId);
	}
}
