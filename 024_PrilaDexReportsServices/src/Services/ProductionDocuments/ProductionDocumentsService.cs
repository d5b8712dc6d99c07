/*
 * Saves a batch of ProductionInventory positions in one database transaction. Each position linked
 * to a stock document also gets that document's row in [HM].[MG] stamped with the selected user's
 * ERPUserID. A selected order still in New status is moved to InProgress both in the database and
 * in memory. The method returns true after commit; on an error it rolls back, shows a message
 * naming the first position's document number and returns false.
 */
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Interface.IDialogBox;
using Symfonia.MF.Reports.Models;
using InventoryDocument = Symfonia.MF.Reports.Entities.ProductionInventory;
using PrilaDex.Reports.Services.Interfaces.Orders;
using PrilaDex.Reports.Services.Interfaces.ProductionDocuments;
using PrilaDex.Reports.Services.Interfaces.User;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Reports.Services.Services.ProductionDocuments
{
    public class ProductionDocumentsService : NotifyPropertyChanged, IProductionDocumentsService
    {
        private IOrderRepository _orderRepository;
        private IUserRepository _userRepository;
        private IDialogService _dialogService;
        private ILanguageManager _languageManager;

        public ProductionDocumentsService(IOrderRepository orderRepository,
            IUserRepository userRepository,
            IDialogService dialogService,
            ILanguageManager languageManager)
        {
            _orderRepository = orderRepository;
            _userRepository = userRepository;
            _dialogService = dialogService;
            _languageManager = languageManager;
        }

        /// <summary>
        /// An empty list returns false before any context or transaction is opened.
        /// </summary>
        public bool AddDocumentToDatabase(List<InventoryDocument> documentPositions)
        {
            if (documentPositions.Count == 0)
            {
                return false;
            }

            using ProductionDbContext context = new();
            using System.Data.Entity.DbContextTransaction transaction = context.Database.BeginTransaction();

            try
            {
                //Zapis Nagłówka i Pozycji Dokumentu do Bazy

                foreach (var entity in documentPositions)
                {
                    context.InventoryDocuments.Add(entity);

                    // Positions with no StockDocumentID, or with 0, skip the stamping step.
                    if (entity.StockDocumentID != null && entity.StockDocumentID != 0)
                    {
                        try
                        {
                            // The parameterized statement updates [wystawil] and [createdBy] only
                            // if a row with that id exists, so a missing document changes nothing.
                            // An exception here is caught inside the loop, so the remaining
                            // positions and the commit still go ahead.
                            string query = "IF EXISTS (SELECT * FROM [HM].[MG] WHERE [id] = @documentId )";
                            query += " BEGIN UPDATE [HM].[MG] SET [wystawil] = @userId, [createdBy] = @userId WHERE [id] = @documentId END";

                            context.Database.ExecuteSqlCommand(query,
                                new SqlParameter("@userId", _userRepository.SelectedUser.ERPUserID.Value),
                                new SqlParameter("@documentId", entity.StockDocumentID.Value));
                        }
                        catch (Exception ex)
                        {
                            // ignore
                        }
                    }
                }
                // The status is set on the tracked database row and on the in-memory
                // SelectedOrder, so the UI sees InProgress without reloading.
                if (_orderRepository.SelectedOrder.OrderStatus == OrderStatus.New)
                {
                    context.Orders.Where(d => d.ID == _orderRepository.SelectedOrder.ID).FirstOrDefault().OrderStatus = OrderStatus.InProgress;
                    _orderRepository.SelectedOrder.OrderStatus = OrderStatus.InProgress;
                }

                // The entity inserts and the raw SQL updates run on the same context inside
                // BeginTransaction, so they commit or roll back together.
                context.SaveChanges();
                transaction.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // Rolled back before the message is shown; the message names the document number
                // of the first position.
                transaction.Rollback();
                _dialogService.ShowMessage("Wystapił nieoczekiwany błąd. W celach analizy należy sprawdzić moduł HMF pod kątem wystawionego dokumentu.\n" + "Dokument: " + documentPositions.FirstOrDefault().DocumentNumber);
                return false;
            }
        }
    }
}
