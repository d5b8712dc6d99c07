/*
 * Decides whether a waybill document may be deleted, deletes it, and asks listeners to refresh
 * one. The check and the delete each open their own short-lived trade context, while the refresh
 * only publishes a "WAYBILLS" Refresh notification through the update subscription.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// Repozytorium dla dokumentow WZ zbiorczo
    /// </summary>
    public class WaybillsRepository : IWaybillsRepository
    {   
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;

        public WaybillsRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }
        /// <summary>
        /// Metoda sprawdza, czy mozna usunac dany dokument
        /// </summary>
        /// <param name="waybillId">id dokumentu</param>
        /// <returns>true - mozna usunac, false - nie mozna usunac</returns>
        public bool CanDelete(int waybillId)
        {
            using (var modelContext = tradeDbContextFactory.Create())
            {
                //czy jest zatwierdzony
                if ((modelContext.WaybillDocuments.FirstOrDefault(x => x.Id == waybillId).documentStatus
                    == DocumentStatusEnum.None.ToString()))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Metoda usuwa dokuemnt
        /// </summary>
        /// <param name="waybillId">id dokumentu</param>
        public void DeleteWaybill(int waybillId)
        {         
            using (var modelContext = tradeDbContextFactory.Create())
            {
                var waybillDocument = modelContext.WaybillDocuments.FirstOrDefault(x => x.Id == waybillId);
                // The entity is loaded into this context first so Remove can mark it deleted;
                // SaveChanges then issues the delete.
                modelContext.WaybillDocuments.Remove(waybillDocument);
                modelContext.SaveChanges();
            }
        }

        public void ReloadWaybills(int? waybillId)
        {
            // A null id publishes nothing.
            if (waybillId != null)
            {
                basUpdate.Publish("WAYBILLS", waybillId.Value, OperationType.Refresh);
            }
        }
    }
}
