/*
 * Gives the application data access for per-storage product stock rows and for product
 * reservations tied to document positions. Reservation work is handed to stored procedures in the
 * HM schema, called through ExecuteSqlCommand with named SqlParameters, while stock rows are read
 * and written through the InventorySates set with Entity Framework. Every method opens and
 * disposes its own TradeDbContext, so no two calls share a connection, transaction or change
 * tracker, and entities handed back outlive the context that loaded them. The only state held
 * between calls is the login service, whose logon event starts a background cleanup of lost
 * reservations. The create and update reservation calls pass quantity and cart id in both
 * directions, so callers must use the values written back to their ref arguments.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Inventories;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using PrilaDex.Infrastructure.BusinessLayer.DAL;
using PrilaDex.Interfaces.DataAccess;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Interfaces.DTO.Products;
using PrilaDex.Handel.Core.Interfaces;
using PrilaDex.Handel.Core.Interfaces.DTO;

namespace PrilaDex.Handel.Dal.Repositories
{
    public partial class InventoryStateRepository : IInventoryStateRepository
    {
        /// <summary>
        /// Read only in the constructor to attach the logon handler; no other method uses it.
        /// </summary>
        private ILoginService loginService = null;

        /// <summary>
        /// Needs a non-null login service, because the constructor dereferences it at once to
        /// subscribe to its logon event.
        /// </summary>
        public InventoryStateRepository(ILoginService loginService)
        {
            this.loginService = loginService;
            // From here on, each UserLoggedOn raised by this service runs the handler below for as
            // long as the service keeps the subscription.
            this.loginService.UserLoggedOn += LoginService_UserLoggedOn;
        }

        /// <summary>
        /// Reacts to a logon by clearing lost reservations through CleanupLostReservations, without
        /// blocking whoever raised the event.
        /// </summary>
        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            // Task.Run queues the cleanup on the thread pool and the handler returns straight
            // away, so the logon does not wait for the database call and nothing here observes its
            // outcome.
            System.Threading.Tasks.Task.Run(() => {
                this.CleanupLostReservations();
            });
        }

        /// <summary>
        /// Runs hm_SM_BlokujStanyTW for one product and storage pair, passing productId as idtw and
        /// storageId as idmg. Nothing is read back, and the context is disposed right after the
        /// call, so no transaction or connection is handed to the caller.
        /// </summary>
        public void LockInventoryState(int productId, int storageId)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                ctx.Database.ExecuteSqlCommand("HM.hm_SM_BlokujStanyTW @idtw, @idmg", new object[]
                {
                    new SqlParameter("idtw", productId),
                    new SqlParameter("idmg", storageId)
                });

            }
        }

        /// <summary>
        /// Convenience overload: uses the entity's ProductId and InventoryId as the pair; a null
        /// inventoryState throws before any database call.
        /// </summary>
        public void LockInventoryState(InventoryState inventoryState)
        {
            this.LockInventoryState(inventoryState.ProductId, inventoryState.InventoryId);
        }

        /// <summary>
        /// Asks the procedure of the same name to create a quantity-based reservation for one
        /// document position. The position is identified by document type, optional database ids
        /// and the two Guids. On return, quantity and cartId hold what the procedure wrote back,
        /// and the result is the procedure's return status.
        /// </summary>
        public int CreateQuantitativeProductReservationForDocumentPosition(string sessionId, int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, string reservationCode, string reservationName, int inventoryId, int productId, ref decimal quantity, ref int? cartId)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                // Receives the procedure's RETURN value through the EXEC @ReturnValue = form of
                // the command text below.
                var outParameter = new SqlParameter { ParameterName = "@ReturnValue", SqlDbType = SqlDbType.Int, Direction = ParameterDirection.Output };
                // InputOutput, so a null cartId is sent as 0. Example: cartId null goes in as 0;
                // if the procedure writes 17, the caller gets cartId 17.
                var outParameterCart = new SqlParameter { ParameterName = "@CartId", DbType = DbType.Int32, Direction = ParameterDirection.InputOutput, Value = (cartId ?? 0) };
                // InputOutput as well: the caller's requested quantity goes in, and whatever the
                // procedure writes back replaces it after the call.
                var quantityParameter = new SqlParameter { ParameterName = "@ilosc", DbType = DbType.Decimal, Direction = ParameterDirection.InputOutput, Value = quantity };
                // A null id becomes DBNull so the procedure receives SQL NULL; the same holds for
                // the position id below. A document that has no database id yet can then still be
                // matched by its Guid.
                var documentIdParameter = new SqlParameter { ParameterName = "@iddk", DbType = DbType.Int32, Value = (documentId ?? (object)DBNull.Value), IsNullable = true };
                var positionIdParameter = new SqlParameter { ParameterName = "@idpos", DbType = DbType.Int32, Value = (positionId ?? (object)DBNull.Value), IsNullable = true };

                // Arguments are bound by name, so each SqlParameter name must match a placeholder
                // in the command text. The OUT markers are what make the procedure's output reach
                // quantityParameter and outParameterCart.
                ctx.Database.ExecuteSqlCommand("EXEC @ReturnValue = [HM].[CreateQuantitativeProductReservationForDocumentPosition] @sessionid, @typdk, @iddk, @guiddk, @idpos, @guidpos, @kod, @nazwa, @magazyn, @idtw, @ilosc OUT, @CartId OUT", new object[]
                {
                    outParameter,
                    new SqlParameter("sessionid", sessionId),
                    new SqlParameter("typdk", documentType),
                    documentIdParameter,
                    new SqlParameter("guiddk", documentGuid),
                    positionIdParameter,
                    new SqlParameter("guidpos", positionGuid),
                    new SqlParameter("kod", reservationCode),
                    new SqlParameter("nazwa", reservationName),
                    new SqlParameter("magazyn", inventoryId),
                    new SqlParameter("idtw", productId),
                    quantityParameter,
                    outParameterCart
                });

                // Convert.ToDecimal copes with whatever numeric type the provider returns for the
                // output value.
                quantity = Convert.ToDecimal(quantityParameter.Value);
                // Only a positive cart id counts as a real cart. Example: 0 written back makes
                // cartId null, while 5 makes it 5.
                if ((int)outParameterCart.Value > 0)
                {
                    cartId = (int)outParameterCart.Value;
                }
                else
                {
                    cartId = null;
                }

                // Return status of the procedure, as distinct from the two ref outputs set above.
                return (int)outParameter.Value;
            }
        }

        /// <summary>
        /// Same flow as the quantitative reservation, except that the stock is taken from one
        /// delivery: deliveryId is passed as iddw, between the storage and the product in the
        /// argument list. Quantity and cartId come back the same way.
        /// </summary>
        public int CreateProductReservationFromDeliveryForDocumentPosition(string sessionId, int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, string reservationCode, string reservationName, int inventoryId, int deliveryId, int productId, ref decimal quantity, ref int? cartId)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                var outParameter = new SqlParameter { ParameterName = "@ReturnValue", SqlDbType = SqlDbType.Int, Direction = ParameterDirection.Output };
                // Null cart goes in as 0; the value written back is turned into a cart id or null
                // further down.
                var outParameterCart = new SqlParameter { ParameterName = "@CartId", DbType = DbType.Int32, Direction = ParameterDirection.InputOutput, Value = (cartId ?? 0) };
                var quantityParameter = new SqlParameter { ParameterName = "@ilosc", DbType = DbType.Decimal, Direction = ParameterDirection.InputOutput, Value = quantity };
                // Null document and position ids are sent as SQL NULL, so the Guids below identify
                // positions that are not yet saved.
                var documentIdParameter = new SqlParameter { ParameterName = "@iddk", DbType = DbType.Int32, Value = (documentId ?? (object)DBNull.Value), IsNullable = true };
                var positionIdParameter = new SqlParameter { ParameterName = "@idpos", DbType = DbType.Int32, Value = (positionId ?? (object)DBNull.Value), IsNullable = true };

                // Argument order follows the procedure's parameter list. Binding is by name, so
                // renaming a SqlParameter without the matching placeholder breaks the call.
                ctx.Database.ExecuteSqlCommand("EXEC @ReturnValue = [HM].[CreateProductReservationFromDeliveryForDocumentPosition] @sessionid, @typdk, @iddk, @guiddk, @idpos, @guidpos, @kod, @nazwa, @magazyn, @iddw, @idtw, @ilosc OUT, @CartId OUT", new object[]
                {
                    outParameter,
                    new SqlParameter("sessionid", sessionId),
                    new SqlParameter("typdk", documentType),
                    documentIdParameter,
                    new SqlParameter("guiddk", documentGuid),
                    positionIdParameter,
                    new SqlParameter("guidpos", positionGuid),
                    new SqlParameter("kod", reservationCode),
                    new SqlParameter("nazwa", reservationName),
                    new SqlParameter("magazyn", inventoryId),
                    new SqlParameter("iddw", deliveryId),
                    new SqlParameter("idtw", productId),
                    quantityParameter,
                    outParameterCart
                });

                quantity = Convert.ToDecimal(quantityParameter.Value);
                // A non-positive cart id written back means no cart, and the caller's cartId
                // becomes null.
                if ((int)outParameterCart.Value > 0)
                {
                    cartId = (int)outParameterCart.Value;
                }
                else
                {
                    cartId = null;
                }

                return (int)outParameter.Value;
            }
        }

        /// <summary>
        /// Changes an existing reservation through UpdateProductReservationForDocumentPosition.
        /// reservationType is sent as typ, issue date and contractor are optional, and quantity and
        /// cartId are written back as in the create calls. Returns the procedure's status.
        /// </summary>
        public int UpdateProductReservationForDocumentPosition(int reservationType, string sessionId, int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, DateTime? issueDate, string reservationCode, string reservationName, int inventoryId, int? contractorId, int productId, ref decimal quantity, ref int? cartId)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                var outParameter = new SqlParameter { ParameterName = "@ReturnValue", SqlDbType = SqlDbType.Int, Direction = ParameterDirection.Output };
                var outParameterCart = new SqlParameter { ParameterName = "@CartId", DbType = DbType.Int32, Direction = ParameterDirection.InputOutput, Value = (cartId ?? 0) };
                var quantityParameter = new SqlParameter { ParameterName = "@ilosc", DbType = DbType.Decimal, Direction = ParameterDirection.InputOutput, Value = quantity };
                var documentIdParameter = new SqlParameter { ParameterName = "@iddk", DbType = DbType.Int32, Value = (documentId ?? (object)DBNull.Value), IsNullable = true };
                var positionIdParameter = new SqlParameter { ParameterName = "@idpos", DbType = DbType.Int32, Value = (positionId ?? (object)DBNull.Value), IsNullable = true };
                // A null issue date or contractor (next line) is sent as SQL NULL rather than a
                // default value.
                var issueDateParameter = new SqlParameter { ParameterName = "@issuedate", DbType = DbType.DateTime, Value = (issueDate ?? (object)DBNull.Value), IsNullable = true };
                var contractorParameter = new SqlParameter { ParameterName = "@idkh", DbType = DbType.Int32, Value = (contractorId ?? (object)DBNull.Value), IsNullable = true };

                // typ comes first and the optional issuedate and idkh sit among the other
                // arguments; named binding keeps each value on its placeholder.
                ctx.Database.ExecuteSqlCommand("EXEC @ReturnValue = [HM].[UpdateProductReservationForDocumentPosition] @typ, @sessionid, @typdk, @iddk, @guiddk, @idpos, @guidpos, @issuedate, @kod, @nazwa, @magazyn, @idkh, @idtw, @ilosc OUT, @CartId OUT", new object[]
                {
                    outParameter,
                    new SqlParameter("typ", reservationType),
                    new SqlParameter("sessionid", sessionId),
                    new SqlParameter("typdk", documentType),
                    documentIdParameter,
                    new SqlParameter("guiddk", documentGuid),
                    positionIdParameter,
                    new SqlParameter("guidpos", positionGuid),
                    issueDateParameter,
                    new SqlParameter("kod", reservationCode),
                    new SqlParameter("nazwa", reservationName),
                    new SqlParameter("magazyn", inventoryId),
                    contractorParameter,
                    new SqlParameter("idtw", productId),
                    quantityParameter,
                    outParameterCart
                });

                quantity = Convert.ToDecimal(quantityParameter.Value);
                // Same cart rule as the create methods: only a positive value is kept, anything
                // else gives null.
                if ((int)outParameterCart.Value > 0)
                {
                    cartId = (int)outParameterCart.Value;
                }
                else
                {
                    cartId = null;
                }

                return (int)outParameter.Value;
            }
        }


        /// <summary>
        /// Asks GetPositionReservationInventory which storage holds the reservation of one
        /// position. The storage id comes back through the ref argument, and the method returns the
        /// procedure's status.
        /// </summary>
        public int GetPositionReservationInventoryId(int documentId, Guid documentGuid, int positionId, Guid positionGuid, ref int inventoryId)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                // Output-only parameters: their incoming value is ignored and both are filled by
                // the procedure.
                var outParameter = new SqlParameter { ParameterName = "@result", SqlDbType = SqlDbType.Int, Direction = ParameterDirection.Output };
                var outParameterInventory = new SqlParameter { ParameterName = "@inventoryId", SqlDbType = SqlDbType.Int, Direction = ParameterDirection.Output };

                ctx.Database.ExecuteSqlCommand("EXEC @result = [HM].[GetPositionReservationInventory] @documentId, @documentGuid, @positionId, @positionGuid, @inventoryId OUT", new object[]
                {
                    outParameter,
                    new SqlParameter("documentId", documentId),
                    new SqlParameter("documentGuid", documentGuid),
                    new SqlParameter("positionId", positionId),
                    new SqlParameter("positionGuid", positionGuid),
                    outParameterInventory
                });

                // The output value is cast straight to int; the caller's previous inventoryId is
                // overwritten.
                inventoryId = (int)(outParameterInventory.Value);

                return (int)outParameter.Value;
            }
        }

        /// <summary>
        /// Runs MergeProductReservationsForDocument for a saved document, identified only by type
        /// and database id.
        /// </summary>
        public int MergeProductReservationsForDocument(int documentType, int documentId)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                ctx.Database.ExecuteSqlCommand("exec HM.MergeProductReservationsForDocument @typdk, @iddk", new object[]
                {
                    new SqlParameter("typdk", documentType),
                    new SqlParameter("iddk", documentId),
                });

                // Always 0: the procedure's result is not read, and a database error surfaces as
                // an exception from ExecuteSqlCommand instead.
                return 0;
            }
        }

        /// <summary>
        /// Removes a position's reservation through DeleteProductReservationForDocumentPosition and
        /// returns the cart id the procedure writes back.
        /// </summary>
        public int DeleteProductReservationForDocumentPosition(int documentType, int? documentId, Guid documentGuid, int? positionId, Guid positionGuid, string reservationCode, string reservationName)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                // Output only, so the caller has no cart id to pass in; its value is what this
                // method returns.
                SqlParameter outParameterCart = new SqlParameter { ParameterName = "@CartId", DbType = DbType.Int32, Direction = ParameterDirection.Output };
                var iddk = new SqlParameter { ParameterName = "@iddk", DbType = DbType.Int32, Value = (documentId ?? (object)DBNull.Value), IsNullable = true };
                var idpos = new SqlParameter { ParameterName = "@idpos", DbType = DbType.Int32, Value = (positionId ?? (object)DBNull.Value), IsNullable = true };

                // typ is always 1 here, whatever the caller's document or position.
                ctx.Database.ExecuteSqlCommand("exec HM.DeleteProductReservationForDocumentPosition @typ, @typdk, @iddk, @guiddk, @idpos, @guidpos, @kod, @nazwa, @CartId OUT", new object[]
                {
                    new SqlParameter("typ", 1),
                    new SqlParameter("typdk", documentType),
                    iddk,
                    new SqlParameter("guiddk", documentGuid),
                    idpos,
                    new SqlParameter("guidpos", positionGuid),
                    new SqlParameter("kod", reservationCode),
                    new SqlParameter("nazwa", reservationName),
                    outParameterCart
                });

                // Unlike the create and update methods, a zero or negative cart id is returned as
                // it stands instead of being turned into null.
                return (int)outParameterCart.Value;
            }
        }

        /// <summary>
        /// Drops the temporary reservations of one document, found by its Guid alone. It returns 0
        /// unless the command throws.
        /// </summary>
        public int DeleteTemporaryProductReservationsForDocument(Guid documentGuid)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                ctx.Database.ExecuteSqlCommand("exec HM.DeleteTemporaryProductReservationsForDocument @guiddk", new object[]
                {
                    new SqlParameter("guiddk", documentGuid)
                });

                return 0;
            }
        }

        /// <summary>
        /// Moves every reservation of a document to another contractor; a null contractorId is sent
        /// as SQL NULL. Document id may be null, so a document that is not yet saved is matched
        /// through its Guid.
        /// </summary>
        public int UpdateContractorForProductReservationsForDocument(int documentType, int? documentId, Guid documentGuid, int? contractorId)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                var iddk = new SqlParameter { ParameterName = "@iddk", DbType = DbType.Int32, Value = (documentId ?? (object)DBNull.Value), IsNullable = true };
                var idkh = new SqlParameter { ParameterName = "@idkh", DbType = DbType.Int32, Value = (contractorId ?? (object)DBNull.Value), IsNullable = true };

                ctx.Database.ExecuteSqlCommand("exec HM.UpdateContractorForProductReservationsForDocument @typdk, @iddk, @guiddk, @idkh", new object[]
                {
                    new SqlParameter("typdk", documentType),
                    iddk,
                    new SqlParameter("guiddk", documentGuid),
                    idkh
                });

                // Fixed 0; the procedure's outcome is not read back.
                return 0;
            }
        }

        /// <summary>
        /// Sets the issue date on all reservations of a document. A null date is sent as SQL NULL,
        /// and the document can be matched by Guid when it has no id.
        /// </summary>
        public int UpdateIssueDateForProductReservationsForDocument(int documentType, int? documentId, Guid documentGuid, DateTime? issueDate)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                var iddk = new SqlParameter { ParameterName = "@iddk", DbType = DbType.Int32, Value = (documentId ?? (object)DBNull.Value), IsNullable = true };
                var issuedate = new SqlParameter { ParameterName = "@issuedate", DbType = DbType.DateTime, Value = (issueDate ?? (object)DBNull.Value), IsNullable = true };

                ctx.Database.ExecuteSqlCommand("exec HM.UpdateIssueDateForProductReservationsForDocument @typdk, @iddk, @guiddk, @issuedate", new object[]
                {
                    new SqlParameter("typdk", documentType),
                    iddk,
                    new SqlParameter("guiddk", documentGuid),
                    issuedate
                });

                return 0;
            }
        }

        /// <summary>
        /// For permanent reservations only the saved document id is used, so documentId is not
        /// nullable and no Guid is passed. Contractor and issue date are changed in one call, and
        /// null for either is sent as SQL NULL.
        /// </summary>
        public int UpdateContractorAndIssueDateForPermanentReservationsForDocument(int documentType, int documentId, int? contractorId, DateTime? issueDate)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                var idkh = new SqlParameter { ParameterName = "@idkh", DbType = DbType.Int32, Value = (contractorId ?? (object)DBNull.Value), IsNullable = true };
                var issuedate = new SqlParameter { ParameterName = "@issuedate", DbType = DbType.DateTime, Value = (issueDate ?? (object)DBNull.Value), IsNullable = true };

                ctx.Database.ExecuteSqlCommand("exec HM.UpdateContractorAndIssueDateForPermanentReservationsForDocument @typdk, @iddk, @idkh, @issuedate", new object[]
                {
                    new SqlParameter("typdk", documentType),
                    new SqlParameter("iddk", documentId),
                    idkh,
                    issuedate
                });

                return 0;
            }
        }

        /// <summary>
        /// Runs hm_CleanupLostReservations with no arguments. It is public and is also started in
        /// the background after each logon.
        /// </summary>
        public void CleanupLostReservations()
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                ctx.Database.ExecuteSqlCommand("exec HM.hm_CleanupLostReservations");
            }
        }

        /// <summary>
        /// Passes the document Guid and a status code to hm_UpdateReservationStatus; nothing is
        /// read back.
        /// </summary>
        public void UpdateReservationStatus(Guid documentGuid, int status)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                ctx.Database.ExecuteSqlCommand("exec HM.hm_UpdateReservationStatus @dkguid, @status", new object[]
                {
                    new SqlParameter("dkguid", documentGuid),
                    new SqlParameter("status", status)
                });
            }
        }

        /// <summary>
        /// Returns the stock row for a product and storage pair, or null when none exists. If
        /// several rows matched, only the first returned by the query would be used.
        /// </summary>
        public InventoryState GetInventoryState(int productId, int inventoryId)
        {
            InventoryState inventoryState = null;
            using (TradeDbContext ctx = new TradeDbContext())
            {
                // FirstOrDefault runs the query inside the using block; once the context is
                // disposed the entity is plain data for the caller.
                inventoryState = ctx.InventorySates
                                    .Where(ivS => ivS.ProductId == productId && ivS.InventoryId == inventoryId)
                                    .FirstOrDefault();
            }

            return inventoryState;
        }

        /// <summary>
        /// Inserts a new stock row with only the two ids set and returns the same object. Any
        /// values the database generates and Entity Framework reads back after the insert appear on
        /// it.
        /// </summary>
        public InventoryState CreateInventoryState(int productId, int inventoryId)
        {
            InventoryState inventoryState = new InventoryState { ProductId = productId, InventoryId = inventoryId };

            using (TradeDbContext ctx = new TradeDbContext())
            {
                // Marking the entity Added on a fresh context makes SaveChanges issue an INSERT
                // without a prior lookup, so a row for the same pair is not checked for first.
                ctx.Entry(inventoryState).State = EntityState.Added;
                ctx.SaveChanges();
            }

            return inventoryState;
        }

        /// <summary>
        /// Writes a detached stock row back. With state Modified, Entity Framework updates all of
        /// the entity's mapped scalar columns by its key, not just the changed ones.
        /// </summary>
        public void UpdateInventoryState(InventoryState inventoryState)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                // The key must belong to an existing row; SaveChanges throws if the update affects
                // no row.
                ctx.Entry(inventoryState).State = System.Data.Entity.EntityState.Modified;
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Loads every storage row of a product with its Inventory navigation filled in.
        /// </summary>
        public List<InventoryState> GetInventoryStatesOfProduct(int productId, bool withSummary = false)
        {
            List<InventoryState> inventoryStates = null;
            using (TradeDbContext ctx = new TradeDbContext())
            {
                // Include loads Inventory in the same query, so it can be read after the context
                // is gone.
                inventoryStates = ctx.InventorySates
                                        .Where(i => i.ProductId == productId)
                                        .Include(c => c.Inventory)
                                        .ToList();
            }

            return inventoryStates;
        }

        /// <summary>
        /// Builds read-only summaries per storage for a product. The projection is translated to
        /// SQL, so product and inventory names and shortcuts are fetched by joins, and no entities
        /// are tracked.
        /// </summary>
        public List<InventoryStateInfo> GetInventoryStateInfos(int productId)
        {
            List<InventoryStateInfo> inventoryStates = null;
            using (TradeDbContext ctx = new TradeDbContext())
            {
                inventoryStates = ctx.InventorySates
                                        .Where(i => i.ProductId == productId)
                                        .Select(i => new InventoryStateInfo
                                        {
                                            Id = i.Id,
                                            ProductId = i.ProductId,
                                            ProductName = i.Product.Name,
                                            ProductShortcut = i.Product.Shortcut,
                                            InventoryId = i.InventoryId,
                                            InventoryName = i.Inventory.Name,
                                            InventoryShortcut = i.Inventory.Shortcut,
                                            AmountInStore = i.AmountInStore,
                                            AmountToSale = i.AmountToSale,
                                            Value = i.Value
                                        })
                                        .ToList();
            }

            return inventoryStates;
        }

        /// <summary>
        /// Sums stock across all storages of a product. With no rows both outputs stay 0.
        /// </summary>
        public void GetTotalInventoryState(int productId, out decimal amountInStore, out decimal amountToSale)
        {
            // out parameters must be assigned before use, and these zeros are the starting totals.
            amountInStore = 0;
            amountToSale = 0;

            using (TradeDbContext ctx = new TradeDbContext())
            {
                // All rows are loaded and summed in memory rather than aggregated in SQL.
                var states = ctx.InventorySates
                                        .Where(i => i.ProductId == productId)
                                        .ToList();

                foreach (InventoryState state in states)
                {
                    // Example: rows with 5 and 3 in store and 4 and 2 for sale give amountInStore
                    // 8 and amountToSale 6.
                    amountInStore = amountInStore + (decimal)state.AmountInStore;
                    amountToSale = amountToSale + (decimal)state.AmountToSale;
                }
            }
        }

        /// <summary>
        /// Looks a stock row up by its Id and returns null when there is none.
        /// </summary>
        public InventoryState GetInvontoryStateById(int inventoryStateId)
        {
            InventoryState inventoryState = null;

            using (TradeDbContext ctx = new TradeDbContext())
            {
                inventoryState = ctx.InventorySates
                                    .Where(k => k.Id == inventoryStateId)
                                    .FirstOrDefault();
            }

            return inventoryState;
        }

        /// <summary>
        /// Shortcut that forwards to the four-argument overload with null, true and false after the
        /// storage id. The result stays an IQueryable, so filtering and execution are left to the
        /// caller.
        /// </summary>
        public IQueryable<ProductInventoryStateInfo> GetProductInventoryStateInfo(int? inventoryId)
        {
            return GetProductInventoryStateInfo(inventoryId, null, true, false);
        }
    }
}
