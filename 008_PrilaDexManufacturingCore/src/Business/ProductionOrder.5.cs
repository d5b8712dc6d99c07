/*
 * Issues stock-out documents for a production order through the integration service, either for
 * every bill-of-materials line that still has a quantity to take or for the hand-picked deliveries
 * of a single line. Both paths first reject deliveries dated later than now, then pick the stock
 * document type from system parameters. They build an InventoryDocument with one position per line
 * or per delivery, call CreateIssueDocument, and reassign the resulting stock document to the
 * current user. On success the pending quantities are reset, an Open order becomes InProgress and
 * the XPO UnitOfWork is committed. The failure paths drop the session's pending changes and end in
 * a ValidationError.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PrilaDex.Manufacturing.Common.Extensions;
using static PrilaDex.Manufacturing.Common.GlobalIntegration;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Logging;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using PrilaDex.Manufacturing.Module;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Business
{
    public partial class ProductionOrder : XPCustomObject
    {
        /// <summary>
        /// Wystaw dokument PZF
        /// </summary>
        public bool MakeIssueStockDoc()
        {
            // Set only after everything has been committed; every other way out of the try block
            // either returns false early or throws through the catch at the end.
            bool result;
            try
            {
                // Clears any message left over from an earlier call before this run starts.
                ValidationMessage = "";
                bool doc = false;

                foreach (var bom in ProductionOrderBOMs)
                {
                    // For lines with no hand-picked deliveries, the item's deliveries at the
                    // line's source site are loaded so that the ones automatic picking would
                    // consume can be date-checked.
                    if (bom.ProductionInventoryDeliveries == null)
                    {
                        var deliveryList = Inventory.GetItemDeliveriesDetails(Session, bom.Item.HMID, bom.SourceSite.ID);
                        
                        // LIFO items consume the newest deliveries first and all others the oldest
                        // first, so the date check walks the deliveries in the order they would be
                        // taken.
                        if (bom.Item.IsLifoMethod)
                            deliveryList = deliveryList.OrderByDescending(c => c.DeliveryDate).ToList();
                        else
                            deliveryList = deliveryList.OrderBy(c => c.DeliveryDate).ToList();

                        // Remaining quantity to cover; it only decides how far down the delivery
                        // list the date check has to go.
                        decimal qtyToGet = bom.QTYRequiredToGet;

                        foreach (var delivery in deliveryList)
                        {
                            // Deliveries with negative availability can supply nothing, so they
                            // are neither counted nor date-checked.
                            if (delivery.QTYAvailable < 0)
                            {
                                continue;
                            }
                            // Example: 10 required and deliveries of 4 then 8. After the first
                            // delivery 6 is still needed. The second has 8 >= 6, so the remainder
                            // drops to 0, that delivery's date is still checked, and then the loop
                            // breaks.
                            if (delivery.QTYAvailable >= qtyToGet)
                                qtyToGet = 0;
                            else
                                qtyToGet -= delivery.QTYAvailable;

                            // A delivery dated in the future cannot be issued now. Pending changes
                            // are dropped and the error is thrown, then wrapped again by the outer
                            // catch.
                            if (Convert.ToDateTime(delivery.DeliveryDate) > DateTime.Now)
                            {
                                Session.DropChanges();
                                throw new ValidationError("Wskazana dostawa towaru '" + delivery.Item.ItemCode + " : " + delivery.Item.ItemName + "' jest z datą późniejszą niż data operacji dokumentu.");
                            }

                            if (qtyToGet <= 0) break;
                        }
                    }
                    else
                    {
                        // With explicitly chosen deliveries, only those that still have a positive
                        // available quantity are date-checked.
                        foreach (var delivery in bom.ProductionInventoryDeliveries)
                        {
                            if (Convert.ToDateTime(delivery.DeliveryDate) > DateTime.Now && delivery.QTYAvailable > 0)
                            {
                                Session.DropChanges();
                                throw new ValidationError("Wskazana dostawa towaru '" + delivery.Item.ItemCode + " : " + delivery.Item.ItemName + "' jest z datą późniejszą niż data operacji dokumentu.");
                            }
                        }
                    }
                }

                // Refreshes the order's inventory document collection before the validation and
                // stock checks below run.
                ProductionInventoryDocs.Reload();

                ValidatePositionsInventory();

                // Dla automatycznego przepisywania materiałów nadajemy QTYRequiredToGet zgodnie z nowymi QTYToGet
                if (MaterialFlushMethod == Enums.MaterialFlushMethod.Auto)
                {
                    foreach (var line in ProductionOrderBOMs)
                    {
                          // Example: UnitQTY 0.125 and QTYToGet 3 give 0.375. A product such as
                          // 0.33335 rounds away from zero to 0.3334.
                          line.QTYRequiredToGet = Math.Round(line.UnitQTY * QTYToGet, 4, MidpointRounding.AwayFromZero);
                    }
                }

                #region sprawdzanie czy stan magazynu po wystawieniu nie bedzie ujemny w przypadku gdy jest wymuszenie w ustawieniach

                VerifyCurrentStockQuantities();

                #endregion sprawdzanie czy stan magazynu po wystawieniu nie bedzie ujemny w przypadku gdy jest wymuszenie w ustawieniach

                // Pogrupuj pozycje wg magazynu z listy po nich 
                var bomByGroups = from bom in ProductionOrderBOMs.Cast<ProductionOrderBOM>()
                                  where bom.CalculatedQTYToGet > 0
                                  group bom by new
                                  {
                                      // The key has a single member, so each group holds every
                                      // line with a positive calculated quantity that shares one
                                      // source site, and each group becomes one document.
                                      bom.SourceSite,

                                  } into bomGroup
                                  select new
                                  {
                                      SourceSite = bomGroup.Key.SourceSite,
                                      Lines = (from x in bomGroup
                                               select x).ToList()
                                  };

                // Posortuj grupę wg magazynu
                var bomGrouped = bomByGroups.OrderBy(x => x.SourceSite).ToList();

                // Nothing is left to take, so it returns false without creating documents,
                // resetting quantities or committing.
                if (bomGrouped.Count == 0)
                {
                    return false;
                }

                // Dla każdej grupy wykonaj
                for (int i = 0; i < bomGrouped.Count; i++)
                {
                    // Sprawdzamy czy użytkownik ma do niego uprawnienia
                    if (!ProductionSites.CheckSitePermission(bomGrouped[i].Lines.FirstOrDefault().SourceSite.ID.ToString()))
                        throw new ValidationError("Nie można wystawić dokumentu. Użytkownik nie posiada prawa do magazynu " + bomGrouped[i].Lines.FirstOrDefault().SourceSite.Description);
                    //Wczytaj ustawienia systemowe 
                    ProductionStockDocType docType;

                    // A system parameter decides whether the document type comes from the order
                    // type's outgoing document setting or from the default issue type id stored in
                    // the parameters.
                    if ((bool)Globals.GetSystemParameters(Manufacturing.Module.Defs.ParametersGetDocTypeFromOrder))
                        docType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), OrderType.InventoryDocOUT);
                    else
                        docType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), (int)Globals.GetSystemParameters(Manufacturing.Module.Defs.ParametersDefaultInventoryDocTypeIssue));
                    // The key may not match any stored type, so a missing type stops the whole
                    // issue before anything is sent.
                    if (docType == null)
                    {
                        Session.DropChanges();
                        throw new ValidationError("Brak typu dokumentu magazynowego związanego ze zleceniem!");
                    }

                    
                    // One document per source site; the contractor code is looked up from sales
                    // orders by this order's ID.
                    InventoryDocument doc4Create = new InventoryDocument
                    {
                        InventoryCode = bomGrouped[i].Lines.FirstOrDefault().SourceSite.SiteCode,
                        ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName,
                        ContractorCode = IntegrationService.GetContractorCodeFromSalesOrders(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), ID),
                        DocumentType = docType.Code
                    };

                    // Quantity is taken from QTYRequiredToGet, while grouping filtered on
                    // CalculatedQTYToGet. Deliveries stays null for lines without hand-picked
                    // deliveries, because of the null-conditional ConvertAll.
                    foreach(var pos in bomGrouped[i].Lines)
                    {
                        doc4Create.DocumentPositions.Add(new InventoryDocumentPosition
                        {
                            Quantity = pos.QTYRequiredToGet,
                            ProductId = pos.Item.HMID,
                            ProductCode = pos.Item.ItemCode,
                            Price = pos.UnitPrice,
                            UnitOfMeasure = pos.ItemUoM,
                            BOMLineID = pos.ID,
                            Deliveries = pos.ProductionInventoryDeliveries?.ConvertAll(input => new IntegrationDelivery
                            {
                                DeliveryId = input.ID,
                                DeliveryName = input.DeliveryCode,
                                Quantity = input.QTYToGet,
                                Price = input.Price,
                                SiteId = input.SourceSite.ID
                            })
                        });
                    }

                    // The settings decide whether the integration service may put the document
                    // into its buffer.
                    var canBuffor = Globals.CanDocBuffor(Manufacturing.Module.Defs.SETTINGS_MANUFACTURE_ISSUETOBUFOR);

                    // Without a linked Receipt, the call falls back to the AllGroups receipt
                    // group.
                    int receiptID = (int?)Receipt?.ReceiptGroup ?? (int)ReceiptGroup.AllGroups;

                    // Called once per site group, in source-site order.
                    var result2 = IntegrationService.CreateIssueDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), doc4Create, ID,
                    DocNumber, "PZF"/*pole targetModel*/, canBuffor, 0, "" /*pole docNumberPZF*/, receiptID);
                    if (result2 is Success)
                    {
                        doc = true;
                        if (result2 is Success success)
                        {
                            // Only an IssueDocumentInfo return value is accepted; a success
                            // carrying any other payload is treated as a failed issue.
                            if (success.ReturnValue is Integration.Utils.Result.DocumentsResultsInfo.IssueDocumentInfo generalinfo)
                            {
                                List<HMDocResultInfo> docResult = new List<HMDocResultInfo>();
                                HMDocResultInfo generalDocResultInfo = new HMDocResultInfo();
                                // The result record for the script hook carries the created stock
                                // document id plus one position id per returned position.
                                generalDocResultInfo.IdMG = generalinfo.StockDocumentId;
                                //zmiana użytkownika na obecnego
                                foreach (var posInfo in generalinfo.LpToPositionInfoList)
                                {
                                    bool result3 = ChangeUserOnDocument(Globals.BISession.DBSAConnection, generalinfo.StockDocumentId,
                                            Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");
                                    if (!result3)
                                    {
                                        throw new ValidationError("Problem podczas ustawiania użytkownika dla wystawianego dokumentu.");
                                    }

                                    // A position without position info is recorded as -1, so the
                                    // list keeps one entry per returned position.
                                    generalDocResultInfo.IdsMZ.Add(posInfo.Item2?.DocumentPositionId ?? -1);
                                }

                                docResult.Add(generalDocResultInfo);
                                try
                                {
                                    // The script hook is optional. Any exception it raises is
                                    // wrapped so the whole issue fails and the outer catch drops
                                    // pending changes.
                                    Script?.AfterIssueDocumentCreation(docResult);
                                }
                                catch (Exception ex)
                                {
                                    throw new ValidationError("Problem podczas wykonywania skryptów 'AfterIssueDocumentCreation'.\n" + ex.Message);
                                }
                            }
                            else
                            {
                                throw new ValidationError("Problem podczas wystawieniem dokumentu.\nObiekt integracji OLE Automation nie otrzymał prawidłowych informacji zwrotnych.");
                            }
                        }
                    }
                    else
                    {
                        // Pending changes are dropped before throwing, and the integration error's
                        // message is passed on when the result is an Error.
                        Session.DropChanges();
                        if (result2 is Error newResult)
                        {
                            throw new ValidationError($"Nie można wystawić dokumentu. \n{newResult.Message}");
                        }
                        else
                        {
                            throw new ValidationError("Nie można wystawić dokumentu.\nObiekt interacji OLE Automation nie może wystawić dokumentu.");
                        }
                    }
                }

                // Runs only after every site group has succeeded. It clears picked quantities and
                // chosen deliveries so the next issue starts from an empty state.
                foreach (var line in ProductionOrderBOMs)
                {
                    line.QTYRequiredToGet = 0;
                    line.ProductionInventoryDeliveries = null;
                    QTYToGet = 0;
                }

                // The first successful issue moves an Open order to InProgress.
                if (OrderStatus == ProductionOrderStatus.Open)
                {
                    OrderStatus = ProductionOrderStatus.InProgress;
                    ((UnitOfWork)Session).CommitChanges();
                }
                ((UnitOfWork)Session).CommitChanges();
                result = true;
            }
            catch (Exception ex)
            {
                // Any exception, including the ValidationErrors thrown above, ends here. Changes
                // are dropped and the message is wrapped with a general prefix.
                Session.DropChanges();
                throw new ValidationError("Problem podczas wykonywania procesów wystawiania dokumentu.\n" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Dodatkowa funkcja wystaw dokument PZF dla konkretnej dostawy
        /// </summary>
        public bool MakeIssueStockDocForDelivery(ProductionOrderBOM bomline, List<ProductionInventoryDelivery> deliverylist)
        {
            // Clears any message left over from an earlier call.
            ValidationMessage = "";
            ProductionInventoryDocs.Reload();

            // Hand-picked deliveries conflict with automatic material flushing, so this path is
            // refused in Auto mode.
            if (MaterialFlushMethod == MaterialFlushMethod.Auto)
            {
                Session.DropChanges();
                throw new ValidationError("Nie można wskazać dostawy w trybie automatycznym!");
            }
            
            Services.Inventory.IsSiteValid(bomline.SourceSite);

            // Only deliveries the user ticked go on the document. If none are ticked, it returns
            // false and nothing is changed.
            List<ProductionInventoryDelivery> documentDeliveryList = deliverylist.Cast<ProductionInventoryDelivery>().Where(del => del.Selection).ToList();

            if (documentDeliveryList.Count() == 0) return false;

            foreach (var delivery in documentDeliveryList)
            {
                // Unlike the automatic path, every selected delivery is date-checked whatever its
                // available quantity.
                if (Convert.ToDateTime(delivery.DeliveryDate) > DateTime.Now)
                {
                    Session.DropChanges();
                    throw new ValidationError("Wskazana dostawa towaru '" + delivery.Item.ItemCode + " : " + delivery.Item.ItemName + "' jest z datą późniejszą niż data operacji dokumentu.");
                }
            }

            // Document type resolution follows the same parameter switch as MakeIssueStockDoc.
            ProductionStockDocType docType;
            if ((bool)Globals.GetSystemParameters(Manufacturing.Module.Defs.ParametersGetDocTypeFromOrder))
                docType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), OrderType.InventoryDocOUT);
            else
                docType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), (int)Globals.GetSystemParameters(Manufacturing.Module.Defs.ParametersDefaultInventoryDocTypeIssue));

            if (docType == null)
            {
                Session.DropChanges();
                throw new ValidationError("Brak typu dokumentu magazynowego związanego ze zleceniem!");
            }

            // A single document for the line's source site. The issue date is today's date,
            // formatted by ToShortDateString under the current culture.
            InventoryDocument invDoc = new InventoryDocument
            {
                InventoryCode = bomline.SourceSite.SiteCode,
                ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName,
                DocumentType = docType.Code,
                IssueDate = DateTime.Today.ToShortDateString(),
                ContractorCode = IntegrationService.GetContractorCodeFromSalesOrders(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), ID)
            };

            // One position per selected delivery. Each position carries its own Delivery object
            // with that delivery's quantity and price, and the unit comes from the delivery's
            // item.
            for (int i = 0; i < documentDeliveryList.Count(); i++)
            {
                invDoc.DocumentPositions.Add(new InventoryDocumentPosition
                {
                    Quantity = documentDeliveryList[i].QTYToGet,
                    Price = documentDeliveryList[i].Price,
                    ProductId = documentDeliveryList[i].Item.HMID,
                    ProductCode = documentDeliveryList[i].Item.ItemCode,
                    UnitOfMeasure = documentDeliveryList[i].Item.UoM,
                    BOMLineID = bomline.ID,
                    Delivery = new IntegrationDelivery
                    {
                        DeliveryId = documentDeliveryList[i].ID,
                        DeliveryName = documentDeliveryList[i].DeliveryCode,
                        Quantity = documentDeliveryList[i].QTYToGet,
                        Price = documentDeliveryList[i].Price,
                        SiteId = documentDeliveryList[i].SourceSite.ID
                    }
                });

            }
           
            // Without a linked Receipt, the AllGroups receipt group is used, as in the full issue
            // path.
            int receiptID = (int?)Receipt?.ReceiptGroup ?? (int)ReceiptGroup.AllGroups;
            var canBuffor = Globals.CanDocBuffor(Manufacturing.Module.Defs.SETTINGS_MANUFACTURE_ISSUETOBUFOR);
            var result = IntegrationService.CreateIssueDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), invDoc, ID,
                DocNumber, "PZF"/*pole targetModel*/, canBuffor, 0, "" /*pole docNumberPZF*/, receiptID);

            if (result is Success)
            {
                //ustawienie użytkownika MG
                if (result is Success success)
                {
                    // The created stock document is reassigned to the current user; a success
                    // without IssueDocumentInfo is treated as a failed issue.
                    if (success.ReturnValue is Integration.Utils.Result.DocumentsResultsInfo.IssueDocumentInfo infoMagazine)
                        ChangeUserOnDocument(Globals.BISession.DBSAConnection, infoMagazine.StockDocumentId,
                            Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");
                    else
                    {
                        throw new ValidationError("Problem podczas wystawieniem dokumentu.\nObiekt integracji OLE Automation nie otrzymał prawidłowych informacji zwrotnych.");
                    }
                }
            }
            else
            {
                // Pending changes are dropped before reporting the integration failure, with the
                // Error message when one is available.
                Session.DropChanges();
                if (result is Error newResult)
                    throw new ValidationError("Nie można wystawić dokumentu." + Environment.NewLine + newResult.Message);
                else
                {
                    throw new ValidationError("Nie można wystawić dokumentu." + Environment.NewLine + "Obiekt interacji OLE Automation nie może wystawić dokumentu.");
                }
            }

            // Commits first, then resets the line and order quantities and advances an Open order
            // to InProgress.
            try
            {
                ((UnitOfWork)Session).CommitChanges();

                bomline.QTYRequiredToGet = 0;

                QTYToGet = 0;

                if (OrderStatus == ProductionOrderStatus.Open)
                {
                    OrderStatus = ProductionOrderStatus.InProgress;
                }



                // A second commit runs only if the resets and status change left objects waiting
                // to be saved.
                if (Session.GetObjectsToSave().Count > 0)
                {
                    ((UnitOfWork)Session).CommitChanges();
                }
                return true;

            }
            catch
            {
                // Drops pending changes and rethrows the original exception unchanged, without
                // wrapping it.
                Session.DropChanges();
                throw;
            }
        }
    }
}
