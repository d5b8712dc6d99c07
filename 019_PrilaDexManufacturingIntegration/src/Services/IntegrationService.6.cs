/*
 * Builds an income inventory document from an InventoryDocument, imports it through objects
 * created by _xFactory, and returns the new document's details or an Error. The steps run in
 * order: validate the parameters, write a process log entry, fill the record's header and
 * positions (naming deliveries from a numbering pattern when one is set), then import. A nonzero
 * import id is stored, logged and issued unless bufor is set, and a failed issue deletes the
 * imported document again. The document is then reloaded to read the first position's deliveries.
 * ProductionValidationException messages pass through unchanged, while other exceptions are shown
 * in a MessageBox and wrapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using Result = PrilaDex.Manufacturing.Integration.Utils.Result;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService : IIntegrationService
    {
        public Result.IResult CreateIncomeDocument(string connectionString, InventoryDocument inventoryDocument, int orderId, string orderNumber, DocumentNumberInfo documentNumberInfo, string module, bool bufor = false, string deliveryName = null, int isTrash = 0, string description = "", int receiptGroup = 0)
        {
            // The order id and number are wrapped in a new IntegrationOrder, so param.Order is
            // never null further down.
            var param = new CreateDocumentParam(InventoryDocumentType.Income, inventoryDocument, new IntegrationOrder { Id = orderId, OrderNumber = orderNumber }, documentNumberInfo, bufor, deliveryNumber: deliveryName);
            // Only an Error result stops the call here; any other validation result lets creation
            // continue.
            switch (ValidateDocumentCreation(param))
            {
                case Error validationError:
                    return validationError;
            }
            // Each call gets a fresh process id, so its log rows can be told apart from those of
            // other calls.
            var processId = Guid.NewGuid();
            var logDocumentService = new LogDocumentService(connectionString, module, processId, inventoryDocument.DocumentType, orderId, param, HMIProcessId);
            logDocumentService.CreateLogDataToHMF();
            try
            {
                dynamic rec = _xFactory.NewObject("BIORec");
                var f = _xFactory.NewObject("BFunkcja");
                dynamic dm = _xFactory.NewObject("BDokumentMg");
                dynamic t = _xFactory.NewObject("BTowar");
                rec.Clear();
                rec.SetField("typDk", param.InventoryDocument.DocumentType);
                rec.SetField("Seria", param.InventoryDocument.Series ?? "");
                rec.SetField("dataWystawienia", param.InventoryDocument.IssueDate);
                // The contractor section is written only when a contractor code is present.
                if (!String.IsNullOrEmpty(param.InventoryDocument.ContractorCode))
                {
                    rec.BeginSection("DaneKh");
                    rec.SetField("KhKod", param.InventoryDocument.ContractorCode);
                    rec.EndSection();
                }
                rec.SetField("dataOperacji", param.InventoryDocument.OperationDate);
                // An inactive warehouse ends the call with an error before anything is imported.
                if (CheckWarehouseActivity(connectionString, param.InventoryDocument.InventoryCode))
                {
                    rec.SetField("dzial", param.InventoryDocument.InventoryCode);

                }
                else
                {
                    return new Error("Magazyn wskazany dla dokumentu jest nieaktywny. ");
                }
                rec.SetField("Znacznik", param.InventoryDocument.Marker ?? "");
                rec.SetField("odebranyPrzez", param.InventoryDocument.ReceivedBy ?? "");
                // A non-empty description takes precedence for "opis"; otherwise the order number
                // is used.
                if (param.Order != null && !string.IsNullOrEmpty(param.Order.OrderNumber))
                {
                    if (!string.IsNullOrEmpty(description))
                    {
                        rec.SetField("opis", description ?? "");
                    }
                    else
                    {
                        rec.SetField("opis", param.Order.OrderNumber ?? "");
                    }
                }
                int lp = 1;
                int? lot = null;
                foreach (var t_pos in param.InventoryDocument.DocumentPositions)
                {
                    // Positions whose quantity rounds to zero at four decimals are skipped, e.g.
                    // 0.00004 becomes 0.0000. Because lp grows only for written positions, Lp
                    // values stay consecutive.
                    if (Math.Round(t_pos.Quantity, 4) > 0.00001m)
                    {
                        rec.BeginSection("Pozycja dokumentu");
                        // The rounded quantity is written back into the caller's position object.
                        t_pos.Quantity = Math.Round(t_pos.Quantity, 4);
                        rec.SetField("Lp", lp.ToString());
                        rec.SetField("kod", t_pos.ProductCode);
                        // The product is loaded by ProductId, and a return code of 0 means it was
                        // found. Any other code aborts the whole call with the Lp and product
                        // code.
                        int? returnCode = t.Load(String.Format("id={0}", t_pos.ProductId));
                        if (returnCode == 0)
                        {
                            rec.SetField("jednostkaMiary", GetUoM(t));
                            rec.SetField("ilosc_ewid", t_pos.Quantity.ToString());
                            rec.SetField("przelicznik", GetUoMConverter(t).ToString());
                            // Value is quantity times price, e.g. 2.5 × 4 = 10.0.
                            rec.SetField("wartosc", (t_pos.Quantity * t_pos.Price).ToString());
                            if (!String.IsNullOrEmpty(param.DocumentNumberInfo.SequencePattern))
                            {
                                if (param.DocumentNumberInfo.EnableSerialNumbers == true)
                                {
                                    // With serial numbers, each split quantity gets its own
                                    // "Dostawa" section and number. For example, if the last
                                    // number is 7 and the split yields three parts, the names use
                                    // 8, 9 and 10; the decrement afterwards leaves lot at 10, the
                                    // last number used.
                                    List<double> deliveryQuantity = SplitNumberToArray(GetQuantity(t, t_pos.Quantity, t_pos.UnitOfMeasure, t.jm));
                                    lot = param.DocumentNumberInfo.GetLastNumber(t.kod, receiptGroup) + 1;
                                    foreach (double dev in deliveryQuantity)
                                    {
                                        string sequenceName = GetSequenceNumber(param.DocumentNumberInfo.SequencePattern, lot.Value, param.Order.OrderNumber, param.InventoryDocument.InventoryCode);
                                        rec.BeginSection("Dostawa");
                                        rec.SetField("nazwa_dostawy", sequenceName);
                                        rec.SetField("ilosc", dev.ToString());
                                        rec.EndSection();
                                        lot = lot + 1;
                                    }
                                    lot = lot - 1;
                                }
                                // Lot numbering recomputes lot from GetLastNumber, so when both
                                // flags are on, the number stored below comes from this branch.
                                if (param.DocumentNumberInfo.EnableLotNumbers == true)
                                {
                                    lot = param.DocumentNumberInfo.GetLastNumber(t.kod, receiptGroup) + 1;
                                    string sequenceName = GetSequenceNumber(param.DocumentNumberInfo.SequencePattern, lot.Value, param.Order.OrderNumber, param.InventoryDocument.InventoryCode);
                                    rec.SetField("nazwaDostawy", sequenceName);
                                }
                                // lot stays null when neither flag is on, so nothing is stored.
                                // Single requires the document to have exactly one position;
                                // otherwise it throws, and the outer catch turns that into an
                                // error.
                                if (lot != null && param.DocumentNumberInfo.SequencePattern.Contains("#n"))
                                {
                                    param.DocumentNumberInfo.SetLastNumber?.Invoke(lot.Value, param.InventoryDocument.DocumentPositions.Single().ProductCode, receiptGroup);
                                }
                            }
                            else
                            {
                                // Without a pattern, the caller's deliveryName is used as the
                                // delivery name.
                                rec.SetField("nazwaDostawy", param.DeliveryNumber);
                            }
                        }
                        else
                        {
                            return new Error($"Błąd ładowania produktu ({ErrMsg(returnCode.Value)}) LP:{lp}, Produkt{t_pos.ProductCode}");
                        }
                        rec.EndSection();
                        lp++;
                    }
                }
                // Clearing the messages first ensures that any messages listed after a failed
                // import come only from this import.
                _xFactory.komunikaty.clear();

                var importResult = f.ImportMG(rec); //import

                // A nonzero import result is the new document's id, which is used for the table
                // update, the logs, issuing and reloading.
                if (importResult != 0)
                {
                    UpdateTableMGanMZ(connectionString, param.Order.Id, Int32.Parse(importResult.ToString()), isTrash);
                    logDocumentService.CreateLogIsDocumentInBufor(importResult);
                    if (param.Bufor != true)
                    {
                        // Status 1 means the document was issued. Any other status deletes the
                        // imported document, so it is not left behind. A failed load or delete
                        // throws instead and ends up in the generic catch below.
                        var status = f.WystawDokument(string.Format("idDk={0} baza={1} komunikaty=0 AutoDk=1", importResult, 33));
                        logDocumentService.CreateLogIsDocumentOk(importResult);
                        if (status != 1)
                        {
                            dm = _xFactory.NewObject("BDokumentMg");

                            var loadDmResult = dm.Load(string.Format("id='{0}'", importResult));
                            if (loadDmResult == 0)
                            {
                                var deleteResult = dm.Delete();
                                if (deleteResult != 0)
                                {
                                    throw new Exception("Dokument nie został poprawnie usunięty.");
                                }
                            }
                            else
                            {
                                throw new Exception("Dokument nie został załodowany poprawnie do usunięcia i wycofania zmian.");
                            }
                            return new Error($"Problem z wystawieniem dokumentu ({ErrMsg(status)})");
                        }
                    }
                    // Only the first position is read, because the collections here are indexed
                    // from 1.
                    try
                    {
                        var deliveriesInfo = new List<Result.DocumentsResultsInfo.DeliveryInfo>();

                        dm = _xFactory.NewObject("BDokumentMg");

                        if (dm.Load(string.Format("id='{0}'", importResult)) == 0)
                        {
                            var positionId = dm.pozycje.item(1).id;
                            var positionQuantity = dm.pozycje.item(1).ilosc;

                            int posLp = 1;
                            // posLp runs from 1 to the delivery count, adding one DeliveryInfo for
                            // each delivery.
                            while (posLp < dm.pozycje.item(1).wlasciwosci.dostawy.Count + 1)
                            {
                                var delivery = dm.pozycje.item(1).wlasciwosci.dostawy.item(posLp);
                                var deliveryNumber = delivery.numer;

                                deliveriesInfo.Add(new Result.DocumentsResultsInfo.DeliveryInfo(delivery.id, delivery.dostawa, delivery.ilosc, (int)deliveryNumber));
                                posLp++;
                            }
                            // The result carries the document number, first position id, import
                            // id, deliveries, barcode and quantity.
                            return new Success(new Result.DocumentsResultsInfo.IncomeDocumentInfo(dm.numer, positionId, importResult, deliveriesInfo, barCode: dm.pozycje.item(1).wlasciwosci.towar.kodPaskowy, quantity: (decimal)positionQuantity));

                        }
                        return new Error("Utworzony dokument nie został poprawnie załadowany do przekazania informacji o dostawach.");
                    }
                    catch (Exception ex)
                    {
                        return new Error("Problem z pobraniem informacji o dostawie", ex);
                    }
                }
                else
                {
                    string message = "Problem z wystawieniem dokumentu do bufora.";
                    if (_xFactory.komunikaty.count() > 0)
                    {
                        // Messages are numbered from 1 and appended one per line after the general
                        // failure text.
                        for (int i = 1; i <= _xFactory.komunikaty.count(); i++)
                            message += "\n" + _xFactory.komunikaty.item(i).tresc;
                    }
                    return new Error(message);
                }
            }
            catch (ProductionValidationException ex)
            {
                // Validation messages are returned unchanged, without the MessageBox.
                return new Error(ex.Message);
            }
            catch (Exception ex)
            {
                // Other exceptions, including the deletion failures above, are shown to the user
                // and then returned wrapped in an Error.
                MessageBox.Show(ex.ToString());
                return new Error("Problem z utworzeniem dokumentu", ex);
            }
        }
    }
}
