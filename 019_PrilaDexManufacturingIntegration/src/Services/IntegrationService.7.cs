/*
 * Creates a warehouse issue document in an external trading module for a production order and
 * returns its number, id and per-position delivery details. The parameters are validated and
 * logged first. The header and one section per position are then written into a record object from
 * _xFactory and imported with ImportMG, which places the document in the buffer. Unless bufor is
 * set, the buffered document is then issued, and a failed issue deletes it again. The document is
 * finally reloaded by id to build the Success result. Failures come back as Error values rather
 * than being thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using DocumentsResultsInfo = PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService : IIntegrationService
    {
        public IResult CreateIssueDocument(string connectionString, InventoryDocument inventoryDocument, int orderId, string orderNumber, string module, bool bufor = false, int isTrash = 0, string description = "", int receiptGroup = 0)
        {
            // Only the Issue type, the document, the bufor flag and an order made of orderId and
            // orderNumber go into the parameters. description, isTrash and receiptGroup are used
            // directly further down.
            var createDocumentParams = new CreateDocumentParam(
                inventoryDocumentType: InventoryDocumentType.Issue,
                inventoryDocument: inventoryDocument,
                order: new IntegrationOrder
                {
                    Id = orderId,
                    OrderNumber = orderNumber
                },
                bufor: bufor
                );

            // A validation failure returns before any log entry is written or any external object
            // is created.
            if (ValidateDocumentCreation(createDocumentParams) is Error error)
                return error;

            // Each call gets a fresh Guid for its log entries. Later checkpoints log the buffer
            // import and the issue step. Returns inside the try block, such as an inactive
            // warehouse or a product load error, leave the log at this first entry.
            var logService = new LogDocumentService(connectionString, module, Guid.NewGuid(), inventoryDocument.DocumentType, orderId, createDocumentParams, HMIProcessId); 
            logService.CreateLogDataToHMF();

            IResult result = null;

            try
            {
                // Despite its name, docId holds the status codes of successive calls: product
                // Load, WystawDokument, then reload and Delete during rollback.
                int? docId = 0;

                // handlowy collects the header and position fields, funkcja performs the import
                // and the issue, and towar is reloaded per position to read unit data.
                dynamic handlowy = _xFactory.NewObject("BIORec");
                dynamic funkcja = _xFactory.NewObject("BFunkcja");
                dynamic dokument = _xFactory.NewObject("BDokumentMg");
                dynamic towar = _xFactory.NewObject("BTowar");
                
                // Clear resets the record before any field is set.
                handlowy.Clear();
                handlowy.SetField("typDk", createDocumentParams.InventoryDocument.DocumentType);
                handlowy.SetField("Seria", createDocumentParams.InventoryDocument.Series ?? "");
                handlowy.SetField("dataWystawienia", createDocumentParams.InventoryDocument.IssueDate);

                // The contractor section is written only when a contractor code is present.
                if (!string.IsNullOrEmpty(createDocumentParams.InventoryDocument.ContractorCode))
                {
                    handlowy.BeginSection("DaneKh");
                    handlowy.SetField("KhKod", createDocumentParams.InventoryDocument.ContractorCode);
                    handlowy.EndSection();
                }

                handlowy.SetField("dataOperacji", createDocumentParams.InventoryDocument.OperationDate);

                // An inactive warehouse stops the build with an Error before any position is
                // written.
                if (CheckWarehouseActivity(connectionString, createDocumentParams.InventoryDocument.InventoryCode))
                    handlowy.SetField("dzial", createDocumentParams.InventoryDocument.InventoryCode);
                else
                    return new Error("Magazyn wskazany dla dokumentu jest nieaktywny. ");

                handlowy.SetField("Znacznik", createDocumentParams.InventoryDocument.Marker ?? "");

                handlowy.SetField("odebranyPrzez", createDocumentParams.InventoryDocument.ReceivedBy ?? "");

                if (createDocumentParams.CorrectionInfo != null)
                {
                    // A LastCorrectionId of -1 makes the correction point at
                    // CorrectionToDocumentId. Any other value points it at LastCorrectionId.
                    if (createDocumentParams.CorrectionInfo.LastCorrectionId == -1)
                        handlowy.SetField("idDokKoryg", createDocumentParams.CorrectionInfo.CorrectionToDocumentId.ToString());
                    else
                        handlowy.SetField("idDokKoryg", createDocumentParams.CorrectionInfo.LastCorrectionId.ToString());
                }

                // The description is set only when the order has a number. A non-empty description
                // parameter takes priority, and otherwise the order number is used, so "" with
                // order "ZP/1" gives opis "ZP/1".
                if (createDocumentParams.Order != null && !string.IsNullOrEmpty(createDocumentParams.Order.OrderNumber))
                {
                    if (!string.IsNullOrEmpty(description))
                    {
                        handlowy.SetField("opis", description ?? "");
                    }
                    else
                    {
                        handlowy.SetField("opis", createDocumentParams.Order.OrderNumber ?? "");
                    }
                }

                // Lp is counted only for positions that are written, so skipped positions leave no
                // gaps in the numbering.
                var position = 1;
                int? identyfikatorPrawdopodobny = null;

                foreach (var pos in createDocumentParams.InventoryDocument.DocumentPositions)
                {
                    // A quantity is kept only if, rounded to four decimals, it is above 0.00001.
                    // For example, 0.00004 rounds to 0.0000 and the position is skipped, while
                    // 0.00006 rounds to 0.0001 and is written.
                    if (Math.Round(pos.Quantity, 4) > 0.00001M)
                    {
                        handlowy.BeginSection("Pozycja dokumentu");
                        handlowy.SetField("Lp", position.ToString());
                        handlowy.SetField("kod", pos.ProductCode);

                        // Load returns 0 when the product with that id is found. Any other code
                        // ends the method with an Error naming the position and product.
                        docId = towar.Load($"id={pos.ProductId}");

                        if (docId == 0)
                        {
                            // Unit of measure and converter come from the product loaded into
                            // towar just above, so that load must come first.
                            handlowy.SetField("jednostkaMiary", GetUoM(towar));
                            handlowy.SetField("ilosc_ewid", pos.Quantity.ToString());
                            handlowy.SetField("przelicznik", GetUoMConverter(towar).ToString());
                            // The value is quantity times price, e.g. 2.5 × 4.00 gives 10.000.
                            handlowy.SetField("wartosc", (pos.Quantity * pos.Price).ToString());

                            // A single Delivery takes precedence over the Deliveries list. If both
                            // are null, the position gets no delivery sections, and the same
                            // threshold drops near-zero delivery quantities.
                            if (pos.Delivery != null)
                            {
                                if (Math.Round(pos.Delivery.Quantity, 4) > 0.00001M)
                                {
                                    handlowy.BeginSection("Dostawa");
                                    handlowy.SetField("ilosc", pos.Delivery.Quantity.ToString());
                                    handlowy.SetField("id_dostawy", pos.Delivery.DeliveryId.ToString());
                                    handlowy.EndSection();
                                }
                            }
                            else if (pos.Deliveries != null)
                            {
                                foreach (var delivery in pos.Deliveries)
                                {
                                    if (Math.Round(delivery.Quantity, 4) > 0.00001M)
                                    {
                                        handlowy.BeginSection("Dostawa");
                                        handlowy.SetField("ilosc", delivery.Quantity.ToString());
                                        handlowy.SetField("id_dostawy", delivery.DeliveryId.ToString());
                                        handlowy.EndSection();
                                    }
                                }
                            }
                        }
                        else
                        {
                            return new Error("Błąd ładowania produktu (" + ErrMsg((int)docId) + ") LP:" + position.ToString() + ", Produkt" + pos.ProductCode);
                        }
                        // This closes the position section opened above. Every BeginSection needs
                        // a matching EndSection.
                        handlowy.EndSection();
                        position++;
                    }
                }

                //Komunikat
                _xFactory.komunikaty.clear();

                //wystawienie dok.
                var idDk = funkcja.ImportMG(handlowy);

                // The buffer import is logged whatever idDk is, including 0 for a failed import.
                logService.CreateLogIsDocumentInBufor(idDk);

                if (idDk != 0)
                {
                    // A non-zero idDk means the import succeeded, and the new document id is
                    // recorded against the order id together with isTrash.
                    UpdateTableMGanMZ(connectionString, createDocumentParams.Order.Id, int.Parse(idDk.ToString()), isTrash );

                    // With Bufor set, the document stays in the buffer and control goes straight
                    // to reading it back.
                    if (!createDocumentParams.Bufor)
                    {
                        // Here a return value of 1 counts as success. Any other value triggers the
                        // rollback below.
                        docId = funkcja.WystawDokument($"idDk={idDk} baza={"33"} komunikaty=0 AutoDk=1");

                        logService.CreateLogIsDocumentOk(idDk);

                        if (docId != 1)
                        {
                            if (createDocumentParams.InventoryDocumentType == InventoryDocumentType.Income && identyfikatorPrawdopodobny.HasValue && createDocumentParams.DocumentNumberInfo.SequencePattern.Contains("#n"))
                                createDocumentParams.DocumentNumberInfo.SetLastNumber?.Invoke(identyfikatorPrawdopodobny.Value, createDocumentParams.InventoryDocument.DocumentPositions.Single().ProductCode, receiptGroup);

                            try
                            {
                                // Rollback reloads the buffered document by id and deletes it.
                                // Both calls must return 0, and a failure at either step throws
                                // into the catch, which reports a combined message.
                                dynamic dokument2 = _xFactory.NewObject("BDokumentMg");

                                docId = dokument2.Load($"id='{idDk}'");

                                if (docId == 0)
                                {
                                    docId = dokument2.Delete();

                                    if (docId != 0)
                                        throw new Exception("Dokument nie został poprawnie usunięty.");
                                }
                                else
                                {
                                    throw new Exception("Dokument nie został załodowany poprawnie do usunięcia i wycofania zmian.");
                                }
                            }
                            catch (Exception ex)
                            {
                                return new Error("Problem z wystawieniem dokumentu.\nBłąd podczas usuwania dokumentu w module handlowym\nWycofanie zmian.\n\n(" + ErrMsg((int)docId) + ")\n\n" + ex.Message);
                            }

                            // When the delete succeeds, the caller still gets an Error, because
                            // the document was not issued.
                            return new Error("Problem z wystawieniem dokumentu (" + ErrMsg((int)docId) + ")");
                        }
                    }

                    try
                    {
                        // The list is created once, before the position loop, and never cleared.
                        // Deliveries therefore accumulate across all positions as the loop goes
                        // on.
                        List<DocumentsResultsInfo.DeliveryInfo> deliveriesInfo = new List<DocumentsResultsInfo.DeliveryInfo>();

                        dynamic dokument2 = _xFactory.NewObject("BDokumentMg");

                        // The document is reloaded by idDk so that the result reflects what the
                        // module stored, not what was sent.
                        int loadResult = dokument2.Load($"id='{idDk}'");

                        if (loadResult == 0)
                        {
                            List<Tuple<int, DocumentsResultsInfo.IssuePositionInfo>> listOfIssuePositions = new List<Tuple<int, DocumentsResultsInfo.IssuePositionInfo>>();

                            // The position and delivery collections are walked from index 1 up to
                            // their counts inclusive.
                            int posId = 1;
                            while (posId <= dokument2.pozycje.Count())
                            {
                                int deliveryIdx = 1;
                                while (deliveryIdx < dokument2.pozycje.item(posId).wlasciwosci.dostawy.Count + 1)
                                {
                                    dynamic delivery = dokument2.pozycje.item(posId).wlasciwosci.dostawy.item(deliveryIdx);
                                    dynamic deliveryNumber = delivery.numer;
                                    deliveriesInfo.Add(new DocumentsResultsInfo.DeliveryInfo(delivery.id, delivery.dostawa, delivery.ilosc, (int)deliveryNumber));
                                    deliveryIdx++;
                                }

                                DocumentsResultsInfo.IssuePositionInfo issuePositionInfo;
                                // An Issue takes id, price and value from the position itself.
                                // Every other type reads them from the position's pokorekcie data.
                                switch (createDocumentParams.InventoryDocumentType)
                                {
                                    case InventoryDocumentType.Issue:
                                        issuePositionInfo = new DocumentsResultsInfo.IssuePositionInfo(
                                            dokument2.pozycje.item(posId).id,
                                            (decimal)dokument2.pozycje.item(posId).cenaPLN,
                                            (decimal)dokument2.pozycje.item(posId).wartosc,
                                            deliveriesInfo);
                                        break;
                                    default:
                                        issuePositionInfo = new DocumentsResultsInfo.IssuePositionInfo(
                                            dokument2.pozycje.item(posId).pokorekcie.id,
                                            (decimal)dokument2.pozycje.item(posId).pokorekcie.cenaPLN,
                                            (decimal)dokument2.pozycje.item(posId).pokorekcie.wartosc,
                                            deliveriesInfo);
                                        break;
                                }
                                // Each entry pairs the 1-based position index with its info.
                                listOfIssuePositions.Add(new Tuple<int, DocumentsResultsInfo.IssuePositionInfo>(posId, issuePositionInfo));

                                posId++;
                            }

                            // The result carries the stored document number, its id and the
                            // position list.
                            result = new Success(new DocumentsResultsInfo.IssueDocumentInfo(
                                dokument2.numer,
                                idDk,
                                listOfIssuePositions));
                        }
                        else
                        {
                            result = new Error("Utworzony dokument nie został poprawnie załadowany do przekazania informacji o dostawach.");
                        }
                    }
                    catch (Exception exDelieryInfoRetrieve)
                    {
                        // An exception while reading back positions leaves the document in place
                        // and returns only an Error.
                        result = new Error("Problem z pobraniem informacji o dostawie", exDelieryInfoRetrieve);
                    }
                }
                else
                {
                    // The message list was cleared just before ImportMG, so only messages from
                    // this import are appended. They are read 1-based, one per line, after the
                    // base text.
                    string sDokKom = "Problem z wystawieniem dokumentu do bufora.";
                    if (_xFactory.komunikaty.count() > 0)
                    {
                        int i = 1;
                        while (i <= _xFactory.komunikaty.count())
                        {
                            sDokKom = sDokKom + "\n" + _xFactory.komunikaty.item(i).tresc;
                            ++i;
                        }
                    }
                    result = new Error(sDokKom);
                }
            }
            catch (ProductionValidationException pex)
            {
                // Validation exceptions return just their message.
                result = new Error(pex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception is shown in a message box and then wrapped in an Error.
                System.Windows.MessageBox.Show(ex.ToString());
                result = new Error("Problem z utworzeniem dokumentu", ex);
            }

            return result;
        }
    }
}
