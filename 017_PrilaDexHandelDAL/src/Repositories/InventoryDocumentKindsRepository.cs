/*
 * Deletes, lists, reads and bulk-reassigns inventory document kinds in the trade database. Each
 * method opens its own context from the factory and disposes it before returning. The kind with Id
 * 3500 is special: Delete refuses it and GetAll puts it first. Change notifications go through the
 * BAS update subscription on "MG": after a delete with the deleted id, and after a bulk
 * reassignment with 0 and OperationType.Unknown, raised on the WPF dispatcher.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// Repozytorium rodzajów dokumentu zapasu
    /// </summary>
    public class InventoryDocumentKindsRepository : ICardIndexKindRepository<InventoryDocumentKind>
    {
        /// <summary>
        /// GetAll uses First to find this kind, so it throws InvalidOperationException if no row
        /// with this Id exists.
        /// </summary>
        private const int staticKindId = 3500;

        readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;

        #region Konstruktor
        /// <summary>
        /// Konstruktor repozytorium rodzajów dokumentu zapasu.
        /// </summary>
        /// <param name="tradeDbContextFactory">Fabryka kontekstu bazy handlowej.</param>
        public InventoryDocumentKindsRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }
        #endregion

        #region ICardIndexKindRepository
        /// <summary>
        /// Usuwa rodzaj dokumentu zapasu.
        /// </summary>
        /// <param name="id">Identyfikator usuwanego rodzaju.</param>
        public void Delete(int id)
        {
            using (ITradeDbContext dataContext = tradeDbContextFactory.Create())
            {
                // Jeśli żądane jest usunięcie rodzaju o statycznym Id, zgłaszany jest wyjątek.
                if (id == staticKindId)
                {
                    throw new Exception("Nie można usunąć rodzaju dokumentu.");
                }

                // Jeśli istnieje co najmniej jeden dokument używający danego rodzaju, zgłaszany jest wyjątek.
                if (dataContext.InventoryDocuments.Any(x => x.Kind == id))
                {
                    // The checks run in a fixed order: the static id first, then whether any
                    // inventory document still uses the kind, and only then is the kind loaded. A
                    // kind that is still in use is never removed.
                    throw new Exception("Rodzaj dokumentu jest aktualnie używany i nie można go usunąć.");
                }

                // Pobranie rodzaju dokumentu z bazy danych.
                InventoryDocumentKind kind = dataContext.InventoryDocumentKinds.FirstOrDefault(x => x.Id == id);

                // Usunięcie obiektu rodzaju z kontekstu danych.
                if (kind != null)
                {
                    // An id with no matching row is ignored: nothing is saved and nothing is
                    // published.
                    dataContext.InventoryDocumentKinds.Remove(kind);
                    // Zapisanie zmian.
                    dataContext.SaveChanges();
                    // Publish runs only after SaveChanges returns, so listeners are told only
                    // about a committed delete.
                    basUpdate.Publish(
                        "MG",
                        Convert.ToInt32(id),
                        OperationType.Delete);
                }
            }
        }

		/// <summary>
		/// Zwraca kolekcję wszystkich rodzajów dokumentu zapasu.
		/// </summary>
		/// <returns>Kolekcja wszystkich  rodzajów dokumentu zapasu.</returns>
		public List<InventoryDocumentKind> GetAll()
        {
            using (ITradeDbContext dataContext = tradeDbContextFactory.Create())
            {
                // Pobranie danych rodzaju dokumentu zapasu.
                List<InventoryDocumentKind> lst = dataContext.InventoryDocumentKinds.ToList();
                InventoryDocumentKind otherKind = lst.First(x => x.Id == staticKindId);

                // For example, kinds 3500 "Inne", 3501 "B" and 3502 "A" are returned as 3500, then
                // 3502 "A", then 3501 "B".
                List<InventoryDocumentKind> result = lst
                    .Where(x => x.Id != staticKindId)
                    .OrderBy(x => x.CardName)
                    .ToList();
                result.Insert(0, otherKind);
                return result;
            }
        }

		/// <summary>
		/// Zwraca dane rodzaju dokumentu zapasu.
		/// </summary>
		/// <param name="id">Identyfikator rodzaju dokumentu zapasu.</param>
		/// <returns>Dane wybranego rodzaju dokumentu zapasu.</returns>
		public InventoryDocumentKind GetById(int id)
        {
            using (ITradeDbContext dataContext = tradeDbContextFactory.Create())
            {
                // Pobranie danych rodzaju dokumentu zapasu.
                InventoryDocumentKind kind = dataContext.InventoryDocumentKinds.FirstOrDefault(x => x.Id == id);
                return kind;
            }
        }

        public void SetKinds(ICardIndexQueryFilter query, int kindId)
        {
            using (ITradeDbContext dataContext = tradeDbContextFactory.Create())
            {
                string sqlWhere = query.PrepareSqlSubquery();

                // When the filter gives an empty string, no UPDATE runs, but the notification
                // below is still published.
                if (!string.IsNullOrEmpty(sqlWhere))
                {
                    // The filter text is appended after WHERE exactly as given. Only the kind id
                    // is passed as a parameter.
                    string updateCommand =
                    $@"UPDATE [HM].[MG] SET [rodzaj] = @kindId WHERE " + sqlWhere;

                
                dataContext.Database.ExecuteSqlCommand(
                    updateCommand,
                    new SqlParameter[]
                    {
                        new SqlParameter("@kindId", kindId)
                    });
                }
                    
            }

            // Invoke blocks until Publish has run on the UI thread. It needs Application.Current
            // to exist.
            Application.Current.Dispatcher.Invoke(() =>
            {
                basUpdate.Publish("MG", 0, OperationType.Unknown);
            });
        }

        public void SetKinds(IEnumerable<int> CardItemIds, int kindId)
        {
            var _cardItemIds = CardItemIds;
            while (true)
            {
                // Ids are processed in chunks of up to 2048, taken from the part of the sequence
                // that is still left. For example, 5000 ids give chunks of 2048, 2048 and 904, and
                // the next empty chunk ends the loop. Each chunk has its own context and
                // SaveChanges, so chunks already saved stay committed if a later one throws.
                var batch = _cardItemIds.Take(2048);
                _cardItemIds = _cardItemIds.Skip(2048);

                if (batch.Count() == 0)
                    break;
                using (ITradeDbContext dataContext = tradeDbContextFactory.Create())
                {
                    // Ids with no matching document are skipped without error.
                    foreach (var document in dataContext.InventoryDocuments.Where(x => batch.Contains(x.Id)))
                    {
                        document.Kind = kindId;
                    }

                    dataContext.SaveChanges();

                }
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                basUpdate.Publish("MG", 0, OperationType.Unknown);
            });
        }
		#endregion
	}
}
