/*
 * Creates stock documents in Handel through automation objects made by _xFactory, logging the
 * attempt through LogDocumentService. Each failure (validation, an inactive warehouse, a product
 * that will not load, the import, the issue, or reloading the document) returns an Error at once,
 * and exceptions are caught and turned into Error too. A successful document is reloaded from
 * Handel, so the result carries Handel's own number, line ids, prices and deliveries, not the
 * values that were sent.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService
    {
        /// <summary>
        /// Issues one stock document of the kind param names (corrections and MM transfers) through
        /// the Handel automation, the way CreateIssueDocument and CreateIncomeDocument do for their
        /// kinds: the header and positions go into a BIORec, ImportMG puts it into the buffer, the
        /// production order is linked to its lines, and unless param.Bufor it is issued (a failed
        /// issue deletes it again). A correction names the corrected document (idDokKoryg) and each
        /// position carries the corrected line and the signed correction quantity. Returns Success
        /// with an IncomeDocumentInfo (income kinds) or an IssueDocumentInfo (the others), or Error.
        /// </summary>
        private IResult CreateDocument(string connectionString, CreateDocumentParam param, int orderId = 0, string module = null, string documentType = null, int isTrash = 0, string description = "")
        {
            // A validation error is returned as it is, before any log entry or automation object
            // is made.
            if (ValidateDocumentCreation(param) is Error validationError)
                return validationError;

            var document = param.InventoryDocument;
            // An explicit documentType argument takes precedence over the document's own type; the
            // log entry and the typDk field both use the chosen value.
            documentType = documentType ?? document.DocumentType;
            // Correction kinds take quantities and prices from each position's correction info and
            // read lines back after correction; income kinds return an IncomeDocumentInfo instead
            // of a list of positions.
            bool isCorrection = param.InventoryDocumentType == InventoryDocumentType.IncomeCorrection || param.InventoryDocumentType == InventoryDocumentType.IssueCorrection;
            bool isIncome = param.InventoryDocumentType == InventoryDocumentType.Income || param.InventoryDocumentType == InventoryDocumentType.IncomeCorrection;

            // The log entry is written before the record is built, so a failed attempt is logged
            // as well; each call gets a new Guid.
            var logService = new LogDocumentService(connectionString, module, Guid.NewGuid(), documentType, orderId, param, HMIProcessId);
            logService.CreateLogDataToHMF();

            try
            {
                dynamic rec = _xFactory.NewObject("BIORec");
                dynamic function = _xFactory.NewObject("BFunkcja");
                dynamic product = _xFactory.NewObject("BTowar");

                // Clear empties the reused record before the header fields go in.
                rec.Clear();
                rec.SetField("typDk", documentType);
                rec.SetField("Seria", document.Series ?? "");
                rec.SetField("dataWystawienia", document.IssueDate);
                // The DaneKh section is written only when a contractor code is given.
                if (!string.IsNullOrEmpty(document.ContractorCode))
                {
                    rec.BeginSection("DaneKh");
                    rec.SetField("KhKod", document.ContractorCode);
                    rec.EndSection();
                }
                rec.SetField("dataOperacji", document.OperationDate);
                // The warehouse is checked before anything is imported, so an inactive warehouse
                // returns an Error and nothing is written to Handel.
                if (!CheckWarehouseActivity(connectionString, document.InventoryCode))
                    return new Error("Magazyn wskazany dla dokumentu jest nieaktywny. ");
                rec.SetField("dzial", document.InventoryCode);
                rec.SetField("Znacznik", document.Marker ?? "");
                rec.SetField("odebranyPrzez", document.ReceivedBy ?? "");
                // idDokKoryg names the latest correction when there is one, otherwise the
                // corrected document: LastCorrectionId -1 with CorrectionToDocumentId 250 sends
                // 250, and LastCorrectionId 260 sends 260.
                if (param.CorrectionInfo != null)
                    rec.SetField("idDokKoryg", (param.CorrectionInfo.LastCorrectionId == -1 ? param.CorrectionInfo.CorrectionToDocumentId : param.CorrectionInfo.LastCorrectionId).ToString());
                // An explicit description takes precedence, then the order number; with neither,
                // opis is left unset.
                if (!string.IsNullOrEmpty(description))
                    rec.SetField("opis", description);
                else if (param.Order != null && !string.IsNullOrEmpty(param.Order.OrderNumber))
                    rec.SetField("opis", param.Order.OrderNumber);

                // lp counts only the positions that are written, because skipped ones continue
                // before the increment.
                int lp = 1;
                foreach (var position in document.DocumentPositions)
                {
                    var correction = isCorrection ? position.PositionCorrectionInfo : null;
                    decimal quantity = Math.Round(correction?.Quantity ?? position.Quantity, 4);
                    // The quantity is rounded to 4 places before the zero test. A normal position
                    // of 0.00004 rounds to 0 and is skipped, and so is any negative one. A
                    // correction is skipped only when its absolute value is at most 0.00001, so
                    // negative corrections are kept.
                    if (correction == null ? quantity <= 0.00001M : Math.Abs(quantity) <= 0.00001M)
                        continue;

                    rec.BeginSection("Pozycja dokumentu");
                    // A correction line reuses the corrected line's number when CorrectionToLp is
                    // above 0; otherwise it takes the running lp.
                    rec.SetField("Lp", (correction != null && correction.CorrectionToLp > 0 ? correction.CorrectionToLp : lp).ToString());
                    rec.SetField("kod", position.ProductCode);
                    // The product is loaded by id to read its unit and converter; a non-zero
                    // result returns an Error naming the lp and product code.
                    int loadResult = product.Load($"id={position.ProductId}");
                    if (loadResult != 0)
                        return new Error("Błąd ładowania produktu (" + ErrMsg(loadResult) + ") LP:" + lp + ", Produkt" + position.ProductCode);
                    rec.SetField("jednostkaMiary", GetUoM(product));
                    rec.SetField("ilosc_ewid", quantity.ToString());
                    rec.SetField("przelicznik", GetUoMConverter(product).ToString());
                    // The value is the quantity times the price, using the correction's price when
                    // it is non-zero and the position's price otherwise: 2.5 at 12.00 gives 30.
                    rec.SetField("wartosc", (quantity * (correction != null && correction.Price != 0 ? correction.Price : position.Price)).ToString());

                    // A single Delivery takes precedence over the Deliveries list.
                    var deliveries = position.Delivery != null ? new List<IntegrationDelivery> { position.Delivery } : position.Deliveries;
                    // With no deliveries, only a plain income position gets the delivery name
                    // param.DeliveryNumber; other kinds then carry no delivery data.
                    if (deliveries != null)
                        foreach (var delivery in deliveries)
                        {
                            // A delivery whose quantity rounds to 0 is skipped; each other
                            // delivery becomes a Dostawa section with its quantity and delivery
                            // id.
                            if (Math.Abs(Math.Round(delivery.Quantity, 4)) <= 0.00001M)
                                continue;
                            rec.BeginSection("Dostawa");
                            rec.SetField("ilosc", delivery.Quantity.ToString());
                            rec.SetField("id_dostawy", delivery.DeliveryId.ToString());
                            rec.EndSection();
                        }
                    else if (isIncome && !isCorrection)
                        rec.SetField("nazwaDostawy", param.DeliveryNumber);

                    rec.EndSection();
                    lp++;
                }

                // The messages are cleared before ImportMG, so the error text built on failure
                // holds only this import's messages.
                _xFactory.komunikaty.clear();
                var idDk = function.ImportMG(rec);
                // ImportMG returns 0 on failure; its messages, counted from 1, are added one per
                // line to the error.
                if (idDk == 0)
                {
                    string message = "Problem z wystawieniem dokumentu do bufora.";
                    for (int i = 1; i <= _xFactory.komunikaty.count(); i++)
                        message += "\n" + _xFactory.komunikaty.item(i).tresc;
                    return new Error(message);
                }

                logService.CreateLogIsDocumentInBufor(idDk);
                // The production order is linked right after the import and before the issue, so a
                // document left in buffer is linked too; the order id comes from param when it is
                // given, otherwise from the orderId argument.
                UpdateTableMGanMZ(connectionString, param.Order?.Id ?? orderId, int.Parse(idDk.ToString()), isTrash);

                if (!param.Bufor)
                {
                    // A status of 1 means the document was issued; the issued log entry is written
                    // before the status is checked.
                    var status = function.WystawDokument($"idDk={idDk} baza=33 komunikaty=0 AutoDk=1");
                    logService.CreateLogIsDocumentOk(idDk);
                    if (status != 1)
                    {
                        // On failure the buffered document is loaded and deleted; if either step
                        // fails, the error also reports that the removal failed.
                        dynamic toDelete = _xFactory.NewObject("BDokumentMg");
                        if (toDelete.Load($"id='{idDk}'") != 0 || toDelete.Delete() != 0)
                            return new Error("Problem z wystawieniem dokumentu.\nBłąd podczas usuwania dokumentu w module handlowym\nWycofanie zmian.\n\n(" + ErrMsg((int)status) + ")");
                        return new Error("Problem z wystawieniem dokumentu (" + ErrMsg((int)status) + ")");
                    }
                }

                // The document is loaded again, whether issued or left in buffer, so its number,
                // lines and deliveries are read back from Handel.
                dynamic created = _xFactory.NewObject("BDokumentMg");
                if (created.Load($"id='{idDk}'") != 0)
                    return new Error("Utworzony dokument nie został poprawnie załadowany do przekazania informacji o dostawach.");

                var positions = new List<Tuple<int, IssuePositionInfo>>();
                IncomeDocumentInfo incomeInfo = null;
                // Lines are counted from 1; for a correction the after-correction line
                // (pokorekcie) gives the id, quantity and prices, while the deliveries always come
                // from the line's own properties.
                for (int posId = 1; posId <= created.pozycje.Count(); posId++)
                {
                    dynamic line = isCorrection ? created.pozycje.item(posId).pokorekcie : created.pozycje.item(posId);
                    var deliveriesInfo = new List<DeliveryInfo>();
                    dynamic lineDeliveries = created.pozycje.item(posId).wlasciwosci.dostawy;
                    for (int d = 1; d <= lineDeliveries.Count; d++)
                    {
                        dynamic delivery = lineDeliveries.item(d);
                        deliveriesInfo.Add(new DeliveryInfo(delivery.id, delivery.dostawa, delivery.ilosc, (int)delivery.numer));
                    }
                    if (isIncome)
                    {
                        // Only the first line is kept for an income result: its id, quantity, its
                        // deliveries and position 1.
                        if (incomeInfo == null)
                            incomeInfo = new IncomeDocumentInfo(created.numer, (int)line.id, int.Parse(idDk.ToString()), deliveriesInfo, (decimal)line.ilosc, posId);
                    }
                    else
                        positions.Add(new Tuple<int, IssuePositionInfo>(posId, new IssuePositionInfo(line.id, (decimal)line.cenaPLN, (decimal)line.wartosc, deliveriesInfo)));
                }

                // An income document with no lines returns an Error instead of a Success without
                // information.
                if (isIncome)
                    return incomeInfo != null ? new Success(incomeInfo) : (IResult)new Error("Utworzony dokument nie ma pozycji.");
                // An issue result carries every line paired with its 1-based position.
                return new Success(new IssueDocumentInfo(created.numer, int.Parse(idDk.ToString()), positions));
            }
            catch (ProductionValidationException pex)
            {
                // A ProductionValidationException gives an Error with its message alone.
                return new Error(pex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception becomes an Error with a generic message, and the exception
                // is passed along with it.
                return new Error("Problem z utworzeniem dokumentu", ex);
            }
        }
    }
}
